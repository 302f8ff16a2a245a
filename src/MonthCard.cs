/*
 * Runs a month-card reward panel entirely from static state, so there is one panel and one set of
 * server values per process. InitShowState decides whether the activity may be shown and registers
 * a single new-day callback that calls GetStatus. InitRewardsInfo stores the reward status,
 * seconds left and days left, then refreshes the buttons and the login-activity count. Open needs
 * stored status and canShow; it builds the panel on first use and starts a one-second label
 * refresh, which Close cancels before fading out and destroying the panel. A pick click sends a
 * request and sets a flag, so the next Picked status shows a success tip once.
 */
using System;
using System.Collections.Generic;
using Sword;
using UnityEngine;

public class MonthCard : MonoBehaviour
{
    /// <summary>
    /// The order of these values matters: CanPickBtnActive and CanEndTimeActive compare with &gt;=
    /// and &lt;, so NotInited and CanBeBuy fall below CanBePicked, and Picked sits above it.
    /// </summary>
    private enum ShowStatus
    {
        /// <summary>
        /// 未初始化
        /// </summary>
        NotInited = -1,
        /// <summary>
        /// 未购买
        /// </summary>
        CanBeBuy = 0,
        /// <summary>
        /// 可领奖
        /// </summary>
        CanBePicked = 1,
        /// <summary>
        /// 已领取
        /// </summary>
        Picked = 2,
    }

    /// <summary>
    /// Transforms of the instantiated panel, which are null until Init runs and again after
    /// ClearUI.
    /// </summary>
    private static Transform rootTr;
    private static Transform endTimeTr;
    private static Transform leftDaysTr;
    private static Transform chargeBtnTr;
    private static Transform pickBtnTr;

    /// <summary>
    /// 活动可显示
    /// </summary>
    private static bool canShow;
    /// <summary>
    /// 剩余时间
    /// </summary>
    private static int leftTime = -1;
    /// <summary>
    /// realtimeSinceStartup at the moment leftTime arrived, so SlowUpdate can subtract the elapsed
    /// seconds without the server resending the value.
    /// </summary>
    private static float leftTimeReceivedAt;
    private static int leftDays = -1;
    private static ShowStatus showStatus = ShowStatus.NotInited;
    /// <summary>
    /// Id of the one-second SlowUpdate schedule; -1 means none is running, which keeps Open from
    /// starting a second one.
    /// </summary>
    private static int schId = -1;
    /// <summary>
    /// Id of the new-day callback; only its sign is checked, so the callback is registered once
    /// however often InitShowState runs.
    /// </summary>
    private static int stateFun = -1;

    /// <summary>
    /// Set when a pick request is sent and cleared when a Picked status arrives, so the success tip
    /// appears once per pick rather than on every status refresh.
    /// </summary>
    private static bool picked;

    public static void InitShowState(object data)
    {
        UtilLog.LogNormal("InitShowState  :\t"+data.ToString());
        // The payload is read as an integer; only 1 enables the activity, and any other value
        // hides it.
        int dataNum = UtilMath.GetJsonInt(data);
        canShow = dataNum==1;
        if (stateFun < 0)
        {
            stateFun = TimeManager.RunAtNewDay(NewdayCallback);
        }
    }

    public static void InitRewardsInfo(object data)
    {
        // Expects at least three entries in this order: status, seconds left, days left.
        List<object> list = (List<object>)data;
        // Any integer is cast without a range check; a value that matches no ShowStatus member
        // reaches the default branch of OnPickBtnClicked and does nothing there.
        showStatus = (ShowStatus)UtilMath.GetJsonInt(list[0]);
        leftTime = UtilMath.GetJsonInt(list[1]);
        leftTimeReceivedAt = UnityEngine.Time.realtimeSinceStartup;
        leftDays = UtilMath.GetJsonInt(list[2]);
        // The button updates do nothing while the panel is not built, but the count update runs
        // either way.
        UpdateUIStatus();
        UpdateCountNum();
        if (showStatus == ShowStatus.Picked)
		{
            if (picked==true) 
			{
                picked = false;
                TinyTip.ShowTips("恭喜您领取了月卡奖励！");
			}
		}
    }

