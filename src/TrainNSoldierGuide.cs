/*
 * Guides the player to train enough soldiers of one type for a mission or a daily challenge. Init
 * counts the soldiers already owned and those queued in the first building for that type, and it
 * finishes at once when owned soldiers alone meet the target. Otherwise it runs three steps:
 * select the building, press its train button, then train. In the train step the highlighted
 * element follows the two counts: the soldier entry while owned plus queued falls short, then the
 * panel's finish button, the alert dialog's confirm button and finally the panel's close button.
 * Queue, training and population events refresh the counts and move the highlight.
 */
using Sword;
using UnityEngine;

public class TrainNSoldierGuide : BaseMissionGuide
{
    private string soldierType=string.Empty;
    private string buildType=string.Empty;
    private int requireAmount;
    private BuildingBase missionBuilding;
    /// <summary>
    /// trainedAmount is the number already owned, read from armyMap; trainingAmount is the number
    /// queued in missionBuilding. Their sum decides whether more must be queued.
    /// </summary>
    private int trainedAmount, trainingAmount;
    /// <summary>
    /// Kept apart from WaitingTransformToBeClicked, so clicks on the finish button can be
    /// recognised even while another element is awaited.
    /// </summary>
    private Transform finishBtnTr;
    
    /// <summary>
    /// Execute handles only the three named steps; Invalid or any value past Train does nothing.
    /// </summary>
    private enum Step : byte
    {
        Invalid = 0,
        SelectBuilding,
        ClickBuildingButton,
        Train,
    }

    private Step step;

    public TrainNSoldierGuide(string missionId, BaseMissionGuide parent, bool isDaily, int step) :base(missionId,parent,isDaily,step)
    {
        
    }

    protected override void Init()
    {
        base.Init();

        // Daily missions read from ChallengeTaskInfo, and all others read from MissionInfo.
        soldierType = IsDaily ? ChallengeTaskInfo.GetSoldierType(MissionId) : MissionInfo.GetSoldierType(MissionId);
        requireAmount = IsDaily ? ChallengeTaskInfo.GetSoldierRequireAmount(MissionId) : MissionInfo.GetSoldierRequireAmount(MissionId);
        
        // A type missing from armyMap counts as zero owned.
        trainedAmount = !Singleton<UserData>.Instance.armyMap.ContainsKey(soldierType) ? 0 : Singleton<UserData>.Instance.armyMap[soldierType];
        // Only owned soldiers count here; queued ones do not finish the guide.
        if(trainedAmount >= requireAmount)
        {
            Finish();
            return;
        }

        buildType = SoldierBuildInfo.GetBuildType(soldierType);
        var list = CityBuildingCtrl.Instance.GetFunctionalBuildingByType(buildType);
        
        if(list.Count==0)
        {
            Stop();
            return;
        }

        missionBuilding = list[0];
        var building = missionBuilding as MilitaryBuilding;
        trainingAmount = building.GetTrainingSoldierAmount(soldierType);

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
            case Step.Train:
                ExecTrain();
                break;
        }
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

    private void ExecClickBuildingButton()
    {
        GuideUtil.PutGuideOnUi(BuildingMenu.GetTrainButton(buildType));
        WaitingTransformToBeClicked = BuildingMenu.GetTrainButton(buildType);
    }

