/*
 * Reads per-level VIP settings from the "VipNew" config table, where each level's row is a
 * dictionary of named fields. Numeric getters convert one field with Util.ToInt, and some scale it
 * by 0.01. The list getters flatten nested arrays and dictionaries into [id, count] pairs that the
 * reward and preview views read by position. GetEffectList turns a row into display lines using
 * the descriptions and icons from VipEffectConfig.
 */
namespace Sword
{
    using System.Collections.Generic;

    public class VipConfig : SingletonConfig<VipConfig>
    {
        private const float PERCENT = 0.01f;
        private static Dictionary<string, int> _dictEffect;

        public VipConfig() : base("VipNew") { }

        public int GetArenaCount(int level)
        {
            return Util.ToInt(this.GetCfg(level)["freeArenaFightCnt"]);
        }

        public int GetFreeBuildTime(int level)
        {
            return Util.ToInt(this.GetCfg(level)["freeBuildTime"]);
        }

        /// <summary>
        /// Reads the same freeArenaFightCnt field as GetArenaCount, multiplied by 0.01; a stored 50
        /// returns 0.5.
        /// </summary>
        public float GetFreeArenaFightCnt(int level)
        {
            return Util.ToInt(this.GetCfg(level)["freeArenaFightCnt"]) * 0.01f;
        }

        public int GetFreeScienceTime(int level)
        {
            return Util.ToInt(this.GetCfg(level)["freePlanetTechTime"]);
        }

        /// <summary>
        /// Scaled by 0.01, so a stored 20 returns 0.2.
        /// </summary>
        public float GetFreeTrainTime(int level)
        {
            return Util.ToInt(this.GetCfg(level)["trainSoldierTime"]) * 0.01f;
        }

        public float GetFreeResearchTime(int level)
        {
            return Util.ToInt(this.GetCfg(level)["upgradeSoldierTime"]) * 0.01f;
        }

        public int GetGiftGold(int level)
        {
            return Util.ToInt(this.GetCfg(level)["giftBagPrice"]);
        }

        /// <summary>
        /// Each entry of dailyProps is itself an array, and every element in it is converted to
        /// int; for example [[1001, 5]] gives one list holding 1001 and 5. Callers read index 0 as
        /// the item id and index 1 as the count.
        /// </summary>
        public List<List<object>> GetDailyItemList(int level)
        {
            List<List<object>> list = new List<List<object>>();
            foreach (object obj2 in this.GetCfg(level)["dailyProps"] as object[])
            {
                List<object> item = new List<object>();
                foreach (object obj3 in obj2 as object[])
                {
                    item.Add(Util.ToInt(obj3));
                }
                list.Add(item);
            }
            return list;
        }

        /// <summary>
        /// Gift contents come in two parts: giftBag arrays, converted to ints, come first, and then
        /// one [key, value] pair for each giftBagWeapon entry, which is left unconverted. Both
        /// shapes put the id at index 0 and the count at index 1, which is how
        /// VipPreviewView.GetGiftDesc reads them.
        /// </summary>
        public List<List<object>> GetRewardList(int level)
        {
            List<List<object>> list = new List<List<object>>();
            foreach (object obj2 in this.GetCfg(level)["giftBag"] as object[])
            {
                List<object> item = new List<object>();
                foreach (object obj3 in obj2 as object[])
                {
                    item.Add(Util.ToInt(obj3));
                }
                list.Add(item);
            }
            foreach (KeyValuePair<object, object> pair in this.GetCfg(level)["giftBagWeapon"] as Dictionary<object, object>)
            {
                List<object> item = new List<object> {
                    pair.Key,
                    pair.Value
                };
                list.Add(item);
            }
            return list;
        }

        public Dictionary<object, object> GetPresentBuilding(int level)
        {
            return this.GetCfg(level)["freeDefBuildNum"] as Dictionary<object, object>;
        }

        /// <summary>
        /// Walks every field in the level's row and builds one display line for each effect that is
        /// shown.
        /// </summary>
        public List<VipEffectInfo> GetEffectList(int level)
        {
            List<VipEffectInfo> list = new List<VipEffectInfo>();
            foreach (KeyValuePair<object, object> pair in this.GetCfg(level))
            {
                string key = pair.Key.ToString();
                switch (key)
                {
                    // One line per building type: the description is formatted with the name of
                    // that building at level 1 and the number granted.
                    case "freeDefBuildNum":
                        foreach (KeyValuePair<object, object> pair2 in pair.Value as Dictionary<object, object>)
                        {
                            list.Add(new VipEffectInfo {
                                Desc = string.Format(SingletonConfig<VipEffectConfig>.Instance.GetDesc(key), BuildingInfo.GetName(UtilString.GetIdFromTypeLevel(pair2.Key.ToString(), 1)), pair2.Value.ToString()),
                                Icon = SingletonConfig<VipEffectConfig>.Instance.GetIcon(key)
                            });
                        }
                        break;

                    // Gift and daily reward fields are shown elsewhere, so they produce no effect
                    // line.
                    case "giftBagWeapon":
                    case "dailyProps":
                    case "giftBag":
                    case "giftBagPrice":
                        break;

                    default:
                        // A field becomes a line only if VipEffectConfig has a description for it
                        // and its value is not zero; for example, freeBuildTime = 300 gives the
                        // description formatted with 300.
                        if (SingletonConfig<VipEffectConfig>.Instance.ContainsKey(key) && (Util.ToInt(pair.Value) != 0))
                        {
                            list.Add(new VipEffectInfo {
                                Desc = string.Format(SingletonConfig<VipEffectConfig>.Instance.GetDesc(key), Util.ToInt(pair.Value)),
                                Icon = SingletonConfig<VipEffectConfig>.Instance.GetIcon(key)
                            });
                        }
                        break;
                }
            }
            return list;
        }

        public int GetNeedScore(int level)
        {
            return Util.ToInt(this.GetCfg(level)["vipScore"]);
        }

        public int GetPopulation(int level)
        {
            return Util.ToInt(this.GetCfg(level)["freeFightPopulation"]);
        }

        /// <summary>
        /// Converts every key of the whole table to int, in the order the table's dictionary
        /// enumerates them.
        /// </summary>
        public List<int> GetVipIds()
        {
            List<int> list = new List<int>();
            foreach (object obj2 in this.GetAllCfg().Keys)
            {
                list.Add(Util.ToInt(obj2));
            }
            return list;
        }
    }
}
