/*
 * Runs the cumulative-charge rewards panel entirely through static state. TcpRpc calls request the
 * totals or pick a reward, and the replies feed InitShowStatus, InitRewardsInfo and
 * InitRewardsStatus. Open builds the panel lazily through Init, which creates one row per entry in
 * allRewadsInfo. Each row looks up its status by a 1-based string key, so the reward info and the
 * status must both be loaded before the first Open. While the panel is open, a one-second schedule
 * redraws the countdown. Close removes that schedule, and HideRootTr then hands off to Clear,
 * which destroys the panel.
 */
using System.Collections.Generic;

public class ChargeRewards : UnityEngine.MonoBehaviour
{
    /// <summary>
    /// Root of the instantiated panel. It is null until Init runs and null again after Clear, and
    /// its truthiness is the "panel exists" test used throughout the class.
    /// </summary>
    static UnityEngine.Transform rootTr = null;
    static UnityEngine.Transform chargeBtnTr = null;
    static UnityEngine.Transform endTimeTr = null;
    static UnityEngine.Transform chargeCountTr = null;

    static UnityEngine.Transform itemParentTr = null;
    static UnityEngine.Transform scrollCameraTr = null;

    /// <summary>
    /// Handle of the one-second SlowUpdate schedule; -1 means no schedule is running.
    /// </summary>
    static int schId = -1;

    /// <summary>
    /// Row transforms created by InitRewardsItems; row i shows allRewadsInfo[i].
    /// </summary>
    static List<UnityEngine.Transform> allRewardItems = new List<UnityEngine.Transform>();

    /// <summary>
    /// Each entry is a three-item list of the table key (the cost), "gold" and "itemList", built by
    /// InitRewardsInfo.
    /// </summary>
    static List<object> allRewadsInfo = new List<object>();

    /// <summary>
    /// Per-row status from the server, keyed "1", "2" and so on, so row 0 reads key "1".
    /// </summary>
    static Dictionary<string, object> allReawardsStatus = new Dictionary<string,object>();

    // can open
    static bool canOpen = true;
    /// <summary>
    /// Seconds remaining as last reported by the server; -1 until the first status reply, which
    /// keeps SlowUpdate from drawing a countdown.
    /// </summary>
    static int leftTime = -1;
    /// <summary>
    /// realtimeSinceStartup at the moment leftTime arrived, so the countdown can be aged locally
    /// without asking the server again.
    /// </summary>
    static float leftTimeReceivedAt = 0f;
    static int chargedAmount = 0;


    // show state
    static int showStateFun = -1;

    public static void GetStatus()
    {
        TcpRpc.Call(RpcDispatch.RPC_SERVER_TOTAL_PAY_INFO, null);
    }

    public static void PickOneRewards(object id)
    {
        TcpRpc.Call(RpcDispatch.RPC_SERVER_TOTAL_PAY_PICK_REWARD, id);
    }

    public static void InitShowStatus(object data)
    {
        int id = UtilMath.GetJsonInt(data);
        // Only a value of 1 marks the activity as openable; any other value sets it to false.
        canOpen = id == 1?true:false;

        // Registered only once, so repeated status messages do not stack callbacks; each new day
        // re-requests the totals through GetStatus.
        if (showStateFun < 0)
        {
            showStateFun = TimeManager.RunAtNewDay(NewdayCallback, null);
        }
    }

    public static void InitRewardsInfo(object data)
    {
        allRewadsInfo.Clear();

        // The incoming argument is replaced by the table from TotalPayRewardData.GetData. Each
        // value in that table must be a dictionary holding "gold" and "itemList", or the casts and
        // lookups below fail.
        data = TotalPayRewardData.GetData();
        Dictionary<object, object> datainfo = data as Dictionary<object, object>;
        // Rows follow the dictionary's enumeration order, and row i is paired with status key i+1.
        foreach (KeyValuePair<object, object> pair in datainfo)
        {
            Dictionary<object, object> tempData = pair.Value as Dictionary<object, object>;
            List<object> oneData = new List<object>();
            
            // cost
            oneData.Add(pair.Key);
            oneData.Add(tempData["gold"]);
            oneData.Add(tempData["itemList"]);
            allRewadsInfo.Add(oneData);
        }
    }

