/*
 * Displays one user marker on the star map: setValue stores the user's id, name and position,
 * writes the name label and moves the marker, and a click opens StarUserInfo for that user.
 */
using UnityEngine;
using DG.Tweening;

public class StarSystemItem : MonoBehaviour {
	private UILabel userNameL;
	private int mUid;
	private string mUserName;
	private Vector2 myPos;

	void Awake(){
		userNameL = transform.FindChild ("Name").GetComponent<UILabel>();
	}

	public void setValue(int uid,string userName,Vector2 myPos){
		mUid = uid;
		mUserName = userName;
		this.myPos = myPos;
		if (userNameL) {
			userNameL.text=userName;
		}
		transform.localPosition = new Vector3 (myPos.x, myPos.y, 0f);
	}

	public void setValue(StarSystemMap.ItemBean bean){
		setValue(bean.uid,bean.name,bean.pos);
	}

	public void OnClick(){
		StarUserInfo.Show(mUid,myPos);
	}
}
