/*
 * Shows the details popup for a user picked on the star map and starts a PVP request from it. The
 * static side finds or loads the panel and caches its transform, while the component instance
 * registered in Awake fills the labels, so SetValue fills them only once an instance exists. The
 * attack button is hidden when the picked user is the current user.
 */
using System;
using UnityEngine;

public class StarUserInfo: MonoBehaviour {
	public UILabel JobL;
	public UILabel LevelL;
	public UILabel LianMengL;
	public UILabel NameL;
	public UILabel PosL;
	public UILabel RankL;
	public UILabel StatusL;
	public static StarUserInfo Instance;
	public int uid;
	public Vector2 userPos;

	private static Transform starSysTr;

	public static void Show(int uid,Vector2 userPos){
		Active(true);
		SetValue (uid,userPos);
	}

	public static void Show(bool active,int uid){
		Active (active);
	}

	public static void Active(bool active){
		if (starSysTr != null) {
			starSysTr.gameObject.SetActive(active);
			return ;
		}
		starSysTr=UIManager.GetUITransform("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/StarSystem/StarUserInfo");
		if (starSysTr == null)
		{
			starSysTr=StarSystem.LoadStarSSPrefab("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/StarSystem/StarUserInfo").transform;
		}
		if (starSysTr != null)
		{
			starSysTr.localScale = new Vector3(1.0f,1.0f,1.0f);
			starSysTr.gameObject.SetActive(active);
		}
		else
		{
			UtilLog.LogError("can't find BattleResultPanel");
		}
	}

	private static void SetValue(int uid,Vector2 userPos){
		if (Instance != null) {
			Instance.setData(uid,userPos);
		}
		Transform attackBt = UIManager.GetUITransform("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/StarSystem/StarUserInfo/Type/AttackBt");
		// The id is compared as a string against ClientStore's user id.
		if ("" + uid == ClientStore.GetUserId ()) {
			attackBt.gameObject.SetActive(false);	
		} else {
			attackBt.gameObject.SetActive(true);	
		}
	}

	public static void Attack(){
	}

	void Awake(){
		Instance=this;
	}

	public void setData(int uid,Vector2 userPos){
		this.uid=uid;
		this.userPos=userPos;
		if (NameL) {
			NameL.text=""+uid;
		}
		if (PosL) {
			PosL.text="("+userPos.x+", "+userPos.y+")";
		}
		if (JobL) {
			// JobL shows the level from the local user's experience, not the picked user's.
			JobL.text=""+ExpInfo.GetLevelByExp(Sword.Singleton<UserData>.Instance.Exp);	
		}
	}

	public static void AttackBtOnClick(UIEventSender sender)
	{
        // On success the popup and the star map close before the request is sent with the picked
        // uid as a string.
        if (IsCanFight())
        {
            Close();
            StarSystem.Close();
            UtilLog.LogNormal("" + Instance.uid);
            TcpRpc.ReqStartPVP("" + Instance.uid);
        }
	}

	public static void OnClick(UIEventSender sender)
	{
		Close();
	}

    public static bool IsCanFight()
    {
        UtilLog.LogNormal("OnFightSquareBtnClicked");
        // A zero population fails. If none of the three listed buildings exists, only the build
        // tip shows; otherwise the no-troops tip shows and a finger tip notification is
        // dispatched.
        if (Sword.Singleton<Sword.RallyModel>.Instance.GetPopulationSum(0) == 0)
        {
            if (!CityBuildingCtrl.Instance.TypedBuildings.ContainsKey("b1013") 
                && !CityBuildingCtrl.Instance.TypedBuildings.ContainsKey("b1012")
                && !CityBuildingCtrl.Instance.TypedBuildings.ContainsKey("b1007"))
            {
                TinyTip.Instance().SetTip("请建造兵营！");
                return false;
            }
            else
            {
                TinyTip.Instance().SetTip("您没有任何兵力，无法进行战斗！");
            }
            Sword.GlobalDispatcher.Instance.Dispatch(Sword.BuildingModel.Const.Notify.ActiveBuilindgFingerTip, true);
            return false;
        }
        return true;
    }

	public static void Close(){
		Active(false);
	}

	public static void Clear(){
		if (starSysTr)
		{
			Sword.GameObjectUtil.DestroySelf(starSysTr.gameObject);
		}
	}
}