    public static void GetStatus()
    {
        TcpRpc.Call(RpcDispatch.RPC_SERVER_YUEKA_INFO);
    }

    public static bool CanOpen()
    {
        return canShow;
    }

    public static void Open()
    {
        if (showStatus == ShowStatus.NotInited)
        {
            UtilLog.LogWarning("数据还未初始化!");
            return;
        }
        if (!CanOpen())
        {
			TinyTip.ShowTips("该活动暂未开启，敬请期待！");
            return;
        }
        Singleton<ViewMgr>.Instance.Close(ViewMgr.Old.MainInfo_JustClose);
        Singleton<ViewMgr>.Instance.Close(ViewMgr.Old.BuildingMenu);
        // rootTr is null on first open and again after HideRootTr destroys the panel, so the panel
        // is rebuilt each time it is reopened after a close.
        if (!rootTr)
        {
            Init();
        }
        rootTr.gameObject.SetActive(true);
        ShowEffect(true);
        // If Open runs within the 0.2 second fade after Close, the same panel is reused with its
        // colliders still disabled, so they are turned back on here.
        rootTr.Find("CloseBtn").gameObject.GetComponent<BoxCollider>().enabled = true;
        chargeBtnTr.gameObject.GetComponent<BoxCollider>().enabled = true;
        UpdateUIStatus();
        if (schId == -1)
        {
            schId = TimeManager.RunTimeEvery(1f, SlowUpdate);
        }
    }

    public static void Close()
    {
        ShowEffect(false);
        // Hiding waits 0.2 seconds for the fade effect; HideRootTr then reopens the main info view
        // that Open closed and destroys the panel.
        TimeManager.RunAfterTime(0.2f, HideRootTr);
        // Disabling the colliders stops further clicks during the fade.
        rootTr.Find("CloseBtn").gameObject.GetComponent<BoxCollider>().enabled = false;
        chargeBtnTr.gameObject.GetComponent<BoxCollider>().enabled = false;
        if (schId != -1)
        {
            TimeManager.RemoveSchedule(schId);
            schId = -1;
        }
    }

    public static void Clear(bool isDel)
    {
        if (isDel)
        {
            // Resetting these values makes Open refuse with a warning until new status data
            // arrives, and lets the next Open start a new schedule.
            schId = -1;
            leftTime = -1;
            showStatus = ShowStatus.NotInited;
        }
        ClearUI();
    }

    public static void ClearUI()
    {
        endTimeTr = null;
        leftDaysTr = null;
        chargeBtnTr = null;
        pickBtnTr = null;
        if (rootTr)
        {
            UIManager.DestoryUI(rootTr);
            rootTr = null;
        }
    }

    public static void OnChargeBtnClicked(UIEventSender evtsender)
    {
        AudioManager.PlayFirstLevelBtnAudio();
        // The panel is only deactivated, not destroyed, and the SlowUpdate schedule keeps running.
        if (rootTr)
        {
            rootTr.gameObject.SetActive(false);
        }
        Singleton<ViewMgr>.Instance.Open(ViewMgr.Old.VipCtrl);
    }

    public static void OnCloseBtnClicked(UIEventSender evtsender)
    {
        AudioManager.PlayFirstLevelBtnAudio();
        MonthCard.Close();
    }

    public static void OnPickBtnClicked(UIEventSender evtsender)
    {
        AudioManager.PlayFirstLevelBtnAudio();
        switch (showStatus)
        {
            case ShowStatus.CanBeBuy:
                TinyTip.ShowTips("请先购买月卡！");
                break;
            case ShowStatus.CanBePicked:
                picked = true;
                PickRewards();
                break;
            case ShowStatus.Picked:
                TinyTip.ShowTips("您今天已经领取了奖励！");
                break;
            // NotInited lands here and gets no tip.
            default:
                break;
        }
    }

    public static bool CanPick()
    {
        return showStatus == ShowStatus.CanBePicked;
    }

    public static void SetNewAccount()
    {
        if(CanPick())
            LoginActivity.SetNewCountByActivityID(LoginActivity.ActivityID.MonthCard, 1);
    }

