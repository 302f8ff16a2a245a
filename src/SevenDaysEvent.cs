/*
 * Keeps the client-side state of a seven-day task event: a list of task items for each day, a
 * reward-claimed flag for each day, a final reward, and a count of pending entries in UnFinish.
 * The static On...Return handlers receive server packets and pass them to the single live
 * instance. That instance rebuilds or patches its dictionaries, recomputes UnFinish, and refreshes
 * the SevenDaysUi when one exists. Awake registers the instance, requests the event status and
 * schedules a fresh request for each new day. Open, OpenUi and UpgradeBuilding show the panel and
 * jump to other screens. The status must arrive before the task data, because ApplyData,
 * UpdateItem and UpdateFinalRewardStatue do nothing while IsEnable is false.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Sword;

public class SevenDaysEvent : MonoBehaviour
{
    /// <summary>
    /// Set in Awake and cleared in Clear; every static handler returns early while it is null, so
    /// packets that arrive before Awake or after Clear are dropped.
    /// </summary>
    private static SevenDaysEvent instance;
    public bool IsEnable;
    /// <summary>
    /// Day index from the server, capped at 8 in ApplyData; days 1 to 7 index Days and RewardStatus
    /// (as day-1), and 8 is the final-reward stage.
    /// </summary>
    public int CurrentDay;
    public string Instruction;
    /// <summary>
    /// Maps a day number to the ids of that day's items, which key into Items; ApplyData rebuilds
    /// both dictionaries whole.
    /// </summary>
    public Dictionary<int, List<int>> Days = new Dictionary<int, List<int>>();
    public Dictionary<int, SevenDaysEventItem> Items = new Dictionary<int, SevenDaysEventItem>();
    /// <summary>
    /// One entry per day from the server, then an extra slot for the final reward: ApplyData
    /// appends {0,0,0}, and UpdateFinalRewardStatue writes {0,0,gold} at index 7 when that index
    /// exists.
    /// </summary>
    public List<object> Rewards = new List<object> { };
    public bool IsFinalRewardCanPick;
    public bool IsFinalRewardPicked;
    /// <summary>
    /// Claimed flag for each day at index day-1; it stays null until the first reward packet, and
    /// UpdateFinishStatus treats fewer than seven flags as nothing pending.
    /// </summary>
    public List<bool> RewardStatus;
    /// <summary>
    /// Holds the unfinished items of the current day plus finished but unclaimed days, or the final
    /// reward once day 8 is reached; the status packet and UpdateFinishStatus overwrite the
    /// starting 5.
    /// </summary>
    public int UnFinish = 5;
    public SevenDaysUi Ui;

    public static SevenDaysEvent Instance
    {
        get
        {
            return instance;
        }
    }

    void Awake()
    {
        instance = this;
        // Only the status is requested here; the full task data comes from Open when Days is
        // empty, or from NewdayCallback.
        TcpRpc.Call(RpcDispatch.RPC_SERVER_7DAY_EVENT_STATUS, new List<object> { });
        FingerManager.RegisterEvent(FingerManager.GestureType.Tap, 501, OnTap);

        // timeId is -1 until scheduled and is reset to -1 in OnDestroy, so one component schedules
        // at most one day-change callback.
        if(timeId == -1)
        {
           timeId = TimeManager.RunAtNewDay(NewdayCallback, null);
        }
    }

    void OnDestroy()
    {
        TimeManager.RemoveSchedule(timeId);
        timeId = -1;
        FingerManager.UnregisterEvent(FingerManager.GestureType.Tap, 501);   
    }

    public static void NewdayCallback(object param)
    {
        // Requests status and full task data together; ApplyData ignores the data reply if
        // IsEnable is still false when it arrives.
        TcpRpc.Call(RpcDispatch.RPC_SERVER_7DAY_EVENT_STATUS, new List<object> { });
        TcpRpc.Call(RpcDispatch.RPC_SERVER_7DAY_EVENT, new List<object>{});
    }

    public static void OnSevenDayEventStatusReturn(object json)
    {
        if( instance == null ){
            return;
        }
        // Packet is [enabled flag, pending count]; only 1 enables the event, and any other value
        // disables it.
        List<object> packetList = (List<object>)json;
        int isEnable = Convert.ToInt32(packetList[0]);
        instance.IsEnable = isEnable == 1;
        instance.UnFinish = Convert.ToInt32(packetList[1]);
    }

    public static void OnSevenDaysEventReturn(object json)
    {
        if( instance == null ){
            return;
        }
        instance.ApplyData(json);
    }

    public static void OnSevenDaysEventRewardChanged(object json)
    {
        if (instance == null)
        {
            return;
        }
        instance.UpdateRewardStatus(json);
    }

    public static void OnSevenDaysItemUpdate(object json)
    {
        if( instance == null ){
            return;
        }
        instance.UpdateItem(json);
    }

    public static void OnSevenDaysFinalRewardStatusUpdate(object json)
    {
        if(instance == null)
        {
            return;
        }
        instance.UpdateFinalRewardStatue(json);
    }

    void UpdateFinalRewardStatue(object json)
    {
        if(!IsEnable)
        {
            return;
        }
        List<object> data =  (List<object>)json;
        // Packet is [picked flag, reward dictionary]; a missing "gold" key gives 0 gold.
        IsFinalRewardPicked = Convert.ToInt32(data[0]) == 1;
        Dictionary<string, object> reward = (Dictionary<string, object>)data[1];
        int gold = reward.ContainsKey("gold") ? Convert.ToInt32(reward["gold"]) : 0;
        // After ApplyData with seven day rewards the list has eight entries, so index 7 is
        // overwritten; with fewer entries the gold entry is appended at the next free index
        // instead.
        if(Rewards.Count > 7)
        {
            Rewards[7] = new List<object> { 0, 0, gold };
        }
        else
        {
            Rewards.Add(new List<object> { 0, 0, gold });
        }

        UpdateFinishStatus();

        if(Ui != null)
        {
            Ui.UpdateRewardStatus();
            Ui.ApplayRewards();
        }
    }

    void UpdateItem(object json)
    {
        if(!IsEnable)
        {
            return;
        }
        List<object> data = (List<object>)json;
        int id = Convert.ToInt32(data[0]);
        // Updates for ids that are not in the current task data are ignored.
        if(!Items.ContainsKey(id))
        {
            return; 
        }
        // The Current setter caps the value at Total, so progress beyond the target still reads as
        // finished.
        Items[id].Current = Convert.ToInt32(data[1]);
        if(Ui != null)
        {
            Ui.UpdateItem(Items[id]);
        }

        UpdateFinishStatus();

        LoginActivity.SetTotalNewCount();
    }

    /// <summary>
    /// Unlike the other packet handlers, this one runs even while the event is disabled.
    /// </summary>
    void UpdateRewardStatus(object json)
    {
        List<object> data = (List<object>)json;
        if (RewardStatus == null)
        {
            RewardStatus = new List<bool> { false, false, false, false, false, false, false };
        }
        // A packet whose length differs from the flag count (seven on first use) leaves every flag
        // unchanged.
        if(RewardStatus.Count == data.Count)
        {
            for(int i = 0; i < data.Count; i++)
            {
                RewardStatus[i] = Convert.ToInt32(data[i]) == 1;
            }
        }

        UpdateFinishStatus();
        if(Ui != null)
        {
            Ui.UpdateRewardStatus();
        }        
    }

    /// <summary>
    /// Returns false for days outside 1..7; a valid day must already be a key in Days, and the
    /// result is true only when every item of that day has Current equal to Total.
    /// </summary>
    public bool IsDayFinish(int day)
    {
        if(day < 1 || day > 7)
        {
            return false;
        }
        List<int> items = Days[day];
        foreach(int itemId in items)
        {
            if(!Items[itemId].IsFinish)
            {
                return false;
            }
        }
        return true;
    }

    void ApplyData(object json)
    {
        if (!IsEnable)
        {
            return;
        }

        List<object> data = (List<object>)json;

        // Packet layout: [day, instruction text, list of day rewards, dictionary from day-number
        // strings to item lists].
        CurrentDay = Convert.ToInt32(data[0]);

        // A day past 8 is clamped, so day 9 becomes 8 and the final reward is marked pickable.
        if(CurrentDay > 8)
        {
            CurrentDay = 8;
        }

        if(CurrentDay >= 8)
        {
            IsFinalRewardCanPick = true;
        }
        Instruction = data[1].ToString();

        List<object> rewards = (List<object>)data[2];
        Rewards = new List<object>();
        foreach (object reward in rewards)
        {
            List<object> r = (List<object>)reward;
            Rewards.Add(r);
        }

        Dictionary<string, object> days = (Dictionary<string, object>)data[3];
        Days = new Dictionary<int, List<int>>();
        // Each item entry is [id, desc, total?, current?, go action?]; missing trailing fields
        // default to 0 or null, and Items.Add throws if two days share an id.
        Items = new Dictionary<int, SevenDaysEventItem>();
        foreach (KeyValuePair<string, object> day in days)
        {
            List<int> dayItems = new List<int>();
            List<object> itemsData = (List<object>)day.Value;
            foreach (object item in itemsData)
            {
                List<object> itemData = (List<object>)item;
                SevenDaysEventItem sevenDaysEventItem = new SevenDaysEventItem
                {
                    Id = Convert.ToInt32(itemData[0]),
                    Desc = itemData[1].ToString(),
                    Total = itemData.Count > 2 ? Convert.ToInt32(itemData[2]) : 0,
                    Current = itemData.Count > 3 ? Convert.ToInt32(itemData[3]) : 0,
                    GoAction = itemData.Count > 4 ? itemData[4] : null
                };
                Items.Add(sevenDaysEventItem.Id, sevenDaysEventItem);
                dayItems.Add(sevenDaysEventItem.Id);
            }
            // Day keys arrive as strings and are parsed to int.
            Days.Add(Convert.ToInt32(day.Key), dayItems);
        }

        Rewards.Add(new List<object> { 0, 0, 0});

        UpdateFinishStatus();

        LoginActivity.SetTotalNewCount();
        if(Ui != null)
        {
            Ui.ApplyData();
        }
    }

    /// <summary>
    /// Expects Days to hold every day 1..7, because the final loop calls IsDayFinish on each.
    /// Example: on day 3 with 4 items, 1 finished and day 3 unclaimed, UnFinish starts at 3; if
    /// days 1 and 2 are finished and only day 1 is claimed, the loop adds 1, giving 4.
    /// </summary>
    public void UpdateFinishStatus()
    {
        if (RewardStatus == null || RewardStatus.Count < 7)
        {
            UnFinish = 0;
            return;
        }

        // Before the task data sets a day there is nothing to count, so the server's count is kept.
        if (CurrentDay < 1)
        {
            return;
        }

        if (CurrentDay < 8)
        {
            // A claimed current day sets 0 and returns before the loop, so unclaimed earlier days
            // are not added in that case.
            if (RewardStatus != null && RewardStatus[CurrentDay - 1])
            {
                UnFinish = 0;
                return;
            }
            UnFinish = Days[CurrentDay].Count;
            foreach (int itemId in Days[CurrentDay])
            {
                if (Items[itemId].IsFinish)
                {
                    UnFinish -= 1;
                }
            }
        }
        else
        {
            // From day 8 on, only the final reward counts here: 1 until it is picked.
            UnFinish = IsFinalRewardPicked ? 0 : 1;
        }

        //前几天不限制
        for (int i = 1; i < 8; i++)
        {
            if (IsDayFinish(i) && !RewardStatus[i - 1])
            {
                UnFinish += 1;
            }
        }
    }

    /// <summary>
    /// Closes two main-city views, then shows the panel and creates it on first use; an enabled
    /// event with no data yet also requests it, and the panel is filled later when ApplyData calls
    /// Ui.ApplyData.
    /// </summary>
    public static void Open()
    {
        if( instance == null ){
            return;
        }
        Singleton<ViewMgr>.Instance.Close(ViewMgr.Old.MainInfo_JustClose);
        Singleton<ViewMgr>.Instance.Close(ViewMgr.Old.BuildingMenu);
        if (instance.IsEnable)
        {
            if (instance.Days.Count == 0)
            {
                TcpRpc.Call(RpcDispatch.RPC_SERVER_7DAY_EVENT, new List<object> { });
            }
            if (instance.Ui == null)
            {
                instance.InitUi();
            }
            else
            {
                instance.Ui.gameObject.SetActive(true);
                instance.Ui.SetDay(instance.CurrentDay);
            }
        }
        else
        {
            // For a disabled event, the panel created on first open shows daily tasks through
            // InitDailyTask; later opens only reactivate it.
            if(instance.Ui == null)
            {
                instance.InitUi();
                instance.Ui.InitDailyTask();
            }
            else
            {
                instance.Ui.gameObject.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Clones the panel prefab under the stretch panel, attaches a SevenDaysUi and runs its Init.
    /// </summary>
    void InitUi()
    {
        String uiName = "SevenDaysPanel";
        string uiPath = "UI/Panels/7DaysEvent";
        Transform ui = UIManager.InstantiateToParent(uiPath, "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel", uiName);
        Ui = ui.gameObject.AddComponent<SevenDaysUi>();
        Ui.Init();
    }

    /// <summary>
    /// Destroys the panel, the guide markers and this object, then nulls instance so later packets
    /// and Open calls are ignored.
    /// </summary>
    public static void Clear()
    {
        if( instance == null ){
            return;
        }
        if ( instance.Ui != null )
        {
            Destroy(instance.Ui.gameObject);
        }
        foreach(GameObject guide in instance.buildingGuides)
        {
            Destroy(guide);
        }
        Destroy(instance.gameObject);
        instance = null;
    }

    /// <summary>
    /// args is a list whose first element names the target screen; for "Research", an optional
    /// second element names the item to focus. Most branches hide the panel and open the target,
    /// unknown names do nothing, and failed checks show a tip while the panel stays open.
    /// </summary>
    public static void OpenUi(object args)
    {
        if (instance == null)
        {
            return;
        }
        if (instance.Ui == null)
        {
            return;
        }
        List<object> data = (List<object>)args;
        string uiName = data[0].ToString();
        switch (uiName)
        {
            case "Fuben":
                instance.Ui.gameObject.SetActive(false);
                Singleton<ViewMgr>.Instance.Open(ViewMgr.Old.FightChooseCtrl);
                break;
            case "Pvp":
                if (SoldierUtil.soldierMap.Count == 0)
                {
                    TinyTip.Instance().SetTip("您没有任何兵力，无法进行战斗！");
                    return;
                }
                // Any text other than the fixed no-shield text shows a confirm dialog; its
                // OnIntoPvp callback continues only on confirm.
                if (MainInfo.GetDefendCdTime() != "没有护盾")
                {
                    AlertDialog.ShowDialog(OnIntoPvp, null, "提示", "基地现在处于能量盾保护中，如果要参与PVP战斗，能量盾将被[FF0000]取消[-]。请问指挥官是否继续参与PVP战斗？",
                        new string[] { "确定", "取消" }, AlertDialog.Style.UnEnough);
                }
                else
                {
                    IntoPvpChoose();
                }
                break;
            case "CheckIn":
                instance.Ui.gameObject.SetActive(false);
                LoginActivity.OpenLoginActivity(LoginActivity.ActivityType.LoginSign);
                break;
            case "AllianceList":
                // Needs at least one building of type b1020; otherwise a red tip is shown.
                if (CityBuildingCtrl.Instance.GetTopLevelBuildingByType("b1020") == null)
                {
                    TinyTip.ShowTips("[FF0000]需先建造联盟太空站[-]");
                    return;
                }
                AllianceCtrl.OpenMainPanel();
                instance.Ui.gameObject.SetActive(false);
                break;
			case "Arena":
                instance.Ui.gameObject.SetActive(false);
				Singleton<ViewMgr>.Instance.Open(ViewMgr.Old.ArenaCtrl);
				break;
            case "Research":
                if (CityBuildingCtrl.Instance.GetTopLevelBuildingByType("b1014") == null)
                {
                    TinyTip.ShowTips("[FF0000]需先建造聚变研究所[-]");
                    return;
                }
                instance.Ui.gameObject.SetActive(false);
                Singleton<ViewMgr>.Instance.Open(ViewMgr.Old.ArmyResearchCtrl_Show);
                // The focus call comes after the research view is opened, so
                // ArmyResearchCtrl.Instance is used only once that view exists.
                if(data.Count > 1 && data[1] != null)
                {
                    ArmyResearchCtrl.Instance.FocusOnItem(data[1].ToString());
                }
                break;
            case "Shop":
                instance.Ui.gameObject.SetActive(false);
                Singleton<ViewMgr>.Instance.Open(ViewMgr.Old.CashShop_OpenResShop);
                break;
        }
    }

    /// <summary>
    /// Guide markers placed by UpgradeBuilding; they are removed on the first tap after they are
    /// armed, or by Clear.
    /// </summary>
    List<GameObject> buildingGuides = new List<GameObject>();

    /// <summary>
    /// args lists building type keys. A marker is placed on every building of each listed type that
    /// exists, the camera centres on the first marker, and tap handling is armed one frame later.
    /// </summary>
    public static void UpgradeBuilding(object args)
    {
        if (instance == null)
        {
            return;
        }
        instance.Ui.gameObject.SetActive(false);
        Singleton<ViewMgr>.Instance.Open(ViewMgr.Old.MainInfo_JustOpen);
        instance.buildingGuides = new List<GameObject>();
        List<object> data = (List<object>)args;

        foreach(object type in data)
        {
            if(CityBuildingCtrl.Instance.TypedBuildings.ContainsKey(type.ToString()))
            {
                List<BuildingBase> buildings = CityBuildingCtrl.Instance.TypedBuildings[type.ToString()];
                foreach(BuildingBase building in buildings)
                {
                    instance.buildingGuides.Add(GuideUtil.PutGuideOnBuildingSelfManage(building.Hud3D.position));
                }
            }
        }
        if(instance.buildingGuides.Count > 0)
        {
            MainCamera.Instance.FocusAtCenter(instance.buildingGuides[0].transform.position);
            instance.StartCoroutine(instance.RegisterTap());
        }
    }

    /// <summary>
    /// Setting hasGuides a frame later keeps a tap handled in the current frame from removing the
    /// new markers at once.
    /// </summary>
    IEnumerator RegisterTap()
    {
        yield return null;
        hasGuides = true;
    }

    /// <summary>
    /// Returns false in every case, whether or not markers were removed.
    /// </summary>
    bool OnTap(object param)
    {
        if(buildingGuides == null)
        {
            return false;
        }
        if(!hasGuides)
        {
            return false;
        }
        foreach(GameObject guide in buildingGuides)
        {
            Destroy(guide);
        }
        hasGuides = false;
        return false;
    }

    private bool hasGuides = false;
    /// <summary>
    /// Schedule handle from TimeManager.RunAtNewDay; -1 means none is scheduled.
    /// </summary>
    int timeId = -1;

    private static void OnIntoPvp(bool isSure, object args)
    {
        if (isSure)
        {
            IntoPvpChoose();
        }
    }

    private static void IntoPvpChoose()
    {
        instance.Ui.gameObject.SetActive(false);
        PvpFightChoose.Instance().SetDynamicVisible(true);
        PvpFightChoose.Instance().SetCloseOpenFightChoose(false);
    }
}
