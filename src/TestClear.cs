/*
 * Component with two inspector flags and an empty OnClick handler.
 */
using UnityEngine;

public class TestClear : MonoBehaviour
{
    public bool isDelete;
    public bool isInit;

    void OnClick(){
    }
}
