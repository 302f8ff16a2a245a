/*
 * Holds the player's VIP state on the client. The level is stored once but read two ways: Level
 * drops to 0 when the VIP time in CDTime has run out, while RealLevel keeps the stored value; perk
 * properties go through Level, progress texts through the stored level. Activated periods and gift
 * buy states are filled from server replies, and Const gathers event ids, view prefabs, opcodes
 * and time-card kinds.
 */
using Sword;
using System;
using System.Collections.Generic;

namespace Sword
{
    /// <summary>
    /// One activated VIP period as sent by the server: a start, a length and the level that
    /// applied.
    /// </summary>
    public class VipActivatedInfo
    {
        public int StartTime;//开始时间
        public int Duration;//激活时间
        public int TheLevel;
        public DateTime CDTime
        {
            get {
                return UtilTime.GetTime(StartTime + Duration);
            }
        }
        public bool IsAtTime(int timespan)
        {
            // Both ends count, e.g. StartTime 1000 with Duration 3600 covers 1000 through 4600.
            return StartTime <= timespan && timespan <= StartTime + Duration;
        }
    }

    public class VipModel : Singleton<VipModel>,IModel
    {
        public struct Const
        {
            public const string GIFT_KEY = "vipGift_";
            public struct Notify
            {
                /// <summary>
                /// Event ids come from string hash codes, so they only need to agree within one
                /// running process.
                /// </summary>
                public static readonly int CardItem = "CardItem".GetHashCode();
                public static readonly int GiftItem = "GiftItem".GetHashCode();
                public static readonly int PreviewRefresh = "PreviewRefresh".GetHashCode();
                public static readonly int PrivilegeRefresh = "PrivilegeRefresh".GetHashCode();
            }
            public struct Assets
            {
                public const string Main = "UI/Panels/Vip/VipMainView.prefab";
                public const string Privalege = "UI/Panels/Vip/VipPrivilegeView.prefab";
                public const string Gift = "UI/Panels/Vip/VipGiftView.prefab";
            
                public const string ItemUsage = "UI/Panels/Vip/VipItemUsageView.prefab";
                public const string Preview = "UI/Panels/Vip/VipPreviewView.prefab";
            }

            public struct Opcode
            {
                public const int GetVipInfo = (int)ProtoIndexes.VIP获取信息;
                public const int UseTimeCard = (int)ProtoIndexes.VIP使用时效卡;
                public const int GetGiftInfo = (int)ProtoIndexes.VIP领取所有礼包;
                public const int BuyGift = (int)ProtoIndexes.VIP购买礼包;
                public const int GetItem = (int)ProtoIndexes.VIP领取当日道具;
            }

            public enum TimeCard
            {
                one_minute, an_hour,six_hours,one_day,a_week,a_month
            }
        }
        private int level = 0;
        public int MaxLevel;
        public int Score = 0;
        public DateTime CDTime;
        public bool IsCanGetItem;
        /// <summary>
        /// Extra building count per building type, summed over all VIP levels up to the stored
        /// level and rebuilt by the Level setter.
        /// </summary>
        private Dictionary<string, int> DicBuilding2Count = new Dictionary<string, int>();
        public List<VipActivatedInfo> ListActivatedInfo = new List<VipActivatedInfo>();
        private Dictionary<string, VipGiftInfo> _dicGift = new Dictionary<string, VipGiftInfo>();

        public void Init()
        {
            // Levels start at 0, so with 11 configured ids MaxLevel is 10.
            MaxLevel = SingletonConfig<VipConfig>.Instance.GetVipIds().Count - 1;
        }
        public void Clear()
        {
            // Moves the end of VIP time to the current server time, the same value
            // SetActivatedList uses when no period is active.
            CDTime = UtilTime.GetServerDateTime();
        }

