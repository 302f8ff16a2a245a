/*
 * Marks training buildings with 3D indicator objects, then moves the player to a 2D guide on the
 * matching menu button. CreateSoldierGuide clones one indicator above every building of types
 * b1007, b1012 and b1013 and records each one in a static list. CheckSoldierGuide takes a
 * building; if that building carries an indicator, it destroys them all and places the UI guide.
 * OnUiButtonClicked hides that guide once. All state is static, so every caller shares the one
 * list and the one flag.
 */
using Sword;
using System;
using System.Collections.Generic;
using UnityEngine;

public class TrainSoldierTip : MonoBehaviour
{
	/// <summary>
	/// Holds the transforms of the cloned indicators, each parented to a building. Only Clear(true)
	/// destroys the objects themselves.
	/// </summary>
	private static List<Transform> TrainSoldierTipList = new List<Transform>();

	/// <summary>
	/// Set by CheckSoldierGuide and reset by OnUiButtonClicked, so Hide2D runs at most once for
	/// each guide placed.
	/// </summary>
	private static bool isUiGuiding = false;

	private static Dictionary<string, int> ss;

	/// <summary>
	/// True while at least one indicator is recorded, for example after CreateSoldierGuide found
	/// any building of the three types.
	/// </summary>
	public static bool GetSoldierTip()
	{
		if (TrainSoldierTip.TrainSoldierTipList.Count == 0)
		{
			return false;
		}
		return true;
	}

	public static void CheckSoldierGuide(BuildingBase building)
	{
		bool flag = false;
		using (List<Transform>.Enumerator enumerator = TrainSoldierTip.TrainSoldierTipList.GetEnumerator())
		{
			while (enumerator.MoveNext())
			{
				Transform current = enumerator.Current;
				// Only direct children match, because indicators are parented straight to the
				// building transform.
				if (current.parent == building.transform)
				{
					flag = true;
				}
			}
		}
		if (flag)
		{
			// Destroys the indicators on every building, not only this one, before the guide moves
			// to the menu button.
			TrainSoldierTip.Clear(true);
			TrainSoldierTip.isUiGuiding = true;
			switch (building.Type)
			{
			case "b1007":
				GuideUtil.PutGuideOnUi(BuildingMenu.TrainButton);
				break;
			case "b1012":
				GuideUtil.PutGuideOnUi(BuildingMenu.AirTrainButton);
				break;
			case "b1013":
				GuideUtil.PutGuideOnUi(BuildingMenu.WarTrainButton);
				break;
			}
		}
	}

	/// <summary>
	/// With destroy false the list is only emptied, and the indicator objects stay in the scene.
	/// </summary>
	public static void Clear(bool destroy)
	{
		if (destroy)
		{
			using (List<Transform>.Enumerator enumerator = TrainSoldierTip.TrainSoldierTipList.GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					Transform current = enumerator.Current;
					UnityEngine.Object.Destroy(current.gameObject);
				}
			}
		}
		TrainSoldierTip.TrainSoldierTipList.Clear();
	}

	public static void CreateSoldierGuide()
	{
		// Removes the indicators from an earlier call so that none are duplicated.
		if (TrainSoldierTip.TrainSoldierTipList.Count > 0)
		{
			TrainSoldierTip.Clear(true);
		}
		Singleton<BuildingManager>.Instance.DoSelectCurrentBuilding();
		if (CityBuildingCtrl.Instance.TypedBuildings.ContainsKey("b1007"))
		{
			List<BuildingBase> list = CityBuildingCtrl.Instance.TypedBuildings["b1007"];
			using (List<BuildingBase>.Enumerator enumerator = list.GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					BuildingBase current = enumerator.Current;
					GameObject original = (GameObject)AssetManager.GetAsset("UI/Guide/3DGuideIndicator.prefab", true, null);
					GameObject gameObject = AssetManager.Clone(original);
					gameObject.name = "TrainSoldierTip";
					// The prefab must hold a direct child named GuideIndicator. Otherwise Find
					// returns null and this line throws.
					gameObject.transform.Find("GuideIndicator").localRotation = current.CountDown.localRotation;
					Transform transform = gameObject.transform;
					// After parenting, the local offset puts the indicator 5 units up the
					// building's own Y axis, scaled by the building's scale.
					transform.parent = current.transform;
					transform.localPosition = new Vector3(0f, 5f, 0f);
					TrainSoldierTip.TrainSoldierTipList.Add(transform);
				}
			}
		}
		if (CityBuildingCtrl.Instance.TypedBuildings.ContainsKey("b1012"))
		{
			List<BuildingBase> list2 = CityBuildingCtrl.Instance.TypedBuildings["b1012"];
			using (List<BuildingBase>.Enumerator enumerator2 = list2.GetEnumerator())
			{
				while (enumerator2.MoveNext())
				{
					BuildingBase current2 = enumerator2.Current;
					GameObject original2 = (GameObject)AssetManager.GetAsset("UI/Guide/3DGuideIndicator.prefab", true, null);
					GameObject gameObject2 = AssetManager.Clone(original2);
					gameObject2.name = "TrainSoldierTip";
					gameObject2.transform.Find("GuideIndicator").localRotation = current2.CountDown.localRotation;
					Transform transform2 = gameObject2.transform;
					transform2.parent = current2.transform;
					transform2.localPosition = new Vector3(0f, 5f, 0f);
					TrainSoldierTip.TrainSoldierTipList.Add(transform2);
				}
			}
		}
		if (CityBuildingCtrl.Instance.TypedBuildings.ContainsKey("b1013"))
		{
			List<BuildingBase> list3 = CityBuildingCtrl.Instance.TypedBuildings["b1013"];
			using (List<BuildingBase>.Enumerator enumerator3 = list3.GetEnumerator())
			{
				while (enumerator3.MoveNext())
				{
					BuildingBase current3 = enumerator3.Current;
					GameObject original3 = (GameObject)AssetManager.GetAsset("UI/Guide/3DGuideIndicator.prefab", true, null);
					GameObject gameObject3 = AssetManager.Clone(original3);
					gameObject3.name = "TrainSoldierTip";
					gameObject3.transform.Find("GuideIndicator").localRotation = current3.CountDown.localRotation;
					Transform transform3 = gameObject3.transform;
					transform3.parent = current3.transform;
					transform3.localPosition = new Vector3(0f, 5f, 0f);
					TrainSoldierTip.TrainSoldierTipList.Add(transform3);
				}
			}
		}
	}

	public static void OnUiButtonClicked(Transform transform)
	{
		// Ignores clicks unless CheckSoldierGuide has placed a guide.
		if (!TrainSoldierTip.isUiGuiding)
		{
			return;
		}
		GuideUtil.Hide2D();
		TrainSoldierTip.isUiGuiding = false;
	}
}
