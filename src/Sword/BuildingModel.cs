/*
 * Holds every known building in one dictionary keyed by uid, and answers lookups by uid, type, or
 * type-plus-level id. It also totals capacity, worker population, production rates and remaining
 * build allowances from each building's config. Type b1001 is treated as the home building, which
 * several totals add to their lists and whose level selects the build limits. The data is filled
 * from server replies through AddBuilding and emptied with Clear.
 */
using System.Collections.Generic;
using System.Linq;

namespace Sword
{
    /// <summary>
    /// 建筑数据
    /// </summary>
    class BuildingModel : Singleton<BuildingModel>
    {
        public struct Const
        {
            public struct Notify
            {
                /// <summary>
                /// Notification key that BuildingFingerTip listens on.
                /// </summary>
                public static readonly int ActiveBuilindgFingerTip = string.Empty.GetHashCode();   // 激活建筑头顶气泡
            }
        }            

        private Dictionary<string, IBuildingData> buildingDataDic = new Dictionary<string, IBuildingData>();

        /// <summary>
        /// 增加建筑
        /// </summary>
        /// <param name="building"></param>
        public void AddBuilding(IBuildingData building)
        {
            // A building with an existing uid replaces the stored one.
            buildingDataDic[building.UID] = building;
        }

        /// <summary>
        /// 根据uid获取建筑
        /// </summary>
        /// <param name="uid"></param>
        /// <returns></returns>
        public IBuildingData GetBuildingByUid(string uid)
        {
            if (buildingDataDic.ContainsKey(uid))
            {
                return buildingDataDic[uid];
            }

            return null;
        }

        /// <summary>
        /// 根据类型获取建筑，只提供唯一性建筑访问
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        public IBuildingData GetSingleBuildingByType(string type)
        {
            // Returns the first match in dictionary order, so it gives a stable answer only when
            // at most one building of the type exists.
            foreach (KeyValuePair<string, IBuildingData> dic in buildingDataDic)
            {
                if (dic.Value.Type == type)
                {
                    return dic.Value;
                }
            }
            return null;
        }

        /// <summary>
        /// 根据类型获取建筑
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        public List<IBuildingData> GetBuildingByType(string type)
        {
            List<IBuildingData> buildingDataList = new List<IBuildingData>();

            foreach (KeyValuePair<string, IBuildingData> dic in buildingDataDic)
            {
                if (dic.Value.Type == type)
                {
                   buildingDataList.Add(dic.Value);
                }
            }
            return buildingDataList;
        }

        /// <summary>
        /// 根据ID获取建筑
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public IBuildingData GetBuildingById(string id)
        {
            foreach (KeyValuePair<string, IBuildingData> dic in buildingDataDic)
            {
                // ID is built from type and level, with level 0 treated as 1, so a building's ID
                // changes as it levels up.
                if (dic.Value.ID == id)
                {
                    return dic.Value;
                }
            }
            return null;
        }

        /// <summary>
        /// 获取Home
        /// </summary>
        /// <returns></returns>
        public IBuildingData GetHome()
        {
            return GetSingleBuildingByType("b1001");
        }

        /// <summary>
        /// 获取指定建筑列表建筑总支持量
        /// </summary>
        /// <param name="list"></param>
        /// <returns></returns>
        public int GetTotalGapacity(List<IBuildingData> list, CapacityType type)
        {
            int total = 0;
            foreach (IBuildingData building in list)
            {
                // Null entries are skipped, which lets callers add GetHome() without checking it.
                if (building != null)
                {
                    total += building.GetCapacity(type);
                }
            }

            return total;
        }

        /// <summary>
        /// 根据类型获取所有已建建筑的总容量
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        public int GetTotalGapacity(CapacityType type)
        {
            List<IBuildingData> list = null;
            // Only these four capacity types pick a building list. Population combines three
            // building types.
            switch (type)
            {
                case CapacityType.Mineral:
                    list = GetBuildingByType("b1004");
                    break;

                case CapacityType.Gas:
                    list = GetBuildingByType("b1005");
                    break;

                case CapacityType.DarkMatter:
                    list = GetBuildingByType("b1006");
                    break;

                case CapacityType.Population:
                    list = GetBuildingByType("b1007");
                    list.AddRange(GetBuildingByType("b1010"));
                    list.AddRange(GetBuildingByType("b1012"));
                    break;
            }
            IBuildingData home = GetHome();
            if (home != null)
            {
                // The home's contribution for non-mineral types comes from its own per-type
                // Capacity columns.
                list.Add(home); // 注意：大本的容量算进去了 
            }
            return GetTotalGapacity(list, type);
        }

