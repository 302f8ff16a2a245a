/*
 * Drives a singleton panel for picking a PVP opponent, with two tabs: a list of players from the
 * server, shown in up to ten slots, and a random target whose refresh has a resource cost.
 * Requests go out through TcpRpc, and the static handlers OnGetPvpAllList, OnGetRandomPvp and Deal
 * cache each reply on the instance and redraw from it. A null cache means no data yet, and the
 * hassend flags keep to one request in flight per tab. In alliance vanguard mode the normal
 * fetches and replies are skipped, and fight clicks start a shilian fight instead. A coroutine
 * refreshes a daily first-victory countdown once a second while the panel is enabled.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PvpFightChoose : MonoBehaviour
{
    /// <summary>
    /// Root of the panel, shared by the static methods. Clear destroys it and nulls it together
    /// with instance.
    /// </summary>
    static GameObject myui;

    GameObject loading;

	/// <summary>
	/// Chooses the view YieldSetHide opens after the panel closes: FightChooseCtrl when true, the
	/// main info view otherwise.
	/// </summary>
	public bool CloseOpenFightChoose;
	
    static string MAIN_UI_PATH = "UI/Panels/PvpFightChoose";

    enum PvpFlag    //分页标识
    {
        ALLPLAYER = 0,
        RANDOM,
    }

    /// <summary>
    /// Defaults to ALLPLAYER, which matches the tab Awake highlights.
    /// </summary>
    PvpFlag mPvpFlag;
    Vector3 startpoint = new Vector3(1005f, -1103.7f, 0.0f);

    /// <summary>
    /// Raw server replies, null until received or after a refresh drops them. A null value makes
    /// GetPvpAllList or GetRandomTarget send a request.
    /// </summary>
    System.Collections.Generic.List<object> pvpplayerlistdata;
    System.Collections.Generic.List<object> pvprandomplayerdata;

    /// <summary>
    /// Set when a request is sent and cleared by the reply handler, so repeated clicks during
    /// loading do not send duplicates.
    /// </summary>
    private bool hassendgetpvpalllist;
    private bool hassendgetpvprandom;
	/// <summary>
	/// Set by OpenAllianceVanguardList and cleared by Clear, Hide and the close button. While true,
	/// GetList stops, OnGetPvpAllList ignores replies and fight clicks go to ReqStartShilian.
	/// </summary>
	private bool isAllianceVanguardGuide;

	private static int shilian;

    private static Transform allPlayerBtn;
    private static Transform randomPlayerBtn;

    const string CHANNEL_BTN_ICON_ACTIVE = "button_sil02";
    const string CHANNEL_BTN_ICON_UNACTIVE = "button_sil01";

    /// <summary>
    /// Tab currently shown as chosen. ChangeTabBtnState switches it back to the unchosen look
    /// before highlighting the new one.
    /// </summary>
    private static Transform curTabBtnTr;

    private static UILabel firstVictoryCountDown;
    private static UILabel firstVictoryDesc;
    /// <summary>
    /// From the server's valid field. CountDown treats -1 as stop, 0 as wait, 1 as available, and
    /// other values as counting down to firstVictoryTime.
    /// </summary>
    private static int firstVictoryStatus;
    private static int firstVictoryRate;
    /// <summary>
    /// Server time at which first victory becomes available, or 0 when the reply has no expire
    /// field.
    /// </summary>
    private static int firstVictoryTime;

    private static PvpFightChoose instance;
    protected PvpFightChoose() { }

    #region Logic

    public static Transform CurTabBtnTr
    {
        get { return curTabBtnTr; }
    }
    /// <summary>
    /// 设置可见性 过多花样动画专用
    /// </summary>
    /// <param name="visible"></param>
    public void SetDynamicVisible(bool visible)
    {
        if (visible)
        {
            SetActive(true);
            Sword.Singleton<Sword.ViewMgr>.Instance.Close(Sword.ViewMgr.Old.BuildingMenu);
            Sword.Singleton<Sword.ViewMgr>.Instance.Close(Sword.ViewMgr.Old.MainInfo_JustClose);
            FightChooseCtrl.Hide();
        }
        else
        {
            // The close button's collider is turned off so it cannot be clicked again while the
            // deferred teardown is pending.
            myui.transform.Find("Middle/CloseBtn").gameObject.GetComponent<BoxCollider>().enabled = false;
            StartCoroutine(YieldSetHide(0f));
        }
    }

    /// <summary>
    /// 设置一堆按钮是否显示
    /// </summary>
    /// <param name="active"></param>
    public void SetActive(bool active)
    {
        // LeftBtns and RefleshBtn are set explicitly because OpenAllianceVanguardList turns them
        // off, and activating the root alone would leave them hidden.
        myui.SetActive(active);
        //左侧按钮
        UIManager.GetUITransform("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/PvpFightChoose/LeftBtns").gameObject.SetActive(active);
        //刷新按钮
        UIManager.GetUITransform("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/PvpFightChoose/Middle/Main/RefleshBtn").gameObject.SetActive(active);
    }

    public static void _Clear()
    {
        // In vanguard mode the panel is destroyed, because that mode turned off tabs and content
        // that a normal reopen expects to find. In other cases it is only deactivated, which keeps
        // the cached lists.
        if (instance != null && instance.isAllianceVanguardGuide && myui)
        {
            instance.isAllianceVanguardGuide = false;
            GameObject.Destroy(myui);
            myui = null;
            instance = null;
        }
        if (myui)
        {
            myui.SetActive(false);
        }
    }
    /// <summary>
    /// 清除该对象
    /// </summary>
    public static void Clear()
    {
        if (instance != null)
        {
            instance.isAllianceVanguardGuide = false;
        }
        if (myui)
        {
            GameObject.Destroy(myui);
            myui = null;
            instance = null;
        }
    }
    /// <summary>
    /// 隐藏对象
    /// </summary>
    public static void Hide()
    {
        if (instance != null)
        {
            instance.isAllianceVanguardGuide = false;
        }
        if (myui)
        {
            myui.gameObject.SetActive(false);
        }
    }

    public void OpenAllianceVanguardList(int shilianId)
    {
        // The flag is set before anything else, so the GetList coroutine queued by Awake stops
        // once its one-frame wait ends.
        isAllianceVanguardGuide = true;
        shilian = shilianId;
        SetDynamicVisible(true);

        UIManager.GetUITransform("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/PvpFightChoose/LeftBtns").gameObject.SetActive(false);
        //刷新按钮
        UIManager.GetUITransform("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/PvpFightChoose/Middle/Main/RefleshBtn").gameObject.SetActive(false);
        UIManager.GetUITransform("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/PvpFightChoose/Middle/Main/Content2").gameObject.SetActive(false);

        UIManager.GetUITransform("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/PvpFightChoose/Middle/AllPlayerBtn").gameObject.SetActive(false);
        UIManager.GetUITransform("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/PvpFightChoose/Middle/RandomPlayerBtn").gameObject.SetActive(false);

        int func = 1059;
        List<object> data = new List<object>();
        data.Add(shilianId);
        // Sends request 1059 with the shilian id as its only argument.
        TcpRpc.Call(func, data);
    }

    public static void Init()
    {
        // This only reopens a panel that already exists. It clears both caches so GetList fetches
        // fresh data. On first creation, Awake does the fetch instead.
        if (myui)
        {
            myui.gameObject.SetActive(true);
            Sword.Singleton<Sword.ViewMgr>.Instance.Close(Sword.ViewMgr.Old.MainInfo_JustClose);
            instance.pvpplayerlistdata = null;
            instance.pvprandomplayerdata = null;

            if (instance)
            {
                instance.StartCoroutine(instance.GetList());
            }
        }
    }

    IEnumerator GetList()
    {
        // Waiting one frame lets a caller that sets isAllianceVanguardGuide right after creating
        // the panel stop the normal fetch.
        yield return null;
		if(isAllianceVanguardGuide)
		{
			yield break;
		}
        GetPvpAllList();
        GetRandomTarget();
    }

    #endregion

    void Awake()
    {
        UIManager.GetUITransform("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/PvpFightChoose/Middle/Main/JunGong/Num").gameObject.GetComponent<UILabel>().text = Sword.Singleton<UserData>.Instance.Jungong.ToString();
        UIManager.GetUITransform("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/PvpFightChoose/Middle/Main/JunGong/JunXian").gameObject.GetComponent<UILabel>().text = RankInfo.GetNameByJungong(Sword.Singleton<UserData>.Instance.Jungong);

        allPlayerBtn = UIManager.GetUITransform("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/PvpFightChoose/Middle/AllPlayerBtn");
        randomPlayerBtn = UIManager.GetUITransform("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/PvpFightChoose/Middle/RandomPlayerBtn");

        firstVictoryCountDown = UIManager.GetUITransform("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/PvpFightChoose/Middle/Main/FirstVictory/Countdown").GetComponent<UILabel>();
        firstVictoryDesc = UIManager.GetUITransform("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/PvpFightChoose/Middle/Main/FirstVictory/Desc").GetComponent<UILabel>();
        firstVictoryCountDown.gameObject.SetActive(false);
        firstVictoryDesc.gameObject.SetActive(false);
        // Chooses the all-player tab to match the default mPvpFlag. The first-victory labels stay
        // hidden until OnGetFirstVictoryStatus reports a positive status.
        ChangeTabBtnState(allPlayerBtn);
        loading = UIManager.GetUITransform("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/PvpFightChoose/Middle/Main/Loading").gameObject;
        UIManager.GetUITransform("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/PvpFightChoose/Middle/Main").gameObject.SetActive(true);
        StartCoroutine(GetList());
    }

    void GetPvpAllList()
    {
        // With cached data, the list is redrawn at once, and the loading indicator is cleared only
        // when this tab is active.
        if (pvpplayerlistdata != null)
        {
            RefleshPvpAllList();
            if (mPvpFlag == PvpFlag.ALLPLAYER)
            {
                loading.SetActive(false);
                UIManager.GetUITransform("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/PvpFightChoose/Middle/Main").gameObject.SetActive(true);
            }
        }
        else
        {
            loading.SetActive(true);

            GameObject pvpAllList = UIManager.GetUITransform("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/PvpFightChoose/Middle/Main/Content2").gameObject;
            // All ten slots are hidden while loading, because RefleshPvpAllList only turns on the
            // slots it fills.
            for (int i = 1; i <= 10; i++)
            {
                pvpAllList.transform.Find("player" + i.ToString()).gameObject.SetActive(false);
            }

            if (hassendgetpvpalllist == false)
            {
                TcpRpc.Call(RpcDispatch.RPC_SERVER_GET_PVP_ALLLIST, null);
                hassendgetpvpalllist = true;
            }
        }
    }

    void GetRandomTarget()
    {
        if (pvprandomplayerdata != null)
        {
            RefleshRandomPvp();
            if (mPvpFlag == PvpFlag.RANDOM)
            {
                loading.SetActive(false);
                UIManager.GetUITransform("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/PvpFightChoose/Middle/Random").gameObject.SetActive(true);
            }
        }
        else
        {
            loading.SetActive(true);
            if (hassendgetpvprandom == false)
            {
                // The argument here is true, while the random-tab refresh button sends false.
                TcpRpc.ReqStartPVPNext(true);
                hassendgetpvprandom = true;
            }
        }
    }

    IEnumerator YieldSetHide(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        // Clear runs before the next view is opened.
        Clear();
		if (CloseOpenFightChoose)
			Sword.Singleton<Sword.ViewMgr>.Instance.Open(Sword.ViewMgr.Old.FightChooseCtrl, new object[0]);
		else
		    Sword.Singleton<Sword.ViewMgr>.Instance.Open(Sword.ViewMgr.Old.MainInfo_JustOpen, new object[0]);
    }
    IEnumerator YieldSetMiddleHide(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        // Fades Middle to alpha 0 over 0.25 seconds after the wait.
        TweenAlpha.Begin(UIManager.GetUITransform("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/PvpFightChoose/Middle").gameObject, 0.25f, 0f);
    }

    private static void ChangeTabBtnState(Transform btnTr)
    {
        if (curTabBtnTr)
        {
            // A missing background child is skipped, so a button without these children still
            // becomes the current tab.
            Transform tr =  UtilUnity.FindChild(curTabBtnTr, "Bg_Unchoosed");
            if (tr != null)
            {
                tr.gameObject.SetActive(true);
            }
            Transform tr2 =  UtilUnity.FindChild(curTabBtnTr, "Bg_Choosed");
            if (tr2 != null)
            {
                tr2.gameObject.SetActive(false);
            }
        }

        Transform tr3 = UtilUnity.FindChild(btnTr, "Bg_Unchoosed");
        if (tr3 != null)
        {
            tr3.gameObject.SetActive(false);
        }
        Transform tr4 = UtilUnity.FindChild(btnTr, "Bg_Choosed");
        if (tr4 != null)
        {
            tr4.gameObject.SetActive(true);
        }

        curTabBtnTr = btnTr;
    }

    #region Client Events

    /// <summary>
    /// 关闭本界面按钮
    /// </summary>
    /// <param name="evtSender"></param>
    public static void OnCloseBtnClicked(UIEventSender evtSender)
    {
        AudioManager.PlaySecondLevelBtnAudio();
        instance.SetDynamicVisible(false);
		// The flag is cleared after the hide starts. The teardown coroutine runs later, so Clear
		// inside it sees the flag already false.
		instance.isAllianceVanguardGuide = false;
    }
    /// <summary>
    /// 查看全服玩家分页按钮
    /// </summary>
    /// <param name="evtSender"></param>
    public static void OnAllPlayerBtnClicked(UIEventSender evtSender)
    {
        if (!instance)
        {
            return;
        }
        AudioManager.PlaySecondLevelBtnAudio();

        // Clicking the active tab is ignored, and no request is sent.
        if (instance.mPvpFlag == PvpFlag.ALLPLAYER)
        {
            return;
        }

        instance.mPvpFlag = PvpFlag.ALLPLAYER;

        ChangeTabBtnState(allPlayerBtn);
        UIManager.GetUITransform("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/PvpFightChoose/Middle/Random").gameObject.SetActive(false);
        // Both content roots are hidden. GetPvpAllList shows Main again at once when data is
        // cached, or RefleshPvpAllList shows it when the reply arrives.
        UIManager.GetUITransform("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/PvpFightChoose/Middle/Main").gameObject.SetActive(false);

        instance.GetPvpAllList();
        myui.transform.Find("Middle/Title").gameObject.GetComponent<UILabel>().text = "军衔搜索";
    }

    /// <summary>
    /// 点击随机分页按钮
    /// </summary>
    /// <param name="evtSender"></param>
    public static void OnRandomPlayerBtnClicked(UIEventSender evtSender)
    {
        if (!instance)
        {
            return;
        }
        AudioManager.PlaySecondLevelBtnAudio();
        if (instance.mPvpFlag == PvpFlag.RANDOM)
        {
            return;
        }

        instance.mPvpFlag = PvpFlag.RANDOM;

        ChangeTabBtnState(randomPlayerBtn);
        UIManager.GetUITransform("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/PvpFightChoose/Middle/Random").gameObject.SetActive(false);
        UIManager.GetUITransform("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/PvpFightChoose/Middle/Main").gameObject.SetActive(false);

        instance.GetRandomTarget();
        myui.transform.Find("Middle/Title").gameObject.GetComponent<UILabel>().text = "随机搜索";
    }

    public static void OnYanXiBtnClicked(UIEventSender evtSender)
    {
        AudioManager.PlaySecondLevelBtnAudio();
    }

    /// <summary>
    /// 点击全服玩家刷新按钮
    /// </summary>
    /// <param name="evtSender"></param>
    public static void OnRefleshBtnClicked(UIEventSender evtSender)
    {
        AudioManager.PlaySecondLevelBtnAudio();
        // Dropping the cache forces a new request, unless one is still in flight, in which case
        // only the loading state is shown.
        instance.pvpplayerlistdata = null;
        instance.GetPvpAllList();
    }

    public static void OnFightBtnClicked(UIEventSender evtSender)
    {
        // The target uid is read from the ID label next to the clicked button, which
        // RefleshPvpAllList fills with the player's key.
        string uid = evtSender.transform.parent.Find("ID").GetComponent<UILabel>().text;

		if(instance.isAllianceVanguardGuide)
		{
			if(AllianceVanguardMgr.Instance == null)
			{
				return;
			}
			// In vanguard mode the first click plays the donation animation with the uid. Later
			// clicks start the shilian fight and mark it as one.
			if(!AllianceVanguardMgr.IsDonationAnimPlayed)
			{
				AllianceVanguardMgr.Instance.StartCoroutine(AllianceVanguardMgr.Instance.PlayDonationAnim(uid));
			}
			else
			{
	            TcpRpc.ReqStartShilian(shilian, uid);
				AllianceVanguardMgr.IsShilianFight = true;
			}
			return;
		}
        
        AudioManager.PlaySecondLevelBtnAudio();
        UtilLog.LogNormal(uid);
        TcpRpc.ReqStartPVP(uid);
		AllianceVanguardMgr.IsShilianFight = false;
    }

    public static void OnGetPvpAllList(object json)
    {
        if (instance)
		{
			if(instance.isAllianceVanguardGuide)
			{
				return;
			}
            instance.hassendgetpvpalllist = false;
            // The reply is cached before redrawing, because RefleshPvpAllList reads it from the
            // instance. The military merit labels are then refreshed as well.
            instance.pvpplayerlistdata = (System.Collections.Generic.List<object>)json;
            RefleshPvpAllList();
            UIManager.GetUITransform("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/PvpFightChoose/Middle/Main/JunGong/Num").gameObject.GetComponent<UILabel>().text = Sword.Singleton<UserData>.Instance.Jungong.ToString();
            UIManager.GetUITransform("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/PvpFightChoose/Middle/Main/JunGong/JunXian").gameObject.GetComponent<UILabel>().text = RankInfo.GetNameByJungong(Sword.Singleton<UserData>.Instance.Jungong);
        }
    }

    /// <summary>
    /// 点击随机分页上的刷新按钮
    /// </summary>
    /// <param name="evtSender"></param>
    public static void OnRandomRefleshBtnClicked(UIEventSender evtSender)
    {
        AudioManager.PlaySecondLevelBtnAudio();
        if (!instance)
        {
            return;
        }

        List<object> array = instance.pvprandomplayerdata;

        // Expected reply shape: element 0 is a list holding a cost dictionary and a type. A type
        // of 1 lets the refresh request go out.
        List<object> first = (List<object>)array[0];
        int type = Convert.ToInt32(first[1]);

        Dictionary<string, object> dict = (Dictionary<string, object>)first[0];
        int cost_cash = Convert.ToInt32(dict["cash"]);
        int cost_mine = Convert.ToInt32(dict["mine"]);
        int cost_gold = Convert.ToInt32(dict["gold"]);
        int cost_anwuzhi = Convert.ToInt32(dict["dark"]);


        // When type is not 1, the first non-zero cost in the order cash, mine, gold, dark picks
        // the message. For example, cash 0 and mine 500 show the gas shortage tip with 500, and no
        // request is sent. A gold shortage opens a dialog with a recharge option.
        if (type != 1)
        {
            if (cost_cash > 0)
                TinyTip.Instance().SetTip("水晶不足" + cost_cash);
            else if (cost_mine > 0)
                TinyTip.Instance().SetTip("天然气不足" + cost_mine);
            else if (cost_gold > 0)
                AlertDialog.ShowDialog(GoToCashShop, null, "军费不足!", string.Empty, new string[] { "去充值", "返回" }, AlertDialog.Style.Welcome);
            else if (cost_anwuzhi > 0)
                TinyTip.Instance().SetTip("暗物质不足" + cost_anwuzhi);
            return;
        }

        TcpRpc.ReqStartPVPNext(false);
    }

    private static void GoToCashShop(bool isSure, object args)
    {
        // Dialog callback. Only the confirm choice closes this panel and opens the VIP view.
        if (!isSure) return;

        AudioManager.PlaySecondLevelBtnAudio();
        Clear();
        Sword.Singleton<Sword.ViewMgr>.Instance.Open(Sword.ViewMgr.Old.VipCtrl, new object[0]);
    }

    static void RefleshPvpAllList()
    {
        if (!instance)
        {
            return;
        }

        // Element 0 is a dictionary keyed by player uid. Each value is a list of [info, military
        // merit, battle power, name]. Entries fill slots player1, player2 and so on in dictionary
        // order, so the reply has to fit the slots in Content2.
        Dictionary<string, object> dict = (Dictionary<string, object>)instance.pvpplayerlistdata[0];
        GameObject pvpAllList = UIManager.GetUITransform("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/PvpFightChoose/Middle/Main/Content2").gameObject;
        int i = 1;
        foreach (string k in dict.Keys)
        {
            List<object> item = (List<object>)dict[k];

            Dictionary<string, object> info = (Dictionary<string, object>)item[0];
            int jungong = Convert.ToInt32(item[1]);
            int battlepower = Convert.ToInt32(item[2]);
            string name = (string)item[3];

            pvpAllList.transform.Find("player" + i.ToString()).gameObject.SetActive(true);
            // The rank name is derived from the military merit value, and the key becomes the ID
            // label that OnFightBtnClicked reads.
            pvpAllList.transform.Find("player" + i.ToString() + "/Level").gameObject.GetComponent<UILabel>().text = RankInfo.GetNameByJungong(jungong);
            pvpAllList.transform.Find("player" + i.ToString() + "/ID").gameObject.GetComponent<UILabel>().text = k;
            pvpAllList.transform.Find("player" + i.ToString() + "/Name").gameObject.GetComponent<UILabel>().text = name;

            i++;
        }

        if (instance.mPvpFlag == PvpFlag.ALLPLAYER)
        {
            instance.loading.SetActive(false);
            UIManager.GetUITransform("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/PvpFightChoose/Middle/Main").gameObject.SetActive(true);
        }
    }

    public static void OnGetRandomPvp(object json)
    {

        if (instance)
        {
            instance.hassendgetpvprandom = false;
            instance.pvprandomplayerdata = (System.Collections.Generic.List<object>)json;
            RefleshRandomPvp();
        }
    }

    public static void Deal(object rpcData)
    {
        List<object> pvp_targetsResult = (List<object>)rpcData;
        // Deal hands the reply to an active PVP fight when there is one. Otherwise it treats the
        // reply as a new random target for the panel. When FightCtrl.instance exists but no PVP
        // fight is running, the reply is dropped.
        List<object> first = (List<object>)pvp_targetsResult[0];
        if (FightCtrl.instance)
        {
            if (FightCtrl.InFightScene() && (FightCtrl.instance.fightLogic as PVPFightLogic) != null)
            {
                PVPFightLogic logic = (PVPFightLogic)FightCtrl.instance.fightLogic;
                logic.RefleshNext(rpcData);
            }
        }
        else if (instance != null)
        {
            // Both caches are dropped, so the all-player list is fetched again the next time
            // GetPvpAllList runs.
            instance.pvpplayerlistdata = null;
            instance.pvprandomplayerdata = null;
            OnGetRandomPvp(rpcData);
        }
    }

    static void RefleshRandomPvp()
    {
        if (!instance)
        {
            return;
        }
        List<object> data = instance.pvprandomplayerdata;

        List<object> first = (List<object>)data[0];
        int type = Convert.ToInt32(first[1]);

        Dictionary<string, object> dict = (Dictionary<string, object>)first[0];

        int cost_cash = Convert.ToInt32(dict["cash"]);
        int cost_mine = Convert.ToInt32(dict["mine"]);
        int cost_gold = Convert.ToInt32(dict["gold"]);
        int cost_anwuzhi = Convert.ToInt32(dict["dark"]);

        // The icon and number show the first non-zero cost in the order cash, mine, gold, dark. If
        // all four are zero, the button keeps its previous icon and number.
        if (cost_cash > 0)
        {
            myui.transform.Find("Middle/Random/FightBtn/icon").gameObject.GetComponent<UISprite>().spriteName = "jingkuang";
            myui.transform.Find("Middle/Random/FightBtn/Num").gameObject.GetComponent<UILabel>().text = cost_cash.ToString();
        }
        else if (cost_mine > 0)
        {
            myui.transform.Find("Middle/Random/FightBtn/icon").gameObject.GetComponent<UISprite>().spriteName = "qikuang";
            myui.transform.Find("Middle/Random/FightBtn/Num").gameObject.GetComponent<UILabel>().text = cost_mine.ToString();
        }
        else if (cost_gold > 0)
        {
            myui.transform.Find("Middle/Random/FightBtn/icon").gameObject.GetComponent<UISprite>().spriteName = "junfei";
            myui.transform.Find("Middle/Random/FightBtn/Num").gameObject.GetComponent<UILabel>().text = cost_gold.ToString();
        }
        else if (cost_anwuzhi > 0)
        {
            myui.transform.Find("Middle/Random/FightBtn/icon").gameObject.GetComponent<UISprite>().spriteName = "anwuzhi";
            myui.transform.Find("Middle/Random/FightBtn/Num").gameObject.GetComponent<UILabel>().text = cost_anwuzhi.ToString();
        }


        // The number turns green when type is 1, the same case in which OnRandomRefleshBtnClicked
        // sends the request, and red otherwise.
        if (type == 1)
        {
            myui.transform.Find("Middle/Random/FightBtn/Num").gameObject.GetComponent<UILabel>().color = Color.green;
        }
        else
        {
            myui.transform.Find("Middle/Random/FightBtn/Num").gameObject.GetComponent<UILabel>().color = Color.red;
        }

        if (instance.mPvpFlag == PvpFlag.RANDOM)
        {
            instance.loading.SetActive(false);
            UIManager.GetUITransform("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/PvpFightChoose/Middle/Random").gameObject.SetActive(true);
        }
    }


    /// <summary>
    /// 设置关闭打开另一个相关界面
    /// </summary>
    public void SetCloseOpenFightChoose(bool close)
    {
        CloseOpenFightChoose = close;
    }

    #endregion
    /// <summary>
    /// 返回PvpFightChoose的实例
    /// </summary>
    /// <returns></returns>
    public static PvpFightChoose Instance()
    {
        // Awake runs inside AddComponent and already uses the panel's transforms, so the prefab is
        // instantiated first.
        if (instance == null)
        {
            myui = UIManager.InstantiateToParent(MAIN_UI_PATH, "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel", "PvpFightChoose").gameObject;

            if (!myui.GetComponent<PvpFightChoose>())
            {
                instance = myui.AddComponent<PvpFightChoose>();
            }
        }

        return instance;
    }

    /// <summary>
    /// Same as OnGetPvpAllList but without the vanguard check. It also turns Content2 back on,
    /// which vanguard mode hides.
    /// </summary>
    public static void OnGetRobotAllList(object json)
    {
        if (instance)
        {
            instance.hassendgetpvpalllist = false;
            instance.pvpplayerlistdata = (System.Collections.Generic.List<object>)json;
            RefleshPvpAllList();
            UIManager.GetUITransform("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/PvpFightChoose/Middle/Main/Content2").gameObject.SetActive(true);
        }
    }

    public static void OnGetFirstVictoryStatus(object json)
    {
        // This relies on Awake having cached the static labels. valid and rate are required, and
        // expire is optional.
        Dictionary<string, object> data = (Dictionary<string, object>)json;
        firstVictoryStatus = Convert.ToInt32(data["valid"]);
        firstVictoryRate = Convert.ToInt32(data["rate"]);
        firstVictoryTime = data.ContainsKey("expire") ? Convert.ToInt32(data["expire"]) : 0;
        firstVictoryCountDown.gameObject.SetActive(firstVictoryStatus > 0);
        firstVictoryDesc.gameObject.SetActive(firstVictoryStatus > 0);
    }

    void OnEnable()
    {
        // Starts the countdown each time the panel becomes active.
        StartCoroutine(CountDown());
    }

    IEnumerator CountDown()
    {
        Sword.Singleton<Sword.ViewMgr>.Instance.Close(Sword.ViewMgr.Old.MainInfo);
        if (firstVictoryCountDown == null || firstVictoryDesc == null)
        {
            yield break;
        }
        // A status of -1 hides both labels and ends the loop for this activation. A status of 0
        // checks again every frame until OnGetFirstVictoryStatus changes it.
        if (firstVictoryStatus == -1)
        {
            firstVictoryCountDown.gameObject.SetActive(false);
            firstVictoryDesc.gameObject.SetActive(false);
            yield break;
        }
        while (true)
        {
            if (firstVictoryStatus == 0)
            {
                yield return null;
                continue;
            }
            int t = firstVictoryTime - TimeManager.GetServerTime();
            // Status 1, or a reached expiry, shows the available text. Otherwise the remaining
            // seconds are formatted: for example, an expiry 1000 seconds ahead formats 1000. The
            // text refreshes every second.
            firstVictoryCountDown.text = firstVictoryStatus == 1 || t <= 0 ? "每日首胜[00FF00]可用[-]" : string.Format("每日首胜倒计时: [FF0000]{0}[-]", UtilMath.FormatCdTime(firstVictoryTime - TimeManager.GetServerTime()));
            // A rate of 2 reads as double, and any other rate is printed as its number, such as 3.
            firstVictoryDesc.text = string.Format("每日pvp首胜奖励{0}倍资源和军功", firstVictoryRate == 2 ? "双" : firstVictoryRate.ToString());
            yield return new WaitForSeconds(1);
        }
    }
    void OnDisable()
    {
        // Stops the countdown loop when the panel is deactivated.
        StopCoroutine("CountDown");
    }
}
