/*
 * When a drag ends, logs the map center and requests that area.
 */
using UnityEngine;

public class StarMapDrag : MonoBehaviour {
	
	void OnDragEnd () {
		UtilLog.LogNormal(StarSystem.getNowScreenCenterPos());
	   	StarSystem.SeachArea ();
	}
	
}
