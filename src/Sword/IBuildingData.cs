/*
 * Holds one building's server state, such as uid, type, level, timers, coordinates and research,
 * and reads its static stats from the "Build" config row. That row is selected by an ID made from
 * type and level. The row is loaded lazily, and it is reloaded when Level changes, so the
 * capacity, production, size and name lookups follow the current level. Upgrade eligibility
 * compares this building against the home building from BuildingModel, or against the role level
 * when this building is the home.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Sword
{
	//UID
	// BUILDING_TYPE 类型
	// BUILDING_ID 具体ID
	// BUILDING_LEVEL 等级
	// BUILDING_STATE 状态
	// BUILDING_POX 横坐标
	// BUILDING_POY  纵坐标

	// BUILDING_UP_GRADE_START_TIME 升级开始时间
	// BUILDING_UP_GRADE_REQUIRE_TIME 升级所需时间
	// BUILDING_GREATE_TIME 创建时间


    /// <summary>
    /// 对建筑管理
    /// </summary>
    public class IBuildingData
    {
        public string UID = string.Empty;       //唯一识别码（客户端服务器通讯时所使用）
        public string Type = string.Empty;

        public int UpGradeStartTime;    //升级开始时间
        public int UpGradeRequireTime;   //升级所需时间
        public int GreateStartTime;   //创建时间
        public float Pox;           //横坐标
        public float Poy;           //纵坐标
        public Vector3 Position;
        public int LastCollectTime; //最后一次收取时间

        public int StartBoostTime;   //加速开始时间
        public int TotalBoostTime;   //总加速时间

        public string ResearchTarget;      //科技目标
        public int ResearchStartTime;      //科技升级开始时间
        public int ResearchRequireTime;    //科技升级所需时间

        public BuildingState State;

        /// <summary>
        /// The raw server field dictionary from the last parse, stored by SetData.
        /// </summary>
        private Dictionary<string, object> data;
        private Dictionary<object, object> _config;        

        private Dictionary<object, object> Config
        {
            // The row is cached after the first read; changing Type alone does not reload it.
            get { if (_config == null)_config = ConfigMgr.GetRow("Build", ID); return _config; }
        }

        public string ID
        {
            // Level 0 maps to level 1, so a building that is not yet built still resolves to a
            // config row.
            get { return UtilString.GetIdFromTypeLevel(Type, Level > 0 ? Level : 1); }            
        }

        public string Name { get { return Config["Name"].ToString(); } }
        public string ResourceId { get { return Config["ResourceId"].ToString(); } }


        private int _level = 0;
        public int Level
        {
            get { return _level; }
            set
            {                
                // The row is reloaded only on a real level change; setting the same level keeps
                // the cached row.
                if (_level != value)
                {
                    _level = value;
                    _config = ConfigMgr.GetRow("Build", ID);
                }
            }
        }

        public Vector3 DefaultPosition
        {
            get
            {
                // The config value is a list of at least three numbers, parsed as x, y and z.
                List<object> temp = Config["TableBuilding.BUILDING_TRANS_P"] as List<object>;
                Vector3 pos = new Vector3(float.Parse(temp[0].ToString()), float.Parse(temp[1].ToString()), float.Parse(temp[2].ToString()));
                return pos;
            }
        }

        public int Size
        {
            get { return Util.ToInt(Config["Size"]); }
        }
        public int MaxLevel
        {
            get { return Util.ToInt(Config["MaxGrade"]); }
        }

        public bool IsCanUpgrade
        {
            get
            {
                IBuildingData home = Singleton<BuildingModel>.Instance.GetHome();
                if (home == null)
                {
                    return false;
                }

                // A building at or above its configured max grade cannot be upgraded.
                if (Level >= MaxLevel)
                {
                    return false;
                }

                if (this == home)
                {
                    // The home's next level is gated by the role level that MainCityLevelLimitInfo
                    // requires for it.
                    int needLevel = MainCityLevelLimitInfo.GetMainCityNeedLevel (Level + 1);
                    return (Singleton<RoleModel>.Instance.RoleInfo.Level >= needLevel);
                }

                // Other buildings may upgrade while their level is at most the home's level; with
                // the home at 5, a level-5 building can still upgrade.
                return Level <= home.Level;
            }
        }

        //科技升级剩余升级时间
        public int ResearchRemainTime
        {
            get 
            {
                if (string.IsNullOrEmpty(ResearchTarget))
                {
                    return 0;
                }
                // Clamped at 0, so a finished research reads 0 and not a negative number.
                return Mathf.Max(0, ResearchStartTime + ResearchRequireTime - TimeManager.GetServerTime()); 
            }
        }

        public void SetData(Dictionary<string, object> temp)
        {
            data = temp;
        }

        public Dictionary<string, object> GetData()
        {
            return data;
        }


        /// <summary>
        /// 容量类型
        /// </summary>
        public CapacityType CapacityType
        {
            get { return (CapacityType)Util.ToInt(Config["CapacityType"]); }
        }

        /// <summary>
        /// 获取建筑容量
        /// </summary>
        /// <returns></returns>
        public int GetCapacity(CapacityType type)
        {
            if (Level == 0)
            {
                return 0;
            }
            // Non-home buildings, and the home when asked for Mineral, use the single Capacity
            // column; the home's other types use Capacity followed by the enum's integer value.
            if (Type != "b1001" || type == CapacityType.Mineral)
            {
                return Util.ToInt(Config["Capacity"]);
            }
            else 
            {
                return Util.ToInt(Config[string.Format("Capacity{0}", (int)type)]);
            }
        }

        /// <summary>
        /// 获取建筑容量
        /// </summary>
        /// <returns></returns>
        public int GetCapacity()
        {
            return GetCapacity(CapacityType);
        }


        /// <summary>
        /// 建造指定类型的产能/s
        /// </summary>
        /// <returns></returns>
        public float GetProducityPerSecond(CapacityType type)
        {
            // Unbuilt buildings and a zero interval produce nothing; the interval check also
            // prevents division by zero.
            if (Level == 0 || Interval == 0)
            {
                return 0;
            }

            switch (type)
            {
                case CapacityType.Mineral:
                    // The output per interval is divided by the interval length. For example, 360
                    // over an interval of 60 gives 6 per second.
                    return Util.ToFloat(Config["CashProducity"]) / Interval;
                case CapacityType.Gas:
                    return Util.ToFloat(Config["MineProducity"]) / Interval;
                case CapacityType.DarkMatter:
                    return Util.ToFloat(Config["DarkProducity"]) / Interval;
                default:
                    return 0;
            }
        }
        /// <summary>
        /// 建造的产能/s
        /// </summary>
        /// <returns></returns>
        public float GetProducityPerSecond()
        {
            return GetProducityPerSecond(CapacityType);
        }

        /// <summary>
        /// 建造指定类型的产能/h
        /// </summary>
        /// <returns></returns>
        public int GetProducityPerHour(CapacityType type)
        {
            // The value is truncated, so 6 per second becomes 21600 per hour, and 0.0001 per
            // second becomes 0.
            return (int)(GetProducityPerSecond(type) * 3600);
        }
        /// <summary>
        /// 建造的产能/h
        /// </summary>
        /// <returns></returns>
        public int GetProducityPerHour()
        {
            return GetProducityPerHour(CapacityType);
        }


        /// <summary>
        /// 产出的间隔
        /// </summary>
        public int Interval
        {
            get { return Util.ToInt(Config["Interval"]); }
        }
    }
}
