/*
 * Walks the player through researching one soldier type up to the level a mission requires, as a
 * step machine driven by Execute and by event overrides from BaseMissionGuide. Each Exec method
 * either skips ahead when its goal already holds, or highlights one element and records it in
 * WaitingTransformToBeClicked; the matching click, selection or research event then moves step
 * forward and calls Execute again. The path is: select the building, open its research menu,
 * finish any other running research, start the target research, speed it up, confirm the dialog
 * and close the panel. Find methods poll every 10 frames while the element they need is missing.
 */
using Sword;
using UnityEngine;

public class ResearchMissionGuide : BaseMissionGuide
{
    private string soldierType=string.Empty;
    private string buildType=string.Empty;
    private int requireLevel;
    private BuildingBase missionBuilding;
    
    /// <summary>
    /// step++ moves to the next member; incrementing past Close gives 8, which Execute's default
    /// case turns into Finish.
    /// </summary>
    private enum Step : byte
    {
        Invalid = 0,
        SelectBuilding,
        ClickBuildingButton,
        FinishPreResearch,
        Research,
        Finish,
        Confirm,
        Close,
    }

    private Step step;
    
    public ResearchMissionGuide(string missionId, BaseMissionGuide parent, bool isDaily, int step) :base(missionId,parent,isDaily,step)
    {
        
    }
    
    protected override void Init()
    {
        base.Init();
        
        soldierType = MissionInfo.GetSoldierType(MissionId);
        buildType = "b1014";
        requireLevel = MissionInfo.GetResearchRequireLevel(MissionId);
        
        var level = Singleton<UserData>.Instance.GetSoldierLevel(soldierType);
        
        // If the soldier type is already at the required level, there is nothing to guide, so the
        // guide stops.
        if(level >= requireLevel)
        {
            Stop();
            return;
        }
        
        var list = CityBuildingCtrl.Instance.GetFunctionalBuildingByType(buildType);
        if(list.Count==0)
        {
            Stop();
            return;
        }

        // Only the first building of the type is guided to.
        missionBuilding = list[0];
        // StartStep -1 starts from SelectBuilding; any other value is cast and resumed, and 0 or
        // anything above 7 falls to the default case and finishes at once.
        step = StartStep == -1 ? Step.SelectBuilding : (Step)StartStep;
        Execute();
    }
    
    public override void Execute()
    {
        switch(step)
        {
            case Step.SelectBuilding:
                ExecSelectBuilding();
                break;
            case Step.ClickBuildingButton:
                ExecClickBuildingButton();
                break;
            case Step.FinishPreResearch:
                ExecFinishPreResearch();
                break;
            case Step.Research:
                ExecResearch();
                break;
            case Step.Finish:
                ExecFinish();
                break;
            case Step.Confirm:
                ExecConfirm();
                break;
            case Step.Close:
                ExecClose();
                break;
            default:
                Finish();
                break;
        }
    }
    
    private void ExecClose()
    {
        FindWaitingTransformToBeClicked("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/ArmyResearchPanel/CloseBtn");
    }
    
    private void ExecConfirm()
    {
        FindWaitingTransformToBeClicked("/TopUIRoot/Camera/Stretch/StretchPanel/AlertDialog/Main/Content/BtSure");
    }
    
    private void ExecFinish()
    {
        FindFinishItem(null);
    }
    
    private void ExecFinishPreResearch()
    {
        // If a different soldier type is researching, it has to be finished first; if nothing is
        // running, or the target itself is running, this step is skipped.
        if(ArmyResearchCtrl.Instance.CurrentProcessingItem == null || ArmyResearchCtrl.Instance.CurrentProcessingItem.ArmyId == soldierType)
        {
            step++;
            Execute();
            return;
        }
        
        GuideUtil.PutGuideOnUi(ArmyResearchCtrl.Instance.CurrentProcessingItem.FinishButton);
        WaitingTransformToBeClicked = ArmyResearchCtrl.Instance.CurrentProcessingItem.FinishButton;
        ArmyResearchCtrl.Instance.FocusOnItem(ArmyResearchCtrl.Instance.CurrentProcessingItem.ArmyId);
    }
    
    private void ExecResearch()
    {
        // If the target is already being researched, the guide skips straight to speeding it up.
        if(ArmyResearchCtrl.Instance.CurrentProcessingItem != null && ArmyResearchCtrl.Instance.CurrentProcessingItem.ArmyId == soldierType)
        {
            step++;
            Execute();
            return;
        }

        FindResearchButton(null);
    }
    
