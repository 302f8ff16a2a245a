/*
 * Startup task that sends five TCP requests and completes once a reply to each has arrived.
 * StartTask resets both lists and listens on every response id at low priority. Each reply removes
 * its id and its listener, and an empty ResIds sets IsComplete.
 */
using System;
using System.Collections.Generic;

namespace Sword
{
	public class TaskGetGalaxyData:IGameTask
	{
	
		public TaskGetGalaxyData ()
		{
		}
	
		/// <summary>
		/// 请求id
		/// </summary>
		public static List<int> ReqIds=new List<int>();
		/// <summary>
		/// 返回id
		/// </summary>
		public static List<int> ResIds=new List<int>();
		public override void StartTask ()
		{
			ReqIds=new List<int>(){2001,
				2205,
				2210,
				2203,
				2213};
			
			ResIds=new List<int>(){2001,
				2205,
				2210,
				2203,
				2213};
			
			// Listeners are attached before any request is sent, so a reply is handled whenever it
			// arrives.
			foreach(int id in ResIds){
				NetDispatcher.Instance.AddListener(id,Complete,NotifyEntry.EntryPriority.LOW);
			}
			foreach(int req in ReqIds){
				TcpRpc.Call(req);
			}
		}
		
		private void Complete (int rpcId,object o)
		{
			ResIds.Remove(rpcId);
			NetDispatcher.Instance.RemoveListener(rpcId,Complete);
			if(ResIds.Count<=0){
				IsComplete=true;
			}
		}
	}
}
