/*
 * Guides a resource collection mission: it finds a building of the mission's type with resources
 * ready, points at it, then at its collect button. Init picks the building or shows a tip and
 * stops. Selecting that building or clicking the awaited button finishes the guide, and selecting
 * another building stops it.
 */
using Sword;
using UnityEngine;

public class CollectGuide : BaseMissionGuide
{
	/// <summary>
	/// 任务所关联的建筑
	/// </summary>
	private BuildingBase missionBuilding;
	
	private string buildType = string.Empty;

	public CollectGuide(string missionId, BaseMissionGuide parent, bool isDaily, int step)
		:base(missionId, parent, isDaily, step)
	{
	}
	
	protected override void Init()
	{
		base.Init();
		
		buildType = IsDaily ? ChallengeTaskInfo.GetBuildingType(MissionId) : MissionInfo.GetBuildingType(MissionId);
		
		// Every functional building of the type is read as a ResourceBuilding, and the first one
		// that CanCollect is used.
		var buildings = CityBuildingCtrl.Instance.GetFunctionalBuildingByType(buildType);
		foreach (ResourceBuilding building in buildings)
		{
			if (!building.CanCollect)
			{
				continue;
			}
			
			missionBuilding = building;
			break;
		}
		
		// Nothing to collect: the tip is shown and the guide stops before Execute.
		if (missionBuilding == null)
		{
			TinyTip.ShowTips("[FF0000]当前正在生产中，无可收集资源[-]");
			Stop();
			return;
		}
		
		Execute();
	}

	/// <summary>
	/// Once the building is selected, the collect button becomes the click target. Before that,
	/// only the 3D marker is placed and no UI target is set.
	/// </summary>
	public override void Execute()
	{
		if (missionBuilding == CityBuildingCtrl.Instance.SelectedBuilding)
		{
			GuideUtil.PutGuideOnUi(BuildingMenu.CollectButtonTransform);
			WaitingTransformToBeClicked = BuildingMenu.CollectButtonTransform;
			return;
		}

		GuideUtil.PutGuideOnBuilding(missionBuilding.Hud3D.position, false);
	}
	
	/// <summary>
	/// A valid click on the collect button finishes. An invalid-target click stops through
	/// IsUiClickValid.
	/// </summary>
	public override void OnUiButtonClicked(Transform transform)
	{
		if (!IsUiClickValid(transform))
		{
			return;
		}
		
		Finish();
	}
	
	/// <summary>
	/// Selecting the right building finishes the guide directly, without waiting for the collect
	/// click.
	/// </summary>
	public override void OnBuildingSelected(Transform transform)
	{
		if (missionBuilding.transform != transform)
		{
			Stop();
			return;
		}
		
		Finish();
	}
}
