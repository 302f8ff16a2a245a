/*
 * Holds one buff container for the attacking side and one for the defending side, and fills them
 * from nested dictionaries. InitInstance must run before Instance returns anything but null.
 * HandleBuff walks the soldier type, then the effect type key, then the add-way key, and adds one
 * buff for each add way present.
 */
using System;
using System.Collections.Generic;

public class BuffManager
{

    //攻击方的Buff
    public SoldierBuffContainer attackSoldierBuffContainer;
    //防御方的Buff
    public SoldierBuffContainer defenseSoldierBuffContainer;
	
	private static BuffManager _instance = null;
 
	
	private void PrintKeys(string prefix, Dictionary<string, object> map)
	{
		foreach (string key in map.Keys)
		{
			UtilLog.LogDebug(string.Format("prefix:{0}, key~~~~~~~~~~~~~~~~:{1}", prefix, key));
		}
	}
	
	/// <summary>
	/// For example, {"x": {"3": {"2": 10, "1": 0.2}}} adds two buffs of effect type 3 for soldier
	/// type x: one flat 10 and one percent 0.2.
	/// </summary>
	public void HandleBuff(object buffDataObj, SoldierBuffContainer buffContainer)
	{		
 		Dictionary<string, object> buffData = (Dictionary<string, object>)buffDataObj;
		PrintKeys("buffData", buffData);
		foreach (KeyValuePair<string, object> kv in buffData)
		{		
			string soldierType = kv.Key;
			//soldierBuffMap
			object soldierBuffMapObj = kv.Value;
			
			Dictionary<string, object> soldierBuffMap = (Dictionary<string, object>)soldierBuffMapObj;
			
			foreach (KeyValuePair<string, object> kv2 in soldierBuffMap)
			{
				string buffEffectTypeStr = kv2.Key;
				
 				//buff效果类型
				int buffEffectType = Convert.ToInt32(buffEffectTypeStr);
        	
				//buff效果值
          		object buffEffectWayMapObj = kv2.Value;
  				
				Dictionary<string, object> buffEffectWayMap = (Dictionary<string, object>)buffEffectWayMapObj;
				
          		float buffEffectValue = 0f;
          		float buffEffectPercent = 0f;
				// These keys are Buff.ADD_WAY_VALUE and Buff.ADD_WAY_PERCENT written as strings.
				string valueWayKeyStr = "2";
				string percentWayKeyStr = "1";
				int buffEffectWay = 0;
				
				PrintKeys("buffEffectWayMap", buffEffectWayMap);
				
				//普通增益效果
				if (buffEffectWayMap.ContainsKey(valueWayKeyStr))
				{
					buffEffectValue = Convert.ToSingle(buffEffectWayMap[valueWayKeyStr]);
					buffEffectWay = Buff.ADD_WAY_VALUE;
					buffContainer.AddBuff(soldierType, buffEffectType, buffEffectWay, buffEffectValue, 0);
				}

				//比例增益效果
				if (buffEffectWayMap.ContainsKey(percentWayKeyStr))
				{
					buffEffectPercent = Convert.ToSingle(buffEffectWayMap[percentWayKeyStr]);
					buffEffectWay = Buff.ADD_WAY_PERCENT;
					buffContainer.AddBuff(soldierType, buffEffectType, buffEffectWay, 0, buffEffectPercent);
				}
			}
		}
	}
	
	public void HandleAttackSideBuff(object buffData)
	{
		UtilLog.LogDebug("HandleAttackSideBuff~~~~~~~~~~~~~~~~~~~~~~~~~~~~");
		HandleBuff(buffData, this.attackSoldierBuffContainer);
	}
	
	public void HandleDefenseSideBuff(object buffData)
	{
		UtilLog.LogDebug("HandleDefenseSideBuff~~~~~~~~~~~~~~~~~~~~~~~~~~~~");
		HandleBuff(buffData, this.defenseSoldierBuffContainer);
	}
	
	
	/// <summary>
	/// Calling this again discards all buffs gathered so far.
	/// </summary>
	public static void InitInstance ()
	{
		_instance = new BuffManager ();
		_instance.attackSoldierBuffContainer = new SoldierBuffContainer ();
		_instance.defenseSoldierBuffContainer = new SoldierBuffContainer ();
	}
	
	public static BuffManager Instance()
	{
		return _instance;
	}
}
