/*
 * Represents one node of the science tree: its config ID, its place in a plan, its level, links to
 * prerequisite and unlocked nodes, and the end time of its running research. Config values are
 * read with a key built from ID and the level. Research state comes only from CDTimeStamp compared
 * with server time, and a node counts as upgrading while more than 2 seconds remain. During
 * research the stored level already includes the new level, so Level reports one less and config
 * lookups use the old row. Gold costs and free finishing combine the remaining or total time with
 * VIP free minutes through VipConfig and UtilMath.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Sword
{
    public class ScienceInfo
    {
        public enum AssetType
        {
            Mineral,
            Gas,
            Gold,
            DarkMatter,
            Science
        }

        public string ID;
        public int Index;
        public int PlanIndex;
        public bool IsLock = true;
        /// <summary>
        /// Starts at -1; GalaxyModel.Init adds one for each config row of this node.
        /// </summary>
        public int MaxLevel = -1;

        public List<ScienceInfo> ListPreInfo = new List<ScienceInfo>();
        /// <summary>
        /// Maps each unlocked node to the level of this node whose config row names it.
        /// </summary>
        public Dictionary<ScienceInfo, int> DicNextInfo = new Dictionary<ScienceInfo, int>();

        /// <summary>
        /// This default lies far in the past, so CDCountDown is negative and the node is not
        /// upgrading until a real end time is set.
        /// </summary>
        public DateTime CDTimeStamp = new DateTime(1970, 1, 1);

        private int level;

        #region config表里的数据
        public string CfgID
        {
            get
            {
                // For level 3 this gives ID followed by "_03". D2 only sets a minimum width, so
                // level 100 gives "_100".
                return string.Format("{0}_{1:D2}", ID, Level);
            }
        }

        public string NextCfgID
        {
            get
            {
                return string.Format("{0}_{1:D2}", ID, Level + 1);
            }
        }

        public string Name
        {
            get
            {
                return SingletonConfig<ScienceConfig>.Instance.GetName(CfgID);
            }
        }

        public string Desc
        {
            get
            {
                return SingletonConfig<ScienceConfig>.Instance.GetDesc(CfgID);
            }
        }

        public string IconMain
        {
            get
            {
                return SingletonConfig<ScienceConfig>.Instance.GetIconMain(CfgID);
            }
        }

        public string IconSub
        {
            get
            {
                return SingletonConfig<ScienceConfig>.Instance.GetIconSub(CfgID);
            }
        }

        public int TotalCD
        {
            get
            {
                // The research time is read from the next level's row. During research Level is
                // already reduced, so this is the row of the level being researched.
                return SingletonConfig<ScienceConfig>.Instance.GetCD(NextCfgID);
            }
        }

        #endregion

        //取做研究前的等级或者完成时的等级
        public int Level
        {
            get
            {
                if (IsUpgrading)
                {
                    // If 4 is stored during research, Level gives 3, so CfgID ends in "_03" and
                    // NextCfgID ends in "_04".
                    return level - 1;
                }
                return level;
            }
            set
            {
                level = value;
            }
        }

        public string LevelDesc
        {
            get
            {
                return Level == MaxLevel ? "MAX" : "LV." + Level;
            }
        }

        public float LevelPercent
        {
            get
            {
                // Float division; a MaxLevel of 0 gives NaN at level 0.
                return (float)Level / MaxLevel;
            }
        }

        public string LevelDiviMax
        {
            get
            {
                return string.Format("{0}/{1}", Level, MaxLevel);
            }
        }

        public int UpPercent
        {
            get
            {
                return SingletonConfig<ScienceConfig>.Instance.GetPercent(CfgID);
            }
        }

        public int NextLevelUpPercent
        {
            get
            {
                return SingletonConfig<ScienceConfig>.Instance.GetPercent(string.Format("{0}_{1:D2}", ID, Level + 1));
            }
        }

        public int CDCountDown
        {
            get
            {
                // Whole seconds until CDTimeStamp by server time, minus 2. With 10.7 seconds left,
                // the cast gives 10 and the result is 8, so research counts as finished 2 seconds
                // early.
                return (int)(CDTimeStamp - UtilTime.GetServerDateTime()).TotalSeconds - 2;
            }
        }

        public int StartTime
        {
            get
            {
                // The research start is the end time minus TotalCD, expressed in seconds since
                // UtilTime's local base time. FreeTime uses it to find the VIP level active when
                // research began.
                return (int)(CDTimeStamp.AddSeconds(-TotalCD) - UtilTime.GetLocalBaseTime()).TotalSeconds;
            }
        }

        public int FreeTime
        {
            get
            {
                // No active VIP at the start time means level 0. The config value is in minutes
                // and is turned into seconds.
                VipActivatedInfo info = Singleton<VipModel>.Instance.IsTimespanVipValid(StartTime);

                int vipLevel = 0;

                if (info != null)
                {
                    vipLevel = info.TheLevel;
                }

                return SingletonConfig<VipConfig>.Instance.GetFreeScienceTime(vipLevel) * 60;
            }
        }

        public bool IsCanFreeFinish
        {
            get
            {
                // With 240 seconds left and 300 free seconds, the research can be finished for
                // free.
                return IsUpgrading && (CDCountDown - FreeTime) <= 0 ;
            }
        }

        public float PercentUpgrade
        {
            get
            {
                // With TotalCD 100 and 30 seconds left, the result is 0.7. It is not clamped, so
                // it passes 1 once the countdown goes negative.
                return 1.0f - ((float)CDCountDown) / TotalCD;
            }
        }

        public bool IsUpgrading
        {
            get
            {
                return CDCountDown > 0;
            }
        }

        public string CDStr
        {
            get
            {
                // Uses the raw time left, without the 2-second margin that CDCountDown applies.
                return UtilTime.FormatTime(CDTimeStamp - UtilTime.GetServerDateTime());
            }
        }

        public string TotalCDStr
        {
            get
            {
                return UtilTime.FormatTime(new TimeSpan(TotalCD * TimeSpan.TicksPerSecond));
            }
        }

        public List<int> Cost
        {
            get
            {
                // The config list must hold at least four entries, or the index below throws.
                List<int> list = SingletonConfig<ScienceConfig>.Instance.GetCost(CfgID);
                int t = list[3];                // 将int[] { mineral, gas, darkMatter, science }适配为int[] { mineral, gas, science, darkMatter }
                list[3] = list[2];                // darkMatter
                list[2] = t;                    // science
                return list;
            }
        }

        public int TotalCostGold
        {
            get
            {
                // Uses the current VIP free minutes, not those at research start. TotalCD 3600
                // with 10 free minutes gives 3000, and the value never drops below 0.
                int tmpTime = TotalCD - Singleton<VipModel>.Instance.FreeScienceMins * 60;
                tmpTime = Mathf.Max(0, tmpTime);
                return UtilMath.ConvertResearchTimeToGold(tmpTime, tmpTime);
            }
        }

        public int CostGold
        {
            get
            {
                // Passes the remaining time and the total time, each less the free seconds valid
                // at research start. Neither value is floored here.
                return UtilMath.ConvertResearchTimeToGold(CDCountDown - FreeTime, TotalCD - FreeTime);
            }
        }
    }
}
