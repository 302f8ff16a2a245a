/*
 * Defines empty Start and Update methods, so attaching this component has no effect.
 */
using UnityEngine;

public class DelayActive : MonoBehaviour {
    void Start() {

    }

    void Update() {

    }
}
