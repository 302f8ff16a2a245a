/*
 * Singleton model for the galaxy feature. Init builds the science tree from ScienceConfig into
 * DicScience, indexed by plan and then by science, and links each node to the nodes it unlocks and
 * the nodes that unlock it. The many bonus properties read a node's UpPercent at its current level
 * as a fraction, but return 0 while the PvE star sharing that plan's index has a pirate. The class
 * also keeps PvP, PvE and fight-log lists handed in from elsewhere, and it lists open star ids
 * from dungeon chapters and the galaxy center level. DicScience is null until Init runs, so every
 * science lookup depends on Init running first.
 */
using System.Collections.Generic;
using System;
using System.Linq;
using DG.Tweening;
using Sword;

namespace Sword
{
    public class GalaxyModel : Singleton<GalaxyModel>, IModel
    {
        /// <summary>
        /// The number of PvE chapter ids, 1 to 6, that GetOpenPveIds checks.
        /// </summary>
        public const int MaxPve = 6;
        public const int MaxStar = 63;

        /// <summary>
        /// Nested holders for notification ids (string hash codes, stable only within one process),
        /// prefab paths and a request opcode.
        /// </summary>
        public struct Const
        {
            public struct Notify
            {
                public static readonly int REFRESH_SCIENCE_VIEW = "refresh_science_view".GetHashCode();
                public static readonly int REFRESH_SCIENCE_SKILL_VIEW = "refresh_science_skill_view".GetHashCode();
                public static readonly int REFRESH_SCIENCE_DETAIL_VIEW = "refresh_science_detail_view".GetHashCode();
                public static readonly int REFRESH_SCIENCE_PREVIEW_VIEW = "refresh_science_preview_view".GetHashCode();
            }

            public struct Assets
            {
                public const string ScienceView = "UI/Panels/Galaxy/Science/ScienceView";
                public const string ScienceSkillView = "UI/Panels/Galaxy/Science/ScienceSkillView";
                public const string ScienceDetailView = "UI/Panels/Galaxy/Science/ScienceDetailView";
                public const string SciencePreviewView = "UI/Panels/Galaxy/Science/SciencePreviewView";

                /// <summary>
                /// Index 3 gives "UI/Panels/Galaxy/Science/science_plan_3.prefab"; the number is
                /// not zero-padded.
                /// </summary>
                public static string GetPlanMapPath(int index)
                {
                    return string.Format("UI/Panels/Galaxy/Science/science_plan_{0}.prefab", index);
                }
            }

            public struct OPcode
            {
                public const int UpgradeScience = 2212;
            }
        }

        /// <summary>
        /// IsScienceUpgrading reads this node.
        /// </summary>
        public ScienceInfo UpgradingInfo;
        public ScienceInfo SelectingInfo;
        public int CurPlan = 1;
        public bool IsFromGalaxy;
        /// <summary>
        /// Maps plan index to science index to node. It is null until Init runs.
        /// </summary>
        public Dictionary<int, Dictionary<int, ScienceInfo>> DicScience;
        public int PvpFightTime;

        private List<PvpInfo> _pvpList = new List<PvpInfo>();
        private List<PveInfo> _pveList = new List<PveInfo>();
        private List<FightLogInfo> _logList = new List<FightLogInfo>();

        public List<object> GiftBoxList = new List<object>();
        public string curSratId = "0";

        public GalaxyModel()
        {
        }
        