        /// <summary>
        /// 获取总工作人数：让人住数和大本决定
        /// </summary>
        /// <returns></returns>
        public int GetWorkPopulation(CapacityType type)
        {
            // Worker population is the capacity of all b1003 buildings plus the home, plus the VIP
            // free population. For example, two houses of 10 each, a home of 5 and VIP 3 give 28.
            List<IBuildingData> list = GetBuildingByType("b1003");
            list.Add(GetHome());

            return GetTotalGapacity(list, type) + Singleton<VipModel>.Instance.FreePopulation;
        }

        /// <summary>
        /// 获得用户自定建筑的等级
        /// </summary>
        /// <returns></returns>
        public List<int> GetCustBuildLevels(string buildType)
        {
            List<int> allCust = new List<int>();

            foreach (KeyValuePair<string, IBuildingData> KV in buildingDataDic)
            {
                if (KV.Value.Type == buildType)
                {
                    allCust.Add(KV.Value.Level);
                }
            }

            return allCust;
        }

        /// <summary>
        /// 获取建筑数据
        /// </summary>
        /// <returns></returns>
        public IBuildingData[] GetAllbuilding()
        {
            return buildingDataDic.Values.ToArray();
        }

        /// <summary>
        /// 获取当前等级可建建筑限制
        /// </summary>
        /// <returns></returns>
        public Dictionary<string, int> CanBuildNewBuilding()
        {
            Dictionary<string, int> exceptionBuild = new Dictionary<string, int>();
            IBuildingData temp = GetHome();

            if (temp == null || temp.Level == 0)
            {
                return exceptionBuild;
            }

            int level = temp.Level;
            Dictionary<object, object> config = ConfigMgr.GetData("BuildNumLimit");

            foreach (KeyValuePair<object, object> x in config)
            {
                string type = x.Key.ToString();
                // Every key in the config gets its own entry's count_limit_{level} value minus the
                // existing count of that key's type. The value can be negative when there are more
                // buildings than the limit.
                exceptionBuild[type] = Util.ToInt(((Dictionary<object, object>)x.Value)[string.Format("count_limit_{0}", level)]) - GetBuildingByType(type).Count;
            }
            return exceptionBuild;
        }

        /// <summary>
        /// 根据当前建筑限制，获取可建建筑总数量
        /// </summary>
        /// <returns></returns>
        public int CanBuildNewBuildingNum()
        {
            Dictionary<string, int> canBuild = CanBuildNewBuilding();
            int nBuild = 0;

            foreach (KeyValuePair<string, int> i in canBuild)
            {
                // Negative allowances are summed as they are. For example, limits of 2 and 1 with
                // 3 and 0 built give −1 + 1 = 0.
                nBuild += i.Value;
            }

            return nBuild;
        }

        /// <summary>
        /// 获取某类型总产能/s
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        public float GetTotalProduceSpeedPerSecond(CapacityType type)
        {
            float total = 0;

            foreach (KeyValuePair<string, IBuildingData> i in buildingDataDic)
            {
                total += i.Value.GetProducityPerSecond(type);
            }

            return total;
        }

		/// <summary>
		/// 获取某类型总产能/h
		/// </summary>
		/// <param name="type"></param>
		/// <returns></returns>
		public int GetTotalProduceSpeedPerHour(CapacityType type)
		{
			// Each building's hourly rate is truncated to an int before summing, so this can be
			// lower than the per-second total × 3600.
			int total = 0;

			foreach (KeyValuePair<string, IBuildingData> i in buildingDataDic)
			{
				total += i.Value.GetProducityPerHour(type);
			}

			return total;
		}



        /// <summary>
        ///  判断是否为军工厂
        /// </summary>
        /// <returns></returns>
        public bool IsArmory()
        {
            foreach (KeyValuePair<string, IBuildingData> i in buildingDataDic)
            {
                // Matches any type that contains b1010 as a substring, not only an exact type.
                if (i.Value.Type.Contains("b1010"))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// 清空数据
        /// </summary>
        public void Clear()
        {
            buildingDataDic.Clear();
        }
    }
}
