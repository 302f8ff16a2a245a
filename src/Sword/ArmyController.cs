/*
 * Sends army research and training requests to the server and applies the server's army reply to
 * the local models. Each Req method packs its arguments into a positional list and passes it to
 * TcpRpc.Call with one RPC id. ResArmyList takes the reply and updates the unlock and amount maps
 * in UserData. It rebuilds the army list and the per-room training queues in ArmyModel, then
 * dispatches four ArmyConst events. The static scheduleId is shared between replies so that only
 * the latest queue refresh stays scheduled.
 */
using System;
using System.Collections.Generic;

namespace Sword{
public class ArmyController : Singleton<ArmyController> ,IController
{
		/// <summary>
		/// Starts at -1, before anything has been scheduled, and is overwritten only when a reply
		/// finds a queued item.
		/// </summary>
		public static int scheduleId = -1;		
	
		public static void ReqBeginUpGrade(string buildingUid , string armyType , int  gold = 0)
		{
				// The server reads these arguments by position: building uid, army type, then
				// gold, which defaults to 0.
				List<object> dict = new List<object>(){buildingUid, armyType, gold};
				TcpRpc.Call(RpcDispatch.RPC_SERVER_BEGIN_RESEARCH, dict);
		}
	
		public static void ReqCancelUpGrade(string buildingUid , string armyType)
		{
				List<object> dict = new List<object>(){buildingUid, armyType};
				TcpRpc.Call(RpcDispatch.RPC_SERVER_CANCEL_RESEARCH, dict);
		}
	
		public static void ReqFinishUpGrade(string buildingUid , string armyType)
		{
				List<object> dict = new List<object>(){buildingUid, armyType};
				TcpRpc.Call(RpcDispatch.RPC_SERVER_FINISH_RESEARCH, dict);
		}
	
		public static void ReqFinishTrian(string buildingUid)
		{
				List<object> dict = new List<object>(){buildingUid };
				TcpRpc.Call(RpcDispatch.RPC_SERVER_FINISH_TRAIN_ARMY, dict);
		}
	
		public static void ReqBeginTrian(string buildingUid , string ArmyType , int num)
		{	
				List<object> dict = new List<object>(){buildingUid, ArmyType , num };
				TcpRpc.Call(RpcDispatch.RPC_SERVER_DO_TRAIN_ARMY, dict);		
		}
	
		/// <summary>
		/// The object parameter lets this method serve as the ScheduleCallback for the queue
		/// refresh. It sends no arguments.
		/// </summary>
		public static void ReqRefleshTrian(object obj = null)
		{	
				TcpRpc.Call(RpcDispatch.RPC_SERVER_REFRESH_TRAIN_INFO,null);	
				
		}
	
