/*
 * PVE fight logic for mining-war battles on unowned stars; FightRpc.StartKuanzhanFight creates it
 * with fubenId 0. It plays no scene background. At the end it turns the server's result list into
 * a PvpBattleResult bean, shows the result screen and wires the screen's return callbacks to
 * FightCtrl. It then hides the common fight UI and clears audio.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using Sword;

public class KuangzhanPVE : PVEFightLogic
{
    public KuangzhanPVE() : base()
    {

    }

    public override void PlayFightSceneBg()
    {
        //不用播放
    }

    //运行结束处理
    public override void EndFight(object rpcData)
    {
         // The stage is set to end before any result parsing, so calculation has already stopped
         // even if the unpacking below throws.
         stage = FightStage.end;    //关闭计算

        FightUtil.MakeAllSoldierIdle();
        FightUtil.DestroyAllBullets();
        // Result payload: [deployMap, win flag, dead attackers, dead defenders, distance,
        // duration]; only a win value of exactly 1 counts as a win.
        List<object> listData = rpcData as List<object>;
        stage = FightStage.end;

        //此对象包含了本次战斗涉及到的已修正HP的建筑和士兵的serverId和修正剩余的HP
        Dictionary<string, object> deployMap = listData[0] as Dictionary<string, object>;
        //胜利标记（1为胜利）
        bool win = System.Convert.ToInt32(listData[1]) == 1;
        //攻击方被消灭的人数
        int deadAttacker = System.Convert.ToInt32(listData[2]);
        //防御方被消灭的人数
        int deadDefender = System.Convert.ToInt32(listData[3]);
        //被消灭的建筑的数量（暂无）
        int deadBuilding = 0;
        //与远程矿区的距离
        int distance = System.Convert.ToInt32(listData[4]);
        //战斗时间
        int duration = (int)(long)listData[5];

        float percent = 0;
        ArrayList deployArray = DeployMap2ArrayList(deployMap);

        // Percent and destroyed buildings are 0 here, and the second bean argument receives the
        // duration.
        PvpBattleResult.BattleResultBean resultBean = new PvpBattleResult.BattleResultBean(win,
																						   duration,
																						   deadAttacker,
                                                                                           distance,
																						   deadDefender,
                                                                                           deadBuilding,
																						   percent, deployArray,
                                                                                           0, 0, null);
        PvpBattleResult.ShowResult(resultBean);
        PvpBattleResult.ClickReturnCallBack = FightCtrl.StaticExitFight;
        PvpBattleResult.ClickHomeAndRunCallBack = FightCtrl.StaticExitFightAndRun;

        FightCommonUI.Instance().SetVisible(false);

        AudioManager.Clear();
    }
}
