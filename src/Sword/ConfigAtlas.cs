/*
 * Finds which atlas an icon belongs to, using the config data named AtlasJson read as a map from
 * icon name to atlas name.
 */
using System.Collections.Generic;

namespace Sword
{
    public class ConfigAtlas : IGameConfig
    {
        public ConfigAtlas()
        {
            ConfigName = "AtlasJson";
        }

        Dictionary<string, object> getDicData()
        {
            return data as Dictionary<string, object>;
        }

        public string GetAtlasNameByIcon(string icon)
        {
            var dic = getDicData();
            if (dic.ContainsKey(icon))
            {
                return dic[icon].ToString();
            }

            // An unknown icon gives an empty string rather than null.
            return string.Empty;
        }
    }
}
