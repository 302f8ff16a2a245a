/*
 * Extends UIGrid with manual placement: children sit in one row or column, spaced by cellWidth or
 * cellHeight, with the slot taken from the sibling count. AddItem appends a child at the last slot
 * and names it with a counter. DelItemByName removes one child and moves the later ones up a slot,
 * and getChildIndex reads a slot back from a position.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
public class GridHelper : UIGrid {
	public List<GameObject> Childs  = new List<GameObject>();
	public GameObject childObject;
	/// <summary>
	/// Counter for child names; it is never reset, so names stay unique after DelAllChild.
	/// </summary>
	private int mySpecialId=0;
	public bool AddItem(GameObject obj){
		if(obj ==null)
		{
                UtilLog.LogError("no child object!");
                return false;
        }
        // Index is read after the new child is parented, so it is right whether or not the caller
        // already put the child under the grid.
		obj.transform.parent = this.transform;
        int index = transform.childCount-1;
		obj.transform.localScale = Vector3.one;
		// Example: in a vertical grid with cellHeight 100, the third child is placed at local y
		// -200.
		if(arrangement==Arrangement.Vertical)
			obj.transform.localPosition = new Vector3(0f,-cellHeight*index,0f);
		else
			obj.transform.localPosition = new Vector3(cellWidth*index,0f,0f);
		obj.name =mySpecialId++ + string.Empty;
		Childs.Add(obj);
		return true;
	}

	public bool DelItemByName(string specialName){
		if(specialName==null)
		{
                UtilLog.LogError("no child Name!");
                return false;
        }
        Transform tempTransform = transform.FindChild(specialName);
        GameObject tempItem = tempTransform != null ? tempTransform.gameObject : null;
		if(tempItem ==null)
		{
                UtilLog.LogWarning("can't find this child! please give a right name!");
                return false;
        }
        int childCount = this.transform.childCount;
        // The slot is read from the child's position, not its sibling index, so positions must
        // still match the layout AddItem produced.
        int tempIndex = getChildIndex(tempItem);
        Vector3 pos = tempItem.transform.localPosition;
        // Destroy is deferred, so the deleted child is detached first to keep it out of GetChild
        // during this loop.
        tempItem.transform.parent = null;
        GameObject.Destroy(tempItem);
		// childCount was read before the detach, so the loop covers each old slot after the
		// removed one. Deleting slot 1 of 4 moves the children now at siblings 1 and 2 into slots
		// 1 and 2.
		for(int i = tempIndex;i<childCount-1;i++){
			Transform childItem = this.transform.GetChild(i);
			Vector3 vec = Vector3.zero;
			if(arrangement==Arrangement.Vertical){
				vec = new Vector3(0f,-cellHeight*i,0f);
			}
			else{
				vec = new Vector3(cellWidth*i,0f,0f);
			}
			childItem.localPosition = vec;
		}
		return true;
	}

	public void DelAllChild() {
		int childCount = this.transform.childCount ;
		// Sibling 0 is destroyed immediately on each pass, so the next child is always at index 0;
		// the count is taken once, before the loop.
		for (int i = 0;i < childCount;++i) {
			if (this.transform.childCount > 0) {
				DestroyImmediate(this.transform.GetChild(0).gameObject);
			}
		}
	}

	public int getChildIndex(GameObject tempItem){
		int count = this.transform.childCount;
		int index = 0;
		if(arrangement==Arrangement.Vertical){
			// Vertical slots lie below the origin, so y -160 with cellHeight 80 gives slot 2.
			index =-(int)(tempItem.transform.localPosition.y/cellHeight);
		}
		else{
			index =(int)(tempItem.transform.localPosition.x/cellWidth);
		}
		return index;
	}

	public void RepositionHelper(int index) {
	}
}
