/*
 * Runs a player-versus-player raid in the galaxy scene and tracks the dark resource that the
 * attacker and defender bring. InitAttack and InitDefense read each side's "dark" amount,
 * AddDefenseBuilding feeds every defending building's HP into the rob managers, and
 * OnBuildHpChange passes damage to darkRobManager and shows an effect when it reports one.
 * StartFight enters preparing, OnFirstDeploy syncs events and starts the countdown that HeartBeat
 * runs, and RefleshNext stores the next-target data that InitUI and the next button read. EndFight
 * stops the replay recording and shows the result screen from the server's list.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
/// <summary>
/// 战斗界面的控制器，同时做战斗逻辑的相关计算
/// </summary>

using Sword;

public class PVPFightLogic : FightLogic
{
    protected float endPrepareTime;//战斗第一回合倒计时结束时间
    protected int initAttDark = 0;//进攻方携带的资源
    protected int attDark = 0;//已经进攻方已经消耗的资源
    protected int initDefDark = 0;//防御方携带的资源
    protected int defDark = 0;//防御方当前剩余的资源
    public RobManager darkRobManager;
    private object refleshnextdata;

    public PVPFightLogic()
    {
        // darkRobManager is built with one building type in its list; OnBuildHpChange forwards
        // damage only for types that its IsValidType accepts.
        List<string> darkTypes = new List<string>();
        darkTypes.Add("b1006");
        darkRobManager = new RobManager(0, darkTypes);
    }

    #region IFightLogic接口实现
    public override SceneType GetSceneType()
    {
        return SceneType.Galaxy;
    }

    protected void OnPrepareEnd()
    {
        stage = FightStage.started;
        endPrepareTime = Time.realtimeSinceStartup;
        FightCommonUI.Instance().SetNextActive(false, string.Empty, 0, true);
    }
    #endregion

    public override void OnBuildHpChange(FightBuilding fb, int oldHp)
    {
        base.OnBuildHpChange(fb, oldHp);

        // The HP lost in this change; for example, going from 500 to 380 gives 120, which is
        // charged to the building's type.
        int subValue = oldHp - fb.hp;
        string type = fb.BldType;
        FightCommonUI ui = FightCommonUI.Instance();
        if (darkRobManager.IsValidType(type))
        {
            darkRobManager.SubHp(subValue, type);
            int val = darkRobManager.GetRobAmount();
            int num = initDefDark - val;
            if (darkRobManager.IsShow())
            {
                // The effect spawns 8 units above the damaged building.
                ResourceTopupEffect.ShowDark(new Vector3(fb.transform.position.x, fb.transform.position.y + 8, fb.transform.position.z));
                darkRobManager.Show();
            }
        }
    }
    public override void InitAttack(System.Object dataObj)
    {
        base.InitAttack(dataObj);
        Dictionary<string, System.Object> dict = (Dictionary<string, System.Object>)dataObj;
        // The "dark" value must be a boxed long, or the unboxing cast throws.
        attDark = initAttDark = (int)(long)dict["dark"];
    }
    public override void InitDefense(System.Object dataObj)
    {
        base.InitDefense(dataObj);
        Dictionary<string, System.Object> dict = (Dictionary<string, System.Object>)dataObj;
        // Both the starting and the current defender amount begin at the server value, and
        // darkRobManager is seeded with the same total.
        initDefDark = defDark = (int)(long)dict["dark"];
        darkRobManager.InitResource(defDark);
    }
    protected void ModifyCountDownSeconds(int leftTime, bool preparing)
    {
        SetHeaderTime(true);
        FightCommonUI ui = FightCommonUI.Instance();
        ui.RefreshLeftTime(leftTime, preparing);
    }
    public override void AddDefenseBuilding(string id, string type, int level, Int2 coor)
    {
        DefenseBuildingData dbd = new DefenseBuildingData(id, type, level, coor);
        defBldDataList.Add(dbd);
        totalScore += GetBuildingScore(type, level);
        string typeLv = UtilString.GetIdFromTypeLevel(type, level);
        // HP comes from the building info row keyed by type and level, and it goes to all three
        // rob managers for every building, whatever its type.
        int val = FightBuildingDataInfo.GetInt(typeLv, "HP");
        //水晶收集器
        cashRobManager.AddHp(val, type);
        //天然气收集器
        mineRobManager.AddHp(val, type);
        //暗物质收集器
        darkRobManager.AddHp(val, type);
        if ("b1001".Equals(type))
        {//主基地
            mainBuildLevel = level;
        }
        else if ("b1011".Equals(type))
        {//雷达
            radarBuildLevel = level;
        }
    }

    #region 心跳回合控制
    protected override void OnFirstDeploy()
    {
        // Events are synced before the stage changes. Only a call made while still preparing moves
        // to started, so a later call leaves endPrepareTime alone.
        fightSync.SyncAllEvent();
        if (stage == FightStage.preparing)
        {
            OnPrepareEnd();
        }
        base.OnFirstDeploy();
    }
    #endregion

    public override void EndFight(System.Object rpcData)
    {
        ReplayManager.StopRecord();
        base.EndFight(rpcData);
        List<System.Object> list = rpcData as List<System.Object>;
        stage = FightStage.end;
        Dictionary<string, System.Object> defDict = (Dictionary<string, System.Object>)list[0];
        System.Collections.ArrayList defendersInfo = DeployMap2ArrayList(defDict);
        int total_cost_cash = (int)(long)list[1];
        int total_cost_mine = (int)(long)list[2];
        int total_cost_gold = (int)(long)list[3];
        bool isWin = (int)(long)list[4] != 0 ? true : false;
        int get_star_amount = (int)(long)list[5];
        int attack_score = (int)(long)list[6];
        // Convert.ToDecimal accepts either an integer or a floating value here; a fraction such as
        // 0.75 becomes 75 percent.
        float destroy_percent = (float)(System.Convert.ToDecimal(list[10]) * 100);
        int cur_fight_times = (int)(long)list[11];
        int left_fight_times = (int)(long)list[12];
        bool canFight = (bool)list[13];
        List<System.Object> prizeGuidList = new List<System.Object>();
        List<System.Object> prizeGuidObj = (List<System.Object>)list[14];
        // Each prize entry is a list of guid and count, repacked as {2, guid, count}.
        for (int i = 0; i < prizeGuidObj.Count; i++)
        {
            List<System.Object> guidItem = (List<System.Object>)prizeGuidObj[i];
            prizeGuidList.Add(new System.Object[] { 2, (string)guidItem[0], (int)(long)guidItem[1] });
        }
        
        //是否直捣王城，显示主界面按钮
        backToHome = (int)(long)list[15] != 0 ? true : false;

        // The result screen and its callbacks are set up only when canFight is false; otherwise
        // this method shows no result screen.
        if (!canFight)
        {
            PvpBattleResult.BattleResultBean brb = new PvpBattleResult.BattleResultBean(isWin, attack_score, total_cost_cash, total_cost_gold, total_cost_mine, get_star_amount, destroy_percent, defendersInfo, cur_fight_times, left_fight_times, prizeGuidList);
            PvpBattleResult.ShowResult(brb);

            PvpBattleResult.ClickReturnCallBack = new PvpBattleResult.OnClickReturnCallBack(FightCtrl.StaticExitFight);
            PvpBattleResult.ClickHomeAndRunCallBack = new PvpBattleResult.OnClickHomeAndRunCallBack(FightCtrl.StaticExitFightAndRun);
        }

        FightCommonUI.Instance().SetVisible(false);
        FightCommonUI.Instance().SetAddResBuff(false);

        AudioManager.Clear();
    }
    //刷新信息
    public void RefleshNext(System.Object rpcData)
    {
        refleshnextdata = rpcData;
    }

    public override void InitUI()
    {
        base.InitUI();
        FightCommonUI ui = FightCommonUI.Instance();
        ShowHelpInfo();

        ui.SetResourceDarkNum(defDark);
        ui.SetAddResBuff(true);

        Transform powerTr = UtilUnity.FindChild(FightCommonUI.myui.transform, "FightPowerLabel");
        UtilUnity.FindChild(powerTr, "atkFightPower").GetComponent<UILabel>().text = string.Format("战斗力:{0}", attackFightPower);
        UtilUnity.FindChild(powerTr, "defFightPower").GetComponent<UILabel>().text = string.Format("战斗力:{0}", defFightPower);

        // Only set if RefleshNext ran before InitUI. The data holds a list of the target
        // dictionary and an isMax flag, and the first positive amount in the order cash, mine,
        // dark, gold picks the icon: cash 0 and mine 300 give "qikuang" with 300. If every amount
        // is 0, the next button is not changed.
        if (refleshnextdata != null)
        {
            List<System.Object> data = refleshnextdata as List<System.Object>;
            List<System.Object> list = (List<System.Object>)data[0];
            Dictionary<string, System.Object> target = (Dictionary<string, System.Object>)list[0];
            int att_cash = System.Convert.ToInt32(target["cash"]);
            int att_mine = System.Convert.ToInt32(target["mine"]);
            int att_dark = System.Convert.ToInt32(target["dark"]);
            int att_gold = System.Convert.ToInt32(target["gold"]);
            int att_isMax = System.Convert.ToInt32(list[1]);
            ui = FightCommonUI.Instance();
            if (att_cash > 0)
            {
                FightCommonUI.Instance().SetNextActive(true, "jingkuang", att_cash, att_isMax == 1);
            }
            else if (att_mine > 0)
            {
                FightCommonUI.Instance().SetNextActive(true, "qikuang", att_mine, att_isMax == 1);
            }
            else if (att_dark > 0)
            {
                FightCommonUI.Instance().SetNextActive(true, "anwuzhi", att_dark, att_isMax == 1);
            }
            else if (att_gold > 0)
            {
                FightCommonUI.Instance().SetNextActive(true, "gold", att_gold, att_isMax == 1);
            }
        }
    }

    protected override void UIBtnClickCb(FightCommonUI.ButtonFlag flag)
    {
        base.UIBtnClickCb(flag);
        if (flag == FightCommonUI.ButtonFlag.next)
        {//进攻下一个
            // Requires data from RefleshNext, in the same shape InitUI reads.
            List<System.Object> data = refleshnextdata as List<System.Object>;
            List<System.Object> list = (List<System.Object>)data[0];
            Dictionary<string, System.Object> target = (Dictionary<string, System.Object>)list[0];
            int att_cash = System.Convert.ToInt32(target["cash"]);
            int att_mine = System.Convert.ToInt32(target["mine"]);
            int att_dark = System.Convert.ToInt32(target["dark"]);
            int att_gold = System.Convert.ToInt32(target["gold"]);
            int att_isMax = System.Convert.ToInt32(list[1]);
            // isMax 1 goes straight to the next fight; any other value shows one shortage message,
            // picked in the same order as InitUI, with gold opening a recharge dialog instead.
            if (1 == att_isMax)
            {//判断战斗次数是否已经用尽
                FightCtrl.IntoPvpNext();
            }
            else
            {
                if (att_cash > 0)
                {
                    HintMsg.ShowMsg("水晶不足" + att_cash);
                }
                else if (att_mine > 0)
                {
                    HintMsg.ShowMsg("天然气不足" + att_mine);
                }
                else if (att_dark > 0)
                {
                    HintMsg.ShowMsg("暗物质不足" + att_dark);
                }
                else if (att_gold > 0)
                {
                    AlertDialog.ShowDialog(GoToCashShop, null, "军费不足!", string.Empty, new string[] { "去充值", "返回" }, AlertDialog.Style.Welcome);
                }
            }
        }
    }

    private static void GoToCashShop(bool isSure, object args)
    {
        // The cancel choice of the dialog does nothing.
        if (!isSure)
            return;
        AudioManager.PlaySecondLevelBtnAudio();
        Singleton<ViewMgr>.Instance.Open(ViewMgr.Old.VipCtrl);
    }

    public override void Init(object attackData, object defenseData)
    {
        // The fight type is set before base initialization runs.
        FightCtrl.fightType = FightCtrl.FightType.PvpFight;
        base.Init(attackData, defenseData);
    }

    public override void StartFight()
    {
        // Unlike the base, this only records the start time and enters preparing; the move to
        // started happens in OnFirstDeploy.
        fightStartTime = Time.realtimeSinceStartup;
        stage = FightStage.preparing;
    }

    public override void HeartBeat()
    {
        if (stage == FightStage.none)
        {
            return;
        }
        float startTime = Time.realtimeSinceStartup;
        // While preparing, SetHeaderTime is called with false only when FunctionConfig.IsNewRally
        // is set.
        if (stage == FightStage.preparing && FunctionConfig.IsNewRally)
        {
            SetHeaderTime(false);
        }
        if (stage == FightStage.started)
        {
            // Same countdown as in the stage battle: the time since endPrepareTime is rounded and
            // subtracted from maxPvpFightTime, and at zero or below SetResult runs.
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

    public override void PlayCameraInitEffect()
    {
        MainCamera.Instance.SetPvpDefaultCamera();
    }
}
