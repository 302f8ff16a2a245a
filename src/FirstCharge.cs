/*
 * Keeps the state of a first-recharge panel in static fields that the server replies and the UI
 * both use. GetStatus and GetRewardList send RPCs, and the replies arrive in InitStatus and
 * InitRewardList; InitFeedbackTime stores a feedback countdown and the total paid. Open either
 * sends the player to the VIP view or builds or reactivates the panel. UpdateUI then fills in one
 * of two layouts: the charge part, with its buttons and prize list, or the feedback part, whose
 * remaining time a half-second timer refreshes. Init must run before the update methods, because
 * they read rootTr, funcsBtnTr and chargeBtnTr, and Clear removes the timer and destroys the
 * panel.
 */
using System.Collections.Generic;
using UnityEngine;
using Sword;

public class FirstCharge
{
	private const int NOT_INTIED = -1;
	private const int NOT_CHARGE = 1;
	private const int NOT_PICK_REWARDS = 2;

	/// <summary>
	/// Holds -1 until InitStatus stores the server's value. CanFirstChargeBtnShow accepts 1, 2 or
	/// any higher value, and IsFirstCharged accepts 2 or 0, so a status of 2 counts for both.
	/// </summary>
	private static int status = NOT_INTIED;
	private static Transform rootTr;
	private static Transform funcsBtnTr;
	private static Transform chargeBtnTr;
	/// <summary>
	/// Stays -1 until InitFeedbackTime runs, and only a positive value puts the panel into feedback
	/// mode. UpdateLeftTime treats it as a span added to feedBackStartTime and compares that
	/// against the server clock.
	/// </summary>
	private static int feedBackTime = -1;
    private static int rewardsInfo;
    /// <summary>
    /// Prize slots are named Prize2 up to Prize{Max_Prize_Num}. UpdatePrizeUI loops Max_Prize_Num -
    /// 1 times, so with the value 6 it fills five slots.
    /// </summary>
    private static int Max_Prize_Num = 6;
	private static int totalPay;
	/// <summary>
	/// -1 means no refresh timer is scheduled. UpdateFeedBackUI schedules one only while this is
	/// -1, and Clear resets it.
	/// </summary>
	private static int schId = -1;
	private static int feedBackStartTime;

	public static void InitFeedbackTime(object json)
	{
        // Expects a list with the feedback span first and the total paid second, so a reply that
        // is not a list of at least two items fails here. The start time is recorded only when the
        // span is positive, and the view is redrawn only if the panel exists and is visible.
        List<object> list = json as List<object>;
        feedBackTime = UtilMath.GetJsonInt(list[0]);
        totalPay = UtilMath.GetJsonInt(list[1]);

		UtilLog.LogNormal("InitFeedbackTime:\t" + feedBackTime + "\ttotalPay:\t" + totalPay);

		if (IsFeedBackActive())
		{
			feedBackStartTime = TimeManager.GetServerTime();

			if (rootTr && rootTr.gameObject.activeInHierarchy)
			{
				UpdateFeedBackUI();
			}
		}
	}

	public static void GetStatus()
	{
        TcpRpc.Call(RpcDispatch.RPC_SERVER_GET_FIRST_CHARGE_STATUS, null);
	}

	public static void InitStatus(object json)
	{
		status = UtilMath.GetJsonInt(json);
		UtilLog.LogNormal("statue is :\t" + status);

		// The reward list is requested only while the button can show, but the label update below
		// runs in every case.
		if (CanFirstChargeBtnShow())
		{
			GetRewardList();
		}

		MainInfo.ChangeChargeBtnLabel(CanFirstChargeBtnShow());
	}

	public static bool CanFirstChargeBtnShow()
	{
		return status >= NOT_CHARGE ;
	}

	public static bool IsFirstCharged()
	{
		return status == NOT_PICK_REWARDS || status == 0;
	}

	private static bool IsFeedBackActive()
	{
		return feedBackTime>0 ;
	}

	/// <summary>
    /// 初始化奖励列表
	/// </summary>
	public static void InitRewardList(object json)
	{
		rewardsInfo = UtilMath.GetJsonInt(json);
	}

	// 获取列表
	private static void GetRewardList()
	{
		TcpRpc.Call(RpcDispatch.RPC_SERVER_GET_FIRST_CHARGE_REWARD_LIST, null);
	}

	public static void Open()
	{
	    //如果已经冲完且已经领取
	    if (!CanFirstChargeBtnShow() && !IsFeedBackActive())
		{
		    Singleton<ViewMgr>.Instance.Open(ViewMgr.Old.VipCtrl);
		    return;
		}

	    // Otherwise the main info view and the building menu are closed. The panel is then built
	    // on first use or reactivated, and UpdateUI picks the charge or feedback layout.
	    Singleton<ViewMgr>.Instance.Close(ViewMgr.Old.MainInfo_JustClose);
	    Singleton<ViewMgr>.Instance.Close(ViewMgr.Old.BuildingMenu);

	    if (!rootTr)
		{
			Init();
		}
		else
		{
            rootTr.gameObject.SetActive(true);
		}
		UpdateUI();
        // Close switches this collider off, so it is switched back on every time the panel opens.
        rootTr.Find(UIFirstCharge.NAME_FIRST_CHARGE_CLOSE_BTN).gameObject.GetComponent<BoxCollider>().enabled = true;
	}

