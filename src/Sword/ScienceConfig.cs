/*
 * Reads science rows from the GalaxyScience config and splits science ids into fixed-position
 * parts. The index and level getters assume ids of at least eleven characters, because Substring
 * throws ArgumentOutOfRangeException on shorter ones.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Sword
{
    public class ScienceConfig : SingletonConfig<ScienceConfig>
    {

        public ScienceConfig() : base("GalaxyScience")
        {
        }

        public string GetName(string id)
        {
            return GetCfg(id)["name"].ToString();
        }

        public string GetDesc(string id)
        {
            return GetCfg(id)["desc"].ToString();
        }

        public List<string> GetOpenID(string id)
        {
           return GetList<string>(id, "openId");
        }

        public int GetScienceIndex(string cfgID)
        {
            // For an id such as "ABC01D02E03", the plan index reads "01" at positions 3-4, the
            // science index reads "02" at 6-7, the level reads "03" at 9-10, and GetInfoID returns
            // the first eight characters, "ABC01D02".
            return Util.ToInt(cfgID.Substring(6, 2));
        }

        public int GetPlanIndex(string cfgID)
        {
            return Util.ToInt(cfgID.Substring(3, 2));
        }

        public int GetLevel(string cfgID)
        {
            return Util.ToInt(cfgID.Substring(9, 2));
        }

        public string GetInfoID(string cfgID)
        {
            return cfgID.Substring(0, 8);
        }

        public int GetPercent(string id)
        {
            return Util.ToInt(GetCfg(id)["percent"]);
        }

        public List<int> GetCost(string id)
        {
            List<int> cost = new List<int>();
            // The cost entry must be an array; each element becomes one int, kept in config order.
            object[] strCost = GetCfg(id)["cost"] as object[];
            foreach (object o in strCost)
            {
                cost.Add(Util.ToInt(o));
            }
            return cost;
        }

        public int GetCD(string id)
        {
            return Util.ToInt(GetCfg(id)["cd"]);
        }

        public string GetIconMain(string id)
        {
            return GetValue<string>(id, "iconMain");
        }

        public string GetIconSub(string id)
        {
            return GetValue<string>(id, "iconSub");
        }
    }
}
