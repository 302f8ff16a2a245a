/*
 * Holds the space feature's static entry points: a click table that maps fixed UI paths to
 * SpacePanel handlers, the clickable entry object placed in the scene, and the gate on space fight
 * requests. canReqFight is cleared when the server starts a fight and set again when it ends, and
 * TryReqKuanzhanFight silently drops requests in between. Star updates from the server pass
 * through OnUpdateStar to the data manager first, then to the open star popup and the panel.
 */
using System;
using System.Collections;
using UnityEngine;

public static class SpaceSystem
{
	public static Hashtable clickEventTable;

	/// <summary>
	/// Runs once before first use; the first key matches the entry object that Init places under
	/// /StaticShow with the name SpaceEntry.
	/// </summary>
	static SpaceSystem()
	{
		Hashtable eventTable = new Hashtable();
        eventTable.Add("/StaticShow/SpaceEntry", new UIStaticEvent.EventHandler(SpacePanel.OnClickOpen)); 
        eventTable.Add("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/SpacePanel/Close", new UIStaticEvent.EventHandler(SpacePanel.OnClickClose));
		eventTable.Add("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/SpacePanel/Search", new UIStaticEvent.EventHandler(SpacePanel.OnClickSearch));
        eventTable.Add("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/SpacePanel/Occupy", new UIStaticEvent.EventHandler(SpacePanel.OnClickShowOccupy));
        eventTable.Add("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/SpacePanel/BuyPoint", new UIStaticEvent.EventHandler(SpacePanel.OnClickBuyPoint));
		eventTable.Add("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/SpacePanel/Help", new UIStaticEvent.EventHandler(SpacePanel.OnClickHelp));
		clickEventTable = eventTable;
		
		canReqFight = true;
	}
	
	public static void Init()
	{
		GameObject asset = AssetManager.GetAsset("Building/b1022.prefab", true, null) as GameObject;
		spaceEntry = AssetManager.Clone(asset);
		spaceEntry.name = "SpaceEntry";
		spaceEntry.transform.parent = GameObject.Find("/StaticShow").transform;
		spaceEntry.transform.localPosition = new Vector3(-14.8f, 0.0f, -11.1f);
		spaceEntry.AddComponent<UIEventSender>();
		
		canReqFight = true;
    }
	
	public static void Clear()
	{
        if(spaceEntry != null)
        {
			Sword.GameObjectUtil.DestroySelf(spaceEntry);
            spaceEntry = null;
        }
        SpacePanel.Close();
    }
	
    public static void OpenPanel(UIEventSender evtSender)
    {
        SpacePanel.Open();
    }
	
	public static void ClosePanel(UIEventSender evtSender)
	{
		SpacePanel.Close();
	}
	
	public static GameObject GetStarPrefab(int starID)
	{
        // The prefab path comes from the star's res column, so a value X loads UI/Space/Star/X;
        // GetStarGameObject clones that prefab.
        string res = DataManager.GetTable<TableSpace>().GetCell<string>(starID, "res");
        string path = string.Format("UI/Space/Star/{0}", res);
        return AssetManager.GetAsset(path, true, null) as GameObject;
	}
	
	public static GameObject GetStarGameObject(int starID)
    {
        GameObject prefab = GetStarPrefab(starID);
        return AssetManager.Clone(prefab);
	}
	
	#region 
	
	private static GameObject spaceEntry;
	
	#endregion
	
	#region C2S, S2C
	
	public static void TryReqKuanzhanFight(int starID)
	{
        UtilLog.LogDebug("try req kuangzhan:" + canReqFight);
        if (!canReqFight)
        {
            return;
        }
		
		TcpRpc.ReqKuangzhanFight(starID);
	}
	
	public static void S2CStartKuanzhanFight(object rpcData)
	{
		canReqFight = false;
		FightRpc.StartKuanzhanFight(rpcData);
	}
	
	public static void S2CEndKuangzhanFight(object rpcData)
	{
		canReqFight = true;
		FightRpc.EndFight(rpcData);
	}
	
	#endregion
	
	/// <summary>
	/// Fails on the first missing requirement, checking soldiers before transmit points, so it
	/// shows at most one tip, and only when withTips is true.
	/// </summary>
	public static bool CanAttack(bool withTips)
	{
        if (SoldierUtil.soldierMap.Count <= 0)
        {
            if (withTips)
            {
                TinyTip.ShowTips("您没有一兵一卒可以战斗");
            }
			
			return false;
        }
		
        if (SpaceDataManager.GetInstance().GetTransmitPoint() <= 0)
        {
            if (withTips)
            {
                TinyTip.ShowTips("您的传送点数不足");
            }

            return false;
        }
		
		return true;
	}
	
	public static void SetCanReqFight(bool can)
	{
		canReqFight = can;
	}
	
	private static bool canReqFight;
	
	/// <summary>
	/// SpaceStarInfo uses this to choose the layout for the current user's own stars.
	/// </summary>
	public static bool IsMyID(int ownerID)
	{
        return UserData.GetUserID() == ownerID;
	}

    /// <summary>
    /// Order matters: the data manager must hold the new stars before SpaceStarInfo rebuilds its
    /// popup from it.
    /// </summary>
    public static void OnUpdateStar(object data)
    {
        SpaceDataManager.GetInstance().OnUpdateStars(data);
        SpaceStarInfo.OnUpdateStar();

        SpacePanel.GetInstance().UpdateShow();
    }
}
