/*
 * Guides the player until a required number of functional buildings of one type exist. Init reads
 * the type and count, then runs Execute, which finishes once enough exist. Otherwise it points at
 * an upgrading building, or at its finish-immediately button if that building is selected, or
 * hands off to a child CreateBuildingGuide. Building selection, upgrade completion and UI clicks
 * re-enter Execute or move the pointer to the confirmation dialog; selecting another building
 * stops the guide.
 */
using UnityEngine;
using System.Collections.Generic;

public class FinishNBuildingGuide : BaseMissionGuide 
{
    string buildingType = string.Empty;
    int amount = 0;
    State state = State.Invalid;
    BuildingBase missionBuilding;
    enum State : byte
    {
        Invalid = 0,
        Build = 1,
        Upgrade = 2
    }
    public FinishNBuildingGuide(string missionId, BaseMissionGuide parent, bool isDaily, int step) : base(missionId, parent, isDaily, step)
    {
    }

    protected override void Init()
    {
        base.Init();

        // Daily tasks read their targets from ChallengeTaskInfo, other missions from MissionInfo.
        buildingType = (IsDaily) ? ChallengeTaskInfo.GetBuildingType(MissionId) : MissionInfo.GetBuildingType(MissionId);
        amount = (IsDaily) ? ChallengeTaskInfo.GetBuildAmount(MissionId) : MissionInfo.GetBuildAmount(MissionId);

        Execute();
    }

    public override void Execute()
    {
        // With an amount of 3, three functional buildings finish the guide, while two continue to
        // the upgrade or build step.
        int existAmount = CityBuildingCtrl.Instance.GetFunctionalBuildingByType(buildingType).Count;
        if (existAmount >= amount)
        {
            Finish();
            return;
        }

        // Any building of this type already upgrading takes priority over creating a new one.
        state = (CityBuildingCtrl.Instance.GetUpgradingBuildingsByType(buildingType).Count >= 1) ? State.Upgrade : State.Build;
        if (state == State.Upgrade)
        {
            ExecuteUpgrade();
        }
        else
        {
            ExecuteCreate();
        }
    }

    void ExecuteUpgrade()
    {
        UtilLog.LogNormal("ExecuteUpgrade");
        List<BuildingBase> buildingList = CityBuildingCtrl.Instance.GetUpgradingBuildingsByType(buildingType);
        // When the selected building is one of those upgrading, the pointer goes to the menu's
        // finish-immediately button instead of the building.
        foreach (BuildingBase building in buildingList)
        {
            if (building != CityBuildingCtrl.Instance.SelectedBuilding)
            {
                continue;
            }

            missionBuilding = building;
            GuideUtil.PutGuideOnUi(BuildingMenu.FinishImmediatelyButton);
            WaitingTransformToBeClicked = BuildingMenu.FinishImmediatelyButton;
            return;    
        }

        // The list is non-empty here, because Execute only chooses the upgrade state when at least
        // one such building exists.
        missionBuilding = buildingList[0];
        GuideUtil.PutGuideOnBuilding(missionBuilding.Hud3D.position, false);
        WaitingTransformToBeClicked = missionBuilding.transform;
    }

    void ExecuteCreate()
    {
        UtilLog.LogNormal("ExecuteCreate");
        // The child guide gets this guide as its parent and is always created as non-daily.
        CreateBuildingGuide guide = new CreateBuildingGuide(MissionId, this, false ,StartStep);
        guide.Start();
    }

    public override void OnBuildingSelected(Transform transform)
    {
        // missionBuilding is set only by ExecuteUpgrade, so selection is compared against the
        // building the pointer was placed on.
        if (missionBuilding.transform != transform)
        {
            Stop();
            return;
        }

        Execute();
    }

    public override void OnBuildingDoneUpgrade(Transform transform)
    {
        if (missionBuilding.transform != transform)
        {
            return;
        }

        Execute();
    }

    public override void OnUiButtonClicked(Transform transform)
    {
        if(!IsUiClickValid(transform))
        {
            return;
        }

        // After the finish-immediately button, the guide waits on the confirmation dialog's sure
        // button.
        if (WaitingTransformToBeClicked == BuildingMenu.FinishImmediatelyButton)
        {
            FindWaitingTransformToBeClicked("/TopUIRoot/Camera/Stretch/StretchPanel/AlertDialog/Main/Content/BtSure");
        }
    }

    void FindWaitingTransformToBeClicked(System.Object param)
    {
        WaitingTransformToBeClicked = null;

        string path = param.ToString();
        WaitingTransformToBeClicked = UIManager.GetUITransformForAnyRoot(path);
        // When the dialog is not found yet, a forced guide retries with the same path every 10
        // frames; any other guide stops.
        if (!WaitingTransformToBeClicked)
        {
            if (IsForceGuide())
            {
                TimeManager.RunAfterFrame(10, FindWaitingTransformToBeClicked, param);
                return;
            }
            else
            {
                Stop();
                return;
            }
        }

        GuideUtil.PutGuideOnUi(WaitingTransformToBeClicked);
    }
}
