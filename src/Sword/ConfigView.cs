/*
 * Parses the ViewConfig JSON into a lookup from view name to ViewCfgItem. Load first runs the base
 * loader, which fills data, and then ParseConfig walks it. data is a list of objects, each mapping
 * view names to attribute objects. Each attribute object's dependRes list is added as
 * dependencies, and its optional lua, hierarchy and isOldView values are copied when present and
 * not null.
 */
using System.Collections.Generic;
using MiniJSON;

namespace Sword
{
    public class ConfigView : IGameConfig
    {
        private Dictionary<string, ViewCfgItem> _viewCfgsSword = new Dictionary<string, ViewCfgItem>();

        public ConfigView()
            : base()
        {
            ConfigName = "ViewConfig";
        }
        public override void Load()
        {
            base.Load();
            ParseConfig();
        }
        /// <summary>
        /// An unknown name throws KeyNotFoundException from the dictionary indexer rather than
        /// returning null.
        /// </summary>
        public ViewCfgItem GetConfig(string viewName)
        {
            return _viewCfgsSword[viewName];
        }
        private void ParseConfig()
        {
            object viewObj = data;
            List<object> viewList = (List<object>)viewObj;
            for (int i = 0; i < viewList.Count; i++)
            {
                Dictionary<string, object> view = (Dictionary<string, object>)viewList[i];
                foreach (var item in view)
                {
                    string key = item.Key;
                    UtilLog.LogNormal("key " + key);
                    object value = item.Value;
                    Dictionary<string, object> attr = (Dictionary<string, object>)value;
                    // A name repeated anywhere in the list replaces the earlier entry and drops
                    // its dependencies. Example: [{"Shop":{"dependRes":["a","b"],"lua":"shop"}}]
                    // yields an entry Shop with dependencies a and b and Lua shop.
                    _viewCfgsSword[key.ToString()] = new ViewCfgItem();

                    //将依赖资源添加到viewConfig中。
                    object dependResObj = attr["dependRes"];
                    // dependRes is required; each element is added as a string via ToString.
                    List<object> dependResList = (List<object>)dependResObj;
                    foreach (object o in dependResList)
                    {
                        _viewCfgsSword[key.ToString()].AddDepend(o.ToString());
                    }

                    if (attr.ContainsKey("lua"))
                    {             
                        var luaObj = attr["lua"];
                        if (luaObj != null)
                        {
                           string  lua = (string)luaObj;
                            _viewCfgsSword[key.ToString()].SetLua(lua);
                        }
                    }

                    if (attr.ContainsKey("hierarchy"))
                    {
                        var hierarchyObj = attr["hierarchy"];
                        if (hierarchyObj != null)
                        {
                            string hierarchy = (string)hierarchyObj;
                            _viewCfgsSword[key.ToString()].SetHierarchy(hierarchy);
                        }
                    }


                    if (attr.ContainsKey("isOldView"))
                    {
                        var isOldView = attr["isOldView"];
                        if (isOldView != null)
                        {
                            // isOldView must be a JSON boolean; the cast fails on any other value.
                            bool bIsOldView = (bool)isOldView;
                            _viewCfgsSword[key.ToString()].IsOldView = bIsOldView;
                        }
                    }

                }
            }
        }
    }
}
