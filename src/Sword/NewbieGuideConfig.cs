/*
 * Evaluates guide step conditions and runs guide step events. NGCondition maps each ConditionType
 * to a check against live game models. Each check takes a string type and an int count whose
 * meaning depends on the check. NGEvent looks an event id up in GuideEventConfig and calls the
 * matching handler with its parameter array. Both share GuideModel.IsEVPEnd: EnterEVP clears it
 * and listens for fight end, NotifyFightEnd sets it, and the EVPEnd condition reads it.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Sword
{
	public class NGCondition
	{
		public enum ConditionType
		{
			BuildingLevel	= 1,	//建筑等级
			BuildingCount	= 2,	//建筑数量
			ArmyCount		= 3,	//兵力数量
			EnterDungeon	= 4,	//进入指定战役关卡
			FinishDungeon	= 5,	//完成关卡
			FightHeart		= 6,	//战力
			RoleLevel		= 7,	//指挥官等级
			SystemOpration	= 8,	//系统操作
			TouchGameObject	= 9,	//点击指定GameObject
			SceneType		= 10,	//指定场景类型
			EVPEnd			= 11,	//引导战斗结束
		}

		public delegate bool CheckFunc(string type, int count);
		/// <summary>
		/// BuildingCount, FightHeart, RoleLevel and SystemOpration have no entry, so CheckCondition
		/// returns false for them.
		/// </summary>
		private static readonly Dictionary<ConditionType, CheckFunc> DicCheckFunc;

		static NGCondition()
		{
			DicCheckFunc = new Dictionary<ConditionType, CheckFunc>
			{
				{ConditionType.BuildingLevel, CheckBuildingLevel},
				{ConditionType.ArmyCount, CheckArmyCount},
				{ConditionType.EnterDungeon, CheckEnterDungeon},
				{ConditionType.FinishDungeon, CheckFinishDungeon},
				{ConditionType.TouchGameObject, CheckGameObject},
				{ConditionType.SceneType, CheckSceneType},
				{ConditionType.EVPEnd, CheckEVPEnd}
			};
		}

		/// <summary>
		/// type and count are passed through unchanged, and each check reads only what it needs;
		/// for example, CheckSceneType compares count with the current scene's enum value.
		/// </summary>
		public static bool CheckCondition(ConditionType condType, string type, int count)
		{
			CheckFunc func = null;
			if(DicCheckFunc.TryGetValue(condType, out func))
			{
				return func(type, count);
			}
			return false;
		}

		private static bool CheckBuildingLevel(string type, int count)
		{
			//应该确保城内已经载入
			if(CityBuildingCtrl.Instance)
			{
				// Passes when the highest-level building of this type has a level of at least
				// count; without a city controller it returns false.
				BuildingBase building = CityBuildingCtrl.Instance.GetTopLevelBuildingByType(type);
				if(building && building.Level >= count)
				{
					return true;
				}
			}
			
			return false;
		}
		
		private static bool CheckArmyCount(string type, int count)
		{
			//到达数量
			ArmyInfo info = Singleton<ArmyModel>.Instance.GetArmyByType(type);
			if(info != null && info.Num >= count)
			{
				return true;
			}
			return false;
		}

		private static bool CheckEnterDungeon(string type, int count)
		{
			// Here count is a level id compared for equality with the current fight level.
			return Singleton<FightModel>.Instance.CurLevel == count;
		}

		private static bool CheckFinishDungeon(string type, int count)
		{
			// count is a dungeon id, and any star above zero counts as finished.
			return Singleton<DungeonModel>.Instance.GetDungeonStarById(count) > 0;
		}

		private static bool CheckGameObject(string param, int count)
		{
			// Matches by name only, so any last-touched object with that name passes.
			GameObject go = SingletonMonoBehaviour<SwordGuideCtrl>.Instance.LastTouchGO;
			return go && go.name == param;
		}

		private static bool CheckSceneType(string param, int count)
		{
			return (int)Singleton<SceneManager>.Instance.CurrentType == count;
		}

		private static bool CheckEVPEnd(string param, int count)
		{
			return Singleton<GuideModel>.Instance.IsEVPEnd;
		}
	}

	public static class NGEvent
	{
		public enum EventType
		{
			ShowNGTrainUnit	= 1,	//显示引导孵化中的兵讯息
			CloseAlertDialog= 2,	//关闭所有AlertDialog
			BattlePause		= 3,	//暂停/继续战斗
			EnterEVP		= 4,	//进入战前引导场景
			ActiveLandingAreaEffect= 5,	//激活半透明场景
			ShowFightGuide	= 6,	//触发战斗中点中拖拽引导
		}

		public delegate void EventAction(object[] data);

		private static readonly Dictionary<EventType, EventAction> dicFunc;
		
		static NGEvent()
		{
			dicFunc = new Dictionary<EventType, EventAction>
			{
				{EventType.ShowNGTrainUnit, EventShowNGTrainUnit},
				{EventType.CloseAlertDialog, EventCloseAlertDialog},
				{EventType.BattlePause, EventBattlePause},
				{EventType.EnterEVP, EventEnterEVP},
				{EventType.ActiveLandingAreaEffect, EventActiveLandingAreaEffect},
				{EventType.ShowFightGuide, EventShowFightGuide}
			};
		}
		
		public static void ExecuteEvent(object[] args)
		{
			// args[0] is the event id. When args[1] is present and is an object array, it becomes
			// the handler's data; otherwise handlers get null.
			string eventId = args[0].ToString();
			NGEvent.EventType eventType = SingletonConfig<GuideEventConfig>.Instance.GetEvtType(eventId);
			
			object[] param = args.Length > 1 ? args[1] as object[] : null;
			EventAction func = null;
			if(dicFunc.TryGetValue(eventType, out func))
			{
				func(param);
			}
		}

		private static void EventShowNGTrainUnit(object[] data)
		{
			string type = data[0].ToString();
			int need = Util.ToInt(data[1]);
			int curTraining = Singleton<ArmyModel>.Instance.CurTrainNum(type);
			// Counts as zero if the player has no army entry for this type.
			ArmyInfo armyInfo = Singleton<ArmyModel>.Instance.GetArmyByType(type);
			int curNum = armyInfo != null ? armyInfo.Num : 0;
			
			// Units still missing: for example, need 10 with 3 training and 4 owned gives fin 3
			// and a prompt for 3 more; at zero or below the text is cleared.
			int fin = need - curTraining - curNum;
			if(fin > 0)
			{
				SingletonMonoBehaviour<SwordGuideCtrl>.Instance.Text = string.Format("长官，再造{0}个兵！", fin);
			}
			else
			{
				SingletonMonoBehaviour<SwordGuideCtrl>.Instance.Text = string.Empty;
			}
		}

		private static void EventCloseAlertDialog(object[] data)
		{
			AlertDialog.Close();
			//并且由于有些剧情又是打断AlertDialog产生的，所以，清除队列中还在排着的AlertDialog
			Singleton<DialogMgr>.Instance.QueueEntity.Clear();
			Singleton<DialogMgr>.Instance.Show();
		}

		private static void EventBattlePause(object[] data)
		{
			// A data[0] of 1 pauses and sets units to Stop; any other value resumes and sets them
			// to Attack.
			bool isPause = Util.ToInt(data[0]) == 1;
			FightCtrl.IsPause = isPause;
			Singleton<FightModel>.Instance.unitState = isPause ? UnitState.Stop : UnitState.Attack;
		}

		private static void EventEnterEVP(object[] data)
		{
			string index = data[0].ToString();

			// IsEVPEnd is reset before entering, so the EVPEnd condition waits for this fight;
			// NotifyFightEnd removes the listener added below after it fires.
			Singleton<GuideModel>.Instance.IsEVPEnd = false;
			FightCtrl.EnterDefense(Util.ToInt(index));
			
			GlobalDispatcher.Instance.AddListener(FightConfig.FIGHT_END, NotifyFightEnd);
		}

		private static void EventActiveLandingAreaEffect(object[] data)
		{
			bool active = Util.ToInt(data[0]) == 1;
			FightLoginManager.ShowLandingAreaEffect(active);
		}

		private static void EventShowFightGuide(object[] data)
		{
			GlobalDispatcher.Instance.Dispatch(GuideModel.Const.Notify.FIGHT_GUIDE, null);
		}

		private static void NotifyFightEnd(int key, object param)
		{
			//战斗结束，会进入新的指引步骤
			Singleton<GuideModel>.Instance.IsEVPEnd = true;
			GlobalDispatcher.Instance.RemoveListener(key, NotifyFightEnd);
		}
	}
}
