/*
 * Keeps the client-side army state. ArmyInfo wraps one unit type at one level: it caches that
 * level's ArmyNature config row and derives upgrade and training timing from building research
 * data and training queues. ArmyModel is the singleton that stores owned ArmyInfo entries and a
 * map from building UID to TrainInfo, and it answers population, state and queue queries over
 * both. TrainInfo merges locally added items with network items into one list that drives its
 * population and time figures. TrainItem resolves its ArmyInfo back through ArmyModel, and
 * ArmyConst supplies the notification ids that panels subscribe to.
 */
namespace Sword
{
    using UnityEngine;
    using System.Collections.Generic;
    using System;

    /// <summary>
    /// Type must be assigned before Level, because the Level setter builds Id from Type to load the
    /// config row that most stat getters index.
    /// </summary>
    public class ArmyInfo
    {
        /// <summary>
        /// Stays null until Level is first assigned, so getters that index it, such as Name, Hp or
        /// GroundAttack, cannot be used before then. Changing Type later does not reload it; only
        /// the Level setter does.
        /// </summary>
        private Dictionary<object, object> data;

        private string _type;

        private int _level;

        public string Type;

        public int Num;

        public int State;

        public int Level
        {
            get
            {
                return _level;
            }
            set
            {
                // Reloads only on the first assignment or when the level actually changes, so
                // setting the same level again skips the config lookup. _level is updated before
                // Id is read, so the row loaded is the one for the new level.
                if (data == null || Level != value)
                {
                    _level = value;
                    data = ConfigMgr.GetRow("ArmyNature", Id);
                }
            }
        }

        public string Id
        {
            get
            {
                // Levels of 0 or below map to the level-1 id, so a unit that is not yet active
                // still resolves to a config row.
                return UtilString.GetIdFromTypeLevel(Type, Level > 0 ? Level : 1);
            }
        }

        //部队名字
        public string Name
        {
            get
            {
                return data["name"].ToString();
            }
        }

        //兵种Icon
        public string Icon
        {
            get
            {
                return data["icon"].ToString();
            }
        }

        //兵种介绍
        public string Des
        {
            get
            {
                return data["Des"].ToString();
            }
        }

        /// <summary>
        /// Resolved from the unit type through SoldierBuildInfo. Training-time rates, research
        /// lookups and the grouping queries in ArmyModel all key off this value.
        /// </summary>
        public string BuildingType
        {
            get
            {
                return SoldierBuildInfo.GetBuildType(Type);
            }
        }

        public string RallyType
        {
            get
            {
                return CityBuildingCtrl.GetRallyType(BuildingType);
            }
        }

        public string Grams
        {
            get { return ArmyNatureInfo.GetGrams(Id); }
        }

        // 当前等级需要的建筑等级
        public int NeedBuildingLevel
        {
            get
            {
                return Util.ToInt(data["LevelLimit"]);
            }
        }

        /// <summary>
        /// Both limits read the research table at NextLevelId. At max level that id equals the
        /// current level's id.
        /// </summary>
        public int UpGradeNeedBuildingLevel
        {
            get
            {
                return ArmyResearchInfo.GetLevelLimit(NextLevelId);
            }
        }

        public int NeedFusionBuildingLevel
        {
            get
            {
                return ArmyResearchInfo.GetResearchLevelLimit(NextLevelId);
            }
        }

        #region 一些信息

        public int Hp
        {
            get
            {
                return Util.ToInt(data["hp"]);
            }
        }

        /// <summary>
        /// Next-level getters go through ArmyNatureInfo with NextLevelId. Because NextLevel is
        /// clamped, at max level they return current-level values.
        /// </summary>
        public int NextLevelHp
        {
            get
            {
                return ArmyNatureInfo.GetHp(NextLevelId);
            }
        }

        public float Speed
        {
            get
            {
                return ArmyNatureInfo.GetSpeed(Id);
            }
        }

        public float NextLevelSpeed
        {
            get
            {
                return ArmyNatureInfo.GetSpeed(NextLevelId);
            }
        }

        public int GroundAttack
        {
            get
            {
                return Util.ToInt(data["ground_damage"]);
            }
        }

        public int NextLevelGroundAttack
        {
            get
            {
                return ArmyNatureInfo.GetGroundAttack(NextLevelId);
            }
        }

