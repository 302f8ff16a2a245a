/*
 * Walks the player through an ordered list of UI paths read from daily-challenge or mission data.
 * Execute places the guide on the transform for the current step, and each valid click advances
 * the step and runs Execute again. The guide finishes after the last path and stops if a path
 * resolves to nothing.
 */
using UnityEngine;
using System.Collections.Generic;

public class OpenUiGuide : BaseMissionGuide
{
    List<string> uiList;
    /// <summary>
    /// This field starts at 0; the constructor's step argument goes only to the base class.
    /// </summary>
    int step = 0;

    public OpenUiGuide(string missionId, BaseMissionGuide parent, bool isDaily, int step) : base(missionId, parent ,isDaily, step)
    {
    }

    protected override void Init()
    {
        base.Init();

        uiList = (IsDaily) ? ChallengeTaskInfo.GetUiList(MissionId) : MissionInfo.GetUiList(MissionId);

        Execute();
    }

    public override void Execute()
    {
        UtilLog.LogWarning(step);
        UtilLog.LogWarning(uiList.Count);
        // With three paths, steps 0 to 2 show guides and step 3 finishes; an empty list finishes
        // at once.
        if (step > uiList.Count - 1)
        {
            Finish();
            return;
        }

        string path = uiList[step];
        WaitingTransformToBeClicked = UIManager.GetUITransform(path);
        if (!WaitingTransformToBeClicked)
        {
            Stop();
            return;
        }

        GuideUtil.PutGuideOnUi(WaitingTransformToBeClicked);
    }

    public override void OnUiButtonClicked(Transform transform)
    {
        UtilLog.LogNormal(transform);
        if(!IsUiClickValid(transform))
        {
            return;
        }

        step++;
        Execute();
    }
}