    private void ExecTrain()
    {
        // Example: with 10 required, 4 owned and 6 queued the sum is 10, so the guide points at
        // the finish button instead of asking for more.
        if(trainedAmount + trainingAmount >= requireAmount)
        {
            FindFinishButton("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/TrainPanel/FinishBtn");
            return;
        }
        
        FindSoldierType(null);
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

    public override void OnUiButtonClicked(Transform transform)
    {
        // A click on the finish button is ignored unless that button is the awaited element.
        if(transform == finishBtnTr && finishBtnTr != WaitingTransformToBeClicked)
            return;
        
        if(!IsUiClickValid(transform))
            return;
        
        // Pressing the building's train button leads into the train step; after that, clicks are
        // told apart by which button was pressed.
        if(step == Step.ClickBuildingButton)
        {
            step++;
            Execute();
            return;
        }

        if(transform == finishBtnTr && finishBtnTr == WaitingTransformToBeClicked)
        {
            // After the finish button, the alert dialog's confirm button is guided next.
            FindConfirmButton(null);
            return;
        }

        if(transform == AlertDialog.ConfirmButton && AlertDialog.ConfirmButton == WaitingTransformToBeClicked)
        {
            // After confirming, only the panel's close button is left.
            FindClostBtn(null);
            return;
        }

        // Any other valid click, including the close button, ends the guide.
        Finish();
    }

    public override void OnNewSoldierAddToQueue(SoldierInfo item)
    {
        if(item.sType != soldierType)
            return;
        
        var building = missionBuilding as MilitaryBuilding;
        trainingAmount = building.GetTrainingSoldierAmount(soldierType);

        // Queueing the last needed soldier moves the highlight to the finish button.
        if(trainedAmount + trainingAmount >= requireAmount)
            FindFinishButton("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/TrainPanel/FinishBtn");
    }
    
    public override void OnNewSoldierDeleteFromQueue(SoldierInfo item)
    {
        if(item.sType != soldierType)
            return;
        
        var building = missionBuilding as MilitaryBuilding;
        trainingAmount = building.GetTrainingSoldierAmount(soldierType);

        // Removing queued soldiers so the sum drops below the target sends the guide back to the
        // soldier entry.
        if(trainedAmount + trainingAmount < requireAmount)
            FindSoldierType(null);
    }
    
    public override void OnNewSoldierTrained()
    {
        trainedAmount = !Singleton<UserData>.Instance.armyMap.ContainsKey(soldierType) ? 0 : Singleton<UserData>.Instance.armyMap[soldierType];

        var building = missionBuilding as MilitaryBuilding;
        trainingAmount = building.GetTrainingSoldierAmount(soldierType);
        
        // Only owned soldiers lead to the close step here; for example, 10 required and 10 owned
        // leads to the close button whatever is still queued.
        if(trainedAmount >= requireAmount)
            FindClostBtn(null);
    }
    
    public override void OnLessPopulation(string item)
    {
        // A population shortage for the guided type ends the guide.
        if(item == soldierType)
            Finish();
    }

    private void FindFinishButton(object param)
    {
        WaitingTransformToBeClicked = null;
        var path = param.ToString();

        WaitingTransformToBeClicked = UIManager.GetUITransformForAnyRoot(path);
        if(!WaitingTransformToBeClicked)
        {
            if(IsForceGuide())
                TimeManager.RunAfterFrame(10, FindFinishButton, param);
            else
                Stop();
            
            return;
        }
        
        GuideUtil.PutGuideOnUi(WaitingTransformToBeClicked);
        finishBtnTr = WaitingTransformToBeClicked;
    }

    private void FindSoldierType(object param)
    {
        WaitingTransformToBeClicked = null;
        WaitingTransformToBeClicked = TrainArmyCtrl.GetTrBySoldierType(soldierType);
        if(!WaitingTransformToBeClicked)
        {
            if(IsForceGuide())
                TimeManager.RunAfterFrame(10, FindSoldierType, param);
            else
                Stop();
            
            return;
        }
        
        GuideUtil.PutGuideOnUi(WaitingTransformToBeClicked);
    }
    
    private void FindConfirmButton(object param)
    {
        WaitingTransformToBeClicked = null;
        var btn = AlertDialog.ConfirmButton;
        if(btn == null)
        {
            if(IsForceGuide())
                TimeManager.RunAfterFrame(10, FindConfirmButton, param);
            else
                Stop();
            
            return;
        }
        
        GuideUtil.PutGuideOnUi(btn);
        WaitingTransformToBeClicked = btn;
    }
    
    private void FindClostBtn(object param)
    {
        WaitingTransformToBeClicked = null;
        const string path = "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/TrainPanel/CloseBtn";
        // Looked up with GetUITransform, unlike the other path lookups in this class, which use
        // GetUITransformForAnyRoot.
        var btn = UIManager.GetUITransform(path);
        if(btn == null)
        {
            if(IsForceGuide())
                TimeManager.RunAfterFrame(10, FindClostBtn, param);
            else
                Stop();
            
            return;
        }
        
        GuideUtil.PutGuideOnUi(btn);
        WaitingTransformToBeClicked = btn;
    }
}