        public void Init()
        {
            // Each call rebuilds the tree from scratch, dropping any levels and timers held by the
            // previous nodes.
            DicScience = new Dictionary<int, Dictionary<int, ScienceInfo>>();
            // The keys are turned into a list and sorted with the default comparer, so rows are
            // visited in string order. The foreach loops below cast each key back to string, which
            // means every key must be a string.
            List<object> configIDList = SingletonConfig<ScienceConfig>.Instance.GetAllCfg().Keys.ToList<object>();
            configIDList.Sort();

            // First pass: make one node per plan and science pair. Config has one row per level,
            // so a pair is seen many times, and only the first row seen sets the node's ID.
            foreach (string id in configIDList)
            {
                int planIdx = SingletonConfig<ScienceConfig>.Instance.GetPlanIndex(id);
                int scienceIdx = SingletonConfig<ScienceConfig>.Instance.GetScienceIndex(id);
                if (!DicScience.ContainsKey(planIdx) || DicScience[planIdx] == null)
                {
                    DicScience[planIdx] = new Dictionary<int, ScienceInfo>();
                }

                if (!DicScience[planIdx].ContainsKey(scienceIdx))
                {
                    DicScience[planIdx][scienceIdx] = new ScienceInfo() { ID = SingletonConfig<ScienceConfig>.Instance.GetInfoID(id), Index = scienceIdx, PlanIndex = planIdx};
                }
            }

            ScienceInfo currentInfo = null;
            // Second pass runs only after every node exists, because a row may name a successor
            // that comes later in sort order.
            foreach (string id in configIDList)
            {
                int planIdx = SingletonConfig<ScienceConfig>.Instance.GetPlanIndex(id);
                int scienceIdx = SingletonConfig<ScienceConfig>.Instance.GetScienceIndex(id);

                currentInfo = GetScienceInfo(planIdx, scienceIdx);

                // MaxLevel starts at -1 and gains one per row. Three rows for a node give 2, which
                // matches levels 0 to 2 when its rows start at level 0.
                currentInfo.MaxLevel++;

                List<string> openIdList = SingletonConfig<ScienceConfig>.Instance.GetOpenID(id);

                foreach (string openId in openIdList)
                {
                    // "0" marks an empty successor slot.
                    if (openId == "0")
                    {
                        continue;
                    }

                    int level = SingletonConfig<ScienceConfig>.Instance.GetLevel(id);
                    // The successor is looked up inside the current plan; only its science index
                    // is taken from openId.
                    int nextScienceIdx = SingletonConfig<ScienceConfig>.Instance.GetScienceIndex(openId);

                    // Records the level of this node named by the row as the unlock level for the
                    // successor. If several rows name the same successor, the last one in sort
                    // order wins.
                    DicScience[planIdx][scienceIdx].DicNextInfo[GetScienceInfo(planIdx, nextScienceIdx)] = level;

                    // Adds this node once for each row that names the successor, so the same
                    // predecessor can appear more than once.
                    DicScience[planIdx][nextScienceIdx].ListPreInfo.Add(currentInfo);
                }
            }

            foreach(var planDic in DicScience.Values)
            {
                foreach(var info in planDic.Values)
                {
                    // All levels start at 0; the player's real levels have to be set afterwards.
                    info.Level = 0;
                }
            }
        }

        public ScienceInfo GetScienceInfo(int planIndex, int scienceIndex)
        {
            // An unknown plan or science index throws KeyNotFoundException.
            return DicScience[planIndex][scienceIndex];
        }

        public ScienceInfo GetScienceInfo(string id)
        {
            // Reads the plan from characters 3 and 4 and the science index from characters 6 and
            // 7. An id reading 05 and 03 there maps to plan 5, science 3. Ids shorter than 8
            // characters throw ArgumentOutOfRangeException.
            return GetScienceInfo(Util.ToInt(id.Substring(3, 2)), Util.ToInt(id.Substring(6, 2)));
        }
        #region ???????

        /// <summary>
        /// A plan is upgrading if any of its nodes still has research time left.
        /// </summary>
        public bool IsPlanUpgrading(int index)
        {
            foreach (var item in DicScience[index].Values)
            {
                if (item.IsUpgrading)
                {
                    return true;
                }
            }

            return false;
        }

        public bool IsPlanHavePirate(int index)
        {
            // The plan index is used directly as the PvE star id, so plan 1 is paired with star
            // "1".
            PveInfo pInfo = GetPveInfo(index.ToString());

            // A missing star, or a PirateId of 0 or less, means no pirate.
            return pInfo != null && pInfo.PirateId > 0;
        }

        public bool IsScienceUpgrading
        {
            get
            {
                return UpgradingInfo != null && UpgradingInfo.IsUpgrading;
            }
        }

        public bool IsGalaxyCenterUpgrading
        {
            get
            {
                // True when any building of type "b1011" has a nonzero upgrade start time.
                List<IBuildingData> list = Singleton<BuildingModel>.Instance.GetBuildingByType("b1011");
                if (list.Count > 0)
                {
                    foreach (IBuildingData galaxyCenterData in list)
                    {
                        if (galaxyCenterData.UpGradeStartTime > 0)
                        {
                            return true;
                        }
                    }
                }
                return false;
            }
        }
        #endregion

        #region ????
        /// <summary>
        /// Each bonus below follows one pattern: 0 while the plan's star has a pirate, otherwise
        /// the node's UpPercent divided by 100. For example, UpPercent 15 gives 0.15. Plan 1 covers
        /// HP.
        /// </summary>
        public float SoldierHP
        {
            get
            {
                if(IsPlanHavePirate(1))
                {
                    return 0;
                }

                return GetScienceInfo(1, 1).UpPercent / 100.0f;
            }
        }

        public float ChariotHP
        {
            get
            {
                if (IsPlanHavePirate(1))
                {
                    return 0;
                }

                return GetScienceInfo(1, 2).UpPercent / 100.0f;
            }
        }

        public float AirplaneHP
        {
            get
            {
                if (IsPlanHavePirate(1))
                {
                    return 0;
                }

                return GetScienceInfo(1, 3).UpPercent / 100.0f;
            }
        }

