/*
 * Runs a scripted tutorial fight on top of FightLogic. Init fixes the city layout key and places
 * defense buildings from TeachPLineData. It splits the soldier list for teachFightId into
 * defenders, placed at once, and attackers, held until StartFight. It then installs DumbSync and
 * creates a TeachFightGuide. The guide receives heartbeats, pauses the fight while its dialog
 * runs, and is told of building and soldier deaths. Defender totals and deaths are counted by type
 * so EndFight can open EduBattleResult with a win flag and offer exit or restart.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class TeachFightLogic : FightLogic
{
    /// <summary>
    /// Side codes read from column 1 of each soldier row.
    /// </summary>
    private const int ATTACK = 1;
    private const int DEFENSE = 2;

    public int teachFightId;
    string cityDataId;

    /// <summary>
    /// Counts keyed by type string from UtilString.GetTypeFromId; EndFight pairs totals with deaths
    /// by these keys.
    /// </summary>
    Dictionary<string, int> deadDefenseSoldierMap = new Dictionary<string, int>();
    Dictionary<string, int> defenseSoldierInfo = new Dictionary<string, int>();
    Dictionary<string, int> defenseBuildingInfo = new Dictionary<string, int>();
    Dictionary<string, int> deadDefenseBuildingMap = new Dictionary<string, int>();
    TeachFightGuide fightGuide;
    /// <summary>
    /// Raw attacker rows [id, side, x, y], kept until StartFight spawns them.
    /// </summary>
    List<object[]> attackSoldierDataList = new List<object[]>();

    public TeachFightLogic(){

    }

    /// <summary>
    /// Left empty; attackers come from the tutorial soldier list instead of attackData.
    /// </summary>
    public override void InitAttack(object attackData){

    }

    /// <summary>
    /// Each entry needs "building_id" and a "coordinate" array; uuids run bld_1, bld_2 and so on in
    /// list order.
    /// </summary>
    void InitDefenseBuilding(){
        var teachFightPLineData = TeachPLineData.GetData();
        var cityDataArray = (object[])teachFightPLineData[cityDataId];
        var buildingCount = 1;
        foreach (var obj in cityDataArray)
        {
            var data = (Dictionary<object,object>)obj;
            var buildingId = (string)data["building_id"];
            var posList = (object[])data["coordinate"];
            // Convert.ToInt32 accepts any boxed numeric type, whereas a direct (int) cast would
            // throw unless the box held an int.
            var pos = new Int2(Convert.ToInt32(posList[0]), Convert.ToInt32(posList[1]));
            var uuid = string.Format("bld_{0}", buildingCount);
            var buildingType = UtilString.GetTypeFromId(buildingId);
            var buildingLevel = UtilString.GetLevelFromId(buildingId);
            ++buildingCount;

            if(defenseBuildingInfo.ContainsKey(buildingType)){
                defenseBuildingInfo[buildingType] ++;
            }else{
                defenseBuildingInfo[buildingType] = 1;
            }
            AddDefenseBuilding(uuid, buildingType, buildingLevel, pos);
        }
    }

    void InitDefenseSoldier(){
        var soldierDataArray = (object[])TeachFightSoldierData.GetValueByKey(teachFightId,"soldierList");
        var soldierCount = 1;
        foreach (var obj in soldierDataArray)
        {
            var data = (object[])obj;
            var side = Convert.ToInt32(data[1]);
            // Only side 1 counts as attack; any other value, not just 2, is treated as a defender.
            if(side == ATTACK){
                attackSoldierDataList.Add(data);

            }else{
                var soldierId = (string)data[0];
                var soldierType = UtilString.GetTypeFromId(soldierId);
                var soldierLevel = UtilString.GetLevelFromId(soldierId);
                var pos_x = Convert.ToInt32(data[2]);
                var pos_y = Convert.ToInt32(data[3]);
                var soldierPos = new Vector2(pos_x, pos_y);
                // The ds_ counter advances only for defenders, so rows attack, defense, defense
                // give ds_1 and ds_2.
                var uuid = string.Format("ds_{0}", soldierCount);
                ++soldierCount;
                var hp = ArmyNatureInfo.GetHp(soldierId);
                if(defenseSoldierInfo.ContainsKey(soldierType)){
                    defenseSoldierInfo[soldierType] ++;
                }else{
                    defenseSoldierInfo[soldierType] = 1;
                }
                AddDefenseSoldier(uuid, soldierType, soldierLevel, hp, soldierPos);

            }
        }
    }

    public override void InitDefense(object dataObj){
        InitDefenseBuilding();
        InitDefenseSoldier();
    }

    /// <summary>
    /// cityDataId must be set before InitDefense, because InitDefenseBuilding reads it; the guide
    /// is created last.
    /// </summary>
    public override void Init(object attackData, object defenseData){
        cityDataId = string.Format("p_line_01");
        InitAttack(attackData);
        InitDefense(defenseData);
        InitFightSync();
        fightGuide = TeachFightGuide.NewFightGuide(teachFightId);
    }

    public override void InitUI(){
        base.InitUI();
        var fightCommonUI = FightCommonUI.Instance();
        fightCommonUI.SetResourceVisible(false);
        fightCommonUI.SetHasResourceVisible(false);
        fightCommonUI.SetHeaderVisible(false);
        fightCommonUI.SetTimeVisible(false);
        fightCommonUI.HideAllDeploySoldierUI();
        fightCommonUI.HideYuanBingBtn();
    }

    public override void InitFightSync(){
        this.fightSync = new DumbSync();
    }

    /// <summary>
    /// Leaves the fight, clears the result window and opens the education widget 0.5 seconds later
    /// through TimeManager.
    /// </summary>
    public void ExitFight(System.Object args){
        FightCtrl.StaticExitFight();
        EduBattleResult.Clear();
        TimeManager.RunAfterTime(0.5f, WaitOpenEduWidget);
    }
    public void Restart(System.Object args){
        EduBattleResult.Clear();
        FightCtrl.StaticRestartTeachFight(teachFightId);
    }


    /// <summary>
    /// The rate is truncated to an int: a score of 7 out of 15 gives 46 and a loss, 8 out of 15
    /// gives 53 and a win.
    /// </summary>
    public override void EndFight(System.Object rpcData){
        base.EndFight(null);
        this.stage = FightStage.end;
        var starRaat = (int)((float)this.score * 100f / this.totalScore);
        var isWin = starRaat >= 50;
        var resultList = new List<EduBattleResultBean>();
        // Only types that had defenders appear; TryGetValue leaves dead at 0 for types with no
        // deaths.
        foreach(var item in defenseSoldierInfo){
            var armyId = item.Key;
            var total = item.Value;
            int dead = 0;
            deadDefenseSoldierMap.TryGetValue(armyId, out dead);
            var bean = new EduBattleResultBean(armyId, dead, total);
            resultList.Add(bean);
        }
        EduBattleResult.Open(ExitFight, Restart, isWin, resultList);

    }

    /// <summary>
    /// Ignores isCheck and ends the fight locally without any request.
    /// </summary>
    public override void ReqEndFight(bool isCheck = true){
        EndFight(null);
    }

    /// <summary>
    /// 点击button回调
    /// </summary>
    /// <param name="flag"></param>
    protected override void UIBtnClickCb(FightCommonUI.ButtonFlag flag){
        // Flags not listed here are ignored.
        switch(flag){
        case FightCommonUI.ButtonFlag.checkresult:
            {
                SetResult();
                break;
            }
        case FightCommonUI.ButtonFlag.autoai:
            {
                FightCtrl.instance.ReverseAutoAI();

                break;
            }
        case FightCommonUI.ButtonFlag.soldierbtnclick:
            {
                SelectArmy.UnselectAllSoldiers();
                break;
            }
        case FightCommonUI.ButtonFlag.selectall:
            {
                // 一键部署所有可用兵
                SelectArmy.SelectAllAttackSoldier();
                break;
            }
        }
    }
    /// <summary>
    /// 心跳
    /// </summary>
    public override void HeartBeat(){
        fightGuide.HeartBeat();
    }

    public override bool IsPaused(){
        // The fight stays paused while the guide's dialog is unfinished.
        var ret = !fightGuide.IsDialogFinish();
        return ret;
    }

    /// <summary>
    /// Attackers spawn only after the base class and the guide have started, with uuids as_1
    /// onward, and each spawn raises attackSoldierAmount by one.
    /// </summary>
    public override void StartFight(){
        base.StartFight();
        fightGuide.StartFight();
        var count = 1;
        foreach(var item in attackSoldierDataList){
            var soldierId = (string)item[0];
            var soldierType = UtilString.GetTypeFromId(soldierId);
            var soldierLevel = UtilString.GetLevelFromId(soldierId);
            var pos_x = Convert.ToInt32(item[2]);
            var pos_y = Convert.ToInt32(item[3]);
            var soldierPos = new Vector2(pos_x, pos_y);
            var uuid = string.Format("as_{0}", count);
            ++count;
            var hp = ArmyNatureInfo.GetHp(soldierId);
            var soldier = SoldierUtil.NewAttackSoldier(uuid, soldierType, soldierLevel, hp, soldierPos, false);
            attackSoldierAmount ++;

        }
    }

    protected override void OnBuildingDestroy(FightBuilding fightBuilding){
        UtilLog.LogDebug("OnBuildingDestroy~~~~~~~~~~~~~~~~~~~~~");
        base.OnBuildingDestroy(fightBuilding);
        // Also passes the event to the static TeachFightGuide handler.
        TeachFightGuide.OnBuildDestroy(fightBuilding);

    }

    protected override void OnSoldierDead(Soldier soldier){
        base.OnSoldierDead(soldier);
        TeachFightGuide.OnSoldierDead(soldier);
        // Only defense-side deaths are counted, keyed by soldier.Type, which must match the
        // GetTypeFromId keys for EndFight to pair them.
        if(soldier.side == Side.defenseSide){
            if(deadDefenseSoldierMap.ContainsKey(soldier.Type)){
                deadDefenseSoldierMap[soldier.Type] ++;
            }else{
                deadDefenseSoldierMap[soldier.Type] = 1;
            }
        }
    }

    static void WaitOpenEduWidget(System.Object args){
        StrengthGuide.OpenEdu();
    }
}