    public static void InitRewardsStatus(object data)
    {
        // Expected shape is [leftTime, chargedAmount, status dictionary]; the cast throws if data
        // is not a List<object>.
        List<object> comdata = (List<object>)data;
        allReawardsStatus.Clear();

        leftTime = UtilMath.GetJsonInt(comdata[0]);
        // Example: leftTime 3600 received at 10.0s is drawn at 70.5s as 3600 - (int)60.5 = 3540.
        leftTimeReceivedAt = UnityEngine.Time.realtimeSinceStartup;
        chargedAmount = UtilMath.GetJsonInt(comdata[1]);
        allReawardsStatus = (Dictionary<string, object>)comdata[2];

        // Rows are redrawn only while the panel exists and is visible; otherwise Init draws them
        // from the current status on the next Open.
        if (rootTr && rootTr.gameObject.activeInHierarchy)
        {
            UpdateRewards();
        }
    }

#region button event

    public static void OnChargeBtnClicked(UIEventSender evtsender)
    {
        AudioManager.PlayFirstLevelBtnAudio();
        if (rootTr)
        {
            // Only hides the panel, with no Clear, before opening the VIP view, so the countdown
            // schedule keeps running.
            rootTr.gameObject.SetActive(false);
        }
        Sword.Singleton<Sword.ViewMgr>.Instance.Open(Sword.ViewMgr.Old.VipCtrl);
    }

    public static void OnCloseBtnClicked(UIEventSender evtsender)
    {
        AudioManager.PlayFirstLevelBtnAudio();
        Close();
    }

#endregion

    public static bool CanOpen()
    {
        return true;
    }

    public static void Open()
    {
        if (!CanOpen())
        {
            TinyTip.ShowTips("该活动暂未开启，敬请期待！");
            return;
        }

        Sword.Singleton<Sword.ViewMgr>.Instance.Close(Sword.ViewMgr.Old.MainInfo_JustClose);
        Sword.Singleton<Sword.ViewMgr>.Instance.Close(Sword.ViewMgr.Old.BuildingMenu);
        
        // After Close destroys the panel through Clear, the next Open rebuilds it from the prefab.
        if (!rootTr)
        {
            Init();
        }

        // set root active
        rootTr.gameObject.SetActive(true);

        // Close disables these colliders, so every Open turns them back on.
        rootTr.Find(UIChargeRewards.NAME_CHARGE_REWARDS_CLOSE_BTN)
            .gameObject.GetComponent<UnityEngine.BoxCollider>().enabled = true;

        chargeBtnTr.gameObject.GetComponent<UnityEngine.BoxCollider>().enabled = true;

        // Only one countdown schedule may exist at a time.
        if (schId == -1)
        {
            schId = TimeManager.RunTimeEvery(1f, SlowUpdate, null);
        }
    }

    public static void Close()
    {
        // Requires a built panel: rootTr, chargeBtnTr and itemParentTr are used here before
        // HideRootTr's null check.
        rootTr.Find(UIChargeRewards.NAME_CHARGE_REWARDS_CLOSE_BTN)
            .gameObject.GetComponent<UnityEngine.BoxCollider>().enabled = false;

        chargeBtnTr.gameObject.GetComponent<UnityEngine.BoxCollider>().enabled = false;

        // hide item
        itemParentTr.gameObject.SetActive(false);

        if (schId != -1)
        {
            TimeManager.RemoveSchedule(schId);
            schId = -1;
        }

        // HideRootTr reopens the main info view and then calls Clear, which destroys the panel.
        HideRootTr(null);
    }

    public static void Clear()
    {
        schId = -1;

        chargeBtnTr = null;
        
        canOpen = true;

        // The rows are children of the panel, so destroying rootTr below removes them along with
        // it.
        allRewardItems.Clear();

       	if (rootTr)
	{
	    UIManager.DestoryUI(rootTr);
	    rootTr = null;
	}
    }

