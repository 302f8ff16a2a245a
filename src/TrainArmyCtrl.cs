/*
 * Drives the panel for training soldiers in one military building, all through static state shared
 * between calls. Open resolves the building from ToOpenBuildingUid, builds the panel once through
 * Init, fills it in UpdateTrainUI, and starts a 0.25-second timer that runs SlowerUpdate to
 * refresh population, queue, countdown and resources. Queue edits from the slot controls go
 * through AddNewTrainInfo and MinusSoldierInfo, which change the building's list and the local
 * costPopulation together. UpdateTrainInfo instead replaces every queue from server data. Clear
 * stops the timer, empties the cached slot lists and destroys the panel, so that the next Open
 * rebuilds it.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using Sword;


/// <summary>
/// 开始训练兵
/// </summary>
public class TrainArmyCtrl : MonoBehaviour
{
    /// <summary>
    /// Uid of the building that Open will show. It is set before Open is called, including by the
    /// previous and next buttons.
    /// </summary>
    public static string ToOpenBuildingUid;

    /// <summary>
    /// RPC_ARMY_ACC_FINISH is sent by OnFinishNow with the building uid. RPC_ARMY_INFO is sent with
    /// no payload by RefreshArmyTrainInfo.
    /// </summary>
    private const int RPC_ARMY_ACC_FINISH = 1014;
    private const int RPC_ARMY_INFO = 1015;

    /// <summary>
    /// 当前界面的显示
    /// </summary>
    private static Transform rootTr = null;
    /// <summary>
    /// 列表的父标签
    /// </summary>
    private static Transform trainListTr = null;
    /// <summary>
    /// 挖坑训练库兵的容器
    /// </summary>
    private static Transform soldierListTr = null;
    /// <summary>
    /// 时间倒计时
    /// </summary>
    private static Transform timeCountTr = null;
    /// <summary>
    /// The finish button. UpdateTimeCount enables its collider only while queued time remains.
    /// </summary>
    private static Transform finishBtnTr = null;
    private static Transform populationTr = null;
        
    /// <summary>
    /// 最多能训练卡通兵的个数
    /// </summary>
    private static int MAX_SOLDIER_NUM = 7;

    /// <summary>
    /// 训练队列最多条目数
    /// </summary>
    public static int MAX_TRAINITEM_NUM = 7;

    /// <summary>
    /// 当前选中的兵营建筑
    /// </summary>
    public static MilitaryBuilding curbuildLogic = null;

    /// <summary>
    /// Id of the repeating refresh timer. The value -1 means none is running, and Open checks it so
    /// it never starts a second timer.
    /// </summary>
    private static int scheduleId = -1;

    /// <summary>
    /// Population of queued soldiers as tracked locally. Queue edits raise and lower it, and each
    /// server update resets it to 0.
    /// </summary>
    private static int costPopulation = 0;

    private static int allLeftTime = 0;

    /// <summary>
    /// 用来管理挖坑兵的集合
    /// </summary>
    private static List<Transform> allSoldierItems = new List<Transform>();

    /// <summary>
    /// 用来管理训练队列的集合
    /// </summary>
    private static List<Transform> allTrainItems = new List<Transform>();

    /// <summary>
    /// Maps a soldier type to its slot in the soldier list. It is filled in UpdateTrainUI, the
    /// first slot seen for a type is kept, and only Clear empties it.
    /// </summary>
    private static Dictionary<string, Transform> soldierTypeTransformMap = new Dictionary<string, Transform>();

    /// <summary>
    /// Both timings are read by UnDoTrainItem. A press shorter than the delay counts as one tap,
    /// and a longer hold repeats at most once per interval.
    /// </summary>
    public static float CLICK_INTERVAL = 0.1f;

    public static float START_CONTINUOUS_CLICK_DELAY = 0.4f;

    /// <summary>
    /// Turned off by UnDoTrainItem while a press is cancelling soldiers, so that
    /// RefreshArmyTrainInfo requests no server data until the press ends.
    /// </summary>
    private static bool canSyncTrainInfo = true;

    public static void Clear()
    {
        trainListTr = null;
        soldierListTr = null;
        timeCountTr = null;
        finishBtnTr = null;
        populationTr = null;
        curbuildLogic = null;
        // Clear may run when no timer exists, so the timer is removed only when scheduleId holds
        // one.
        if (scheduleId != -1)
        {
            TimeManager.RemoveSchedule(scheduleId);
        }
        scheduleId = -1;
        costPopulation = 0;
        allSoldierItems.Clear();
        allTrainItems.Clear();
        soldierTypeTransformMap.Clear();
        canSyncTrainInfo = true;
        // The cached lists are emptied before the panel is destroyed because Init appends to them.
        // Otherwise the next Init would leave stale slots at indexes 0 to 6, the only ones ever
        // read.
        UIManager.DestoryUI(rootTr);
        rootTr = null;
    }

    public static void SetCanSyncTrainInfo(bool can)
    {
        canSyncTrainInfo = can;
    }

    public static void AddCostPopulation(int delta)
    {
        costPopulation += delta;
    }

    public static void MinusCostPopulation(int delta)
    {
        costPopulation -= delta;
    }

    public static int GetCostPopulation()
    {
        return costPopulation;
    }


    /// <summary>
    /// 在训练队列中添加新的信息
    /// </summary>
    /// <param name="item"></param>
    public static void AddNewTrainInfo(SoldierInfo item)
    {
        // With no open building the change is dropped with a warning, and costPopulation is left
        // unchanged.
        if (curbuildLogic != null)
        {
            curbuildLogic.AddNewTrainInfo(item);
            string idTypeLevel = UtilString.GetIdFromTypeLevel(item.sType, 1);
            // The population change is the count times the level-1 population of the type. For
            // example, 3 soldiers at 2 each adds 6.
            AddCostPopulation(item.sMount * ArmyNatureInfo.GetPopulation(idTypeLevel));
            // Refreshes the panel at once instead of waiting for the next timer tick.
            SlowerUpdate(null);
        }
        else
        {
            UtilLog.LogWarning("curBuldLogic is null!!");
        }

    }

    /// <summary>
    /// 从训练队列删掉一条训练信息
    /// </summary>
    /// <param name="item"></param>
    public static void MinusSoldierInfo(SoldierInfo item)
    {
        if (curbuildLogic != null)
        {
            curbuildLogic.MinusSoldierInfo(item);
            string idTypeLevel = UtilString.GetIdFromTypeLevel(item.sType, 1);
            // Mirrors AddNewTrainInfo. UnDoTrainItem calls this once per cancelled soldier, with a
            // count of 1.
            MinusCostPopulation(item.sMount * ArmyNatureInfo.GetPopulation(idTypeLevel));
            SlowerUpdate(null);
        }
        else
        {
            UtilLog.LogWarning("curBuldLogic is null!!");
        }

    }

    /// <summary>
    /// 将server传来的信息更新，包括士兵和工地信息
    /// </summary>
    /// <param name="json"></param>
    public static void UpdateTrainInfo(object json)
    {

        // The data is passed to ArmyController first. After that, recvdata[0] must be a dictionary
        // holding soldier_fight_info and queue, and recvdata[1] the thread amount, or the casts
        // and lookups throw.
        ArmyController.ResArmyList(json);
        // The locally tracked population is dropped, because the server's queues now take the
        // place of local edits.
        costPopulation = 0;
        List<object> recvdata = (List<object>)json;
        Dictionary<string, object> recvdatadic = (Dictionary<string, object>)recvdata[0];

        //服务器信息
        string threadAmount = recvdata[1].ToString();
        Dictionary<string, object> trainTeam = (Dictionary<string, object>)recvdatadic["soldier_fight_info"];
        if (FunctionConfig.IsNewRally)
        {
            Singleton<RallyController>.Instance.SetRallyData(trainTeam, threadAmount);
        }
        // 每个兵营的训练队列 (the server lists only the queues that are not empty)
        Dictionary<string, object> queue = (Dictionary<string, object>)recvdatadic["queue"];
        // Only buildings whose type is in buildingTypes are walked, and each one is cast to
        // MilitaryBuilding.
        foreach (string type in buildingTypes)
        {
            foreach (BuildingBase building in CityBuildingCtrl.GetBuildingsByType(type))
            {
                if (queue.ContainsKey(building.UID))
                {
                    ((MilitaryBuilding)building).InitTrainData(queue[building.UID]);
                }
                else
                {
                    ((MilitaryBuilding)building).trainList.Clear();
                }
            }
        }
        // Sends the refresh notice only after every queue has been rebuilt or cleared.
        GlobalDispatcher.Instance.Dispatch(GlobalNotifyName.VIEW_NOTIFY_REFRESH, null);
    }

    public static bool IsOpened()
    {
        // True only while the panel exists and is active. Hide and CloseOnly make it false without
        // destroying the panel.
        return rootTr && rootTr.gameObject.activeSelf;
    }

    public static void Open()
    {
        Singleton<ViewMgr>.Instance.Close(ViewMgr.Old.MainInfo_JustClose);
        Singleton<ViewMgr>.Instance.Close(ViewMgr.Old.BuildingMenu);
        curbuildLogic = (MilitaryBuilding)CityBuildingCtrl.GetBuildingLogicByUid(ToOpenBuildingUid);
        if (curbuildLogic == null)
        {
            return;
        }

        // Init runs once per panel instance. After Clear, the next Open builds a fresh panel.
        if (!rootTr)
        {
            Init();
        }

        // UpdateTrainUI needs curbuildLogic, set above, and the slot lists that Init fills.
        UpdateTrainUI();
        rootTr.gameObject.SetActive(true);
        // A timer left running by an earlier Open is kept. CloseOnly and Clear set scheduleId back
        // to -1, so the next Open starts a new timer.
        if (scheduleId < 0)
        {
            scheduleId = TimeManager.RunTimeEvery(0.25f, SlowerUpdate, null);
        }

        // The scroll view goes back to the position saved in Init. Any SpringPosition on it is
        // then removed, so a leftover spring tween cannot move it away again.
        rootTr.Find("SoldierList/ScrollViewCamera").localPosition = curpos;
        if (rootTr.Find("SoldierList/ScrollViewCamera").gameObject.GetComponent<SpringPosition>())
        {
            Destroy(rootTr.Find("SoldierList/ScrollViewCamera").gameObject.GetComponent<SpringPosition>());
        }

        UpdateUserRes();
    }



    public static void Close()
    {
        // Reopens the views that Open closed, then destroys the panel and resets all static state
        // through Clear.
        Singleton<ViewMgr>.Instance.Open(ViewMgr.Old.MainInfo_JustOpen);
        BuildingMenu.Show();
        Clear();
    }

    /// <summary>
    /// Hides the panel and stops the timer but keeps the panel built, so the next Open skips Init.
    /// </summary>
    public static void CloseOnly()
    {
        if (rootTr == null)
        {
            return;
        }

        rootTr.gameObject.SetActive(false);

        if (scheduleId != -1)
        {
            TimeManager.RemoveSchedule(scheduleId);
            scheduleId = -1;
        }

        AudioManager.PlaySecondLevelBtnAudio();
    }

    /// <summary>
    /// Only deactivates the panel. The timer keeps running, and SlowerUpdate still updates the
    /// hidden panel because it checks only that rootTr exists.
    /// </summary>
    public static void Hide()
    {
        if (rootTr == null)
        {
            return;
        }

        rootTr.gameObject.SetActive(false);
    }

    public static void RefreshArmyTrainInfo()
    {
        if (canSyncTrainInfo)
        {
            TcpRpc.Call(RPC_ARMY_INFO, null);
        }
    }

    private static void UpdateTrainUI()
    {
        if (curbuildLogic == null)
        {
            return;
        }
        // Each building type has its own list of trainable soldier ids. The seven slots show that
        // list in order and hide any slots beyond it.
        List<string> trainIds = SoldierBuildInfo.GetSoldierIds(curbuildLogic.Type);
        Transform tr = null;
        string soldierType = string.Empty;

        for (int i = 0; i < MAX_SOLDIER_NUM; i++)
        {
            tr = allSoldierItems[i];

            if (i < trainIds.Count)
            {
                tr.gameObject.SetActive(true);
                soldierType = trainIds[i];
                DoTrainItem item = tr.gameObject.GetComponent<DoTrainItem>();
                item.UpdateUI(soldierType, curbuildLogic.UID);
                // With five or fewer soldiers, the slots are detached from the scroll camera so
                // dragging them does nothing. With six or more, dragging a slot or its info button
                // scrolls the list.
                if (trainIds.Count <= 5)
                {
                    tr.GetComponent<UIDragCamera>().draggableCamera = null;
                    tr.Find("InfoBtn").gameObject.GetComponent<UIDragCamera>().draggableCamera = null;
                }
                else
                {
                    tr.GetComponent<UIDragCamera>().draggableCamera = rootTr.Find("SoldierList/ScrollViewCamera").GetComponent<UIDraggableCamera>();
                    tr.Find("InfoBtn").gameObject.GetComponent<UIDragCamera>().draggableCamera = rootTr.Find("SoldierList/ScrollViewCamera").GetComponent<UIDraggableCamera>();
                }

                if (!soldierTypeTransformMap.ContainsKey(soldierType))
                {
                    soldierTypeTransformMap.Add(soldierType, tr);
                }
            }
            else
            {
                tr.gameObject.SetActive(false);
            }

        }

        UpdatePopulation();
        UpdateTrainList();

        //title
        rootTr.Find("Title/Name").GetComponent<UILabel>().text = BuildingInfo.GetName(curbuildLogic.ID);
        rootTr.Find("Title/Level").GetComponent<UILabel>().text = curbuildLogic.Level.ToString();
    }

    public static Transform GetTrBySoldierType(string type)
    {
        // Returns null for a type that no slot has shown since the last Clear.
        if (soldierTypeTransformMap == null || !soldierTypeTransformMap.ContainsKey(type))
        {
            return null;
        }

        return soldierTypeTransformMap[type];
    }

    /// <summary>
    /// 首次加载UI
    /// </summary>
    private static void Init()
    {
        string path = "UI/Panels/TrainPanel";
        string stretchPanelPath = "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel";
        string trainPanelPath = "TrainPanel";
        // The panel is created under the stretch panel with the name TrainPanel, matching
        // PATH_ARMY_TRAIN_PANEL in UITrainArmyCtrl. The GetUITransform lookups below reach its
        // children through those full paths.
        rootTr = UIManager.InstantiateToParent(path, stretchPanelPath, trainPanelPath);

        populationTr = UIManager.GetUITransform(UITrainArmyCtrl.PATH_POPULATION_HINT);
        timeCountTr = UIManager.GetUITransform(UITrainArmyCtrl.PATH_TIME_COUNT);
        trainListTr = UIManager.GetUITransform(UITrainArmyCtrl.PATH_TRAIN_LIST);
        finishBtnTr = UIManager.GetUITransform(UITrainArmyCtrl.PATH_FINISH_TRAIN_BTN);
        soldierListTr = UIManager.GetUITransform(UITrainArmyCtrl.PATH_SOLDIER_LIST);
        // The scroll camera's starting position, which every Open restores.
        curpos = rootTr.Find("SoldierList/ScrollViewCamera").localPosition;
        rootTr.Find("SoldierList/ScrollViewCamera").gameObject.GetComponent<UIViewport>().sourceCamera = GameObject.Find("Camera").camera;
        //在这里为每一个Button初始化他们的数量
        for (int i = 0; i < MAX_SOLDIER_NUM; i++)
        {
            // List index i holds the child numbered i, which UpdateTrainUI and UpdateTrainList
            // rely on when they pair slots with data by index.
            Transform itemTr = soldierListTr.Find(string.Format("AddSoldierItem{0}", i));
            allSoldierItems.Add(itemTr);
        }

        for (int i = 0; i < MAX_TRAINITEM_NUM; i++)
        {
            Transform itemTr = trainListTr.Find(string.Format("Item{0}", i));
            allTrainItems.Add(itemTr);
        }

        // The previous and next buttons step through buildingTypes to the nearest type for which
        // the player has a building.
        GameObjectUtil.AddClickListener(GameObjectUtil.GetChild<UIButton>(rootTr.gameObject, "NextBtn"), new UIEventManager.UIEventCallback(showNextBuilding));
        GameObjectUtil.AddClickListener(GameObjectUtil.GetChild<UIButton>(rootTr.gameObject, "PreBtn"), new UIEventManager.UIEventCallback(showPreBuilding));
    }

    private static void UpdatePopulation()
    {
        if (populationTr == null)
        {
            return;
        }
        UILabel numLabel = populationTr.Find("Num").GetComponent<UILabel>();
        UILabel numLabel1 = populationTr.Find("Num1").GetComponent<UILabel>();
        UIProgressBar progressBar = populationTr.Find("ProgressBar").GetComponent<UIProgressBar>();

        // Top bar: overall population against the cap. The current value is clamped to the cap, so
        // 120 of 100 shows a red 100/100 with a full bar.
        int totalNum = Singleton<UserData>.Instance.GetMaxPopulation();
        int curNum = Singleton<UserData>.Instance.GetCurPopulation();
        curNum = Mathf.Min(curNum, totalNum);
        if (curNum >= totalNum)
        {
            numLabel.text = string.Format("[ff0000]{0}[-]/{1}", curNum, totalNum);
        }
        else
        {
            numLabel.text = string.Format("[00ff00]{0}[-]/{1}", curNum, totalNum);
        }

        progressBar.value = (1.0f * curNum) / totalNum;

        // Second label: the population of this building's soldier types on hand (curPop) against
        // the building's capacity. It turns red once the capacity is reached.
        int temp = curPop();
        totalNum = BuildingInfo.GetCapacity(curbuildLogic.ID);

        if (temp >= totalNum)
        {
            numLabel1.text = string.Format("[ff0000]{0}[-]/{1}", temp, totalNum);
        }
        else
        {
            numLabel1.text = string.Format("[00ff00]{0}[-]/{1}", temp, totalNum);
        }
    }

    private static void UpdateTimeCount()
    {
        if (curbuildLogic == null)
        {
            return;
        }
		UILabel markLabel = timeCountTr.Find("Mark").GetComponent<UILabel>();
        UIProgressBar progressBar = timeCountTr.Find("ProgressBar").GetComponent<UIProgressBar>();
        UILabel numLabel = finishBtnTr.parent.Find("Num").GetComponent<UILabel>();
        // A negative cost time leaves the countdown, the bar and the finish button as they were.
        int needTime = curbuildLogic.GetTrainCostTime();
        if (needTime >= 0)//在训练没有结束
        {
            // Example: a start of 100, a total of 30 and a server time of 120 give 30 - 20 + 1 =
            // 11. The no-task text shows once the value is negative.
            allLeftTime = curbuildLogic.trainStartTime + needTime - TimeManager.GetServerTime() + 1;
			markLabel.text = (allLeftTime < 0) ? "没有训练任务" : string.Format("总共需要时间:\n {0}",UtilMath.FormatColourCdTime(allLeftTime,"[00FF00]"));
            int firstTime = curbuildLogic.GetFirstCostTime();
            int firstLeftTime = curbuildLogic.trainStartTime + firstTime - TimeManager.GetServerTime() + 1;

            if (allLeftTime < 0)//卡通兵训练完毕
            {
                progressBar.value = 0;
            }
            else
            {
                // The bar tracks the first queued entry. A first time of 10 with 4 left gives 1 -
                // 0.4 = 0.6, and once that time has passed the bar reads full.
                progressBar.value = 1 - (firstLeftTime >= 0 ? firstLeftTime / (firstTime * 1.0f) : 0);
            }

            numLabel.text = "0";
            rootTr.Find("FinishBtn/Mark").gameObject.GetComponent<UILabel>().text = "立即完成";
            rootTr.Find("Num").gameObject.SetActive(true);
            rootTr.Find("Bg1").gameObject.SetActive(true);
            rootTr.Find("Bg2").gameObject.SetActive(true);
            // The finish button accepts clicks only while queue time remains.
            finishBtnTr.GetComponent<BoxCollider>().enabled = allLeftTime >= 0;

            // Once the first entry's time has run out, new server data is requested on each tick
            // while this holds, unless a cancel press has paused syncing.
            if (firstLeftTime < 0 && firstTime > 0)
            {
                RefreshArmyTrainInfo();
            }
        }

    }

    /// <summary>
    /// 未完成的训练队列信息
    /// </summary>
    private static void UpdateTrainList()
    {
        if (curbuildLogic == null)
        {
            return;
        }

        // Each of the seven queue slots shows the matching entry of the building's list. Otherwise
        // it is blanked, which also disables its collider.
        for (int i = 0; i < MAX_TRAINITEM_NUM; i++)
        {
            Transform tr = allTrainItems[i];
            UnDoTrainItem itemCtrl = tr.GetComponent<UnDoTrainItem>();
            if (i < curbuildLogic.trainList.Count)
            {
                SoldierInfo item = curbuildLogic.GetAtIndexInTrainList(i);
                string type = item.sType;
                int num = item.sMount;
                itemCtrl.UpdateUI(type, num, curbuildLogic.UID);
            }
            else
            {
                itemCtrl.HideIcon();
            }
        }
    }

    /// <summary>
    /// Timer callback, also called directly after local queue edits. It does nothing once Clear has
    /// dropped the panel.
    /// </summary>
    private static void SlowerUpdate(object args)
    {
        if (rootTr == null)
        {
            return;
        }

        UpdatePopulation();
        UpdateTrainList();
        UpdateTimeCount();
        UpdateUserRes();
    }

    /// <summary>
    /// 由服务器返回的人口
    /// </summary>
    /// <returns></returns>
    public static int curPop()
    {
        // Sums, over the soldier types this building trains, the count held in armyMap times the
        // level-1 population. Types missing from armyMap add 0. Needs curbuildLogic to be set.
        List<string> idlist = SoldierBuildInfo.GetSoldierIds(curbuildLogic.Type);
        int pop = 0;
        foreach (var item in idlist)
        {
            pop += Singleton<UserData>.Instance.armyMap.ContainsKey(item) ? Singleton<UserData>.Instance.armyMap[item] * ArmyNatureInfo.GetPopulation(UtilString.GetIdFromTypeLevel(item, 1)) : 0;
        }
        return pop;
    }

    /// <summary>
    /// The previous and next buttons walk this list in order, and UpdateTrainInfo uses it to pick
    /// the buildings whose queues it sets.
    /// </summary>
    static string[] buildingTypes = { "b1007",
                                    "b1013",
                                    "b1012",
                                    };

    private static void showNextBuilding(object obj = null)
    {
        // Starts just after the current type and opens the first type for which ArmyModel returns
        // a building uid. If there is none, nothing happens.
        for (int i = curIndex() + 1; i < buildingTypes.Length; i++)
        {
            string uid = Singleton<ArmyModel>.Instance.GetBuildUidFromType(buildingTypes[i]);
            if (uid != null)
            {
                ToOpenBuildingUid = uid;
                TrainArmyCtrl.Open();
                break;
            }
        }
    }
    private static void showPreBuilding(object obj = null)
    {
        for (int i = curIndex() - 1; i >= 0; i--)
        {
            string uid = Singleton<ArmyModel>.Instance.GetBuildUidFromType(buildingTypes[i]);
            if (uid != null)
            {
                ToOpenBuildingUid = uid;
                TrainArmyCtrl.Open();
                break;
            }
        }
    }

    /// <summary>
    /// Returns the position of the current building's type in buildingTypes, or
    /// buildingTypes.Length when the type is not listed.
    /// </summary>
    private static int curIndex()
    {
        int index = 0;
        for (; index < buildingTypes.Length; index++)
        {
            if (curbuildLogic.Type == buildingTypes[index])
                break;
        }
        return index;
    }


    /// <summary>
    /// This handler and OnFinishBtnClicked are reached through the path-keyed click table in
    /// UITrainArmyCtrl.
    /// </summary>
    public static void OnCloseBtnClicked(UIEventSender evt)
    {
        UtilLog.LogWarning("OnCloseBtnClicked");
        Singleton<ViewMgr>.Instance.Close(ViewMgr.Old.TrainArmyCtrl);
    }

    /// <summary>
    /// The cost is checked against the role's gold before the confirmation dialog is shown. The
    /// dialog carries the building uid on to OnFinishNow.
    /// </summary>
    public static void OnFinishBtnClicked(UIEventSender evt)
    {
        UtilLog.LogWarning("OnFinishBtnClicked");
        UILabel numLabel = finishBtnTr.parent.Find("Num").GetComponent<UILabel>();

        int unit_cost_gold = 0;
        int mineral = unit_cost_gold;

        if (mineral > Singleton<RoleModel>.Instance.RoleInfo.Gold)
        {
            OnLessGold();
            return;
        }

        string desc = string.Format("确定花费{0}军费立即完成训练吗？", mineral);
        AlertDialog.Control callBack = OnFinishNow;
        ArrayList args = new ArrayList();
        args.Add(curbuildLogic.UID);

        AlertDialog.ShowDialog(callBack,  args, "提示",  desc, new string[] { "确定", "取消" }, AlertDialog.Style.Pay);
    }

    private static void OnLessGold()
    {
        string desc = string.Format("您的军费不够！"); 
        AlertDialog.ShowDialog(null, null, "提示", desc, new string[] { "确定" }, AlertDialog.Style.UnEnough);
    }

    /// <summary>
    /// 立即完成
    /// </summary>
    public static void OnFinishNow(bool isSure, object args)
    {
        // args is the ArrayList built in OnFinishBtnClicked, with the building uid at index 0.
        // Cancelling the dialog sends nothing.
        ArrayList argsArr = (ArrayList)args;
        if (isSure)
        {
            List<object> sendJson = new List<object>() { (string)argsArr[0] };
            TcpRpc.Call(RPC_ARMY_ACC_FINISH, sendJson);
        }
        else
        {
            return;
        }
    }

    private static void UpdateUserRes()
    {
        if (!rootTr)
        {
            return;
        }

        Transform userResTr = rootTr.Find("UserRes");
        UILabel mineralLabel = userResTr.Find("Mineral/Num").GetComponent<UILabel>();
        UILabel gasLabel = userResTr.Find("Gas/Num").GetComponent<UILabel>();
        UILabel darkMatterLabel = userResTr.Find("DarkMatter/Num").GetComponent<UILabel>();
        UILabel goldLabel = userResTr.Find("Gold/Num").GetComponent<UILabel>();

        // Each amount is shown formatted. Mineral, gas and dark matter turn red when they exceed
        // the total storage capacity of the city's buildings, while gold gets no such check.
        mineralLabel.text = UtilMath.FormatDouHao(Singleton<UserData>.Instance.GetMineral()).ToString();
        gasLabel.text = UtilMath.FormatDouHao(Singleton<UserData>.Instance.GetGas()).ToString();
        darkMatterLabel.text = UtilMath.FormatDouHao(Singleton<UserData>.Instance.GetDarkMatter()).ToString();
        goldLabel.text = UtilMath.FormatDouHao(Singleton<RoleModel>.Instance.RoleInfo.Gold).ToString();

        mineralLabel.color = Singleton<UserData>.Instance.GetMineral() > CityBuildingCtrl.GetMineralTotalCapacity() ? Color.red : Color.white;
        gasLabel.color = Singleton<UserData>.Instance.GetGas() > CityBuildingCtrl.GetGasTotalCapacity() ? Color.red : Color.white;
        darkMatterLabel.color = Singleton<UserData>.Instance.GetDarkMatter() > CityBuildingCtrl.GetDarkMatterTotalCapacity() ? Color.red : Color.white;
    }

    /// <summary>
    /// Saved by Init and restored by each Open.
    /// </summary>
    private static Vector3 curpos = new Vector3(0f, 0f, 0f);
}


/// <summary>
/// A queue entry made of a soldier type and a count. Cancels from a queue slot use a count of 1 per
/// soldier.
/// </summary>
public class SoldierInfo
{
    public SoldierInfo(string type, int mount)
    {
        this.sType = type;
        this.sMount = mount;
    }
    public string sType
    {
        get;
        set;
    }

    public int sMount
    {
        get;
        set;
    }
}
