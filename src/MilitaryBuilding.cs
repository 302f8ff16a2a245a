/*
 * Keeps a military building's soldier training queue and shows its countdown bar. InitTrainData
 * rebuilds the queue from server data and schedules UpdateTimeCount every half second.
 * AddNewTrainInfo and MinusSoldierInfo change amounts for each soldier type and tell the mission
 * guide. The bar is driven in two ways: UpdateTimeCount writes the slider and label directly, and
 * showCountDown attaches ProgressCountDown and CountDown components fed from ArmyModel or
 * BuildingModel. Those components are refreshed on army list and upgrade events, which are
 * subscribed in ComEnable and removed in ComDisable. CustomUpdate hides the HUD tips while
 * training or upgrading and asks the server for research info once research time has run out.
 */
using System;
using UnityEngine;
using Sword;
using System.Collections.Generic;

public class MilitaryBuilding : BuildingBase
{
    /// <summary>
    /// A value of -1 means no half-second schedule is registered. InitTrainData removes any
    /// existing schedule before adding a new one, so only one stays active.
    /// </summary>
    private int scheId = -1;
    public int trainStartTime = 0;
    public List<SoldierInfo> trainList = new List<SoldierInfo>();

    private ProgressCountDown sliderCountDown;
    private CountDown labelCountDown;

    /// <summary>
    /// Only the upper bound is checked. An idx at or past Count logs an error and returns null.
    /// </summary>
    public SoldierInfo GetAtIndexInTrainList(int idx)
    {
        if (idx >= trainList.Count)
        {
            UtilLog.LogError("index is outof range!!!");
            return null;
        }

        return trainList[idx];
    }

    protected override void CustomUpdate()
    {
        base.CustomUpdate();

        if (HudTips == null)
        {
            return;
        }

        // The tips show only when the queue is empty and the building is not upgrading.
        HudTips.gameObject.SetActive(!IsInTraining() && State != BuildingState.Upgrading);

        if (this.ResearchStartTime > 0 && this.State == BuildingState.Researching)
        {
            // For example, a start of 1000, a duration of 60 and a server time of 1061 give -1,
            // which sends the request. The request is sent again on every update while the state
            // and times still meet this test.
            int timeRemains = this.ResearchStartTime + this.ResearchDuration - TimeManager.GetServerTime();

            if (timeRemains <= -1)
            {
                List<object> args = new List<object>();
                args.Add(this.UID);
                TcpRpc.Call(RpcDispatch.RPC_SERVER_UPDATE_RESEARCH_INFO, args);
            }
        }
    }

    /// <summary>
    /// trainData must be a dictionary holding "train_list", a list of [type, amount] lists, and
    /// "train_start_tm". Any other shape throws an invalid-cast or missing-key exception.
    /// </summary>
    public void InitTrainData(object trainData)
    {
        if (trainList.Count > 0)
        {
            trainList.Clear();
        }
        //训练信息
        Dictionary<string, object> trainDataDic = (Dictionary<string, object>)trainData;
        List<object> list = (List<object>)trainDataDic["train_list"];

        foreach (object data in list)
        {
            List<object> trainItemDataList = (List<object>)data;
            string sType = (string)trainItemDataList[0];
            int amount = Util.ToInt(trainItemDataList[1]);
            string sId = UtilString.GetIdFromTypeLevel(sType, 1);
            // Entries are appended as received. Unlike AddNewTrainInfo, entries of the same type
            // are not merged here.
            trainList.Add(new SoldierInfo(sType, amount));
        }
        trainStartTime = Util.ToInt(trainDataDic["train_start_tm"]);

        if (scheId != -1)
        {
            TimeManager.RemoveSchedule(scheId);
        }
        scheId = TimeManager.RunTimeEvery(0.5f, UpdateTimeCount, null);
    }

    public int GetTrainStartTime()
    {
        return trainStartTime;
    }

    /// <summary>
    /// Adds up amount times the per-unit train time at the player's current level for each type.
    /// For example, 5 units at 20 s plus 2 units at 30 s gives 160 s.
    /// </summary>
    public int GetTrainCostTime()
    {
        int costTime = 0;
        foreach (SoldierInfo item in trainList)
        {
            string tmpSoldierType = item.sType;
            int tmpSoldierLevel = Singleton<UserData>.Instance.GetSoldierLevel(tmpSoldierType);

            //数量
            int mount = item.sMount;
            string sId = UtilString.GetIdFromTypeLevel(tmpSoldierType, tmpSoldierLevel);
            costTime += mount * ArmyNatureInfo.GetTrainTime(sId);
        }
        return costTime;
    }

