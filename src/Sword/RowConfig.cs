/*
 * Lazily reads one config row. The first Config access fetches the row for _configName and Id from
 * ConfigMgr and caches it, so Id must be set before then.
 */
using System.Collections.Generic;

namespace Sword
{
	public class RowConfig
	{
		private string _configName;		//配置名
		private Dictionary<object, object> _config;

		public string Id;				//行ID

		protected RowConfig(string configName, string id)
		{
			_configName = configName;
			Id = id;
		}

		protected RowConfig(string configName)
		{
			_configName = configName;
		}

		public Dictionary<object, object> Config
		{
			get
			{
				if (_config == null)
				{
					_config = ConfigMgr.GetRow(_configName, Id);
				}
				return _config;
			}
		}
	}
}
