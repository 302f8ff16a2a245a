/*
 * Each time the object is enabled, waits until the end of the frame and then deactivates it if its
 * layer index lies between StartLayer and EndLayer, inclusive.
 */
using UnityEngine;
using System.Collections;

public class LayerEnableCtrl : MonoBehaviour
{

	public string StartLayer;
	public string EndLayer;

	void OnEnable ()
	{
		if (StartLayer == null||EndLayer == null) {
			UtilLog.LogWarning("Layer's Section Null!" + gameObject.name);
			return;
		}
		StartCoroutine(WaitToCheckLayer());
	}

	IEnumerator WaitToCheckLayer()
	{
		yield return new WaitForEndOfFrame();
		if(gameObject.layer<=LayerMask.NameToLayer(EndLayer)&&gameObject.layer >=LayerMask.NameToLayer(StartLayer))
		{
			gameObject.SetActive(false);
		}
	}
}