        public int AirAttack
        {
            get
            {
                return Util.ToInt(data["air_damage"]);
            }
        }

        public int NextLevelAirAttack
        {
            get
            {
                return ArmyNatureInfo.GetAirAttack(NextLevelId);
            }
        }

        public float AttackInterval
        {
            get
            {
                return ArmyNatureInfo.GetAttackInterval(Id);
            }
        }

        public int Population
        {
            get
            {
                return Util.ToInt(data["population"]);
            }
        }

        public int[] NeedTrainCost
        {
            get
            {
                return ArmyNatureInfo.GetTrainCost(Id);
            }
        }

        //单个兵种训练时间
        public int NeedTrainTime
        {
            get
            {
                // Starts at the full base time. For three specific building types, the matching
                // GalaxyModel train rate is subtracted from 1. Example: a base of 100 with a rate
                // of 0.2 gives 80; any other building type keeps the base. The product is
                // truncated to int.
                float rate = 1f;
                switch (BuildingType)
                {
                    case "b1007":
                        rate = 1 - Singleton<GalaxyModel>.Instance.SoldierTrainRate;
                        break;
                    case "b1013":
                        rate = 1 - Singleton<GalaxyModel>.Instance.ChariotTrainRate;
                        break;
                    case "b1012":
                        rate = 1 - Singleton<GalaxyModel>.Instance.AirplaneTrainRate;
                        break;
                    default:
                        break;
                }
                return (int)(ArmyNatureInfo.GetTrainTime(Id) * rate);
            }
        }

        //部队升级时间
        public int NeedUpGradeTime
        {
            get
            {
                int sourceTime = ArmyResearchInfo.GetCostTime(NextLevelId);
                // Unlike the training rate, this rate multiplies the base time directly, e.g. 600
                // × 0.9 = 540.
                float rate = Singleton<GalaxyModel>.Instance.GetResearchTimeDown(BuildingType);
                return (int)(sourceTime * rate);
            }
        }

        /// <summary>
        /// 升级剩余时间
        /// </summary>
        public int UpGradeRemainTime
        {
            get
            {
                // Time left relative to server time, which becomes negative once the time has
                // elapsed. UpGradeStartTime is 0 when this type is not the building's research
                // target.
                return NeedUpGradeTime + UpGradeStartTime - TimeManager.GetServerTime();
            }
        }

        /// <summary>
        /// 训练剩余时间
        /// </summary>
        public int TrainRemainTime
        {
            get
            {
                // Same arithmetic for training. TrainStartTime reads the building queue's
                // StartTime, which falls back to the current server time when unset.
                return NeedTrainTime + TrainStartTime - TimeManager.GetServerTime();
            }
        }

        public bool IsTraining
        {
            get
            {
                // True when any building's merged queue contains an item of this type.
                return Singleton<ArmyModel>.Instance.GetTrainingArmy(Type) != null;
            }
        }

        public bool IsUpGrading
        {
            get
            {
                IBuildingData building = Singleton<BuildingModel>.Instance.GetSingleBuildingByType(BuildingType);
                // Counts as upgrading while research has started on this type's building, targets
                // this type, and the elapsed time has not exceeded NeedUpGradeTime. Example: with
                // a start of 1000 and a need of 300, this is true through server time 1300 and
                // false from 1301.
                if (building != null && building.ResearchStartTime > 0 && building.ResearchTarget == Type && !(TimeManager.GetServerTime() - building.ResearchStartTime > NeedUpGradeTime))
                {
                    return true;
                }
                return false;
            }
        }

        public int UpGradeCostMineral
        {
            get { return UpGradeCost[0]; }
        }

        public int UpGradeCostGas
        {
            get { return UpGradeCost[1]; }
        }

        public int UpGradeCostDark
        {
            get { return UpGradeCost[3]; }
        }
        public List<int> UpGradeCost
        {
            get
            {
                // At max level the cost is four zeros, and the research table is not queried.
                if (Level == MaxLevel)
                {
                    return new List<int>()
                {
                    0, 0, 0, 0
                };
                }
                return ArmyResearchInfo.GetCost(NextLevelId);
            }
        }

