/*
 * Reads per-id rows of the EvpAttribute config: a position from the pos array and a radius. An id
 * with no row yields Vector3.zero and radius 3.
 */
using UnityEngine;
using System.Collections.Generic;
using Sword;

namespace Sword
{
	public class ConfigEvpAttribute : ConfigOld
	{
		public ConfigEvpAttribute():base ()
		{
			ConfigName = "EvpAttribute";
		}
		
		private object[] GetPosArr(string id)
		{
			Dictionary<object, object> temp = GetJsonData (id);
			if (temp != null) {
				return UtilDictionary.ToArray (temp, "pos");
			}
			return null;
		}
		
		public Vector3 GetPos(string id)
		{
			object[] temp = GetPosArr (id);
			if (temp == null) {
				return Vector3.zero;
			}
			// pos is read as x, y, z from its first three elements.
			float x = Util.ToFloat (temp [0]);
			float y = Util.ToFloat (temp [1]);
			float z = Util.ToFloat (temp [2]);
			return new Vector3 (x, y, z);
		}
		
		public int GetRadius(string id)
		{
			Dictionary<object, object> temp = GetJsonData (id);
			if (temp != null) {
				int level = Util.ToInt (temp ["radius"]);
				return level;
			}
			return 3;
		}
	}
}
