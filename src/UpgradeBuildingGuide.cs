/*
 * Guides the player to upgrade the highest-level building of one type until it reaches the level a
 * mission or daily challenge requires. Steps run in enum order: select the building, press its
 * menu's upgrade button, press the upgrade panel's button, press the speed-up button, then confirm
 * the alert dialog. Each valid click or selection advances one step and calls Execute. Starting or
 * finishing an upgrade of the guided building resets to the select step, and from there
 * BuildingInfo sends a building that is upgrading straight to the speed-up button. Steps whose
 * button is missing or hidden stop the guide instead of waiting.
 */
using UnityEngine;

public class UpgradeBuildingGuide : BaseMissionGuide
{
    private string buildingType=string.Empty;
    private int requireLevel;
    private BuildingBase missionBuilding;
    
    /// <summary>
    /// Incrementing past Confirm gives 6, which Execute's default case turns into Finish.
    /// </summary>
    private enum Step : byte
    {
        Invalid = 0,
        SelectBuilding,
        BuildingInfo,
        UpgradeButton,
        FinishImmediately,
        Confirm,
    }

    private Step step;
    
    public UpgradeBuildingGuide(string missionId, BaseMissionGuide parent, bool isDaily, int step) :base(missionId,parent,isDaily,step)
    {
        
    }

    protected override void Init()
    {
        base.Init();
        
        buildingType = IsDaily ? ChallengeTaskInfo.GetBuildingType(MissionId) : MissionInfo.GetBuildingType(MissionId);
        requireLevel = IsDaily ? ChallengeTaskInfo.GetBuildRequireLevel(MissionId) : MissionInfo.GetBuildRequireLevel(MissionId);
        // StartStep -1 starts at SelectBuilding; any other value resumes at that step once the
        // building checks below pass.
        step = StartStep == -1 ? Step.SelectBuilding : (Step)StartStep;

        // The highest-level building of the type is the one compared and guided, so if it already
        // meets requireLevel the guide finishes.
        var building = CityBuildingCtrl.Instance.GetTopLevelBuildingByType(buildingType);
        if(building == null)
        {
            Stop();
            return;
        }

        if(building.Level >= requireLevel)
        {
            Finish();
            return;
        }

        missionBuilding = building;
        Execute();
    }

    public override void Execute()
    {
        switch(step)
        {
            case Step.SelectBuilding:
                ExecSelectBuilding();
                break;
            case Step.BuildingInfo:
                ExecBuildingInfo();
                break;
            case Step.UpgradeButton:
                ExecUpgradeButton();
                break;
            case Step.FinishImmediately:
                ExecFinishImmediately();
                break;
            case Step.Confirm:
                ExecConfirm();
                break;
            default:
                Finish();
                break;
        }
    }

    private void ExecConfirm()
    {
        var btn = AlertDialog.ConfirmButton;
        if(btn==null)
        {
            Stop();
            return;
        }
            
        // A dialog that exists but is hidden also stops the guide; neither case retries.
        if(!btn.gameObject.activeInHierarchy)
        {
            Stop();
            return;
        }

        GuideUtil.PutGuideOnUi(btn);
        WaitingTransformToBeClicked = btn;
    }

    private void ExecFinishImmediately()
    {
        GuideUtil.PutGuideOnUi(BuildingMenu.FinishImmediatelyButton);
        WaitingTransformToBeClicked = BuildingMenu.FinishImmediatelyButton;
    }

    private void ExecUpgradeButton()
    {
        var btn = BuildingUpgradeCtrl.Instance.UpgradeButton;
        if(btn==null)
        {
            Stop();
            return;
        }
            
        if(!btn.gameObject.activeInHierarchy)
        {
            Stop();
            return;
        }
            
        GuideUtil.PutGuideOnUi(btn);
        WaitingTransformToBeClicked = btn;
    }

    private void ExecBuildingInfo()
    {
        // An upgrade already running skips both upgrade buttons and goes straight to the speed-up.
        if(missionBuilding.State == BuildingState.Upgrading)
        {
            step = Step.FinishImmediately;
            Execute();
            return;
        }
        
        GuideUtil.PutGuideOnUi(BuildingMenu.UpgradeButton);
        WaitingTransformToBeClicked = BuildingMenu.UpgradeButton;
    }

    private void ExecSelectBuilding()
    {
        if(missionBuilding == CityBuildingCtrl.Instance.SelectedBuilding)
        {
            step++;
            Execute();
            return;
        }
        
        GuideUtil.PutGuideOnBuilding(missionBuilding.Hud3D.position,false);
        WaitingTransformToBeClicked = missionBuilding.transform;
    }

    public override void OnUiButtonClicked(Transform transform)
    {
        // Only clicks that IsUiClickValid accepts advance the step.
        if(!IsUiClickValid(transform))
            return;
        
        step++;
        Execute();
    }
    
    public override void OnBuildingSelected(Transform transform)
    {
        if(missionBuilding.transform != transform)
        {
            Stop();
            return;
        }
        
        step++;
        Execute();
    }

    public override void OnBuildingDoneUpgrade(Transform transform)
    {
        if(missionBuilding.transform == transform)
        {
            // Once the upgrade ends, the guide restarts from selecting the building.
            step = Step.SelectBuilding;
            Execute();
        }
    }

    public override void OnBuildingBeginUpgrade(Transform transform)
    {
        if(missionBuilding.transform == transform)
        {
            // Restarting from selection routes through ExecBuildingInfo, which now sees the
            // Upgrading state and points at the speed-up button.
            step = Step.SelectBuilding;
            Execute();
        }
    }
}