        public int UpGradeStartTime
        {
            get
            {
                // Reports a start time only when the building is researching this exact type;
                // otherwise returns 0.
                IBuildingData building = Singleton<BuildingModel>.Instance.GetSingleBuildingByType(BuildingType);
                if (building != null && building.ResearchTarget == Type)
                {
                    return building.ResearchStartTime;
                }
                return 0;
            }
        }
        public int TrainStartTime
        {
            get
            {
                // The start time comes from the TrainInfo stored under the building's UID. Returns
                // 0 when there is no building or no queue.
                IBuildingData building = Singleton<BuildingModel>.Instance.GetSingleBuildingByType(BuildingType);
                if (building != null)
                {
                    TrainInfo train = Singleton<ArmyModel>.Instance.GetTrainInfo(building.UID);
                    if (train != null)
                    {
                        return train.StartTime;
                    }
                }
                return 0;
            }
        }

        public int NextLevel
        {
            get
            {
                // Clamped so that NextLevel never passes MaxLevel, e.g. level 5 with a max of 5
                // gives 5.
                return Math.Min(MaxLevel, Level + 1);
            }
        }

        public int MaxLevel
        {
            get
            {
                return ArmyNatureInfo.GetMaxLevel(Id);
            }
        }

        public string MaxLevelId
        {
            get
            {
                return UtilString.GetIdFromTypeLevel(Type, MaxLevel);
            }
        }

        public string NextLevelId
        {
            get
            {
                return UtilString.GetIdFromTypeLevel(Type, NextLevel);
            }
        }
        #endregion

        /// <summary>
        /// Reads any config column for any id. The info panel uses it with both Id and NextLevelId
        /// to fetch values by column name.
        /// </summary>
        public object Attr(string id, string name)
        {
            return ArmyNatureData.GetValueByKey(id, name);
        }
    }

    /// <summary>
    /// 军队Model
    /// </summary>
    public class ArmyModel : Singleton<ArmyModel>
    {
        /// <summary>
        /// Owned units; UpdateArmy keeps at most one entry per type, and lookups scan the list in
        /// order.
        /// </summary>
        private List<ArmyInfo> armys = new List<ArmyInfo>();
        /// <summary>
        /// Training queues keyed by building UID.
        /// </summary>
        private Dictionary<string, TrainInfo> _trainDic = new Dictionary<string, TrainInfo>();
        public string CurBuildingUid;

        /// <summary>
        /// Stores the caller's list reference itself, so later adds and removes through this model
        /// change that same list.
        /// </summary>
        public void SetArmysList(List<ArmyInfo> list)
        {
            armys = list;
        }

        public List<ArmyInfo> ArmysList()
        {
            return armys;
        }

        /// <summary>
        /// Inserts or updates by type. Type is assigned before Level so the Level setter loads the
        /// correct row.
        /// </summary>
        public void UpdateArmy(string type, int level, int num)
        {
            ArmyInfo army = GetArmyByType(type);
            if (army == null)
            {
                army = new ArmyInfo();
                armys.Add(army);
            }
            army.Type = type;
            army.Level = level;
            army.Num = num;
        }

        public void UpdateArmyLevel(string type, int Level)
        {
            ArmyInfo army = GetArmyByType(type);
            if (army != null)
            {
                army.Level = Level;
            }
        }

        public void UpdateArmyNum(string type, int num)
        {
            ArmyInfo army = GetArmyByType(type);
            if (army != null)
            {
                army.Num = num;
            }
        }

        /// <summary>
        /// Subtracts num and drops the entry once its count reaches zero or below. Unknown types
        /// are ignored.
        /// </summary>
        public void RemoveArmy(string type, int num)
        {
            ArmyInfo army = GetArmyByType(type);
            if (army != null)
            {
                army.Num -= num;
                if (army.Num <= 0)
                {
                    armys.Remove(army);
                }
            }
        }

        /// <summary>
        /// Compares against the computed Id, so both type and level must match.
        /// </summary>
        public ArmyInfo GetArmy(string Id)
        {
            foreach (ArmyInfo army in armys)
            {
                if (army.Id == Id)
                {
                    return army;
                }
            }
            return null;
        }

        public ArmyInfo GetArmyByType(string type)
        {
            foreach (ArmyInfo army in armys)
            {
                if (army.Type == type)
                {
                    return army;
                }
            }
            return null;
        }

