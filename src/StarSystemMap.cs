/*
 * Keeps the player markers on the star map, keyed by user id in two parallel dictionaries:
 * userDict for data and userObj for the spawned marker objects. S2CMapArea turns a server area
 * reply into markers under the Seacher node and replaces any existing marker with the same id.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class StarSystemMap: MonoBehaviour {

	public class ItemBean{
		public int uid;
		public string name;
		public Vector2 pos;
	}

	public static Dictionary<int,ItemBean> userDict = new Dictionary<int, ItemBean> ();
	public static Dictionary<int,GameObject> userObj = new Dictionary<int, GameObject> ();

	public static Transform starSysMap;

	public static void Open(){
		Active(true);
	}

	public static void Active(bool active){
		if (starSysMap != null) {
			starSysMap.gameObject.SetActive(active);
			return ;
		}
		starSysMap=UIManager.GetUITransform("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/StarSystem/Map");
		if (starSysMap != null) {
			starSysMap.gameObject.SetActive(active);
		}
	}

	private static string GetStarSystemPrefabPath(string panelName)
	{
		return string.Format("UI/Panels/StarSystem/{0}", panelName);
	}

	public static void Close(){
		Active(false);
	}

	//请求或自己视野的范围。
	public static void S2CMapArea(object json){
		List<object> data = (List<object>) json;
		List<object> dataMap = (List<object>) data[0];
		List<object> dataArea = (List<object>) data[1];

		// An empty area leaves the current markers in place.
		if (dataArea.Count == 0) {
			return ;
		}

		//超出20个时，把列表清空
		ClearArea ();

		int size=dataArea.Count;
		for (int i = 0; i < size; i++) {
			//0UID 1name 2pos_x 3pos_y
			List<object> ss=(List<object>)dataArea[i];

			int uid=Convert.ToInt32(ss[0]);
			string name=ss[1].ToString();
			int x=Convert.ToInt32(ss[2]);
			int y=Convert.ToInt32(ss[3]);
			ItemBean itemBean=new ItemBean();
			itemBean.uid=uid;
			itemBean.name=name;
			itemBean.pos=StarSystem.GetClientItemPos(new Vector2(x,y));
			// A duplicate id replaces the old entry and destroys its object, keeping both
			// dictionaries in step.
			if (userDict.ContainsKey(uid)) {
				userDict.Remove(uid);
				Destroy((UnityEngine.Object)userObj[uid]);
				userObj.Remove(uid);
			}
			userDict.Add(uid,itemBean);
			userObj.Add(uid,loadItem(itemBean));
		}
	}

	//清理渲染过的人超过20个时。
	public static void ClearArea(){
		if (userObj.Count > 20) {
			foreach(int k in userObj.Keys){
				Destroy((UnityEngine.Object)userObj[k]);
			}
			userDict.Clear();
			userObj.Clear();
		}
	}
	
	/// <summary>
	/// Instantiates the StarSystemItem prefab at this path and lets the item set its own name and
	/// position.
	/// </summary>
	public static GameObject loadItem(ItemBean itemBean){
		string path="/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/StarSystem/Map/Seacher/StarSystemItem";
		string pn = UtilString.GetChildName(path);
		Transform itemTr = UIManager.InstantiateGirdItem(path,GetStarSystemPrefabPath(pn));
		StarSystemItem item=itemTr.GetComponent<StarSystemItem>();
		item.setValue(itemBean);
		return itemTr.gameObject;
	}
}
