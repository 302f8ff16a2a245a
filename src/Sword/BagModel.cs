/*
 * Holds the bag's props list and its capacity. GetBagData replaces the list with a full server
 * snapshot. UpdateBagData applies a diff in order: in-place updates by 1-based slot, then removals
 * by slot, then additions. Both methods re-sort by item id, so slot numbers index into that sorted
 * list. Lookups by id return a fresh PropsInfo when the item is absent, so GetPropsByType yields
 * one entry per configured id of that type, even ones the player does not own.
 */
using System;
using System.Collections.Generic;
using System.Linq;
namespace Sword
{
    public class BagModel : Singleton<BagModel>
    {
        /// <summary>
        /// The notification id is the hash of its name. BagController dispatches it with an item id
        /// after use or purchase.
        /// </summary>
        public static readonly int NotifyUpdateProps = "NotifyUpdateProps".GetHashCode();

        public List<PropsInfo> PropsInfoList = new List<PropsInfo>();

        public int BagMaxTotal;

        public void GetBagData(object p)
        {
            Dictionary<string, object> dic = (Dictionary<string, object>)p;
            BagMaxTotal = UtilDictionary.ToInt(dic, "max_grid");

            Dictionary<string, object> props = UtilDictionary.ToJsonDic(dic, "bag");
            // The list is cleared only after the header fields have been read, then refilled from
            // the "bag" entries.
            ClearBagData();

            foreach (KeyValuePair<string, object> item in props)
            {
                int index = Util.ToInt(item.Key);
                Dictionary<string, object> prop = (item.Value as Dictionary<string, object>);
                PropsInfo info = fillData(index, prop);

                PropsInfoList.Add(info);
            }
            PropsInfoList = PropsInfoList.OrderBy(item => item.id).ToList();
        }

        public void UpdateBagData(object p)
        {
            Dictionary<string, object> dic = (Dictionary<string, object>)p;

            if (dic.ContainsKey("update"))
            {
                Dictionary<string, object> update = UtilDictionary.ToJsonDic(dic, "update");
                foreach (KeyValuePair<string, object> item in update)
                {
                    int index = Util.ToInt(item.Key);
                    Dictionary<string, object> prop = (item.Value as Dictionary<string, object>);
                    PropsInfo info = fillData(index, prop);

                    // Slots are 1-based, so slot N replaces element N-1. A slot beyond Count logs
                    // an error and skips that entry.
                    if (PropsInfoList.Count < index)
                    {
                        UnityEngine.Debug.LogError("服务端背包数据错误");
                    }
                    else
                    {
                        PropsInfoList[index - 1] = info;
                    }
                }
            }
            if (dic.ContainsKey("sub"))
            {
                List<object> subList = UtilDictionary.ToJsonList(dic, "sub");
                // Reversing means that for an ascending list such as [2,5], slot 5 is removed
                // first, so slot 2 still points at the intended item.
                subList.Reverse();
                foreach (object item in subList)
                {
                    int i = Util.ToInt(item);
                    PropsInfoList.RemoveAt(i - 1);
                }
            }
            if (dic.ContainsKey("add"))
            {
                Dictionary<string, object> add = UtilDictionary.ToJsonDic(dic, "add");
                foreach (KeyValuePair<string, object> item in add)
                {
                    int index = Util.ToInt(item.Key);
                    Dictionary<string, object> prop = (item.Value as Dictionary<string, object>);
                    PropsInfo info = fillData(index, prop);

                    PropsInfoList.Add(info);
                }
            }
            // A single sort runs after all three steps, which keeps the list in the id order that
            // later slot numbers refer to.
            PropsInfoList = PropsInfoList.OrderBy(item => item.id).ToList();
        }

        private PropsInfo fillData(int index, Dictionary<string, object> prop)
        {
            // Only id, num and the new flag come from the server entry. A missing key throws here.
            return new PropsInfo(prop["id"].ToString())
            {
                num = Util.ToInt(prop["num"]),
                isNew = Util.ToInt(prop["is_new"]) == 1,
            };
        }

        public PropsInfo GetPropsById(string id)
        {
            // This is a linear scan that returns the first item with a matching id.
            foreach (PropsInfo item in PropsInfoList)
            {
                if (item.id == id)
                {
                    return item;
                }
            }
            // An absent id yields a new PropsInfo holding only the id, so callers never receive
            // null.
            return new PropsInfo(id);
        }

        public List<PropsInfo> GetPropsByType(PropsType type)
        {
            return GetPropsByType((int)type);
        }

        public List<PropsInfo> GetPropsByType(int type)
        {
            List<PropsInfo> newItemsList = new List<PropsInfo>();
            // Ids come from the item config, so the result order follows the config and not the
            // bag.
            List<string> list = SingletonConfig<BagConfig>.Instance.GetIDByType(type);

            foreach (string id in list)
            {
                newItemsList.Add(GetPropsById(id));
            }

            return newItemsList;
        }

        public void ClearBagData()
        {
            PropsInfoList.Clear();
        }

        /// <summary>
        /// Comparison for List.Sort that orders by ascending EffectTime. Equal times return 0.
        /// </summary>
        public static int SortItemByEffectTime(PropsInfo a, PropsInfo b)
        {
            if (a.EffectTime > b.EffectTime)
            {
                return 1;
            }
            else if (a.EffectTime == b.EffectTime)
            {
                return 0;
            }
            else
            {
                return -1;
            }
        }
    }
}
