/*
 * Holds a static panel root that Clear destroys and resets; go_callback clears the soldier,
 * building and training views before opening WeaponSystem.
 */
using UnityEngine;

public class WeaponInfo
{
	private static Transform rootTr = null;

	public static void Open(string type)
	{

	}

	public static void Clear()
	{
		if (rootTr != null)
		{
			UIManager.DestoryUI(rootTr);
			rootTr = null;
		}
	}

	private static void close_callback(System.Object args)
	{
		Clear();		
	}

	private static void go_callback(System.Object args)
	{
        SoldierInfoCtrl.Clear();
		if (BuildingInfoCtrl.Instance != null)
		{
	        BuildingInfoCtrl.Instance.Clear(true);
		}
        TrainArmyCtrl.Clear();
		WeaponSystem.Open();
	}
}
