/*
 * Guides a mission through an optional building step followed by a list of UI paths clicked in
 * order. Init loads the path list and building type from the mission table, sets the step count
 * and calls Execute. Execute runs after each accepted click or building event: it either targets
 * the building, targets the next UI path, or finishes. If the building is upgrading, the guide
 * points at the finish-immediately button and restarts at step 0 when the upgrade completes.
 */
using UnityEngine;
using System.Collections.Generic;
using Sword;

public class BuildUiGuide : BaseMissionGuide
{
	/// <summary>
	/// 任务所关联的建筑
	/// </summary>
	private BuildingBase missionBuilding;
	
	/// 第几步了
	private int step;
	
	/// 有几步
	private int totalStep;

	/// <summary>
	/// Empty means there is no building step, and step then indexes uiList directly.
	/// </summary>
	private string buildType = string.Empty;
	
	/// <summary>
	/// UI hierarchy paths to click, in order. Init may set this to null when the table has none.
	/// </summary>
	private List<string> uiList = new List<string>();

	public BuildUiGuide(string missionId, BaseMissionGuide parent, bool isDaily, int step)
		:base(missionId, parent, isDaily, step)
	{
	}

	protected override void Init()
	{
		base.Init();

		uiList = IsDaily ? ChallengeTaskInfo.GetUiList(MissionId) : MissionInfo.GetUiList(MissionId);

		buildType = IsDaily ? ChallengeTaskInfo.GetBuildingType(MissionId) : MissionInfo.GetBuildingType(MissionId);
		
        if (uiList != null)
        {
			// With a building type, step 0 is the building, so the count is one more. For example,
			// building plus 2 paths gives totalStep 3: step 0 is the building, steps 1 and 2 are
			// uiList[0] and uiList[1], and step 3 finishes.
			totalStep = buildType == string.Empty ? uiList.Count : uiList.Count + 1;
        }
        else if (buildType != string.Empty)
        {
        	totalStep = 1;
        }
        else
        {
        	// With no paths and no building, the first Execute finishes at once because 0 >= 0.
        	totalStep = 0;
        }
		
		Execute();
	}

	/// <summary>
	/// 如果总步数为0，说明这是任务里的最后一步，直接切入Finish
	/// 如果总步数不为0，那就该找第step个Ui了。
	/// </summary>
	public override void Execute()
	{
        // Every return to step 0 searches for the building again.
        if (buildType != string.Empty && step == 0)
        {
            FindBuilding();
            HandleStep0();
            return;
        }
        
        if (step >= totalStep)
        {
            Finish();
            return;
        }

		// Only reached with step below totalStep, so the uiList index in the lookup stays in
		// range.
		FindWaitingTransformToBeClicked(null);
	}
	
	/// <summary>
	/// On a force guide a missing UI element is retried every 10 frames with no limit, for example
	/// while a panel is still opening. Otherwise the guide stops.
	/// </summary>
	private void FindWaitingTransformToBeClicked(object param)
	{
		WaitingTransformToBeClicked = null;
		
		// The building step shifts UI indices down by one.
		string path = buildType != string.Empty ? uiList[step - 1] : uiList[step];
		
		WaitingTransformToBeClicked = UIManager.GetUITransformForAnyRoot(path);
		if (!WaitingTransformToBeClicked)
		{
			if (IsForceGuide())
			{
				TimeManager.RunAfterFrame(10, FindWaitingTransformToBeClicked, null);
			}
			else
			{
				Stop();
			}
			return;
		}
		
		GuideUtil.PutGuideOnUi(WaitingTransformToBeClicked);
	}

