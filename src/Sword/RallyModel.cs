/*
 * Holds the local copy of rally-point assignments as a static map from grid index to the soldiers
 * placed there. Index 0 is the pool of soldiers not on any grid. SetData loads server snapshots or
 * moves, and the Update and Clear methods mirror single server changes. The Get methods compute
 * populations, per-grid type groups and type lists for the panels. Because the map is static,
 * every RallyModel instance shares it.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Sword
{
    public class SoldierData
    {
        public string id;
        public int level;
        public List<int> coor = new List<int>();
        public List<int> pos = new List<int>();
        public string type;
        public int hp;
        public int state;
        public int rallyIndex;
        public bool isMove;

        public string GetConfigId()
        {
            return UtilString.GetIdFromTypeLevel(type, level);
        }

        /// <summary>
        /// Two SoldierData are equal when their ids match, whatever their other fields hold.
        /// </summary>
        public override bool Equals(object obj)
        {
            return ((SoldierData)obj).id == this.id;
        }
    }
    public class RallyModel : Singleton<RallyModel>
    {
        /// <summary>
        /// Key 0 serves as the unplaced pool for ClearGridData, the population filters and
        /// GetTypeSoldiers.
        /// </summary>
        static Dictionary<int, List<SoldierData>> RallyData = new Dictionary<int, List<SoldierData>>();

        public void SetData(Dictionary<string, object> json, string mark)
        {
            // Any mark other than "change" is a full snapshot, so the old data is wiped before
            // loading.
            bool isMove = mark == "change";
            if (!isMove)
            {
                ClearRallyData();
            }
            
            foreach (KeyValuePair<string, object> item in json)
            {
                SoldierData data = new SoldierData();
                string id = item.Key;
                Dictionary<string, object> dict = item.Value as Dictionary<string, object>;
                data.hp = UtilDictionary.ToInt(dict, "hp");
                data.id = id;
                data.level = UtilDictionary.ToInt(dict, "level");
                data.state = UtilDictionary.ToInt(dict, "state");
                data.type = UtilDictionary.ToJsonString(dict, "type");
                data.isMove = isMove;
                List<object> coorList = UtilDictionary.ToJsonList(dict, "coordinate");
                foreach (object c in coorList)
                {
                    data.coor.Add(Util.ToInt(c));
                }
                List<object> RallyPoint = UtilDictionary.ToJsonList(dict, "RallyPoint");
                // A soldier with no RallyPoint keeps rallyIndex 0 and lands in the pool. Otherwise
                // RallyPoint[0] is its grid index and RallyPoint[1] its position list.
                if (RallyPoint != null && RallyPoint.Count > 0)
                {
                    data.rallyIndex = Util.ToInt(RallyPoint[0]);
                    List<object> ListPos = RallyPoint[1] as List<object>;
                    foreach (object p in ListPos)
                    {
                        data.pos.Add(Util.ToInt(p));
                    }
                }
                if (!RallyData.ContainsKey(data.rallyIndex))
                {
                    RallyData[data.rallyIndex] = new List<SoldierData>();
                }
                // A soldier whose id is already in the target grid is not added again, so a
                // repeated "change" adds no duplicate. A copy of that soldier in another grid is
                // left where it is.
                bool repeat = RallyData[data.rallyIndex].Any(s => s.id == data.id);
                if (!repeat)
                {
                    RallyData[data.rallyIndex].Add(data);
                }
              
         
            }
           
        }

        /// <summary>
        /// Swaps the whole soldier lists of grids a and b, first creating empty lists so a swap
        /// with an unused grid works. It then rewrites each soldier's rallyIndex to match its new
        /// grid. For example, if a=2 holds 3 soldiers and b=5 is empty, grid 5 ends up with those 3
        /// soldiers at rallyIndex 5 and grid 2 is empty.
        /// </summary>
        public void UpdateGridData(int a, int b)
        {
            if (!RallyData.ContainsKey(a))
            {
                RallyData[a] = new List<SoldierData>();
            }
            if (!RallyData.ContainsKey(b))
            {
                RallyData[b] = new List<SoldierData>();
            }
            List<SoldierData> tmp = RallyData[a];
            RallyData[a] = RallyData[b];
            RallyData[b] = tmp;
            foreach (SoldierData s in RallyData[a])
            {
                s.rallyIndex = a;
            }
            foreach (SoldierData s in RallyData[b])
            {
                s.rallyIndex = b;
            }
        }

        /// <summary>
        /// Layout of data: [1] soldier id, [2] source grid, [3] target grid, [4] rally point whose
        /// [1] is the new position, and [5] the new coordinates.
        /// </summary>
        public void UpdateSoldierData(List<object> data)
        {
            string id = data[1].ToString();
            int beforeId = Util.ToInt(data[2]);
            int afterId = Util.ToInt(data[3]);
            List<object> RallyPoint = data[4] as List<object>;
            List<int> pos = new List<int>();
            List<object> po = RallyPoint[1] as List<object>;
            foreach(object p in po)
            {
                pos.Add(Util.ToInt(p));
            }
            List<int> coor = new List<int>(); 
            foreach(object p in data[5] as List<object>)
            {
                coor.Add(Util.ToInt(p));
            }
            
            List<SoldierData> beforeGrid = GetSoldiersByIndex(beforeId);
            // The loop runs backwards so removals do not shift the indexes still to be visited.
            // Every entry with the matching id moves to afterId with the new position and
            // coordinates.
            for (int i = beforeGrid.Count-1; i >= 0; i--)
            {
                if (beforeGrid[i].id == id)
                {
                    SoldierData tmp = beforeGrid[i];
                    beforeGrid.Remove(beforeGrid[i]);
                    if (!RallyData.ContainsKey(afterId))
                    {
                        RallyData[afterId] = new List<SoldierData>();
                    }
                    tmp.rallyIndex = afterId;
                    tmp.pos = pos;
                    tmp.coor = coor;
                    RallyData[afterId].Add(tmp);
                }
            }

        }
        /// <summary>
        /// Moves every soldier of grid a into pool 0 with rallyIndex reset to 0, and leaves grid a
        /// as a fresh empty list.
        /// </summary>
        public void ClearGridData(int a)
        {
            List<SoldierData> lastData = RallyData[a];
            RallyData[a] = new List<SoldierData>();
            if (!RallyData.ContainsKey(0))
            {
                RallyData[0] = new List<SoldierData>();
            }
            foreach (SoldierData s in lastData)
            {
                s.rallyIndex = 0;
                RallyData[0].Add(s);
            }
        }

        /// <summary>
        /// Mode 1 skips key 0, mode 2 keeps only key 0, and mode 0 counts everything. Each soldier
        /// adds its army type's Population, and a type with no ArmyInfo adds 0. For example, grid 3
        /// with two soldiers of population 2 plus pool 0 with one soldier of population 5 gives 9
        /// in mode 0, 4 in mode 1 and 5 in mode 2.
        /// </summary>
        public int GetPopulationSum(int type = 0)
        {
            int sum = 0;
            foreach (KeyValuePair<int, List<SoldierData>> item in RallyData)
            {
                //0:不过滤 1：只守卫 2：只出征
                if (type == 1 && item.Key == 0 || type == 2 && item.Key != 0)
                    continue;

                List<SoldierData> list = item.Value;
                foreach (SoldierData data in list)
                {
                    ArmyInfo info = Singleton<ArmyModel>.Instance.GetArmyByType(data.type);
                    if (info != null)
                    {
                        sum += info.Population;
                    }
                }
            }
            return sum;
        }

        /// <summary>
        /// Uses the same grid filter as GetPopulationSum, but counts only armies whose BuildingType
        /// equals buildType.
        /// </summary>
        public int GetPopulationByBuild(string buildType,int type = 0)
        {
            int sum = 0;
            foreach (KeyValuePair<int, List<SoldierData>> item in RallyData)
            {
                //0:不过滤 1：只守卫 2：只出征
                if (type == 1 && item.Key == 0 || type == 2 && item.Key != 0)
                    continue;

                List<SoldierData> list = item.Value;
                foreach (SoldierData data in list)
                {
                    ArmyInfo info = Singleton<ArmyModel>.Instance.GetArmyByType(data.type);
                    if (info != null && info.BuildingType == buildType)
                    {
                        sum += info.Population;
                    }
                }
            }
            return sum;
        }

        /// <summary>
        /// For a known grid this returns the model's own list, so edits to it change the model. An
        /// unknown grid gets a new empty list that is not stored.
        /// </summary>
        public List<SoldierData> GetSoldiersByIndex(int i)
        {
            if (RallyData.ContainsKey(i))
            {
                return RallyData[i];
            }
            return new List<SoldierData>();
        }
        //得到该格按类型分组的内容
        public Dictionary<string, List<SoldierData>> GetSoldiersMap(int i)
        {
            Dictionary<string, List<SoldierData>> map = new Dictionary<string, List<SoldierData>>();
            List<SoldierData> list = GetSoldiersByIndex(i);
            foreach (SoldierData soldier in list)
            {
                if (!map.ContainsKey(soldier.type))
                {
                    map[soldier.type] = new List<SoldierData>();
                }
                map[soldier.type].Add(soldier);
            }
            return map;
        }

        /// <summary>
        /// Gathers the soldiers of type sType from every grid except pool 0.
        /// </summary>
        public List<SoldierData> GetTypeSoldiers(string sType)
        {
            List<SoldierData> list = new List<SoldierData>();
            foreach (KeyValuePair<int, List<SoldierData>> item in RallyData)
            {
                if (item.Key == 0)
                    continue;
                foreach (SoldierData data in item.Value)
                {
                    if (data.type == sType)
                    {
                        list.Add(data);
                    }
                }
            }
            return list;
        }
        //从出征部队得到该格配兵类型列表
        public List<string> GetGridSoldierTypes(int i)
        {
            // Types in grid i come first, then types found only in pool 0, each listed once.
            // RallyPanelView uses this order to place its slots.
            List<string> list = new List<string>();
            foreach (SoldierData data in GetSoldiersByIndex(i))
            {
                if (!list.Contains(data.type))
                {
                    list.Add(data.type);
                }
            }
            foreach (SoldierData data in GetSoldiersByIndex(0))
            {
                if (!list.Contains(data.type))
                {
                    list.Add(data.type);
                }
            }
            return list;
        }

        public void ClearRallyData()
        {
            RallyData.Clear();
        }


    }
}
