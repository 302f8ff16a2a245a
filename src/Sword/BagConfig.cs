/*
 * Config singleton over the "Item" table. GetPropConfig returns one item row by id. GetIDByType
 * scans every row and collects the ids whose "type" field equals the given number.
 */
using System.Collections.Generic;
namespace Sword
{
    class BagConfig : SingletonConfig<BagConfig>
    {
        public BagConfig()
            : base("Item")
        {

        }

        public Dictionary<object, object> GetPropConfig(string id)
        {
            return GetCfg(id);
        }

        public List<string> GetIDByType(int type)
        {
            List<string> lst = new List<string>();
            IEnumerator<KeyValuePair<object, object>> it = GetAllCfg().GetEnumerator();
            while(it.MoveNext())
            {
                KeyValuePair<object, object> keyValuePair = it.Current;

                // Each row must be a dictionary with a "type" entry. Result order follows the
                // enumeration of GetAllCfg.
                if (Util.ToInt((keyValuePair.Value as Dictionary<object, object>)["type"]) == type)
                {
                    lst.Add(keyValuePair.Key.ToString());
                }
            }
            return lst;
        }

    }
}