    /// <summary>
    /// Same flow as Execute, but a missing UI stops the guide at once instead of retrying.
    /// </summary>
    private void ExecuteDelay(object param)
    {
		//开始指引时，找建筑，并且处理Step0.
        if (buildType != string.Empty && step == 0)
        {
            FindBuilding();
            HandleStep0();
            return;
        }
        
        //走完所有Step以后，结束指引。
        if (step >= totalStep)
        {
            Finish();
            return;
        }

        string path = buildType != string.Empty ? uiList[step - 1] : uiList[step];

        WaitingTransformToBeClicked = UIManager.GetUITransformForAnyRoot(path);
        // Swaps in AlertDialog.ConfirmButton, the reference that click checks compare against.
        if(path == "/ALL_UI/TopUIRoot/Camera/Stretch/StretchPanel/AlertDialog/Main/Content/BtSure")
        {
			WaitingTransformToBeClicked = AlertDialog.ConfirmButton;
        }

		if (!WaitingTransformToBeClicked)
		{
			Stop();
			return;
		}

		GuideUtil.PutGuideOnUi(WaitingTransformToBeClicked);
    }

	/// <summary>
	/// Ignored until a mission building is known. Selecting any other building ends the guide.
	/// </summary>
	public override void OnBuildingSelected(Transform transform)
	{
		if (missionBuilding == null)
		{
			return;
		}
		
		if (missionBuilding.transform != transform)
		{
			Stop();
			return;
		}

		DetermineBuildingUpgradeState();
	}

	public override void OnUiButtonClicked(Transform transform)
	{
		// A confirmed alert dialog re-runs the current step without advancing it.
		if (transform == AlertDialog.ConfirmButton && AlertDialog.IsConfirm)
		{
			Execute();
			return;
		}
		
		if (!IsUiClickValid(transform))
		{
			return;
		}

        // 如果是任务是升级建筑，那么就有一个What's this的功能，这个功能需要stop()。但是点击那个点击也会被当作升级建筑的指引。需要处理。
        if (WaitingTransformToBeClicked == BuildingMenu.FinishImmediatelyButton) return;
		
		// Advances only after a valid click on the current target.
		step++;
		
		Execute();
	}

	public override void OnBuildingDoneUpgrade(Transform transform)
	{
		if (missionBuilding == null)
		{
			return;
		}

		if (missionBuilding.transform != transform)
		{
			return;
		}

		// Restarts from the building, so the next pass through DetermineBuildingUpgradeState sees
		// it is no longer upgrading and moves to step 1.
		step = 0;

		Execute();
	}

    /// <summary>
	/// 处理Step0.如果已经选中了要引导的建筑，并且建筑正在升级，点击用加速。否则，从Step1开始引导。
	/// </summary>
    private void HandleStep0()
    {
        // Reached when FindBuilding found neither a functional nor an upgrading building of the
        // type.
        if (missionBuilding == null)
        {
            Stop();
            return;
        }

        if (missionBuilding == CityBuildingCtrl.Instance.SelectedBuilding)
		{
			DetermineBuildingUpgradeState();
			return;
		}

		// Waits for the building's own transform. Selecting it arrives through OnBuildingSelected,
		// which continues the step.
		GuideUtil.PutGuideOnBuilding(missionBuilding.Hud3D.position, false);
		WaitingTransformToBeClicked = missionBuilding.transform;
	}
	
	/// <summary>
	/// 投降任务所是建造任务就去找已经建造好的，是升级任务，就去找正在升级的。
	/// </summary>
	private void FindBuilding()
	{
		// The first functional building wins and an upgrading one is used only if none exists. If
		// both lists are empty, missionBuilding keeps its earlier value.
		var buildings = CityBuildingCtrl.Instance.GetFunctionalBuildingByType(buildType);
		if (buildings.Count != 0)
		{
			missionBuilding = buildings[0];
			return;
		}
		
		var upgradingBuildings = CityBuildingCtrl.Instance.GetUpgradingBuildingsByType(buildType);
		if (upgradingBuildings.Count != 0)
		{
			missionBuilding = upgradingBuildings[0];
		}
	}

	private void DetermineBuildingUpgradeState()
	{
		// While upgrading, step stays 0 and the guide waits on the speed-up button until
		// OnBuildingDoneUpgrade.
		if (missionBuilding.State == BuildingState.Upgrading)
		{
			GuideUtil.PutGuideOnUi(BuildingMenu.FinishImmediatelyButton);
			WaitingTransformToBeClicked = BuildingMenu.FinishImmediatelyButton;
			return;
		}

		// Not upgrading, so the building step is done and the first UI path follows.
		step++;

		Execute();
	}
}
