/*
 * Reads per-task rows of the EvpTrigger config: pre and after dialog lists from preDramaList and
 * surDramaList, and evpId. A task id with no row yields null for either list and -1 for GetEvpId.
 */
using System.Collections.Generic;

namespace Sword
{
	public class ConfigEvpTrigger : ConfigOld
	{
		public ConfigEvpTrigger () : base()
		{
			ConfigName = "EvpTrigger";
		}
		
		public object[] GetPreDialogList(string taskId)
		{
			Dictionary<object, object> temp = GetJsonData (taskId);
			if (temp != null) {
				return UtilDictionary.ToArray (temp, "preDramaList");
			}
			return null;
		}
		
		public object[] GetAfterDialogList(string taskId)
		{
			Dictionary<object, object> temp = GetJsonData (taskId);
			if (temp != null) {
				return UtilDictionary.ToArray (temp, "surDramaList");
			}
			return null;
		}
		
		public int GetEvpId(string taskId)
		{
			Dictionary<object, object> temp = GetJsonData (taskId);
			if (temp != null) {
				var id = Util.ToInt (temp ["evpId"]);
				return id;
			}
			return -1;
		}
	}
}