        /// <summary>
        /// Sums count × population over units above level 0, e.g. 10 × 2 + 3 × 5 = 35.
        /// </summary>
        public int CurTotalPopulation
        {
            get
            {
                int CurPopulation = 0;
                foreach (ArmyInfo army in armys)
                {
                    if (army.Level > 0)
                    {
                        CurPopulation += army.Num * army.Population;
                    }
                }
                return CurPopulation;
            }
        }

        /// <summary>
        /// Filters by building type, then orders the result by count, largest first.
        /// </summary>
        public List<ArmyInfo> GetArmyInfoByBuildingType(string buildType)
        {
            List<ArmyInfo> list = new List<ArmyInfo>();
            foreach (var army in armys)
            {
                if (army.BuildingType == buildType)
                {
                    list.Add(army);
                }
            }
            sortByNum(list);
            return list;
        }

        public List<ArmyInfo> GetArmyInfoByRallyType(string rallyTpe)
        {
            List<ArmyInfo> list = new List<ArmyInfo>();
            foreach (var army in armys)
            {
                if (army.RallyType == rallyTpe)
                {
                    list.Add(army);
                }
            }
            sortByNum(list);
            return list;
        }

        /// <summary>
        /// No record gives UnActive, a record at level 0 gives NotActive, and any higher level
        /// gives Active.
        /// </summary>
        public SoldierState GetSoldierState(string type)
        {
            ArmyInfo info = GetArmyByType(type);
            if (info == null)
            {
                return SoldierState.UnActive;
            }
            else
            {
                return info.Level > 0 ? SoldierState.Active : SoldierState.NotActive;
            }
        }

        /// <summary>
        /// Returns the UID of the first building of that type, or null when there is none.
        /// </summary>
        public string GetBuildUidFromType(string buildingType)
        {
            List<BuildingBase> list = CityBuildingCtrl.GetBuildingsByType(buildingType);
            if (list != null && list.Count > 0)
            {
                return list[0].UID;
            }
            return null;
        }


        /// <summary>
        /// Unlike CurTotalPopulation, this includes entries at level 0.
        /// </summary>
        public int GetCurPopulationByBuildType(string buildType)
        {
            List<string> list = SoldierBuildInfo.GetSoldierIds(buildType);
            int allPopulation = 0;
            foreach (var v in list)
            {
                ArmyInfo info = GetArmyByType(v);
                {
                    if (info != null)
                    {
                        allPopulation += info.Num * info.Population;
                    }
                }
            }
            return allPopulation;
        }

        /// <summary>
        /// 训练数获取部分
        /// </summary>
        public void SetTrainDic(Dictionary<string, TrainInfo> _trainDic)
        {
            this._trainDic = _trainDic;
        }

        /// <summary>
        /// Returns null for a UID that has no queue.
        /// </summary>
        public TrainInfo GetTrainInfo(string buildingUid)
        {
            if (_trainDic.ContainsKey(buildingUid))
            {
                return _trainDic[buildingUid];
            }
            return null;
        }