        public float TowerHP
        {
            get
            {
                if (IsPlanHavePirate(1))
                {
                    return 0;
                }

                return GetScienceInfo(1, 4).UpPercent / 100.0f;
            }
        }

        public float GetHpRate(string buildingType)
        {
            // Maps the three unit building types to their HP bonus. TowerHP is not reachable here,
            // and any other type gets 0.
            switch(buildingType)
            {
                case "b1007":
                    return SoldierHP;

                case "b1012":
                    return AirplaneHP;

                case "b1013":
                    return ChariotHP;

                default:
                    return 0;
            }
        }

        /// <summary>
        /// Plan 2 bonuses: build time, mineral, gas and grab rate, all suppressed by a pirate on
        /// star 2.
        /// </summary>
        public float BuildingUpCD
        {
            get
            {
                if (IsPlanHavePirate(2))
                {
                    return 0;
                }

                return GetScienceInfo(2, 1).UpPercent / 100.0f;
            }
        }

        public float MineralRate
        {
            get
            {
                if (IsPlanHavePirate(2))
                {
                    return 0;
                }

                return GetScienceInfo(2, 2).UpPercent / 100.0f;
            }
        }

        public float GasRate
        {
            get
            {
                if (IsPlanHavePirate(2))
                {
                    return 0;
                }

                return GetScienceInfo(2, 3).UpPercent / 100.0f;
            }
        }

        public float GrabDownRate
        {
            get
            {
                if (IsPlanHavePirate(2))
                {
                    return 0;
                }

                return GetScienceInfo(2, 4).UpPercent / 100.0f;
            }
        }

        /// <summary>
        /// Plan 3 bonuses cover attack.
        /// </summary>
        public float TowerAttck
        {
            get
            {
                if (IsPlanHavePirate(3))
                {
                    return 0;
                }

                return GetScienceInfo(3, 1).UpPercent / 100.0f;
            }
        }

        public float SoldierAttack
        {
            get
            {
                if (IsPlanHavePirate(3))
                {
                    return 0;
                }

                return GetScienceInfo(3, 2).UpPercent / 100.0f;
            }
        }

        public float ChariotAttack
        {
            get
            {
                if (IsPlanHavePirate(3))
                {
                    return 0;
                }

                return GetScienceInfo(3, 3).UpPercent / 100.0f;
            }
        }

        public float AirplaneAttack
        {
            get
            {
                if (IsPlanHavePirate(3))
                {
                    return 0;
                }

                return GetScienceInfo(3, 4).UpPercent / 100.0f;
            }
        }

        /// <summary>
        /// Plan 4 bonuses cover training; plan 4 has three nodes in this list.
        /// </summary>
        public float SoldierTrainRate
        {
            get
            {
                if (IsPlanHavePirate(4))
                {
                    return 0;
                }

                return GetScienceInfo(4, 1).UpPercent / 100.0f;
            }
        }

        public float ChariotTrainRate
        {
            get
            {
                if (IsPlanHavePirate(4))
                {
                    return 0;
                }

                return GetScienceInfo(4, 2).UpPercent / 100.0f;
            }
        }

        public float AirplaneTrainRate
        {
            get
            {
                if (IsPlanHavePirate(4))
                {
                    return 0;
                }

                return GetScienceInfo(4, 3).UpPercent / 100.0f;
            }
        }

        /// <summary>
        /// Plan 5 bonuses cover costs and capacities; plan 5 is read up to science index 5.
        /// </summary>
        public float BuildingUpResDown
        {
            get
            {
                if (IsPlanHavePirate(5))
                {
                    return 0;
                }

                return GetScienceInfo(5, 1).UpPercent / 100.0f;
            }
        }

        public float MineralExCapacity
        {
            get
            {
                if (IsPlanHavePirate(5))
                {
                    return 0;
                }

                return GetScienceInfo(5, 2).UpPercent / 100.0f;
            }
        }

        public float GasExCapacity
        {
            get
            {
                if (IsPlanHavePirate(5))
                {
                    return 0;
                }

                return GetScienceInfo(5, 3).UpPercent / 100.0f;
            }
        }

        public float DarkMatterExCapacity
        {
            get
            {
                if (IsPlanHavePirate(5))
                {
                    return 0;
                }

                return GetScienceInfo(5, 4).UpPercent / 100.0f;
            }
        }

        public float ScienceResDown
        {
            get
            {
                if (IsPlanHavePirate(5))
                {
                    return 0;
                }

                return GetScienceInfo(5, 5).UpPercent / 100.0f;
            }
        }

        /// <summary>
        /// Plan 6 bonuses cover research time.
        /// </summary>
        public float ScienceResearchTimeDown
        {
            get
            {
                if (IsPlanHavePirate(6))
                {
                    return 0;
                }

                return GetScienceInfo(6, 1).UpPercent / 100.0f;
            }
        }

