/*
 * Runs a fight mode whose countdown starts at the first deployment rather than at StartFight, and
 * whose end shows the PvR result panel. Init and StartFight both leave the stage at preparing.
 * OnFirstDeploy moves it to started and stamps endPrepareTime. HeartBeat only counts down while
 * the stage is started, refreshing the shared FightCommonUI timer and calling SetResult once the
 * time runs out. EndFight reads the server result list, opens the result panel and wires its
 * buttons to the FightCtrl exit helpers.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Sword;

public class APFightLogic : FightLogic
{
    protected float endPrepareTime;

    public override SceneType GetSceneType()
    {
        return SceneType.Galaxy;
    }

    /// <summary>
    /// Hides the time, result and resource widgets, shows the return button, and sets the fight
    /// model's login type to LoginAll.
    /// </summary>
    public override void InitUI()
    {
        base.InitUI();
        FightCommonUI fcUI = FightCommonUI.Instance();
        fcUI.SetTimeVisible(false);
        fcUI.SetResult(false);
        fcUI.SetResourceVisible(false);
        FightCommonUI.ActiveReturnBtn(true); 

        Sword.Singleton<FightModel>.Instance.CurrentType = LoginType.LoginAll;
    }

    /// <summary>
    /// rpcData must be a list whose element 0 is the deploy dictionary and element 1 a boxed Int64
    /// flag; 0 means defeat and any other value means victory.
    /// </summary>
    public override void EndFight(object rpcData)
    {
        base.EndFight(rpcData);

        List<object> itemList = (List<object>)rpcData;
        // The stage is set to end only after base.EndFight has run.
        stage = FightStage.end;

        Dictionary<string, object> deployDic = (Dictionary<string, object>)itemList[0];
        bool isVictory = ((int)(Int64)itemList[1]) == 0 ? false : true;

        ArrayList deployArrayList = DeployMap2ArrayList(deployDic);
        // Only the victory flag and the deploy list carry data; every other numeric field of the
        // result is passed as zero.
        PvrBattleResult.BattleResultBean battleResultBean = new PvrBattleResult.BattleResultBean(
            isVictory, 0, 0, 0, 0, 0, 0f, deployArrayList, 0, 0);

        PvrBattleResult.ShowResult(battleResultBean);

        // The result panel's buttons leave the fight through the static FightCtrl exits, so they
        // need no reference back to this instance.
        PvrBattleResult.ClickReturnCallBack = new PvrBattleResult.OnClickReturnCallBack(FightCtrl.StaticExitFight);
        PvrBattleResult.ClickHomeAndRunCallBack = new PvrBattleResult.OnClickHomeAndRunCallBack(FightCtrl.StaticExitFightAndRun);
        FightCommonUI.Instance().SetVisible(false);

        AudioManager.Clear();
    }

    //半分节点
    public override void AddDefenseSoldier(string id, string type, int level, int hp, Vector2 coorPos, int aiState = 1)
    {
        // Shifts every defense soldier's grid position by a fixed offset before it is stored, so
        // (10, 10) is kept as (27, 73).
        coorPos.x += 17;//半分节点偏移
        coorPos.y += 63;
        DefenseSoldierData dataDefenseSoldier = new DefenseSoldierData(id,type,level,hp,coorPos,aiState);
        defSoldierDataList.Add(dataDefenseSoldier);
    }

    public override void Init(object attackData, object defenseData)
    {
        // The fight type is set before base.Init, so the base setup sees FightType.Other.
        FightCtrl.fightType = FightCtrl.FightType.Other;
        base.Init(attackData, defenseData);
        // Overrides whatever stage base.Init left, so the fight waits for the first deployment.
        stage = FightStage.preparing;
    }

	//背景声音
	public override void PlayFightSceneBg()
	{
        AudioManager.PlayFightSceneBg(String.Empty);
	}

    protected override void OnFirstDeploy()
    {
        base.OnFirstDeploy();
        // Stamps the moment the countdown starts; HeartBeat measures elapsed time from here.
        stage = FightStage.started;
        endPrepareTime = Time.realtimeSinceStartup; 
    }

    protected override int GetDefaultAIState()
    {
        return 2;
    }

    /// <summary>
    /// Does nothing while preparing, because the countdown only starts at the first deployment;
    /// prepareEnd returns early as well.
    /// </summary>
    public override void HeartBeat()
    {
        if (stage == FightStage.prepareEnd)
        {
            return;
        }

        float now = Time.realtimeSinceStartup;
        if (stage == FightStage.started)
        {
            // Elapsed seconds are rounded to the nearest whole second. If maxPvpFightTime were 180
            // and 179.6 s had passed, played is 180 and left is 0, so the result is forced.
            int pvpPlayedTime = Mathf.RoundToInt(now - endPrepareTime);
            int pvpLeftTime = maxPvpFightTime - pvpPlayedTime;

            if (pvpLeftTime <= 0)
            {
                SetResult();
                // Clamps the display so the timer never shows a negative number.
                pvpLeftTime = 0;
            }
            ModifyCountDownSeconds(pvpLeftTime, false);
        }
    }

    public override int GetRadarSize()
    {
        return 200;
    }

    public override Vector3 GetRadarPos()
    {
        return new Vector3(40f, 0.1f, 40f);
    }

    /// <summary>
    /// Resets the fight start time and returns to preparing; the countdown waits for OnFirstDeploy.
    /// </summary>
    public override void StartFight()
    {
        fightStartTime = Time.realtimeSinceStartup;
        stage = FightStage.preparing;
    }

    public override void PlayCameraInitEffect()
    {
        MainCamera.Instance.SetAPDefaultCamera();
    }

    /// <summary>
    /// The second argument tells RefreshLeftTime whether the value is a preparation countdown; this
    /// class always passes false.
    /// </summary>
    protected void ModifyCountDownSeconds(int leftTime, bool preparing)
    {
        SetHeaderTime(true); 

        FightCommonUI fcUI = FightCommonUI.Instance();
        fcUI.RefreshLeftTime(leftTime, preparing);
    }
}
