/*
 * Lazily created per-type singleton over one config table. A derived T calls the protected
 * constructor with its config name, which loads the whole table from ConfigMgr.GetData. Rows are
 * then read by id, and GetList and GetValue cast the values stored under a key.
 */
using System;
using System.Collections.Generic;

namespace Sword
{
	public class SingletonConfig<T> where T : new()
	{
		private static readonly Object _lock = new Object();
		private static T _instance;
		
		protected Dictionary<object, object> _cfg;
		
		protected SingletonConfig(string configName)
		{
			_cfg = ConfigMgr.GetData(configName);
		}

		public Dictionary<object, object> GetAllCfg()
		{
			return _cfg;
		}
		
		protected Dictionary<object, object> GetCfg(string id)
		{
			// An id missing from the table throws KeyNotFoundException, and a row that is not a
			// dictionary yields null. The int overload turns 5 into "5".
			return _cfg[id] as Dictionary<object, object>;
		}
		
		protected Dictionary<object, object> GetCfg(int id)
		{
			return GetCfg(id.ToString());
		}
		
		protected List<Type> GetList<Type>(String id, String key)
		{
			List<Type> parseList = new List<Type>();
			object[] objArr = GetCfg(id)[key] as object[];
			
			// Each element is cast to the type parameter Type; an element of another type throws
			// InvalidCastException.
			foreach (Type item in objArr)
			{
				parseList.Add(item);
			}
			return parseList;
		}
		
		protected Type GetValue<Type>(String id, String key)
		{
			return (Type)GetCfg(id)[key];
		}

		public static T Instance
		{
			get
			{
				if (_instance == null)
				{
					lock (_lock)
					{
						if (_instance == null)
						{
							_instance = new T();
						}
					}
				}

				return _instance;
			}
		}
	}
}