        public float SoldierResearchTimeDown
        {
            get
            {
                if (IsPlanHavePirate(6))
                {
                    return 0;
                }

                return GetScienceInfo(6, 2).UpPercent / 100.0f;
            }
        }

        public float ChariotResearchTimeDown
        {
            get
            {
                if (IsPlanHavePirate(6))
                {
                    return 0;
                }

                return GetScienceInfo(6, 3).UpPercent / 100.0f;
            }
        }

        public float AirplaneResearchTimeDown
        {
            get
            {
                if (IsPlanHavePirate(6))
                {
                    return 0;
                }

                return GetScienceInfo(6, 4).UpPercent / 100.0f;
            }
        }

        public float GetResearchTimeDown(string buildingType)
        {
            // Returns a multiplier rather than the reduction itself. A reduction of 0.2 gives 0.8,
            // a pirate on star 6 gives 1, and any other building type also gives 1.
            if ("b1007" == buildingType)
            {
                return 1 - Singleton<GalaxyModel>.Instance.SoldierResearchTimeDown;
            }
            else if ("b1013" == buildingType)
            {
                return 1 - Singleton<GalaxyModel>.Instance.ChariotResearchTimeDown;
            }
            else if ("b1012" == buildingType)
            {
                return 1 - Singleton<GalaxyModel>.Instance.AirplaneResearchTimeDown;
            }
            return 1;
        }

        public float GetAttackRate(string buildingType)
        {
            // The same building types as GetHpRate. TowerAttck is not reachable here, and other
            // types get 0.
            switch (buildingType)
            {
                case "b1007":
                    return SoldierAttack;
                case "b1012":
                    return AirplaneAttack;
                case "b1013":
                    return ChariotAttack;
                default:
                    return 0;
            }
        }
        #endregion


        public void SetPvpList(List<PvpInfo> list)
        {
            // Replaces the list with the caller's object; AddPvpList below appends to whichever
            // list is current.
            _pvpList = list;
        }

        public void AddPvpList(List<PvpInfo> list)
        {
            _pvpList.AddRange(list);
        }

        public List<PvpInfo> GetPvpList()
        {
            return _pvpList;
        }

        public void UpdatePvp(PvpInfo info)
        {
            // An existing entry keeps its object and its ProtectEndTime, and only the defender
            // fields and refresh time are copied. An unknown id is appended as given.
            PvpInfo _info = GetPvpInfo(info.Id);
            if (_info != null)
            {
                _info.DefenseId = info.DefenseId;
                _info.DefenseName = info.DefenseName;
                _info.DefenseLevel = info.DefenseLevel;
                _info.lastRefreshTime = info.lastRefreshTime;
            }
            else
            {
                _pvpList.Add(info);
            }
        }

        public PvpInfo GetPvpInfo(string id)
        {
            // Linear scan that returns the first entry with a matching id, or null.
            foreach (PvpInfo info in _pvpList)
            {
                if (info.Id == id)
                {
                    return info;
                }
            }

            return null;
        }

        public void SetPveList(List<PveInfo> list)
        {
            _pveList = list;
        }

        /// <summary>
        /// Same first-match scan as GetPvpInfo; IsPlanHavePirate relies on its null result for a
        /// missing star.
        /// </summary>
        public PveInfo GetPveInfo(string id)
        {
            foreach (PveInfo info in _pveList)
            {
                if (info.Id == id)
                {
                    return info;
                }
            }

            return null;
        }


        public void SetLogList(List<FightLogInfo> list)
        {
            _logList = list;
        }

        public List<FightLogInfo> GetLogList()
        {
            return _logList;
        }

        public List<int> GetOpenIds()
        {
            // PvE ids come first, then PvP ids. Duplicates between the two are not removed.
            List<int> openIds = new List<int>();
            openIds.AddRange(GetOpenPveIds());
            openIds.AddRange(GetOpenPvpIds());
            return openIds;
        }

        public List<int> GetOpenPveIds()
        {
            List<int> openIds = new List<int>();
            for (int i = 1; i <= MaxPve; i++)
            {
                // The round trip through ToString and ToInt gives back i itself.
                DungeonChapterInfo chapter = DungeonModel.Instance.GetChapterById(Util.ToInt(i.ToString()));
                if (chapter != null && chapter.IsOpen)
                {
                    openIds.Add(i);
                }
            }
            return openIds;
        }

        public List<int> GetOpenPvpIds()
        {
            var galaxyCenter = BuildingModel.Instance.GetSingleBuildingByType("b1011");
            // With no galaxy center building, level 0 is used to ask GalaxyConfig for open stars.
            var currentLevel = galaxyCenter == null ? 0 : galaxyCenter.Level;
            return GalaxyConfig.GetOpenStarIdsByStatelliteLevel(currentLevel);
        }

    }
}
