/*
 * Hands its parent transform back to the shared label pool from OnAnimationStop.
 */
using UnityEngine;

public class ResourceTopup : MonoBehaviour {

	
	public void OnAnimationStop() 
	{
		ResourceTopupEffect.RecycleTr (this.transform.parent);
	}
}