	public static void Close()
	{
        // Steps run in this order because HideRootTr destroys the panel through Clear. After that
        // rootTr is null, and the next Open rebuilds the panel with Init.
        Singleton<ViewMgr>.Instance.Open(ViewMgr.Old.MainInfo_JustOpen);
        rootTr.Find(UIFirstCharge.NAME_FIRST_CHARGE_CLOSE_BTN).gameObject.GetComponent<BoxCollider>().enabled = false;
        HideRootTr(null);
	}

	public static void JustActive(bool active)
	{
		// Shows or hides the panel without destroying it. Unlike Close, this keeps the panel's
		// state and any refresh timer.
		if (rootTr)
		{
		    rootTr.gameObject.SetActive(active);
		}
	}

	public static void Clear()
	{
	    if (schId != -1)
	    {
	        TimeManager.RemoveSchedule(schId);
            schId = -1;
	    }

	    funcsBtnTr = null;

	    if (rootTr)
	    {
	        UIManager.DestoryUI(rootTr);
	        rootTr = null;
	    }
	}

	private static void Init()
	{
	    // The panel name and this parent path together must equal
	    // UIFirstCharge.PATH_FIRST_CHARGE_PANEL. The button lookups that follow resolve full scene
	    // paths built from that value.
	    string rootTrName = UIFirstCharge.NAME_FIRST_CHARGE_PANEL;
        string rootTrPath = "UI/Panels/" + rootTrName;
        rootTr = UIManager.InstantiateToParent(rootTrPath, "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel", rootTrName);
        funcsBtnTr = UIManager.GetUITransform(UIFirstCharge.PATH_FIRST_CHARGE_FUNCS_BTN);
		chargeBtnTr = UIManager.GetUITransform(UIFirstCharge.PATH_FIRST_CHARGE_CHARGE_BTN);
	}

	private static void UpdateUI()
	{
	    if (!IsFeedBackActive())
	    {
	        UpdateFunctionBtn();
	        UpdatePrizeUI();
	    }
	    else
	    {
	        UpdateFeedBackUI();
	    }
	}

	private static void UpdateFeedBackUI()
	{
		//更新界面
		//开始赋值的时候刷新界面
		if (!rootTr)
		{
			return;
		}

	    // Swaps the charge part for the feedback part and fills both amount labels with totalPay.
	    // Both Open and InitFeedbackTime can call this method, and the schId guard below stops
	    // those repeated calls from stacking timers.
	    rootTr.Find(UIFirstCharge.NAME_FIRST_CHARGE_CHARGE_PART).gameObject.SetActive(false);
        rootTr.Find(UIFirstCharge.NAME_FIRST_CHARGE_FEEDBACK_PART).gameObject.SetActive(true);

        rootTr.Find("FeedBack/Amount0").GetComponent<UILabel>().text = totalPay.ToString();
        rootTr.Find("FeedBack/Amount1").GetComponent<UILabel>().text = totalPay.ToString();
        chargeBtnTr.gameObject.SetActive(true);
        funcsBtnTr.gameObject.SetActive(false);

        UIEventManager.RegisterClickEvent(UtilUnity.GetFullPath(rootTr.Find(UIFirstCharge.NAME_FIRST_CHARGE_FEEDBACK_PART + "/" + UIFirstCharge.NAME_FIRST_CHARGE_FUNCS_BTN)), GoToCashShop);

		if (schId == -1)
		{
            schId = TimeManager.RunTimeEvery(0.5f, UpdateLeftTime);
		}
	}

	private static void UpdateLeftTime(object args)
	{
		if (!rootTr)
		{
			return;
		}

		// Example: feedBackTime 86400, feedBackStartTime 1000 and a server time of 44200 leave
		// 43200 seconds, so the slider shows 43200 / 86400 = 0.5.
		float leftTime = feedBackTime - TimeManager.GetServerTime() + feedBackStartTime;

		if (leftTime > 0)
		{
            rootTr.Find("FeedBack/ProgressBar").GetComponent<UISlider>().value = leftTime / 86400f;
            rootTr.Find("FeedBack/LeftTime").GetComponent<UILabel>().text = string.Format("剩余{0}",UtilMath.FormatCdTime((int)leftTime)) ;
		}
		else
		{
			// Once the time runs out, the view is closed through ViewMgr, but only if it is
			// currently visible.
			if (rootTr.gameObject.activeInHierarchy)
			{
				//关掉界面
                Singleton<ViewMgr>.Instance.Close(ViewMgr.Old.FirstCharge);
			}

			if (schId > 0)
			{
				//注销定时器
				TimeManager.RemoveSchedule(schId);
			}
		}
	}

