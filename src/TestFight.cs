/*
 * MonoBehaviour whose Start and StartFight are both empty.
 */
using UnityEngine;

public class TestFight : MonoBehaviour {

	public void Start () {
	}

    public void StartFight(){

    }
}