    private static void Init()
    {
        string uiPath = "UI/Panels/MonthCardPanel";
        string parentPath = "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel";
        rootTr = UIManager.InstantiateToParent(uiPath, parentPath, "MonthCardPanel");
        endTimeTr = UIManager.GetUITransform(parentPath + "/MonthCardPanel/EndTime");
        leftDaysTr = UIManager.GetUITransform(parentPath + "/MonthCardPanel/LeftDays");
        chargeBtnTr = UIManager.GetUITransform(parentPath + "/MonthCardPanel/ChargeBtn");
        pickBtnTr = UIManager.GetUITransform(parentPath + "/MonthCardPanel/PickBtn");

        // Fills the labels at once, instead of leaving them empty until the first scheduled tick
        // one second later.
        SlowUpdate(null);
    }

    private static void PickRewards()
    {
        TcpRpc.Call(RpcDispatch.RPC_SERVER_YUKA_PICK_REWARD);
    }

    private static void ShowEffect(bool show)
    {
        if (!rootTr)
        {
            return;
        }
        rootTr.gameObject.GetComponent<FightChooseEffect>().DelayShow(show);
    }

    private static void HideRootTr(object args)
    {
        if (!rootTr)
        {
            return;
        }

        Singleton<ViewMgr>.Instance.Open(ViewMgr.Old.MainInfo_JustOpen);
        ClearUI();
    }

    private static void SlowUpdate(object args)
    {
        // The schedule can outlive the panel, so this returns early once ClearUI has dropped the
        // labels.
        if (!endTimeTr || !leftDaysTr)
        {
            return;
        }
        // Counts down from the server value using time since it arrived. For example, leftTime 3600
        // received 100 seconds ago shows 3500.
        int time = leftTime - (int)(UnityEngine.Time.realtimeSinceStartup - leftTimeReceivedAt);
        // A leftTime of -1 (never received) or 0 shows the ended text, as does a countdown that
        // has run out.
        if (leftTime <= 0 || time <= 0)
        {
            endTimeTr.GetComponent<UILabel>().text = "已结束";
            return;
        }
        endTimeTr.GetComponent<UILabel>().text = String.Format(" 还剩下{0}:{1}结束", "[FF981A][-]", UtilMath.FormatColourCdTime(time, "[00FF00]"));
        leftDaysTr.GetComponent<UILabel>().text = String.Format(" 还可以领取[00FF00]{0}[-]天", leftDays);
    }

    private static void UpdateCountNum()
    {
        if (CanPick())
        {
            LoginActivity.SetNewCountByActivityID(LoginActivity.ActivityID.MonthCard, 1);
            LoginActivity.SetTotalNewCount();
        }
    }

    private static void UpdateUIStatus()
    {
        ActiveChargeBtn(CanChargeBtnActive());
        ActivePickBtn(CanPickBtnActive());
        ActiveEndTimeLabel(CanEndTimeActive());
    }

    private static bool CanChargeBtnActive()
    {
        return showStatus == ShowStatus.CanBeBuy;
    }

    private static bool CanPickBtnActive()
    {
        // True for both CanBePicked and Picked, so the pick button stays visible after picking and
        // its click then shows the already-picked tip.
        return showStatus >= ShowStatus.CanBePicked;
    }

    private static bool CanEndTimeActive()
    {
        // True for NotInited and CanBeBuy, the states in which the end-time label is shown.
        return showStatus < ShowStatus.CanBePicked;
    }

    private static void ActiveChargeBtn(bool active)
    {
        if (!chargeBtnTr)
        {
            return;
        }
        chargeBtnTr.gameObject.SetActive(active);
    }

    private static void ActivePickBtn(bool active)
    {
        if (!pickBtnTr)
        {
            return;
        }
        pickBtnTr.gameObject.SetActive(active);
    }

    private static void ActiveEndTimeLabel(bool active)
    {
        if (!endTimeTr)
        {
            return;
        }
        endTimeTr.gameObject.SetActive(active);
    }

    private static void NewdayCallback(object args)
    {
        // Asks for the status again at each new day, so the stored status and counts can be
        // refreshed.
        GetStatus();
    }
}
