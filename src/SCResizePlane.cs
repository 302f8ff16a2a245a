using UnityEngine;

public class SCResizePlane : MonoBehaviour {

	// Use this for initialization
	void Start () {
		// The local size is never used, so Start has no effect.
		Vector2 size=new Vector2(100,-100);
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