    /// <summary>
    /// Returns the per-unit time of the first entry only, or 0 for an empty queue. UpdateTimeCount
    /// uses this as the length of the green countdown.
    /// </summary>
    public int GetFirstCostTime()
    {
        if (trainList.Count > 0)
        {
            string tmpSoldierType = trainList[0].sType;
            int tmpSoldierLevel = Singleton<UserData>.Instance.GetSoldierLevel(tmpSoldierType);
            string sId = UtilString.GetIdFromTypeLevel(tmpSoldierType, tmpSoldierLevel);
            return ArmyNatureInfo.GetTrainTime(sId);
        }
        return 0;
    }

    public bool isTrainListFull()
    {
        return trainList.Count >= TrainArmyCtrl.MAX_TRAINITEM_NUM;
    }

    /// <summary>
    /// Adding to an empty queue starts the training clock at the current server time. An item whose
    /// type is already queued adds its amount to that entry, so the queue keeps one entry per type
    /// and the passed object is not stored.
    /// </summary>
    public void AddNewTrainInfo(SoldierInfo item)
    {
        if (trainList.Count <= 0)
        {
            trainStartTime = TimeManager.GetServerTime();
        }

        foreach (SoldierInfo trainItem in trainList)
        {
            if (item.sType == trainItem.sType)
            {
                trainItem.sMount = trainItem.sMount + item.sMount;
                // 添加引导
                if (BaseMissionGuide.Instance != null)
                {
                    BaseMissionGuide.Instance.OnNewSoldierAddToQueue(item);
                }
                return;
            }
        }

        trainList.Add(item);
        if (BaseMissionGuide.Instance != null)
        {
            BaseMissionGuide.Instance.OnNewSoldierAddToQueue(item);
        }
    }

    public void MinusSoldierInfo(SoldierInfo item)
    {
        // If a matching entry's amount is already zero, the method returns with nothing changed.
        // Otherwise the amount is reduced, and the entry stays in the list even at zero.
        foreach (SoldierInfo trainItem in trainList)
        {
            if (item.sType == trainItem.sType)
            {
                if (trainItem.sMount == 0)
                {
                    return;
                }
                trainItem.sMount = trainItem.sMount - item.sMount;
                // 添加引导
                if (BaseMissionGuide.Instance != null)
                {
                    BaseMissionGuide.Instance.OnNewSoldierDeleteFromQueue(item);
                }
            }
        }
    }

    /// <summary>
    /// Returns the amount of the first entry with this type, or 0 when there is none.
    /// </summary>
    public int GetTrainingSoldierAmount(string soldierType)
    {
        foreach (SoldierInfo trainItem in trainList)
        {
            if (soldierType == trainItem.sType)
            {
                return trainItem.sMount;
            }
        }
        return 0;
    }

    private void UpdateTimeCount(System.Object args)
    {
        if (this.State == BuildingState.Upgrading)
        {
            return;
        }

        if (this.CountDown == null)
        {
            return;
        }
        UILabel label = this.CountDown.Find("Label").GetComponent<UILabel>();

        int timeRemains = this.ResearchStartTime + this.ResearchDuration - TimeManager.GetServerTime();

        int soldierTrainCost = this.GetFirstCostTime();
        // The bar is hidden first and shown again only by a branch below whose remaining time
        // qualifies.
        this.CountDown.gameObject.SetActive(false);
        if (soldierTrainCost > 0)
        {
            countDownForegroundSprt.color = Color.green;

            // The +1 keeps the last second visible. For example, a start of 100, a cost of 20 and
            // a server time of 110 give 11 s left and a slider value of 1 - 11/20 = 0.45.
            int time = this.trainStartTime + soldierTrainCost - TimeManager.GetServerTime() + 1;
            int leftTimeSec = time;
            int totalTimeSec = soldierTrainCost;

            this.CountDown.gameObject.SetActive(leftTimeSec >= 0);

            label.text = leftTimeSec.FormatCdTime();
            countDownSlider.value = 1 - (((leftTimeSec >= 0) ? ((float)leftTimeSec) : 0) / (float)(totalTimeSec));
            if (leftTimeSec < 1 && totalTimeSec > 0)
            {
                TrainArmyCtrl.RefreshArmyTrainInfo();

                this.PlayDoneUpgradeEffect();
            }
        }
        else if (timeRemains >= 0)
        {
            // This research branch only runs when nothing is training. It uses yellow and labels
            // the raw remaining time, without the +1 used to decide visibility.
            countDownForegroundSprt.color = Color.yellow;

            int leftTimeSec = timeRemains + 1;
            this.CountDown.gameObject.SetActive(leftTimeSec > 0);
            int totalTimeSec = this.ResearchDuration;

            label.text = timeRemains.FormatCdTime();
            countDownSlider.value = 1 - (((timeRemains >= 0) ? ((float)timeRemains) : 0) / (float)(totalTimeSec));
            if (timeRemains < 1 && totalTimeSec > 0)
            {
                this.PlayDoneUpgradeEffect();
            }
        }
    }