	private static void UpdateFunctionBtn()
	{
	    if (!funcsBtnTr)
	        return;
		string path = UtilUnity.GetFullPath(funcsBtnTr);
		UILabel label = funcsBtnTr.Find("Label").GetComponent<UILabel>();
		// Status 1 shows a single recharge button, and status 2 shows the charge button and a
		// reward button side by side. Any other status leaves the buttons, their positions and
		// their handlers as they were.
		switch (status)
		{
			case NOT_CHARGE:
				if (chargeBtnTr)
				{
	                chargeBtnTr.gameObject.SetActive(false);
				}
                funcsBtnTr.localPosition = new Vector3(-180f, -250f, 0f);
				UIEventManager.RegisterClickEvent(path, GoToCashShop);
				label.text = "立即充值";
				break;

			case NOT_PICK_REWARDS:
			    if (chargeBtnTr)
				{
					chargeBtnTr.gameObject.SetActive(true);
                    chargeBtnTr.localPosition = new Vector3(-275f, -250f, 0f);
				}
                funcsBtnTr.localPosition = new Vector3(-50f, -250f, 0f);
				UIEventManager.RegisterClickEvent(path, PickRewards);
				label.text = "领取奖励";
				break;
			default:
				break;
		}
	}
    private static void GoToCashShop(object args)
    {
        AudioManager.PlaySecondLevelBtnAudio();
        JustActive(false);
        Singleton<ViewMgr>.Instance.Open(ViewMgr.Old.VipCtrl);
    }

    private static void PickRewards(object args)
	{
		AudioManager.PlaySecondLevelBtnAudio();
        // The panel closes before the pick request is sent; the server's reply is handled outside
        // this class.
        Singleton<ViewMgr>.Instance.Close(ViewMgr.Old.FirstCharge);
        TcpRpc.Call(RpcDispatch.RPC_SERVER_PICK_FIRST_CHARGE_REWARD, null);
	}

	private static void UpdatePrizeUI()
	{
        Transform prizeRoot = UIManager.GetUITransform(UIFirstCharge.PATH_FIRST_CHARGE_PRIZE_ROOT);

        //奖励显示
        if (!prizeRoot)
            return;
        List<RewardUIInfo> rewards = RewardInfo.GetRewardUIInfo(rewardsInfo);
        // Slots are filled from Prize2 onward. With three rewards, Prize2 to Prize4 are shown and
        // Prize5 and Prize6 are hidden; any reward past the fifth gets no slot.
        for (int i = 0; i < Max_Prize_Num - 1; i++)
        {
            Transform prize = prizeRoot.Find(string.Format("Prize{0}", i + 2));
            if (i < rewards.Count)
            {
				//有物品的话  显示
                prize.gameObject.SetActive(true);
                UISprite itemSp = prize.Find("Icon").GetComponent<UISprite>();
                UIManager.ChangeAtlas(string.Format("Atlas/{0}.prefab", rewards[i].altasName), itemSp);
                itemSp.spriteName = rewards[i].iconName;
                prize.Find("Name").GetComponent<UILabel>().text = rewards[i].assetName;
                prize.Find("Num").GetComponent<UILabel>().text = "x " + rewards[i].amount;
            }
            else
            {
				//没有物品  隐藏
                prize.gameObject.SetActive(false);
            }
        }
	}
	
	#region close prize
	private static void HideRootTr(object args)
	{
		// The panel is deactivated first, then Clear drops the timer and destroys it, and then
		// main info is reopened.
		rootTr.gameObject.SetActive(false);

		Clear();

        Singleton<ViewMgr>.Instance.Open(ViewMgr.Old.MainInfo_JustOpen);
	}
	#endregion

    #region click events

    #region close button
    /// <summary>
    /// Bound by path in UIFirstCharge.clickEventTable. It closes through ViewMgr rather than
    /// calling Close directly.
    /// </summary>
    public static void OnCloseBtnClicked(UIEventSender evt)
    {
        AudioManager.PlaySecondLevelBtnAudio();
        Singleton<ViewMgr>.Instance.Close(ViewMgr.Old.FirstCharge);
    }
    #endregion

    #region charge button

    /// <summary>
    /// Same steps as GoToCashShop, but with the signature the static click table needs.
    /// </summary>
    public static void OnChargeBtnClicked(UIEventSender evt)
    {
        AudioManager.PlaySecondLevelBtnAudio();
        JustActive(false);
        Singleton<ViewMgr>.Instance.Open(ViewMgr.Old.VipCtrl);
    }

    #endregion

    #endregion
}
