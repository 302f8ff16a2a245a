/*
 * Drives the star map screen. A server reply opens the screen, converts the player's position into
 * map space and moves the Seacher node, and each placement or drag ends in SeachArea asking the
 * server for the rectangle on screen. Map positions are server coordinates times MapScale, clamped
 * so a 1136 by 640 view stays inside the 50000 square map. The Seacher's local position holds the
 * view center mirrored about the map middle, so GetClientMapPos and getNowScreenCenterPos undo
 * each other. showType decides whether the city node or the map is visible.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class StarSystem: MonoBehaviour {
	public enum StarsShowType {
		Citys,
		Stars,
		None
	}
	public static StarsShowType showType=StarsShowType.Stars;

	public static Vector2 myClientPos=Vector2.zero;
	public static Vector2 MapSize=new Vector2(50000,50000);
	public static Vector2 IOS5sScreenSize=new Vector2(1136,640);//1136 ,640
	public static int MapScale=10;
	public static Transform starSysTr;
	public static Transform mapSeacher;

	public static void Open(){
		TcpRpc.ReqUniverseInfo();
	}

	private static bool IsCanOpen(){
		int level=ExpInfo.GetLevelByExp(Sword.Singleton<UserData>.Instance.Exp);
		if (level <= 2) {
			return false;
		}
		return true;
	}
	
	/// <summary>
	/// The first call looks up the StarSystem panel and creates it from its prefab when it is
	/// missing; later calls reuse the cached transform, only toggling it and reapplying showType.
	/// </summary>
	public static void Active(bool active)
	{
		if (starSysTr != null) {
			starSysTr.gameObject.SetActive(active);
			setShowType();
			return ;
		}
		starSysTr=UIManager.GetUITransform("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/StarSystem");
		
		if (starSysTr ==null)
		{
			string pn=UtilString.GetChildName("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/StarSystem");
			starSysTr=UIManager.GetOrCreateUI(UtilString.GetParentPath("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/StarSystem"), pn,GetStarSystemPrefabPath(pn));
		}
		
		if (starSysTr != null)
		{
			starSysTr.localScale = new Vector3(1.0f,1.0f,1.0f);
			starSysTr.gameObject.SetActive(active);
			mapSeacher=UIManager.GetUITransform("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/StarSystem/Map/Seacher");
			setShowType();
		}
		else
		{
			UtilLog.LogError("can't find BattleResultPanel");
		}
	}

	/// <summary>
	/// Expects a list of show flag, x and y; any flag other than 1 shows a dialog and leaves the
	/// position untouched.
	/// </summary>
	public static void S2CSSInfo(object args){
		//0 是否可以显示 1 主体位置x 2 主体位置y
		List<object> data = (List<object>) args;
		int show=Convert.ToInt32(data[0]);
		if (show == 1) {
			Active(show == 1);
		}else{
			AlertDialog.ShowDialog(null, null, "提示", "等级不足", new string[]{"确定"}, AlertDialog.Style.Error);
			return ;
		}
		int x=Convert.ToInt32(data[1]);
		int y=Convert.ToInt32(data[2]);

		myClientPos=GetClientMapPos(new Vector2(x,y));
		setSeacherPos ();
	}

	/// <summary>
	/// Example: a center of (25000, 25000) gives corners (24432, 24680) and (25568, 25320), which
	/// are sent as (2443, 2468, 2556, 2532) after integer division by MapScale.
	/// </summary>
	public static void SeachArea(){
		Vector2 center=getNowScreenCenterPos();
		int x1=(int)(center.x-IOS5sScreenSize.x/2);
		int y1=(int)(center.y-IOS5sScreenSize.y/2);
		int x2=(int)(center.x+IOS5sScreenSize.x/2);
		int y2=(int)(center.y+IOS5sScreenSize.y/2);
		//向服务器请求这个矩形内的数据
		TcpRpc.ExploreUniverse(x1/MapScale,y1/MapScale,x2/MapScale,y2/MapScale);
	}

	public static GameObject LoadStarSSPrefab(string path){
		string pn = UtilString.GetChildName(path);
		Transform itemTr = UIManager.InstantiateGirdItem(path,GetStarSystemPrefabPath(pn));
		return itemTr.gameObject;
	}
	
	public static string GetStarSystemPrefabPath(string panelName)
	{
		return string.Format("UI/Panels/StarSystem/{0}", panelName);
	}

	public static void OnCloseBtOnClick(UIEventSender sender)
	{
		Active(false);
	}

	public static void OnStarsBtOnClick(UIEventSender sender)
	{
		UtilLog.LogNormal ("打开宇宙界面");
		showType=StarsShowType.Stars;
		setShowType ();
	}

	public static void OnStarsBackBtOnClick(UIEventSender sender)
	{
		Close();
	}

	public static void OnCity1Click(UIEventSender sender){
		UtilLog.LogNormal ("城市1");
		AlertDialog.ShowDialog(null, null, "提示", "暂时没有购买！", new string[]{"确定"}, AlertDialog.Style.Error);
	}

	public static void OnCity2Click(UIEventSender sender){
		UtilLog.LogNormal ("城市1");
		showType = StarsShowType.Citys;
		setShowType ();
		AlertDialog.ShowDialog(null, null, "提示", "暂时没有购买！", new string[]{"确定"}, AlertDialog.Style.Error);
	}

	public static void OnCity3Click(UIEventSender sender){
		UtilLog.LogNormal ("城市1");
		showType = StarsShowType.Citys;
		setShowType ();
		AlertDialog.ShowDialog(null, null, "提示", "暂时没有购买！", new string[]{"确定"}, AlertDialog.Style.Error);
	}

	public static void OnCity4Click(UIEventSender sender){
		UtilLog.LogNormal ("城市1");
		showType = StarsShowType.Citys;
		setShowType ();
		AlertDialog.ShowDialog(null, null, "提示", "暂时没有购买！", new string[]{"确定"}, AlertDialog.Style.Error);
	}

	public static void OnSeachClick(UIEventSender sender){
		UtilLog.LogNormal ("OnSeachClick");
	}

	public static void Close(){
		Active(false);
	}
	
	/// <summary>
	/// Also clears StarUserInfo, whose panel sits under this one.
	/// </summary>
	public static void Clear()
	{
		if (starSysTr)
		{
			Sword.GameObjectUtil.DestroySelf(starSysTr.gameObject);
		}
		
		StarUserInfo.Clear ();
	}

	//设置显示状态，如果在，城池界面，显示城池，如果在宇宙界面，显示宇宙
	public static void setShowType(){
		if (showType == StarsShowType.Citys) {
			GetCitysNode().gameObject.SetActive(true);
			StarSystemMap.Close();
		} else if (showType == StarsShowType.Stars) {
			GetCitysNode().gameObject.SetActive(false);
			StarSystemMap.Open();
		} else {
			GetCitysNode().gameObject.SetActive(false);
			StarSystemMap.Close();
		}
	}
	
	public static Transform GetCitysNode(){
		Transform star=UIManager.GetUITransform("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/StarSystem/Citys");
		return star;
	}

	
	public static Transform GetSeacherNode(){
		Transform star=UIManager.GetUITransform("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/StarSystem/Map/Seacher");
		return star;
	}

	//设置头像的位置
	public static void setSeacherPos(){
		Transform seacher=GetSeacherNode();
		if (seacher) {
			seacher.localPosition=new Vector3(myClientPos.x,myClientPos.y,0);
			SeachArea();
		}
	}

	public static Vector2 getNowScreenCenterPos(){
		Vector3 pos3 = GetSeacherNode ().localPosition;
		Vector2 pos=new Vector2 (pos3.x,pos3.y);
		pos = MapSize / 2 - pos;
		return AjustNowScreenPos(pos);
	}

	/// <summary>
	/// With the current sizes, clamps x to [568, 49432] and y to [320, 49680], so a screen-sized
	/// view never extends past the map edge.
	/// </summary>
	public static Vector2 AjustNowScreenPos(Vector2 nowPos){
		float x=nowPos.x;
		float y=nowPos.y;
		if (x<IOS5sScreenSize.x / 2) {
			x=IOS5sScreenSize.x / 2;
		}
		if (x > MapSize.x - IOS5sScreenSize.x / 2) {
			x=MapSize.x - IOS5sScreenSize.x / 2;
		}
		if (y<IOS5sScreenSize.y / 2) {
			y=IOS5sScreenSize.y / 2;
		}
		if (y > MapSize.y - IOS5sScreenSize.y / 2) {
			y=MapSize.y - IOS5sScreenSize.y / 2;
		}
		return new Vector2 (x,y);
	}

	/// <summary>
	/// Server (100, 50) scales to (1000, 500), needs no clamping, and becomes (24000, 24500) after
	/// mirroring about the map center; getNowScreenCenterPos turns that back into (1000, 500).
	/// </summary>
	public static Vector2 GetClientMapPos(Vector2 serverPos){
		Vector2 thisPos = serverPos * MapScale;
		thisPos = AjustNowScreenPos (thisPos);
		thisPos = MapSize / 2 - thisPos;
		return thisPos;
	}

	/// <summary>
	/// Item positions are scaled but neither clamped nor mirrored, unlike GetClientMapPos.
	/// </summary>
	public static Vector2 GetClientItemPos(Vector2 serverPos){
		Vector2 thisPos = serverPos * MapScale;
		return thisPos;
	}
}
