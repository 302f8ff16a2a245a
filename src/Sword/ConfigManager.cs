/*
 * Central registry that creates one instance of each config class under a fixed string key and
 * loads them together. Load is a coroutine: it calls Load on each entry and yields after each, so
 * entries load across successive frames. Until Load has run, the getters return configs whose data
 * is still empty. The typed getters look an entry up by key and cast it with as.
 */
using System.Collections.Generic;
using UnityEngine;
using Sword;
using MiniJSON;
using System.Collections;
using Sword;
namespace Sword
{
    public class ConfigManager : Singleton<ConfigManager>
    {
		public ConfigManager () : base ()
        {
            // Keys are the constants below; adding a config needs both a key constant and a line
            // here.
            ConfigDictionary[ATLAS_NAME] = new ConfigAtlas();
            ConfigDictionary[VIEW_NAME] = new ConfigView();
            ConfigDictionary[LOGIN_NAME] = new ConfigLogin();
            ConfigDictionary[LOGIN_AP_NAME] = new ConfigLoginAP();
			ConfigDictionary[EVP_ATTRIBUTE_NAME] = new ConfigEvpAttribute();
			ConfigDictionary[EVP_TRIGGER_NAME] = new ConfigEvpTrigger();
        }
        public IEnumerator Load()
        {
            foreach (var entry in ConfigDictionary)
            {
                // ConfigDictionary must not be changed while this loop runs, or the enumeration
                // throws.
                entry.Value.Load();
                yield return 1;
            }
        }
        public Dictionary<string, IGameConfig> ConfigDictionary = new Dictionary<string, IGameConfig>();

        public const string ATLAS_NAME = "atlasConfig";
        public const string VIEW_NAME = "viewConfig";
        public const string LOGIN_NAME = "loginConfig";
        public const string LOGIN_AP_NAME = "loginAPConfig";
		public const string EVP_ATTRIBUTE_NAME = "EVP_ATTRIBUTE_NAME";
		public const string EVP_TRIGGER_NAME = "EVP_TRIGGER_NAME";

        private IGameConfig GetConfig(string name)
        {
            // An unregistered name throws KeyNotFoundException. A registered entry of another type
            // makes the typed getters return null.
            return ConfigDictionary[name];
        }
        public ConfigAtlas GetAtlasConfig()
        {
			return GetConfig(ATLAS_NAME) as ConfigAtlas;
        }
        public ConfigView GetViewConfig()
        {
            return GetConfig(VIEW_NAME) as ConfigView;
        }
        public ConfigLogin GetLoginConfig()
        {
            return GetConfig(LOGIN_NAME) as ConfigLogin;
        }

        public ConfigLoginAP GetLoginAPConfig()
        {
            return GetConfig(LOGIN_AP_NAME) as ConfigLoginAP;
        }


		public ConfigEvpAttribute GetEvpAttributeConfig()
		{
			return GetConfig(EVP_ATTRIBUTE_NAME) as ConfigEvpAttribute;
		}

		public ConfigEvpTrigger GetEvpTriggerConfig()
		{
			return GetConfig(EVP_TRIGGER_NAME) as ConfigEvpTrigger;
		}
    }
}
