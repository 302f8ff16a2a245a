/*
 * Config variant whose rows come from ConfigMgr instead of a JSON text file. Load fetches the
 * table by ConfigName, and GetJsonData returns the row for an id, or null when it is absent.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Sword;
using MiniJSON;
using Object = System.Object;

namespace Sword
{
	public class ConfigOld : IGameConfig
	{
		public ConfigOld ()
		{
		}
		
		public override void Load ()
		{
			data = ConfigMgr.GetData (ConfigName);
		}
		
		protected Dictionary<object, object> GetJsonData (string id)
		{
			Dictionary<object, object> temp = data as Dictionary<object, object>;
			if (temp.ContainsKey (id)) {
				return temp [id] as Dictionary<object, object>;
			}
			return null;
		}
	}
}