        public int Level
        {
            get{
                // Reads 0 while CD is 0, i.e. once VIP time has run out, even though the stored
                // level is kept.
                if (CD <= 0)
                    return 0;
                return level;
            }
            set
            {
                level = value;
                DicBuilding2Count.Clear();
                // Levels are cumulative: for a stored level 2, the bonuses of levels 0, 1 and 2
                // are added per type, so 1 at level 0 and 2 at level 2 give a count of 3.
                for (int n = 0; n <= level; n++)
                {
                    var typeItems = SingletonConfig<VipConfig>.Instance.GetPresentBuilding(n);
                    foreach (KeyValuePair<object, object> pair in typeItems)
                    {
                        var type = pair.Key.ToString();
                        int count = Util.ToInt(pair.Value);
                        if (DicBuilding2Count.ContainsKey(type))
                        {
                            DicBuilding2Count[type] += count;
                        }
                        else
                        {
                            DicBuilding2Count[type] = count;
                        }
                    }
                }
            }
        }
        public int GetDefBuildingExCount(string type)
        {
            return DicBuilding2Count.ContainsKey(type) ? DicBuilding2Count[type] : 0;
        }
        public bool IsActive
        {
            // CD is clamped at 0, so this is true only while VIP time remains.
            get { return CD != 0; }
        }
        public int RealLevel
        {
            get {
                return level;
            }
        }
        public bool IsFullLevel
        {
            get {
                return RealLevel == MaxLevel;
            }
        }
        public string LevelDesc
        {
            get {
                return "VIP" + level;
            }
        }
        public string NextLevelDesc
        {
            get
            {
                // E.g. level 5 with MaxLevel 5 gives "MAX", while level 4 gives "VIP5".
                return level + 1 > MaxLevel ? "MAX" : "VIP" + (level + 1);
            }
        }
        public string NextLevelPointNeededDesc
        {
            get {
                if (level == MaxLevel)
                    return string.Empty;
                // Points still missing: the next level's needed score minus the current score.
                return "还需积分:" + (SingletonConfig<VipConfig>.Instance.GetNeedScore(level + 1) - Score);
            }
        }
        public float ScorePercent
        {
            get {
                if (RealLevel == MaxLevel)
                    return 1;
                // E.g. a score of 150 toward a next-level need of 300 gives 0.5; a full level
                // always shows 1.
                return (float)Score / (float)SingletonConfig<VipConfig>.Instance.GetNeedScore(level + 1);
            }
        }
        public int FreePopulation {
            get {
                // This and the other perk values use Level, so they fall back to the level 0
                // values once VIP time runs out.
                return SingletonConfig<VipConfig>.Instance.GetPopulation(Level);
            }
        }
        public int FinalFreeBuildMins {
            get {
                return SingletonConfig<VipConfig>.Instance.GetFreeBuildTime(Level);
            }
        }
        public float FreeTrainTimePercent {
            get {
                return SingletonConfig<VipConfig>.Instance.GetFreeTrainTime(Level);
            }
        }
        public int FreeScienceMins {
            get {
                return SingletonConfig<VipConfig>.Instance.GetFreeScienceTime(Level);
            }
        }
        public string CDStr
        {
            get
            {
                if (this.CD > 0)
                {
                    return UtilTime.FormatCountDown(this.CDTime);
                }
                return string.Empty;
            }
        }
        public int CD
        {
            get
            {
                // Seconds left until CDTime as computed by UtilTime; zero or negative results
                // become 0.
                int cd = UtilTime.GetCDSeconds(this.CDTime);
                if (cd <= 0)
                {
                    return 0;
                }
                return cd;
            }
        }
        public VipGiftInfo SetGiftInfo(string key, bool isCanBuy)
        {
            VipGiftInfo info = null;
            if (!_dicGift.TryGetValue(key, out info))
            {
                info = new VipGiftInfo();
                _dicGift[key] = info;
            }
            info.ID = key;
            info.IsCanBuy = isCanBuy;
            // The index is the number after the key prefix, e.g. "vipGift_3" gives 3, so keys must
            // start with that prefix; existing entries are updated in place.
            info.Index = Util.ToInt(info.ID.Substring(Const.GIFT_KEY.Length));
            return info;
        }
        public VipGiftInfo GetGiftInfo(int index)
        {
            // Index is zero-based while keys start at 1, e.g. 0 looks up "vipGift_1"; a missing
            // key throws from the dictionary indexer.
            return _dicGift[Const.GIFT_KEY+(index+1)];
        }

        public void SetActivatedList(List<object> data)
        {
            ListActivatedInfo.Clear();
            // Each item is a list of start, duration and level, in that order.
            foreach (List<object> item in data)
            {
                ListActivatedInfo.Add(new VipActivatedInfo() { 
                        StartTime = Util.ToInt(item[0]),
                        Duration = Util.ToInt(item[1]),
                        TheLevel = Util.ToInt(item[2])
                            });
            }
            if (ListActivatedInfo.Count > 0)
            {
                // The end of the first period becomes CDTime; with no periods it is set to the
                // current server time.
                Singleton<VipModel>.Instance.CDTime = ListActivatedInfo[0].CDTime;
            }
            else
            {
                Singleton<VipModel>.Instance.CDTime = UtilTime.GetServerDateTime();
            }
        }
        
        // 时间是否有VIP加持
        public VipActivatedInfo IsTimespanVipValid(int ts)
        {
            // Returns the first period whose range contains ts, or null when none does.
            foreach (VipActivatedInfo item in ListActivatedInfo)
            {
                if (item.IsAtTime(ts))
                {
                    return item;
                }
            }
            return null;
        }

        // 获取训练
        public float GetTrainPercent(int startTime)
        {
            var vipInfo = IsTimespanVipValid(startTime);
            int vipLevel = 0;
            if (vipInfo != null)
            {
                vipLevel = vipInfo.TheLevel;
            }
            // With no period at startTime, the level 0 training value is used.
            return SingletonConfig<VipConfig>.Instance.GetFreeTrainTime(vipLevel);
        }
    }
}