        /// <summary>
        /// 获取当前在训练的部队
        /// </summary>
        public TrainItem GetTrainingArmy(string armyType)
        {
            // Returns the first matching item across all queues. TrainItemList builds fresh
            // copies, so editing the result does not change the queue.
            foreach (var item in _trainDic)
            {
                List<TrainItem> list = item.Value.TrainItemList;
                foreach (var train in list)
                {
                    if (train.ArmyType == armyType)
                    {
                        return train;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Adds up the counts for one type across every building's merged queue.
        /// </summary>
        public int CurTrainNum(string _armyType)
        {
            int num = 0;
            foreach (KeyValuePair<string, TrainInfo> info in _trainDic)
            {
                foreach (var item in info.Value.TrainItemList)
                {
                    if (item.ArmyType == _armyType)
                    {
                        num += item.Num;
                    }
                }
            }
            return num;
        }

        // 获取当前训练队列里面的所有该类型的兵种占用的人口数量
        public int GetCurTrainPopulationByBuildingKey(string uid)
        {
            // Sums count × population over one building's merged queue. Items whose type is not
            // owned resolve to a level-0 ArmyInfo that reads the level-1 row.
            int curpopulation = 0;
            if (_trainDic.ContainsKey(uid))
            {
                TrainInfo trainInfo = _trainDic[uid];
                foreach (TrainItem item in trainInfo.TrainItemList)
                {
                    curpopulation += item.Num * item.ArmyInfo.Population;
                }
            }
            return curpopulation;
        }

        /// <summary>
        /// Replaces any queue already stored for that UID.
        /// </summary>
        public void AddTrainInfo(string buildUid, TrainInfo info)
        {
            _trainDic[buildUid] = info;
        }

        /// <summary>
        /// 获取兵营总人口
        /// </summary>
        public int GetMaxFightPopulationCapacity()
        {
            // Capacity is summed over all buildings of the listed type plus the home building. The
            // VIP free population is added only when the VIP level is above 0.
            List<IBuildingData> armyCampList = Singleton<BuildingModel>.Instance.GetBuildingByType("b1003");
            armyCampList.Add(Singleton<BuildingModel>.Instance.GetHome());
            int totalCapacity = Singleton<BuildingModel>.Instance.GetTotalGapacity(armyCampList, CapacityType.FightPopulation);
            //加上vip的免费人口容量
            if (Singleton<VipModel>.Instance.Level > 0)
            {
                totalCapacity += Singleton<VipModel>.Instance.FreePopulation;
            }
            return totalCapacity;
        }

        #region 内部方法
        /// <summary>
        /// In-place exchange sort that puts larger counts first, comparing every pair, so it is
        /// quadratic in list length.
        /// </summary>
        private void sortByNum(List<ArmyInfo> list)
        {
            for (int i = 0; i < list.Count - 1; i++)
            {
                for (int j = i + 1; j < list.Count; j++)
                {
                    if (list[i].Num < list[j].Num)
                    {
                        ArmyInfo temp = list[i];
                        list[i] = list[j];
                        list[j] = temp;
                    }
                }
            }
        }
        #endregion
    }

    /// <summary>
    /// One building's training queue. AddNum fills the local list and AddNetNum fills the network
    /// list; SetNetData moves local items into the network list.
    /// </summary>
    public class TrainInfo
    {
        private int _startTime;
        public int StartTime
        {
            get
            {
                // A start of 0 or below reads as the current server time, so RemainTime equals
                // TotalTime until a start is recorded.
                return _startTime > 0 ? _startTime : TimeManager.GetServerTime();
            }
            set
            {
                _startTime = value;
            }
        }

        private List<TrainItem> allItem = new List<TrainItem>();
        private List<TrainItem> localTrainItemList = new List<TrainItem>();
        private List<TrainItem> netItemList = new List<TrainItem>();

        public List<TrainItem> TrainItemList
        {
            get
            {
                // Rebuilt into the same list instance on every read, so a reference kept from an
                // earlier read changes when the getter runs again. Local items are copied first.
                // Each network item then adds to the entry of the same type, or is appended if its
                // count is positive. Example: local A×2 with network A×3 and B×0 gives A×5 only.
                allItem.Clear();

                for (int i = 0; i < localTrainItemList.Count; i++)
                {
                    TrainItem item = localTrainItemList[i];
                    allItem.Add(new TrainItem() { ArmyType = item.ArmyType, Num = item.Num });
                }

                for (int j = 0; j < netItemList.Count; j++)
                {
                    bool isAdd = false;
                    TrainItem netItem = netItemList[j];

                    foreach (var item in allItem)
                    {
                        if (item.ArmyType == netItem.ArmyType)
                        {
                            item.Num += netItem.Num;
                            isAdd = true;
                            break;
                        }
                    }
                    if (!isAdd && netItem.Num > 0)
                    {
                        allItem.Add(new TrainItem() { ArmyType = netItem.ArmyType, Num = netItem.Num });
                    }
                }
                return allItem;
            }
        }

        /// <summary>
        /// Adds to the existing local entry of that type, or appends a new one.
        /// </summary>
        public void AddNum(string type, int num)
        {
            foreach (var item in localTrainItemList)
            {
                if (item.ArmyType == type)
                {
                    item.Num += num;
                    return;
                }
            }
            localTrainItemList.Add(new TrainItem() { ArmyType = type, Num = num });
        }

        public void ClearNetItems()
        {
            netItemList.Clear();
        }

        public void AddNetNum(TrainItem item)
        {
            netItemList.Add(item);
        }

        /// <summary>
        /// Takes one unit from the first local item of that type with a positive count, and removes
        /// the item from the list when its count is 1. It returns right away, so the foreach does
        /// not continue after the removal. Returns false when there is no such item.
        /// </summary>
        public bool DelLocalData(string type)
        {
            if (localTrainItemList != null && localTrainItemList.Count > 0)
            {
                foreach (TrainItem item in localTrainItemList)
                {
                    if (item.ArmyType == type && item.Num > 0)
                    {
                        if (item.Num == 1)
                        {
                            localTrainItemList.Remove(item);
                        }
                        item.Num--;
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Appends the same local item objects to the network list, then empties the local list.
        /// </summary>
        public void SetNetData()
        {
            for (int i = 0; i < localTrainItemList.Count; i++)
            {
                netItemList.Add(localTrainItemList[i]);
            }
            localTrainItemList.Clear();
        }

        // 当前训练占用的总人口
        public int CurPopulation
        {
            get
            {
                int totalPopulation = 0;
                foreach (TrainItem item in TrainItemList)
                {
                    // Each item's ArmyInfo is resolved through ArmyModel on every access, so a
                    // type the player does not own contributes its level-1 population.
                    totalPopulation += item.ArmyInfo.Population * item.Num;
                }
                return totalPopulation;
            }
        }

        public int RemainTime
        {
            get
            {
                return TotalTime + StartTime - TimeManager.GetServerTime();
            }
        }

        private int totalTime;
        public int TotalTime
        {
            get
            {
                // A positive value that was set explicitly overrides the computed sum. Otherwise
                // the result is per-unit train time × count over the merged list, e.g. 2 × 30 + 1
                // × 45 = 105.
                if (totalTime > 0) { return totalTime; }
                int time = 0;
                foreach (TrainItem item in TrainItemList)
                {
                    time += item.ArmyInfo.NeedTrainTime * item.Num;
                }
                return time;
            }
            set
            {
                totalTime = value;
            }
        }

        public int FirstItmeRemainTime
        {
            get
            {
                // The first merged item comes from the local list when one exists. Its remaining
                // time covers a single unit measured from StartTime.
                if (TrainItemList.Count > 0)
                {
                    TrainItem item = TrainItemList[0];
                    return item.ArmyInfo.NeedTrainTime + StartTime - TimeManager.GetServerTime();
                }
                return 0;
            }
        }

        public int FirstItemTotalTime
        {
            get
            {
                if (TrainItemList.Count > 0)
                {
                    TrainItem item = TrainItemList[0];
                    return item.ArmyInfo.NeedTrainTime;
                }
                return 0;
            }
        }
    }

    /// <summary>
    /// 训练项
    /// </summary>
    public class TrainItem
    {
        // 兵种 type
        public string ArmyType;

        // 兵种数量
        public int Num;


        public ArmyInfo ArmyInfo
        {
            get
            {
                // An owned unit is returned as stored. Otherwise a new, unregistered ArmyInfo at
                // level 0 is built on each call; the initializer sets Type before Level, so the
                // row loads correctly. A null ArmyType yields null.
                if (ArmyType != null)
                {
                    ArmyInfo info = Singleton<ArmyModel>.Instance.GetArmyByType(ArmyType);
                    if (info == null)
                    {
                        info = new ArmyInfo() { Type = ArmyType, Level = 0 };
                    }
                    return info;
                }
                return null;
            }
        }
    }

    /// <summary>
    /// 兵种数据中心需要的常量
    /// </summary>
    public class ArmyConst
    {
        /// <summary>
        /// These ids are string hash codes. string.GetHashCode is only guaranteed consistent within
        /// one process, so the values must not be stored or sent elsewhere.
        /// </summary>
        public static int ARMY_LIST = "army_list".GetHashCode();

        public static int ARMY_UP_GRADE = "army_up_grade".GetHashCode();

        public static int TRAINING_LIST = "trianing_list".GetHashCode();

        public static int CHANGE_TRAIN_NUM = "change train num".GetHashCode();

        public static int ARMY_DATA_BACK = "army_data_back".GetHashCode();
        
    }
}