    public Boolean IsInTraining() 
    {
        return trainList.Count > 0;
    }

    /// <summary>
    /// Picks the starting countdown source once initialisation is done.
    /// </summary>
    public override void OnFinishInited()
    {
        showCountDown(0, null);
    }

    public override void ComEnable()
    {
        base.ComEnable();
        GlobalDispatcher.Instance.AddListener(ArmyConst.ARMY_LIST, showCountDown);
        GlobalDispatcher.Instance.AddListener(ArmyConst.ARMY_UP_GRADE, showCountDown);

    }

    public override void ComDisable()
    {
        base.ComDisable();
        GlobalDispatcher.Instance.RemoveListener(ArmyConst.ARMY_LIST, showCountDown);
        GlobalDispatcher.Instance.RemoveListener(ArmyConst.ARMY_UP_GRADE, showCountDown);
    }

    /// <summary>
    /// Training info from ArmyModel takes priority, then remaining research time from
    /// BuildingModel. With neither, any attached countdown components are removed and the bar is
    /// hidden and cleared.
    /// </summary>
    public void showCountDown(int n, object data)
    {
        TrainInfo info = Singleton<ArmyModel>.Instance.GetTrainInfo(this.UID);
        if (info != null && info.TrainItemList.Count > 0)
        {
            showCountDown(info.FirstItemTotalTime, info.FirstItmeRemainTime);
            return;
        }

        IBuildingData data2 = Singleton<BuildingModel>.Instance.GetBuildingByUid(this.UID);
        if (data2 != null && data2.ResearchRemainTime > 0)
        {
            showCountDown(data2.ResearchRequireTime, data2.ResearchRemainTime);
            return;
        }

        // Unity's bool check on a component is also false for a destroyed one.
        if (sliderCountDown)
        {
            GameObjectUtil.RemoveComponent<ProgressCountDown>(sliderCountDown.gameObject);
            GameObjectUtil.RemoveComponent<CountDown>(labelCountDown.gameObject);
            sliderCountDown = null;
            this.CountDown.gameObject.SetActive(false);
            countDownLabel.text = string.Empty;
        }
    }

    /// <summary>
    /// The slider starts at total - remain seconds elapsed: a total of 60 and a remain of 45 start
    /// it at 15 of 60. The label counts down from remain. AddMissingComponent reuses a component
    /// that is already present instead of adding another.
    /// </summary>
    private void showCountDown(int total, int remain)
    {
        this.CountDown.gameObject.SetActive(true);
        sliderCountDown = NGUITools.AddMissingComponent<ProgressCountDown>(this.CountDown.Find("ProgressBar").gameObject);
        countDownForegroundSprt.color = Color.green;
        sliderCountDown.TotalSecond = total;
        sliderCountDown.StartSecond = total - remain;
        EventDelegate.Add(sliderCountDown.onFinish, CountDownFinish);

        countDownLabel.gameObject.SetActive(true);
        labelCountDown = NGUITools.AddMissingComponent<CountDown>(countDownLabel.gameObject);
        EventDelegate.Add(labelCountDown.onUpdate, updateBack);
        labelCountDown.TotalSecond = remain;
        //经过测试发现，将倒计时脚本单独抽出来后，更新会有延迟，因此这里手动调用一下更新
        labelCountDown.Run();
        sliderCountDown.Run();
    }

    /// <summary>
    /// Writes the label's remaining seconds in countdown format on each tick.
    /// </summary>
    private void updateBack()
    {
        string temp = UtilMath.FormatCdTime(labelCountDown.RemainTime);
        countDownLabel.text = temp;
    }

    /// <summary>
    /// Called when the slider finishes. It removes both components, plays the done effect and hides
    /// the bar.
    /// </summary>
    private void CountDownFinish()
    {
        GameObjectUtil.RemoveComponent<ProgressCountDown>(sliderCountDown.gameObject);
        GameObjectUtil.RemoveComponent<CountDown>(labelCountDown.gameObject);
        sliderCountDown = null;
        this.PlayDoneUpgradeEffect();
        this.CountDown.gameObject.SetActive(false);
    }
}