    static void Init()
    {
        string panelname = UIChargeRewards.NAME_CHARGE_REWARDS_PANEL;
        string panelbypath = "UI/ChargeRewards/ChargeRewardsPanel";
        // The panel is named NAME_CHARGE_REWARDS_PANEL under StretchPanel, so the absolute PATH_
        // constants in UIChargeRewards resolve to its children.
        rootTr = UIManager.InstantiateToParent(panelbypath, "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel", panelname);
        
        chargeBtnTr = UIManager.GetUITransform(UIChargeRewards.PATH_CHARGE_REWARDS_CHARGE_BTN);

        endTimeTr = UIManager.GetUITransform(UIChargeRewards.PATH_CHARGE_REWARDS_END_TIME);

        chargeCountTr = UIManager.GetUITransform(UIChargeRewards.PATH_CHARGE_REWARDS_CHARGE_COUNT);

        itemParentTr = UIManager.GetUITransform(UIChargeRewards.PATH_REWARD_ITEMS_PARENT);

        scrollCameraTr = UIManager.GetUITransform(UIChargeRewards.PATH_REWARD_ITEMS_CAMERA);

#region 设置camera的相关的东西
        UIViewport cameraViewScroll = scrollCameraTr.GetComponent<UIViewport>();
        // The scroll viewport renders relative to the main UI camera.
        cameraViewScroll.sourceCamera = UIManager.GetUITransform("/ALL_UI/UIRoot/Camera").GetComponent<UnityEngine.Camera>();
#endregion

        // init all rewards item
        InitRewardsItems(scrollCameraTr.GetComponent<UIDraggableCamera>());
    }

    static void InitRewardsItems(UIDraggableCamera dragCamera)
    {
        allRewardItems.Clear();

        string itempath = "UI/ChargeRewards/ChargeRewardItem";

        // Rows are spaced vertically: row i sits at y = i * -120, so the third row (i = 2) is at
        // -240.
        int backHigh = -120;    // 背景底盘的高度
        UnityEngine.Transform itemTr = null;

        for (int i = 0; i < allRewadsInfo.Count; ++i)
        {
            itemTr = UIManager.InstantiateToParent(itempath, UIChargeRewards.PATH_REWARD_ITEMS_PARENT, string.Format("RewardItem{0}", i));
            itemTr.localPosition = new UnityEngine.Vector3(0, i * backHigh, 0);
            // Dragging any row scrolls the list's draggable camera.
            itemTr.GetComponent<UIDragCamera>().draggableCamera = dragCamera;
            allRewardItems.Add(itemTr);

            // Throws KeyNotFoundException if allReawardsStatus lacks key i+1, for example before
            // any status reply has arrived.
            UpdateOneRewardItem(itemTr, i);
        }

        UpdateChargedAmount();
    }

    static void UpdateRewards()
    {
        // Loops to the count of allRewadsInfo and indexes allRewardItems with it, so both lists
        // must be the same length.
        for (int i = 0; i < allRewadsInfo.Count; ++i)
        {
            UpdateOneRewardItem(allRewardItems[i], i);
        }

        UpdateChargedAmount();
    }

    static void UpdateOneRewardItem(UnityEngine.Transform itemTr, int index)
    {
        ChargeRewardItem item = itemTr.GetComponent<ChargeRewardItem>();
        int status = UtilMath.GetJsonInt(allReawardsStatus[(index + 1).ToString()]);
        item.InitUI(allRewadsInfo[index], status);
    }

    static void UpdateChargedAmount()
    {
        if (!chargeCountTr)
        {
            return;
        }

        chargeCountTr.Find("Count").GetComponent<UILabel>()
            .text = string.Format("累计充值: [FF0000]{0}[-]军费", chargedAmount);
    }

    static void HideRootTr(object args)
    {
        // With no panel, returns without reopening the main info view or clearing state.
        if (!rootTr)
        {
            return;
        }

        Sword.Singleton<Sword.ViewMgr>.Instance.Open(Sword.ViewMgr.Old.MainInfo_JustOpen);
        Clear();
    }

    static void SlowUpdate(object args)
    {
        if (!endTimeTr)
        {
            return;
        }

        // No status reply has arrived yet, so there is nothing to count down.
        if (leftTime < 0)
        {
            return;
        }

        // leftTime counts from when the reply arrived, so the seconds elapsed since then are
        // subtracted; it can go negative once time runs out.
        int leftTimeActual = leftTime - (int)(UnityEngine.Time.realtimeSinceStartup - leftTimeReceivedAt);
        endTimeTr.Find("Time").GetComponent<UILabel>().text = string.Format(" 还剩下{0}:{1}结束"
            , "[FF981A][-]"
            , UtilMath.FormatColourCdTime(leftTimeActual, "[00FF00]"));
    }

    static void NewdayCallback(object args)
    {
        // At the start of a new day, the status is requested again so the countdown and amounts
        // are refreshed.
        GetStatus();
    }
}
