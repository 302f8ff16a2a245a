/*
 * At start, sets this object's renderer material to the configured render queue, and does nothing
 * if there is no renderer.
 */
using UnityEngine;

public class RenderQueueModifyer : MonoBehaviour {
	public int RenderQueue = 1000;

	void Start () {
		if (renderer == null)
		{
			return;
		}
		
		renderer.material.renderQueue = RenderQueue;
	}
}
