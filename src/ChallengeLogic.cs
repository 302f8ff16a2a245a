/*
 * Handles the end of a challenge fight, which otherwise behaves exactly as its PvP parent.
 * EndFight replaces the parent's version without calling it. It stops recording, idles all
 * soldiers and removes bullets. It then fills a PvP result panel from the server list and points
 * that panel's buttons at the FightCtrl exits.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Sword;

using Str = System.String;
using ArrayList = System.Collections.ArrayList;
using Transform = UnityEngine.Transform;
using TLMoveArmyCmd = FightEditor.TLMoveArmyCmd;

//挑战系统
public class ChallengeLogic:PVPFightLogic
{
    public ChallengeLogic():
        base()
    {

    }

    public override void InitUI()
    {
        base.InitUI();
        FightCommonUI fcUI = FightCommonUI.Instance();
    }

    /// <summary>
    /// rpcData layout: 0 deploy dictionary, 1 victory flag as Int64 where nonzero means victory, 2
    /// star count as Int64.
    /// </summary>
    public override void EndFight(object rpcData)
    {
        ReplayManager.StopRecord();
        stage = FightStage.end;

        // Soldiers are idled and bullets removed before the result panel opens, so nothing keeps
        // fighting behind it.
        FightUtil.MakeAllSoldierIdle();
        FightUtil.DestroyAllBullets();

        List<object> itemList = (List<object>)rpcData;
        stage = FightStage.end;
        int oldBattlePointAmount = 0;
        int battlePointAmount = 0;
        bool isVictory = ((int)(Int64)itemList[1]) == 0 ? false : true;//是否胜利
        int isInSpiritBattle = 0;
        int beStarNum = (int)(Int64)itemList[2];
        float starIncrease = 0f;

        Dictionary<string, object> deployDic = (Dictionary<string, object>)itemList[0];

        ArrayList deployArrayList = DeployMap2ArrayList(deployDic);

        // The battle-point amounts, spirit-battle flag and star increase are always zero here;
        // only victory, stars and the deploy list come from the server.
        PvpBattleResult.BattleResultBean battleResultBean = new PvpBattleResult.BattleResultBean(
            isVictory, beStarNum, oldBattlePointAmount, 0, battlePointAmount, isInSpiritBattle,
            starIncrease, deployArrayList);

        PvpBattleResult.ShowResult(battleResultBean);

        PvpBattleResult.ClickReturnCallBack = new PvpBattleResult.OnClickReturnCallBack(FightCtrl.StaticExitFight);
        PvpBattleResult.ClickHomeAndRunCallBack = new PvpBattleResult.OnClickHomeAndRunCallBack(FightCtrl.StaticExitFightAndRun);
        FightCommonUI.Instance().SetVisible(false);

        AudioManager.Clear();
    }
}
