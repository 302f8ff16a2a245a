/*
 * Clears the building model, replaces both static id lists with fixed values, and then sends one
 * TcpRpc call with a null argument for each request id, in list order. The response list is only
 * assigned here.
 */
using System.Collections.Generic;

namespace Sword
{
    public class TaskGetRoleData
    {

		public static List<int> ReqIds = new List<int>();

		public static List<int> ResIds = new List<int>();

		public static void StartTask()
		{
			Singleton<BuildingModel>.Instance.Clear();
			List<int> li = new List<int>();
			li.Add(2001);
			li.Add(2205);
			li.Add(2210);
			li.Add(2203);
			li.Add(1015);
			li.Add(1001);
			ReqIds = li;


			List<int> li2 = new List<int>();
			li2.Add(2001);
			li2.Add(2205);
			li2.Add(2210);
			li2.Add(2203);
			li2.Add(1004);
			li2.Add(1067);
			ResIds = li2;
			
			foreach(var id in ReqIds)
			{
				TcpRpc.Call(id, null);
			}
			
		}
    }
}