		public static void ReqCancelTrain(string buildUid , string armyType , int num)
		{
				
				List<object> dict= new List<object>(){buildUid, armyType , num};
				TcpRpc.Call(RpcDispatch.RPC_SERVER_UNDO_TRAIN_ARMY , dict);

		}
		/// <summary>
		/// Expects a list whose first element is a dictionary holding soldier_level_map,
		/// soldier_amount_map, soldier_fight_info and queue.
		/// </summary>
		public static void ResArmyList(object json){
			List<object> list = (List<object>)json;
			Dictionary<string , object> soldierData = (Dictionary<string,object>)list[0];
			List<ArmyInfo> armysList = new List<ArmyInfo>();
			Dictionary<string , object> dic=soldierData["soldier_level_map"] as Dictionary<string , object>;
			Dictionary<string , object> number= soldierData["soldier_amount_map"] as 
				Dictionary<string , object>;
			Dictionary<string , object> fightInfo = soldierData["soldier_fight_info"] as Dictionary<string , object>;
			Singleton<UserData>.Instance.InitUnlockSoldierMap(dic);
			Singleton<UserData>.Instance.InitArmyMap(number);
			// An existing ArmyInfo is reused, otherwise a new one is created. The tip appears only
			// for a known level above 0 that rises, so 2→3 shows it and 0→1 does not.
			foreach(KeyValuePair<string,object> item in dic){
				string name=item.Key;
				int level=Convert.ToInt32(item.Value);
				ArmyInfo armyInfo = Singleton<ArmyModel>.Instance.GetArmyByType(name);
				if(armyInfo == null){
					armyInfo = new ArmyInfo(){Type=name};
				}
				if(armyInfo != null && armyInfo.Level < level && armyInfo.Level>0){
					showOverTip(armyInfo.Name , level);
				}
				armyInfo.Level=level;
				// A type missing from the amount map gets Num 0, not its previous count.
				if(number.ContainsKey(name)){
					armyInfo.Num = Convert.ToInt32(number[name]);
				}else{
					armyInfo.Num=0;
				}
				armysList.Add(armyInfo);
				
			}
					Singleton<ArmyModel>.Instance.SetArmysList(armysList);
			// Runs after SetArmysList. Fight entries whose type GetArmyByType does not find are
			// skipped.
			foreach(KeyValuePair<string , object> item in fightInfo){
				Dictionary<string , object> soldierInfo = item.Value as Dictionary<string , object>;
				string type = UtilDictionary.ToJsonString(soldierInfo , "type");
				ArmyInfo armyInfo=Singleton<ArmyModel>.Instance.GetArmyByType(type);
				if(armyInfo != null){
					armyInfo.State = UtilDictionary.ToInt(soldierInfo , "state");
				}
			}
			//set the train queue
			Dictionary<string , object> buildingTrain = soldierData["queue"] as Dictionary<string , object>;
			Dictionary<string , TrainInfo> trainDict = new Dictionary<string, TrainInfo>();
			// Drops the pending queue refresh so each reply schedules anew instead of stacking
			// timers. scheduleId keeps the id of the one refresh scheduled for the earliest room.
			TimeManager.RemoveSchedule(scheduleId);
			int minRemainTime = int.MaxValue;
			foreach(KeyValuePair<string , object> kvp in buildingTrain){
				string roomId = kvp.Key;
				Dictionary<string ,object> obj=kvp.Value as Dictionary<string , object>;
				
				TrainInfo trainInfo = Singleton<ArmyModel>.Instance.GetTrainInfo(roomId);
				if(trainInfo == null){
					trainInfo = new TrainInfo();
				}
				trainDict[roomId] = trainInfo;
				trainInfo.StartTime = UtilDictionary.ToInt(obj, "train_start_tm");
				
				// A reused TrainInfo is cleared first so items from an earlier reply are not
				// counted twice.
				trainInfo.ClearNetItems();
				List<object> trainList = UtilDictionary.ToJsonList(obj, "train_list");
				foreach(object itemObj in trainList){
					List<object> trainItemList = itemObj as List<object>;
					TrainItem trainItem = new TrainItem()
					{
						ArmyType = trainItemList[0].ToString(),
						Num = Util.ToInt(trainItemList[1])
					};
					trainInfo.AddNetNum(trainItem);
				}
				
				
				if(trainInfo.TrainItemList.Count>0){
					// Only the first queued item in each room counts. For example, NeedTrainTime
					// 60, start 1000 and server time 1030 give 30. The smallest value across all
					// rooms is kept.
					int remainTime = trainInfo.TrainItemList[0].ArmyInfo.NeedTrainTime + trainInfo.StartTime - TimeManager.GetServerTime();
					minRemainTime = Math.Min(minRemainTime, remainTime);
				}
			}
			// int.MaxValue means no room had an item, so no refresh is scheduled. Otherwise the
			// refresh runs one second after the earliest computed end.
			if(minRemainTime != int.MaxValue){
				scheduleId = TimeManager.RunAfterTime(minRemainTime + 1 , new ScheduleCallback(ReqRefleshTrian), null);
			}
			// trainDict is built fresh, so rooms absent from this reply drop out of the model.
			Singleton<ArmyModel>.Instance.SetTrainDic(trainDict);

			// The events fire only after both models are updated, so listeners read the new data.
			GlobalDispatcher.Instance.Dispatch(ArmyConst.ARMY_LIST, null);
			GlobalDispatcher.Instance.Dispatch(ArmyConst.TRAINING_LIST, null);
			GlobalDispatcher.Instance.Dispatch(ArmyConst.ARMY_UP_GRADE, null);
			GlobalDispatcher.Instance.Dispatch(ArmyConst.ARMY_DATA_BACK, null);
			
		}
		/// <summary>
		/// Shows a tip built from the army name and its new level.
		/// </summary>
		private static void showOverTip(string name , int level){
			string allAwardStr = string.Format("恭喜！{0}研究至{1}级", name , level);
			TinyTip.Instance().SetTip(allAwardStr);
		}
	public void Init()
	{
	}
}
}
