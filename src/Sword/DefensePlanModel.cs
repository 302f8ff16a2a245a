/*
 * Holds the defense plan as a list whose item 0 is a building id and whose item 1 maps soldier
 * type to a count. init resolves a rally type to the uid of its first barrack. GetDefenseList
 * replaces the list and updateDefenseLocal edits the counts; both then dispatch a view refresh.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Sword;

namespace Sword
{
	public class DefensePlanModel : Singleton<DefensePlanModel>
	{
        public List<object> defenseData = new List<object>();

		public DefensePlanModel ()
		{
		}

		/// <summary>
		/// Only the first building of the matching barrack type is used; with none, nothing further
		/// happens.
		/// </summary>
		public void init(string rallyType)
		{
            string s = CityBuildingCtrl.GetBarrackType(rallyType);
            List<BuildingBase> data = CityBuildingCtrl.GetBuildingsByType(s);
            UnityEngine.Debug.LogError("buildingType " + s + " " + data.Count);
            if (data.Count == 0)
                return;
            string uid = data[0].UID;
            GetDefense(uid);
		}

        public void GetDefense(string type)
        {
            UnityEngine.Debug.LogError("type" + type);
        }
        public void GetDefenseList(object data)
        {
            // Replaces the list rather than filling it, so holders of the old reference must read
            // defenseData again, as DefensePlanView.Refresh does.
            defenseData = (List<object>)data;
            UnityEngine.Debug.LogError("QQQ" + defenseData.Count);
            UnityEngine.Debug.LogError("QQQQ" + defenseData[1].ToString());
            GlobalDispatcher.Instance.Dispatch(GlobalNotifyName.VIEW_NOTIFY_REFRESH, null);
        }

        public void SetDefenseList()
        {
        }

        public void SetSucceed(object data)
        {
        }

        public void updateDefenseLocal(string soldierType, bool isAdd)
        {
            // A missing type starts at 0, so a first add gives 1. Counts are unboxed as int, so
            // every value in this dictionary must be a boxed int.
            Dictionary<string, object> dic = (Dictionary<string, object>)defenseData[1];
            if (!dic.ContainsKey(soldierType))
            {               
                dic.Add(soldierType, 0);          
            }                
            int num = (int)dic[soldierType];           
            num += isAdd ? 1 : -1;
            dic[soldierType] = num;
            // Sends isAdd as the refresh parameter; the view recounts the free soldiers from the
            // plan.
            GlobalDispatcher.Instance.Dispatch(GlobalNotifyName.VIEW_NOTIFY_REFRESH, isAdd);
        }


	}

}
