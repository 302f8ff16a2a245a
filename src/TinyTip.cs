/*
 * Shows a short floating text tip that removes itself. Instance destroys any tip still on screen
 * and instantiates a new one under the top UI root. SetTip puts the text, in a colour tag, into
 * the prefab's Label child. The coroutine started in Awake clears IsShowing after 2.5 seconds and
 * destroys the object half a second later.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 飘字带自动销毁，支持在纹理上套背景图看起来效果更好
/// </summary>
public class TinyTip : MonoBehaviour {

	public BoxCollider Col;
	private static GameObject myui;
	
	public static bool IsShowing = false;
	protected TinyTip () {}
	
	private static string MAIN_UI_PATH = "UI/Panels/TinyTip";
	
	System.Collections.IEnumerator End()
	{
		yield return new WaitForSeconds(2.5f);
		IsShowing = false;
		yield return new WaitForSeconds(0.5f);
		Destroy(myui);
	}
	
	void Awake () {

		// Awake runs during instantiation, so myui already points at the new object before
		// Instance assigns it.
		myui = this.gameObject;

		StartCoroutine(End());
	}
	
	public void SetTip (string tip) {
		IsShowing = true;
		myui.transform.Find("Label").gameObject.GetComponent<UILabel>().text = string.Format("[ffc300]{0}[-]",tip);
		Col.enabled = false;
	}

	public static TinyTip Instance () {
		if (myui != null) {
			Destroy(myui);
		}
		
		myui = UIManager.InstantiateToAnyParent(MAIN_UI_PATH, "/ALL_UI/TopUIRoot", "TinyTip").gameObject;
		return myui.GetComponent<TinyTip>();
	}

	public static void ShowTips (string tips) {
		Instance().SetTip(tips);
	}

	public static void OnServerShowTips (object rpcData) {
		List<object> rpcDataList = (List<object>)rpcData;
		// The tip text is taken from the first element of the RPC list; null or empty text is
		// logged and dropped.
		string tip = (string)rpcDataList[0];
		
		if(string.IsNullOrEmpty(tip))
		{
			UtilLog.LogNormal("server show bad tiny tips");
			return;
		}

		ShowTips(tip);
	}
}
