/*
 * Reacts to fight events. At fight start it puts attackers, plus the defenders and buildings
 * allowed by the landing type, into the started state. It also stores the destroy rate, stars and
 * robbed resources sent by the server. Init must run once to register the three listeners, and
 * none of them are removed here.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

namespace Sword
{
	class FightController :Singleton<FightController>
	{
		public void Init()
		{
			NetDispatcher.Instance.AddListener(RpcDispatch.RPC_SERVER_FIGHT_GET_DESTROY_RATE, OnFightDestroyRate, NotifyEntry.EntryPriority.NORMAL);
			NetDispatcher.Instance.AddListener(RpcDispatch.RPC_SERVER_FIGHT_GET_ROBBERY_RES, OnFightRobberyRes, NotifyEntry.EntryPriority.NORMAL);
			GlobalDispatcher.Instance.AddListener(FightConfig.FIGHT_START, OnFightStart, NotifyEntry.EntryPriority.NORMAL);
		}
		
		void OnFightStart(int i, object o)
		{
			FightModel.Instance.unitState = UnitState.StateStart;
			// Every attacker starts; defenders start only for an outer or full landing, and an
			// inner landing leaves their state unchanged.
			foreach( KeyValuePair<int,Soldier> pair in SoldierUtil.attackSoldierMap)
			{
				pair.Value.state = UnitState.StateStart;
			}

			foreach( KeyValuePair<int,Soldier> pair in SoldierUtil.defenseSoldierMap)
			{
				switch(FightModel.Instance.CurrentType)
				{
				case LoginType.LoginOuter:
				case LoginType.LoginAll:
					pair.Value.state = UnitState.StateStart;
					break;
				}
			}
			foreach( KeyValuePair<int,FightBuilding> pair in FBManager.Instance().fightBuildingMap)
			{
				// An inner landing wakes inner-zone buildings and an outer landing wakes
				// outer-zone ones; any other type wakes none.
				switch(FightModel.Instance.CurrentType)
				{
				case LoginType.LoginInner:
				case LoginType.LoginAll:
					// Full landing wakes buildings in both the inner and the outer zone.
					if(Map.InInSide(pair.Value.Coor) || (FightModel.Instance.CurrentType == LoginType.LoginAll && Map.InOutSide(pair.Value.Coor)))
					{
						pair.Value.state = UnitState.StateStart;
					}
					break;
				case LoginType.LoginOuter:
					if(Map.InOutSide(pair.Value.Coor))
					{
						pair.Value.state = UnitState.StateStart;
					}
					break;
				}           
			}
		}
		
		void OnFightDestroyRate(int i,object o)
		{
			// Expects the destroy rate at index 0 and the star count at index 1.
			List<object> list = (List<object>)o;
			
			FightModel.Instance.DestoryRate = UtilList.ToInt(list,0);
			FightModel.Instance.star =  UtilList.ToInt(list,1);
			// At a rate of 100 or more the fight end is requested; views are refreshed either way.
			if(FightModel.Instance.DestoryRate >= 100)
			{
				FightCtrl.instance.fightLogic.ReqEndFight();
			}
			GlobalDispatcher.Instance.Dispatch(GlobalNotifyName.VIEW_NOTIFY_REFRESH);
		}
		
		void OnFightRobberyRes(int i, object o)
		{
			List<object> list  = (List<object>)o;
			
			// Mineral, gas and dark material arrive in that order, and Convert accepts any
			// convertible value, such as a long or a numeric string.
			int jingnum 			=	Convert.ToInt32(list[0]);
			int gasnum 				=	Convert.ToInt32(list[1]);
			int darkMaterialnum 	=	Convert.ToInt32(list[2]);
			
			
			FightCommonUI.Instance().SetResourceJingNum(jingnum);
			FightCommonUI.Instance().SetResourceGasNum(gasnum);
			FightCommonUI.Instance().SetResourceDarkNum(darkMaterialnum);
			
			// The UI is updated even when no fight logic exists; the dropping totals are stored
			// only when it does.
			if(FightCtrl.instance!=null&&FightCtrl.instance.fightLogic!=null)
			{
				FightCtrl.instance.fightLogic.droppingMineral = jingnum;
				FightCtrl.instance.fightLogic.droppingGas = gasnum;
				FightCtrl.instance.fightLogic.droppingDark = darkMaterialnum;
			}
		}
	}
}
