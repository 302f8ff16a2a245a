/*
 * Forwards drag gestures to the space map while this component is enabled. OnEnable registers
 * drag-move and drag-end handlers with FingerManager under 5500, and OnDisable removes them. Each
 * handler returns false while the help popup is open. Otherwise it closes the star info popup and
 * shifts the view by the delta in the third parameter element.
 */
using UnityEngine;
using System.Collections.Generic;

public class SpaceGesture : MonoBehaviour {

	void OnEnable()
    {
		FingerManager.RegisterEvent(
			FingerManager.GestureType.DragMove, 5500, new FingerManager.GestureFunc(this.OnGestureDrag));
		FingerManager.RegisterEvent(
			FingerManager.GestureType.DragEnd, 5500, new FingerManager.GestureFunc(this.OnGestureDragEnd));
    }

    void OnDisable()
    {
		FingerManager.UnregisterEvent(FingerManager.GestureType.DragMove, 5500);
		FingerManager.UnregisterEvent(FingerManager.GestureType.DragEnd, 5500);
    }

	bool OnGestureDrag(object param)
	{	
		if (SpaceHelp.HaveOpen())
		{
			return false;
		}

		SpaceStarInfo.Close();
		List<object> l = (List<object>)param;
		Vector2 delta = (Vector2)(l[2]);
		SpacePanel.OnMoveView(delta, false);
		return true;
	}

	bool OnGestureDragEnd(object param)
	{
		if (SpaceHelp.HaveOpen())
		{
			return false;
		}

		SpaceStarInfo.Close();
		List<object> l = (List<object>)param;
		Vector2 delta = (Vector2)(l[2]);
		SpacePanel.OnMoveView(delta, true);
		return true;
	}
}
