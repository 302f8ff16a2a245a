/*
 * PVP fight logic for mining-war battles on owned stars, created by FightRpc.StartKuanzhanFight.
 * Its EndFight stops replay recording, halts the fight, unpacks the server's result list into a
 * PvpBattleResult bean and shows it. It then routes the result screen's buttons to FightCtrl's
 * exit handlers, hides the common UI and clears audio.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using Sword;

public class KuanzhanPVP : PVPFightLogic
{
    public KuanzhanPVP() : base()
    {

    }

    //运行结束处理
    public override void EndFight(object rpcData)
    {
        ReplayManager.StopRecord();
        stage = FightStage.end;    //关闭计算

        FightUtil.MakeAllSoldierIdle();
        FightUtil.DestroyAllBullets();

        List<object> listData = rpcData as List<object>;
        stage = FightStage.end;

        //此对象包含了本次战斗涉及到的已修正HP的建筑和士兵的serverId和修正剩余的HP
        Dictionary<string, object> deployMap = listData[0] as Dictionary<string, object>;
        //胜利标记（1为胜利）
        bool win = (int)(long)listData[1] != 0;
        //攻击方被消灭的人数
        int deadAttacker = (int)(long)listData[2];
        //防御方被消灭的人数
        int deadDefender = (int)(long)listData[3];
        //与远程矿区的距离
        int distance = (int)(long)listData[4];
        //被消灭的建筑的数量
        int deadBuilding = (int)(long)listData[5];
        //战斗时长
        int duration = listData.Count > 11 ? (int)(long)listData[11] : 0;
        float percent = 0;
        ArrayList deployArray = DeployMap2ArrayList(deployMap);

        // The bean slots differ from KuangzhanPVE: deadBuilding goes second, the building slot
        // gets 0, and duration goes ninth.
        PvpBattleResult.BattleResultBean resultBean = new PvpBattleResult.BattleResultBean(win,
																						   deadBuilding,
																						   deadAttacker,
                                                                                           distance,
																						   deadDefender,
                                                                                           0,
																						   percent, deployArray,
                                                                                           duration, 0, null);
        PvpBattleResult.ShowResult(resultBean);
        PvpBattleResult.ClickReturnCallBack = FightCtrl.StaticExitFight;
        PvpBattleResult.ClickHomeAndRunCallBack = FightCtrl.StaticExitFightAndRun;

        FightCommonUI.Instance().SetVisible(false);

        AudioManager.Clear();
    }
}
