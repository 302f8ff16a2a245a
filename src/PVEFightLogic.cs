/*
 * Runs a single-player stage battle for the FubenMap entry fubenId. Init and StartFight put the
 * fight into preparing; StartFight also registers the FIGHT_GUIDE listener and calls PrePlot,
 * which plays the pre-battle drama and then dispatches the guide notice if the config asks for it.
 * OnFirstDeploy moves the stage to started and records endPrepareTime, from which HeartBeat counts
 * down maxPvpFightTime and calls SetResult at zero. ReqEndFight plays a closing drama first when
 * every building and defending soldier is down, and EndFight turns the server's result list into a
 * PveBattleResult screen.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

using Sword;
using static Sword.GuideModel;

public class PVEFightLogic : FightLogic
{
    public int fubenId;
    protected float endPrepareTime;
    private bool isPlot;
    private int curPlot;
    private int countPlot;
    private object[] Plottable;

    public override SceneType GetSceneType()
    {
        // A sceneType of 1 in the stage's config row selects the main city and clears the current
        // star id; every other value selects the galaxy scene.
        if (Util.ToInt(ConfigMgr.GetValue("FubenMap", fubenId.ToString(), "sceneType")) == 1)
        {
            Singleton<SceneGalaxy>.Instance.CurStarId = null;
            return SceneType.MainCity;
        }
        return SceneType.Galaxy;
    }

    public bool CanShowHeaderBtn()
    {
        return true;
    }

    public override void InitUI()
    {
        base.InitUI();
        FightCommonUI ui = FightCommonUI.Instance();
        ui.SetTimeVisible(false);
        ShowHelpInfo();

        FightCommonUI.ActiveReturnBtn(CanShowHeaderBtn());
        ui.SetResult(true);
    }

    #region IFightLogic接口实现
    public override void EndFight(System.Object rpcData)
    {
        base.EndFight(rpcData);
        List<System.Object> list = rpcData as List<System.Object>;
        stage = FightStage.end;
        Dictionary<string, System.Object> defDict = (Dictionary<string, System.Object>)list[0];
        // Each number arrives boxed as a long, so it is unboxed to long before narrowing; unboxing
        // a boxed int this way would throw InvalidCastException. Indexes 0 to 9 must all be
        // present.
        int total_hp_score = (int)(long)list[1];
        int max_combo = (int)(long)list[2];
        bool isWin = (int)(long)list[3] != 0 ? true : false;
        int get_star_amount = (int)(long)list[4];
        int gold_amount = (int)(long)list[5];
        int weapon_amount = (int)(long)list[6];
        int power = (int)(long)list[7];
        int exp = (int)(long)list[8];
        string prize_guid = (string)list[9];

        int ct = 0;

        System.Collections.ArrayList defendersInfo = DeployMap2ArrayList(defDict);
        // ct is always passed as 0 from here.
        PveBattleResult.BattleResultBean brb = new PveBattleResult.BattleResultBean(isWin, get_star_amount, gold_amount, total_hp_score, ct, max_combo, weapon_amount, power, exp, defendersInfo, prize_guid);

        PveBattleResult.ShowResult(brb);

        // These callbacks are static fields on PveBattleResult, so each result screen replaces the
        // handlers set by the previous fight.
        PveBattleResult.ClickReturnCallBack = new PveBattleResult.OnClickReturnCallBack(FightCtrl.StaticExitFight);
        PveBattleResult.ClickHomeAndRunCallBack = new PveBattleResult.OnClickHomeAndRunCallBack(FightCtrl.StaticExitFightAndRun);
        PveBattleResult.ClickFightCallBack = new PveBattleResult.OnClickFightCallBack(FightCtrl.IntoPve);

        FightCommonUI.Instance().SetVisible(false);
        AudioManager.Clear();
    }
    protected override int GetDefaultAIState()
    {
        return (int)AttackAIState.FirstAI;
    }
    public override void Init(object attackData, object defenseData)
    {
        base.Init(attackData, defenseData);
        stage = FightStage.preparing;
    }
    public override void PlayFightSceneBg()
    {
        AudioManager.PlayFightSceneBg(string.Empty);
    }

    #region 心跳回合控制
    protected override void OnFirstDeploy()
    {
        base.OnFirstDeploy();
        stage = FightStage.started;
        // This time is the zero point for the countdown in HeartBeat.
        endPrepareTime = Time.realtimeSinceStartup;
    }
    #endregion
    public override void HeartBeat()
    {
        if (stage == FightStage.none)
        {
            return;
        }
        float startTime = Time.realtimeSinceStartup;
        if (stage == FightStage.started)
        {
            // Example: endPrepareTime 100.0 and a current time of 130.4 round to 30 seconds
            // elapsed; with maxPvpFightTime 180 that leaves 150. A negative remainder triggers
            // SetResult and is shown as 0.
            int curfightTime = Mathf.RoundToInt(startTime - endPrepareTime);
            int leftfightTime = maxPvpFightTime - curfightTime;
            if (leftfightTime <= 0)
            {
                SetResult();
                leftfightTime = 0;
            }
            ModifyCountDownSeconds(leftfightTime, false);
        }

    }

    #endregion



    public override int GetRadarSize()
    {
        return 200;
    }

    public override Vector3 GetRadarPos()
    {
        return new Vector3(40.0f, 0.1f, 40.0f);
    }

    public override void StartFight()
    {
        base.StartFight();
        GlobalDispatcher.Instance.AddListener(Const.Notify.FIGHT_GUIDE, FightGuideFinger, NotifyEntry.EntryPriority.NORMAL);
        fightStartTime = Time.realtimeSinceStartup;
        stage = FightStage.preparing;
        PrePlot();
    }

    public void PrePlot()
    {
        // Whether the stage is a first pass is passed to the drama, and InitFightGuideFinger runs
        // as the drama's completion callback.
        bool isFistPass = FightChooseCtrl.FirstFight(fubenId);
        if (!isFistPass)
        {
            isPlot = false;
        }
        DramaManager.ShowBattlePreDrama(fubenId, isFistPass, InitFightGuideFinger);
    }

    private void InitFightGuideFinger()
    {
        // Only a whetherLead value of 1 sends the notice; FightGuideFinger, registered in
        // StartFight, receives it and adds guide "1".
        bool needLead = Util.ToInt(ConfigMgr.GetValue("FubenMap", fubenId.ToString(), "whetherLead")) == 1;
        if (needLead)
        {
            GlobalDispatcher.Instance.Dispatch(Const.Notify.FIGHT_GUIDE, null);
        }
    }

    void FightGuideFinger(int key, object obj)
    {
        //添加指引
        SingletonConfig<GuideGenConfig>.Instance.AddGuide("1");
    }

    private void OnPlotJumpBtn(object args)
    {
        // Does nothing unless a plot is running; otherwise it ends the plot the same way
        // OnPlotClicked does at its last entry.
        if (!isPlot)
        {
            return;
        }
        FightDialog.Clear();
        FightCommonUI ui = FightCommonUI.Instance();
        ui.JustSetActive(true);
        isPlot = false;
        FightGuide.StartGuide();
    }

    private void OnPlotClicked()
    {
        // Moves to the next plot entry. The plot ends when the index reaches countPlot or the next
        // entry has no dialog; otherwise that entry's dialog opens with the same two handlers.
        curPlot++;
        if (curPlot == countPlot || !FBDialogInfo.HasFBDialog((string)Plottable[curPlot]))
        {
            FightDialog.Clear();
            FightCommonUI ui = FightCommonUI.Instance();
            ui.JustSetActive(true);
            isPlot = false;
            FightGuide.StartGuide();
        }
        else
        {
            FightDialog.InitFBWnd(OnPlotJumpBtn, OnPlotClicked, (string)Plottable[curPlot]);
        }
    }

    public override void PlayCameraInitEffect()
    {
        MainCamera.Instance.SetPveDefaultCamera();
    }

    protected void ModifyCountDownSeconds(int leftTime, bool preparing)
    {
        SetHeaderTime(true);
        FightCommonUI ui = FightCommonUI.Instance();
        ui.RefreshLeftTime(leftTime, preparing);
    }

    public override void ReqEndFight(bool isCheck = true)
    {
        // firstReqEndFight lets only the first request through, so the closing drama cannot start
        // twice.
        if (!firstReqEndFight)
        {
            return;
        }
        // The fight counts as won only when every fight building and every defending soldier has
        // no HP left; the first one still alive stops each scan.
        bool allDestroyed = true;
        foreach (KeyValuePair<int, FightBuilding> bldPair in FBManager.Instance().fightBuildingMap)
        {
            if (bldPair.Value.Hp > 0)
            {
                allDestroyed = false;
                break;
            }
        }
        foreach (KeyValuePair<int, Soldier> soldierPair in SoldierUtil.defenseSoldierMap)
        {
            if (soldierPair.Value.Hp > 0)
            {
                allDestroyed = false;
                break;
            }
        }
        if (allDestroyed)
        {
            firstReqEndFight = false;
            bool isFistPass = FightChooseCtrl.FirstFight(fubenId);
            // The base end request runs after the closing drama, with checking turned off.
            DramaManager.ShowBattleSurDrama(fubenId, isFistPass, delegate()
            {
                base.ReqEndFight(false);
            });
        }
        else
        {
            base.ReqEndFight(isCheck);
        }
        // Removed on both the drama and the direct path, so the guide listener added in StartFight
        // does not outlive the fight.
        GlobalDispatcher.Instance.RemoveListener(Const.Notify.FIGHT_GUIDE, FightGuideFinger);
    }
}