    private void ExecClickBuildingButton()
    {
        GuideUtil.PutGuideOnUi(BuildingMenu.ResearchButton);
        WaitingTransformToBeClicked = BuildingMenu.ResearchButton;
    }
    
    private void ExecSelectBuilding()
    {
        // Skips the tap when the building is already selected.
        if(missionBuilding == CityBuildingCtrl.Instance.SelectedBuilding)
        {
            step++;
            Execute();
            return;
        }
        
        GuideUtil.PutGuideOnBuilding(missionBuilding.Hud3D.position,false);
        WaitingTransformToBeClicked = missionBuilding.transform;
    }
    
    public override void OnBuildingSelected(Transform transform)
    {
        // Selecting any other building abandons the guide.
        if(missionBuilding.transform != transform)
        {
            Stop();
            return;
        }
        
        step++;
        Execute();
    }
    
    public override void OnUiButtonClicked(Transform transform)
    {
        // Clicks on the target's research button are ignored here because OnBeginResearch advances
        // the step for that action; handling both would skip a step.
        if (ArmyResearchCtrl.Instance != null && ArmyResearchCtrl.Instance.ArmyResearchItems != null && ArmyResearchCtrl.Instance.ArmyResearchItems.ContainsKey(soldierType))
            if (transform == ArmyResearchCtrl.Instance.ArmyResearchItems[soldierType].ResearchButton)
                return;

        // The dialog's confirm button is checked before IsUiClickValid, and it advances only when
        // it is the awaited element.
        if(transform == AlertDialog.ConfirmButton && WaitingTransformToBeClicked == AlertDialog.ConfirmButton)
        {
            step++;
            Execute();
            return;
        }
        
        if(!IsUiClickValid(transform))
            return;
        
        step++;
        Execute();
    }

    public override void OnBeginResearch(ArmyResearchItem item)
    {
        // Research started at another step, or for another soldier type, is ignored.
        if (step != Step.Research)
            return;

        if (item.ArmyId != soldierType)
            return;

        step++;
        Execute();
    }
    
    public override void OnDoneResearch(ArmyResearchItem item)
    {
        if (item.ArmyId != soldierType)
            return;
        
        // Completion jumps to Close from any step, which skips the speed-up and confirm steps when
        // research ends on its own.
        step = Step.Close;
        ExecClose();
    }
    
    private void FindWaitingTransformToBeClicked(object param)
    {
        // Cleared first, so no stale element counts as awaited while the lookup retries.
        WaitingTransformToBeClicked = null;
        var uiRoot = param.ToString();
        
        WaitingTransformToBeClicked = UIManager.GetUITransformForAnyRoot(uiRoot);
        if(!WaitingTransformToBeClicked)
        {
            // In force-guide mode the lookup retries every 10 frames until the element exists;
            // otherwise the guide stops.
            if(IsForceGuide())
                TimeManager.RunAfterFrame(10, FindWaitingTransformToBeClicked, param);
            else
                Stop();
            
            return;
        }
        
        GuideUtil.PutGuideOnUi(WaitingTransformToBeClicked);
    }
    
    private void FindFinishItem(object param)
    {
        WaitingTransformToBeClicked = null;

        if (ArmyResearchCtrl.Instance.CurrentProcessingItem == null || ArmyResearchCtrl.Instance.FinishButton == null)
        {
            if (IsForceGuide())
                TimeManager.RunAfterFrame(10, FindFinishItem, param);
            else
                Stop();

            return;
        }

        GuideUtil.PutGuideOnUi(ArmyResearchCtrl.Instance.FinishButton);
        WaitingTransformToBeClicked = ArmyResearchCtrl.Instance.FinishButton;
        ArmyResearchCtrl.Instance.FocusOnItem(soldierType);
    }

    private void FindResearchButton(object param)
    {
        WaitingTransformToBeClicked = null;
        // This wait for the item retries every 10 frames whatever the guide mode; only the later
        // missing-button case depends on IsForceGuide.
        if (!ArmyResearchCtrl.Instance.ArmyResearchItems.ContainsKey(soldierType))
        {
            TimeManager.RunAfterFrame(10, FindResearchButton, param);
            return;
        }

        WaitingTransformToBeClicked = ArmyResearchCtrl.Instance.ArmyResearchItems[soldierType].ResearchButton;
        if(!WaitingTransformToBeClicked)
        {
            if(IsForceGuide())
                TimeManager.RunAfterFrame(10, FindResearchButton, param);
            else
                Stop();

            return;
        }

        GuideUtil.PutGuideOnUi(ArmyResearchCtrl.Instance.ArmyResearchItems[soldierType].ResearchButton);
        ArmyResearchCtrl.Instance.FocusOnItem(soldierType);
    }
}
