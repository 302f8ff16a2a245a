/*
 * Runs one battle on the client: it reads attack and defense data from server dictionaries, lets
 * the player deploy main and help soldiers, tracks looted resources, score and population, and
 * decides when the fight is over. Init calls InitBuff, InitAttack, InitDefense, InitFightSync and
 * InitLogin in that order, and InitUI then builds the battle HUD from that data. Every deploy goes
 * through OnDeploySoldier, which updates the population, the UI counters, the sync events and the
 * replay ids. An undo stack lets the last main soldier be taken back. HP-change callbacks feed
 * fightSync, the rob tallies and the score, and they can end the fight through SetResult and
 * ReqEndFight. HeartBeatTemplate flushes sync about once a real second and checks the result, and
 * most members are virtual so subclasses can change each step.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Sword;
using UnityEngine;
using Object = UnityEngine.Object;

public class FightLogic
{
    protected int maxPvpFightTime = 240;

    /// <summary>
    /// Filled one entry per building and per soldier by AddDefenseBuilding and AddDefenseSoldier
    /// while InitDefense runs. Only data is stored here; nothing is spawned.
    /// </summary>
    public List<DefenseBuildingData> defBldDataList = new List<DefenseBuildingData>();
    public List<DefenseSoldierData> defSoldierDataList = new List<DefenseSoldierData>();

    /// <summary>
    /// Holds the queues of main and help soldiers by type, plus the per-round population tally.
    /// DeploySoldier and DeployHelpSoldier pop from these queues, and UndoDeploySoldier pushes back
    /// into them.
    /// </summary>
    public SoldierDeployManager deployManager = new SoldierDeployManager();
    
    protected GuardArea guardArea;

    public FightSync fightSync;

    /// <summary>
    /// The two RobManagers accept only the building types in their lists. AddDefenseBuilding gives
    /// both managers each building's full HP together with its type, and OnBuildHpChange subtracts
    /// damage only when IsValidType accepts the type. "b4022" appears in both lists, so damage to
    /// that type counts toward cash and mine at once.
    /// </summary>
    public RobManager cashRobManager = new RobManager(0, new List<string> { "b1001", "b1004", "b2001", "b4022" });
    public RobManager mineRobManager = new RobManager(0, new List<string> { "b1002", "b1005", "b2002", "b4022" });

    /// <summary>
    /// Each entry is an object[] of { DeploySoldierData, Soldier }, pushed by DeploySoldier and
    /// popped last-in-first-out by UndoDeploySoldier. Help soldiers are never pushed, so undo
    /// covers only main soldiers.
    /// </summary>
    private Stack<object> deploySoliderDatas = new Stack<object>();

    /// <summary>
    /// Set to true only once, by CheckFirstDeploy.
    /// </summary>
    public bool hasDeployAny = false;
    /// <summary>
    /// Sum of GetBuildingScore over every defense building added. By contrast, score only grows as
    /// buildings are destroyed.
    /// </summary>
    protected int totalScore;
    protected int star;
    /// <summary>
    /// Live count of attack-side soldiers. It goes up in OnDeploySoldier and down in
    /// OnUndoDeploySoldier and OnSoldierDead. When it reaches 0 and no queued soldiers remain, the
    /// fight result is set.
    /// </summary>
    protected int attackSoldierAmount = 0;

    protected int score;    // visible to client

    private FightStage _stage;

    public FightStage stage
    {
        get { return _stage; }
        set { _stage = value; }
    }

    protected float fightStartTime;

    /// <summary>
    /// Real time of the last deploy or undo, read by CanSelectArmy.
    /// </summary>
    protected float lastDeployTime;

    #region AttackInfo

    /// <summary>
    /// The init values are the baseline for the HUD: OnBuildHpChange shows init plus the amount
    /// robbed so far, capped at the max, and never writes attCash or attMine.
    /// </summary>
    protected int initAttCash;
    protected int attCash;
    protected int maxAttCash;
    protected int initAttMine;
    protected int attMine;
    protected int maxAttMine;
    protected string attName;
    /// <summary>
    /// Copied into deployManager.MaxPopulation at the end of InitAttack.
    /// </summary>
    protected int population;
    protected int attackLevel = 1;
    // 助攻部队
    protected int leftUnPayHelpTimes;
    /// <summary>
    /// These three values come from UpdateHelpSoldierInfo and choose which help-soldier panel
    /// ShowHelpInfo displays.
    /// </summary>
    protected int helpNeedJunfei;
    protected int leftHelpTimes;

    #endregion

    #region DefenseInfo

    /// <summary>
    /// defCash and defMine seed the rob managers through InitResource in InitDefense.
    /// </summary>
    protected int initDefCash;
    protected int defCash;
    protected int maxDefCash;
    protected int initDefMine;
    protected int defMine;
    protected int maxDefMine;
    protected string defName;

    /// <summary>
    /// Set by AddDefenseBuilding when it sees building type "b1001" and "b1011" respectively. If no
    /// such building exists they stay 0.
    /// </summary>
    protected int mainBuildLevel;
    protected int radarBuildLevel;

    //雷达视野范围半径 
    protected int radarSize = 50;
    /// <summary>
    /// Read and written only through IsPaused and SetPause.
    /// </summary>
    protected bool paused;
    //防守方的防御塔等级
    protected int defenseLevel = 1;

    public string battleId = string.Empty;

    #endregion

    //各个兵和建筑上次按键
    protected float lastKeyTime;
    /// <summary>
    /// Keyed by replay id. AddSoldierForReplay and AddFbForReplay fill these maps, and
    /// RemoveSoldierForReplay removes soldiers from them.
    /// </summary>
    public Dictionary<int, Soldier> AllSoldiers = new Dictionary<int, Soldier>();
    public Dictionary<int, FightBuilding> AllBuildings = new Dictionary<int, FightBuilding>();

    public int attackFightPower;
    public int defFightPower;
    public bool? backToHome = null;
    /// <summary>
    /// Guard used by ReqEndFight so that checked calls send the end request only once.
    /// </summary>
    protected bool firstReqEndFight = true;

    //掉落资源
    public int droppingMineral;
    public int droppingGas;
    public int droppingDark;

    /// <summary>
    /// Static, so one counter is shared by every FightLogic instance and by soldiers and buildings
    /// alike. Nothing in this class resets it, so ids keep rising across fights.
    /// </summary>
    protected static int replayId = 0;

    /// <summary>
    /// By default the scene type is the scene manager's LastType; subclasses can report their own.
    /// </summary>
    public virtual SceneType GetSceneType()
    {
        return Singleton<SceneManager>.Instance.LastType;
    }

    /// <summary>
    /// Queues one attack soldier; InitAttack calls this once for each entry in its soldier list.
    /// </summary>
    public void AddDeploySoldier(string id, string type, int level, int hp)
    {
        deployManager.AddSoldier(id, type, level, hp);
    }

    /// <summary>
    /// Returns null here; subclasses override it to issue orders.
    /// </summary>
    public virtual Order NewOrder(Soldier soldier)
    {
        return null;
    }

    //部署太快会导致崩溃，暂时做一层防范
    //记下上次部署时间，如果间隔小于0.5秒禁止部署
    public virtual bool CanSelectArmy()
    {
        // Uses realtimeSinceStartup, so a time-scale change or a pause does not affect it. Undo
        // also sets lastDeployTime, so undo is throttled too. For example, a deploy at 10.0 s
        // blocks selection at 10.3 s and allows it again at 10.6 s.
        if (Time.realtimeSinceStartup - lastDeployTime < 0.5f)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Picks one of four help-soldier UI states: a selection list while unpaid help soldiers are
    /// queued; everything hidden when no help uses remain; a count of free uses left; or the price
    /// to pay for the next use.
    /// </summary>
    protected virtual void ShowHelpInfo()
    {
        var commonUI = FightCommonUI.Instance();
        var soldierDict = deployManager.GetHelpTypeAmountDict();

        // A non-empty dictionary means help soldiers have already been received. Only the
        // selection list is shown then, so another request cannot be made on top.
        if (soldierDict.Count > 0)// 未付君费的支援兵
        {
            commonUI.SetSupportSoldierSelectList(soldierDict);
            commonUI.HideYuanBingBtn();
            commonUI.HideLeftSupportSoldierInfo();
            commonUI.HidePaySupportSoldierInfo();
            return;
        }
        else
        {
            commonUI.ShowYuanBingBtn();
            // The button shown just above is hidden again here, so a player with no help uses left
            // sees no help controls at all.
            if (leftHelpTimes <= 0)
            {
                commonUI.HideLeftSupportSoldierInfo();
                commonUI.HidePaySupportSoldierInfo();
                commonUI.HideYuanBingBtn();
                return;
            }
            else if (leftUnPayHelpTimes > 0)
            {
                commonUI.ShowLeftSupportSoldierInfo(leftUnPayHelpTimes);
                commonUI.HidePaySupportSoldierInfo();
            }
            else
            {
                commonUI.ShowPaySupportSoldierInfo(helpNeedJunfei);
                commonUI.HideLeftSupportSoldierInfo();
            }
        }
    }

    public virtual void UpdateHelpSoldierInfo(object dataObj)
    {
        // Expects a list of exactly four items: [soldier list, price, unpaid uses left, uses
        // left]. Numbers arrive boxed as long, so they are unboxed to long before narrowing to
        // int; any other boxed type throws InvalidCastException.
        var dict = dataObj as List<object>;
        var soldierDict = dict[0] as List<object>;
        helpNeedJunfei = (int)(long) dict[1];
        leftUnPayHelpTimes = (int)(long) dict[2];
        leftHelpTimes = (int)(long) dict[3];

        UtilLog.LogNormal("UpdateSoldierInfo:" + leftUnPayHelpTimes + " :" + helpNeedJunfei + " count: " +
                          soldierDict.Count);

        foreach (Dictionary<string, object> tmpDict in soldierDict)
        {
            var id = (string) tmpDict["id"];
            var type = (string) tmpDict["type"];
            var hp = (int) (long) tmpDict["hp"];
            var level = (int)(long)tmpDict["level"];

            // Each entry must be a dictionary with the keys id, type, hp and level. It goes into
            // the help queues, not the main queues.
            AddHelpSoldier(id, type, level, hp);
        }
        // Runs after the queues are filled, so the UI state reflects the soldiers just added.
        ShowHelpInfo();
    }

    public virtual void BuyHelpSoldier()
    {
        // Only sends the RPC; nothing in this class changes until the server replies.
        TcpRpc.BuyHelpSoldier();
    }

    public virtual void ReqHelpSoldier()
    {
        TcpRpc.ReqHelpSoldier();
    }

    public void AddHelpSoldier(string id, string type, int level, int hp)
    {
        deployManager.AddHelpSoldier(id, type, level, hp);
    }

    /// <summary>
    /// Only records the soldier's data. The default aiState of 1 matches GetDefaultAIState.
    /// </summary>
    public virtual void AddDefenseSoldier(string id, string type, int level, int hp, Vector2 coorPos, int aiState = 1)
    {
        var data = new DefenseSoldierData(id, type, level, hp, coorPos, aiState);
        defSoldierDataList.Add(data);
    }

    /// <summary>
    /// Besides recording the building, this adds its score to totalScore and passes its full
    /// configured HP, looked up by the type+level id, to both rob managers.
    /// </summary>
    public virtual void AddDefenseBuilding(string id, string type, int level, Int2 coor)
    {
        var data = new DefenseBuildingData(id, type, level, coor);
        defBldDataList.Add(data);
        totalScore += GetBuildingScore(type, level);

        var idStr = UtilString.GetIdFromTypeLevel(type, level);
        var totalHp = FightBuildingDataInfo.GetInt(idStr, "HP");
        cashRobManager.AddHp(totalHp, type);
        mineRobManager.AddHp(totalHp, type);

        if (type.Equals("b1001"))
        {
            mainBuildLevel = level;
        }
        if (type.Equals("b1011"))
        {
            radarBuildLevel = level;
        }
    }

    /// <summary>
    /// Returns the constant 50; neither the radarSize field nor radarBuildLevel is read here.
    /// Subclasses can override it.
    /// </summary>
    public virtual int GetRadarSize()
    {
        return 50;
    }

    /// <summary>
    /// A fixed world position in the base class.
    /// </summary>
    public virtual Vector3 GetRadarPos()
    {
        return new Vector3(20.4f, 0.1f, -34.2f);
    }

    public virtual void InitFightSync()
    {
        fightSync = new FightSync();
    }

    protected virtual bool CheckCanDeploy(string type, Vector2 pos)
    {
        // Deploy positions are ground coordinates. The square from 0 to 70 on both axes, edges
        // included, is the red-line zone and is rejected first. Anything outside the map bounds is
        // rejected next: x from -49 to 119, and y above -49 up to 119. Note that x = -49 is
        // accepted but y = -49 is not. For example, (30,30) is inside the square, (-50,0) is off
        // the map, and (80,30) passes.
        if (pos.x >= 0 && pos.x <= 70 && pos.y >= 0 && pos.y <= 70)
        {
            HintMsg.ShowMsg("[FF0000]只允许在红线区域外投放战斗单位[-]");
            return false;
        }
        if (pos.x > 119 || pos.x < -49 || pos.y > 119 || pos.y <= -49)
        {
            HintMsg.ShowMsg("[FF0000]士兵不能投放到该位置![-]");
            return false;
        }
        return true;
    }

    /// <summary>
    /// Runs the same two tests as CheckCanDeploy but shows no message. It returns false inside the
    /// red-line square, null outside the map, and true where deployment is allowed.
    /// </summary>
    public static bool? CheckDeployZone(Vector2 pos)
    {
        if (pos.x >= 0 && pos.x <= 70 && pos.y >= 0 && pos.y <= 70)
        {
            return false;
        }
        if (pos.x > 119 || pos.x < -49 || pos.y > 119 || pos.y <= -49)
        {
            return null;
        }
        return true;
    }
    /// <summary>
    /// 返回一个默认的有效兵种
    /// </summary>
    /// <returns></returns>
    public virtual string GetNoneZeroSoldierType()
    {
        var tmpPop = 9999;
        var tmpType = string.Empty;

        var typeQueueMap = deployManager.typeQueueMap;
        if (typeQueueMap.Count == 0)
        {
            return tmpType;
        }

        foreach (var item in typeQueueMap)
        {
            var type = item.Key;
            var queue = item.Value;
            if (queue.Count() == 0)
            {
                continue;
            }

            // Every population is at most 9999 against the starting value, so this returns at once
            // at the first non-empty queue. The result is therefore the first non-empty type in
            // the map's enumeration order.
            if (queue.population <= tmpPop)
            {
                tmpType = type;
                tmpPop = queue.population;
                return tmpType;
            }
        }
        return tmpType;
    }
    /// <summary>
    /// 返回一个小于剩余人口数的有效兵种。
    /// </summary>
    /// <returns></returns>
    public virtual string GetNoneZeroSoldierTypeBelowPop()
    {
        var leftPopNum = deployManager.GetCurRoundLeftPop();
        var tmpPop = 9999;
        var tmpType = string.Empty;

        var typeQueueMap = deployManager.typeQueueMap;
        if (typeQueueMap.Count == 0)
        {
            return tmpType;
        }

        foreach (var item in typeQueueMap)
        {
            var type = item.Key;
            var queue = item.Value;
            if (queue.Count() == 0)
            {
                continue;
            }

            if (queue.population > leftPopNum)
            {
                continue;
            }

            if (queue.population <= tmpPop)
            {
                tmpType = type;
                tmpPop = queue.population;
            }
        }
        return tmpType;
    }

    /// <summary>
    /// 返回一个默认的有效兵种
    /// </summary>
    /// <returns></returns>
    public virtual string GetNoneZeroHelpSoldierType()
    {
        var tmpPop = 99999;
        var tmpType = string.Empty;

        var helpTypeQueueMap = deployManager.helpTypeQueueMap;
        if (helpTypeQueueMap.Count == 0)
        {
            return tmpType;
        }

        foreach (var item in helpTypeQueueMap)
        {
            var type = item.Key;
            var queue = item.Value;
            if (queue.Count() == 0)
            {
                continue;
            }

            if (queue.population <= tmpPop)
            {
                tmpType = type;
                tmpPop = queue.population;
            }
        }
        return tmpType;
    }

    /// <summary>
    /// 发兵完成后重新选择一个非空可用普通兵种
    /// 因为只有主力兵有限制人口，所以只重置主力兵种
    /// </summary>
    public virtual void ResetSoldierSelected()
    {
        // When no type is found the current selection in the UI is left unchanged.
        var type = GetNoneZeroSoldierType();
        if (type.Length > 0)
        {
            UtilLog.LogDebug("ResetSoldierSelected~~~~~~~GetSoldier" + type);
            var ctrl = FightCommonUI.Instance();
            ctrl.setSelectedSoldier(type);
        }
    }

    /// <summary>
    /// 发生完成后重新选择一个非空可用支援兵种
    /// </summary>
    public virtual void ResetHelpSoldierSelected()
    {
        UnityEngine.Debug.LogError("ResetHelpSoldierSelectedResetHelpSoldierSelected");
        // If no help type is left, selection falls back to a main soldier type, so the UI still
        // has a valid type selected.
        var type = GetNoneZeroHelpSoldierType();
        if (type.Length > 0)
        {
            UtilLog.LogDebug("ResetHelpSoldierSelected~~~~~~~GetHelp" + type);
            var ctrl = FightCommonUI.Instance();
            ctrl.setHelpSelectedSoldier(type);
        }
        else
        {
            type = GetNoneZeroSoldierType();
            if (type.Length > 0)
            {
                UtilLog.LogDebug("ResetHelpSoldierSelected~~~~~~~GetNoneHelp" + type);
                var ctrl = FightCommonUI.Instance();
                ctrl.setSelectedSoldier(type);
            }
        }
    }

    /// <summary>
    /// 部署主力兵种
    /// </summary>
    /// <param name="type"></param>
    /// <param name="pos"></param>
    /// <returns>部署的士兵</returns>
    public virtual Soldier DeploySoldier(string type, Vector2 pos)
    {
        // Population is read from the level-1 config of the type, whatever level the queued
        // soldier has.
        var population = ArmyNatureInfo.GetInt(UtilString.GetIdFromTypeLevel(type, 1), "population");
        // population is out range
        if (deployManager.GetCurRoundLeftPop() < population)
        {
            if (deployManager.currRoundReachedMax)
            {
                HintMsg.ShowMsg("[FF0000]已到达本次参战的人口上限[-]");
            }
            else
            {
                HintMsg.ShowMsg("[FF0000]当前可用人口不足，不能继续投兵，请选择其他兵种！[-]");
            }
            return null;
        }

        var amount = deployManager.GetAmountByType(type);
        if (amount == 0)
        {
            HintMsg.ShowMsg("[FF0000]该兵种不足[-]");
            return null;
        }

        // amount was read before the pop. A value of 1 means this pop empties the type's queue, so
        // the selection moves to another type; the emptied queue is already skipped at that point.
        var data = deployManager.PopSoldier(type);
        if (amount == 1)
        {
            ResetSoldierSelected();
        }

        AudioManager.PlayOnce("m141");

        var soldier = SoldierUtil.NewAttackSoldier(data.id, data.type, data.level, data.hp, pos);
        // OnDeploySoldier adds this soldier's population to the round before the checks below run.
        OnDeploySoldier(soldier, soldier.isHelpSoldier);

        FightGuide.OnSoldierDeployed(soldier);

        // add the deploy soldier to the stack
        deploySoliderDatas.Push(new object[]{ data, soldier });

        //如果已经用完了人口大于50的兵种，而且有更小人口的兵种存在就不种植引导
        if (deployManager.GetCurRoundLeftPop() < population || (--amount) == 0)
        {
            var minPopType = GetNoneZeroSoldierTypeBelowPop();
            if (minPopType == string.Empty)
            {
                FightGuide.OnNoSoldierForDeploy(soldier);
            }
        }
        // Loads effects, bullets and audio for the soldier's type and level before the soldier
        // needs them.
        EffectManager.InitFightEffectsForSoldier(data.type);
        BulletManager.InitFightBullets(ArmyNatureInfo.GetString(UtilString.GetIdFromTypeLevel(data.type, data.level), "Bullet"));
        AudioManager.InitFightAudioForSoldier(data.type);
        return soldier;
    }

    public virtual void UndoDeploySoldier()
    {
        if (deploySoliderDatas == null || deploySoliderDatas.Count == 0)
        {
            return;
        }

        // Undo is last-in-first-out. The data goes back to its type's queue first, then
        // OnUndoDeploySoldier reverses the counters and destroys the soldier's GameObject.
        object[] value = deploySoliderDatas.Pop() as object[];
        var data = (DeploySoldierData)value[0];
        var soldier = (Soldier)value[1];

        deployManager.PushSoldier(data.type, data);
        OnUndoDeploySoldier(soldier, soldier.isHelpSoldier);
    }

    /// <summary>
    /// 部署支援兵种，支援兵种一次部署所有该种
    /// </summary>
    /// <param name="type"></param> 
    /// <param name="pos"></param> 
    public virtual void DeployHelpSoldier(string type, Vector2 pos)
    {
        // A help type is deployed all at once. Every queued soldier of the type is popped and
        // spawned with the help flag set, and none of them goes on the undo stack.
        var amount = deployManager.GetHelpAmountByType(type);
        UtilLog.LogNormal(string.Format("DeployHelpSoldier type:{0},amount:{1}", type, amount));
        if (amount == 0)
        {
            HintMsg.ShowMsg("[FF0000]该支援兵种不足[-]");
            return;
        }

        AudioManager.PlayOnce("m141");

        for (int i = amount; i > 0; i--)//循环amount次
        {
            var data = deployManager.PopHelpSoldier(type);

            // Each soldier is then placed 2 units further along x than the one before. pos is a
            // struct copy, so the caller's value does not change. For example, 3 soldiers at
            // (100,20) land at (100,20), (102,20) and (104,20).
            var soldier = SoldierUtil.NewAttackSoldier(data.id, data.type, data.level, data.hp, pos, true);
            OnDeploySoldier(soldier, soldier.isHelpSoldier);

            FightGuide.OnSoldierDeployed(soldier);

            // The ring child is optional; it is turned on only when the soldier's prefab has it.
            if (soldier.transform.Find("UI_yuanbing_01_(ring041)") != null)
            {
                soldier.transform.Find("UI_yuanbing_01_(ring041)").gameObject.SetActive(true);
            }

            soldier.transform.localPosition = new Vector3(pos.x, 0, pos.y);
            pos.x += 2;
        }
        // Runs once after the loop: the UI is told that support was deployed, and the guide moves
        // to its next step.
        FightCommonUI.Instance().OnDeploySupportSoldier();
        GlobalDispatcher.Instance.Dispatch(GuideModel.Const.Notify.TO_NEXT_STEP);
    }

    /// <summary>
    /// 开打按钮点击
    /// </summary>
    public virtual void StartFight()
    {
    }

    public virtual void ReqEndFight(bool isCheck = true)
    {
        // When isCheck is true only the first call goes through. The exit button passes false so
        // it can always send the request.
        if (isCheck && !firstReqEndFight)
            return;
        firstReqEndFight = false;
        if (fightSync != null)
        {
            // Pending events are flushed before the end request, so the server gets the full event
            // list first.
            fightSync.SyncAllEvent();
        }

        FightRpc.ReqEndFight();
        UtilLog.LogWarning("Why here");
        FightCtrl.IsPause = true;
    }

    /// <summary>
    /// 战斗结束
    /// </summary>
    public virtual void EndFight(object rpcData)
    {
        // Marks the stage as ended, puts every soldier to idle, removes all bullets and then
        // broadcasts FIGHT_END.
        stage = FightStage.end;
        // Other
        FightUtil.MakeAllSoldierIdle();
        FightUtil.DestroyAllBullets();
        GlobalDispatcher.Instance.Dispatch(FightConfig.FIGHT_END);
    }

    public virtual void InitAttack(object dataObj)
    {
        // Required keys are soldierList, cash, maxCash, mine, maxMine, name, population and level,
        // all numbers boxed as long; a missing key throws KeyNotFoundException. "buff" is optional
        // and is handled only when it is present.
        var dict = (Dictionary<string, object>)dataObj;
        object attackBuffObj = null;
        dict.TryGetValue("buff", out attackBuffObj);
        if (attackBuffObj != null)
        {
            BuffManager.Instance().HandleAttackSideBuff(attackBuffObj);
        }
        var soldierList = (List<object>)dict["soldierList"];
        foreach (var tmpData in soldierList)
        {
            var soldierDict = (Dictionary<string, object>)tmpData;
            var id = (string)soldierDict["id"];
            var type = (string)soldierDict["type"];
            var hp = (int)(long)soldierDict["hp"];
            var level = (int)(long)soldierDict["level"];

            AddDeploySoldier(id, type, level, hp);
        }

        // The init and current values start out equal. Only init values feed the HUD loot display
        // in OnBuildHpChange.
        initAttCash = attCash = (int)(long)dict["cash"];
        maxAttCash = (int)(long)dict["maxCash"];
        initAttMine = attMine = (int)(long)dict["mine"];
        maxAttMine = (int)(long)dict["maxMine"];
        attName = (string)dict["name"];
        population = (int)(long)dict["population"];
        attackLevel = (int)(long)dict["level"];

        deployManager.MaxPopulation = population;
    }

    /// <summary>
    /// 获得目标人默认的状态。比如侦查任务为警惕，打服役则为悠闲
    /// </summary>
    /// <returns></returns>
    protected virtual int GetDefaultAIState()
    {
        // Base default AI state for defense soldiers that have no "state" key.
        return 1;
    }

    public virtual void InitDefense(object dataObj)
    {
        // Buildings are read before soldiers so that, in the old rally mode, each soldier can be
        // placed at the rally building of its type.
        var dict = (Dictionary<string, object>)dataObj;
        var soldierDataList = (List<object>)dict["soldierList"];
        object defenseBuffObj = null;
        dict.TryGetValue("buff", out defenseBuffObj);
        if (defenseBuffObj != null)
        {
            BuffManager.Instance().HandleDefenseSideBuff(defenseBuffObj);
        }
        var rallyBuildingDataMap = new Dictionary<string, Dictionary<string, object>>();

        var buildingDataList = (List<object>)dict["buildingList"];
        foreach (var tmpData in buildingDataList)
        {
            var buildingDict = (Dictionary<string, object>)tmpData;
            var id = (string) buildingDict["id"];
            var type = (string) buildingDict["type"];
            var level = (int) (long) buildingDict["level"];
            switch (type)
            {
                case OuterRallyBulding.RALLY_BUILDING_TYPE_1:
                case OuterRallyBulding.RALLY_BUILDING_TYPE_2:
                case OuterRallyBulding.RALLY_BUILDING_TYPE_3:
                    // Only the three rally building types are kept in this map; a later building
                    // of the same type replaces the earlier one.
                    rallyBuildingDataMap[type] = buildingDict;
                    break;
                default:
                    break;
            }
            // "pos" is a two-item list of longs, read as an integer grid coordinate.
            var posList = (List<object>)buildingDict["pos"];
            var x = (int)(long)posList[0];
            var y = (int)(long)posList[1];
            var coor = new Int2(x, y);
            AddDefenseBuilding(id, type, level, coor);
            EffectManager.InitFightEffectsForBuilding(type);
            BulletManager.InitFightBullets(FightBuildingDataInfo.GetBullet(UtilString.GetIdFromTypeLevel(type, level)));
            AudioManager.InitFightAudioForBuilding(type);
        }

        foreach (var tmpData in soldierDataList)
        {
            var soldierDict = (Dictionary<string, object>)tmpData;
            var id = (string) soldierDict["id"];
            var type = (string) soldierDict["type"];
            var hp = UtilDictionary.ToInt(soldierDict, "hp");
            var level = (int)(long)soldierDict["level"];

            var pos = (List<object>)soldierDict["pos"];
            // A "state" value in the data overrides the default state.
            var state = GetDefaultAIState();
            
            
            if (soldierDict.ContainsKey("state"))
            {
                state = (int)(long)soldierDict["state"];
            }
            var tx = (int) (long) pos[0];
            var ty = (int) (long) pos[1];

            // By default stored coordinates are scaled by 10, so (355,120) becomes (35.5,12.0).
            var soldierPos = new Vector2(tx / 10.0f, ty / 10.0f);

            if (FunctionConfig.IsNewRally)//新集结
            {
                // In the new rally mode, coordinates above 100 on either axis are still divided by
                // 10, while smaller pairs are used as they are. For example, (35,12) stays (35,12)
                // and (355,12) becomes (35.5,1.2).
                if (tx > 100 || ty > 100)
                {
                    soldierPos = new Vector2(tx / 10.0f, ty / 10.0f);//兼容旧数据集结兵以10放大的数据
                }
                else
                {
                    soldierPos = new Vector2(tx, ty);
                }
            }

            if (!FunctionConfig.IsNewRally)
            {
                // In the old mode, a soldier whose rally type has a building is moved to that
                // building's world position, using the level-1 size. The world z becomes the 2D y,
                // and the coordinates from the data are discarded.
                var rallyType = OuterRallyBulding.GetRallyType(type);
                if (rallyBuildingDataMap.ContainsKey(rallyType))
                {
                    var tmpRallyBuildingData = rallyBuildingDataMap[rallyType];
                    var tmpPosList = (List<object>)tmpRallyBuildingData["pos"];
                    var rx = (int)(long)tmpPosList[0];
                    var ry = (int)(long)tmpPosList[1];
                    var buildingSize = BuildingInfo.GetSize(UtilString.GetIdFromTypeLevel(rallyType, 1));
                    var rallyPos = OuterCityCtrl.GetPosition(new Int2(rx, ry), buildingSize, buildingSize);
                    soldierPos = new Vector2(rallyPos.x, rallyPos.z);
                }
            }
            AddDefenseSoldier(id, type, level, hp, soldierPos, state);

            EffectManager.InitFightEffectsForSoldier(type);
            BulletManager.InitFightBullets(ArmyNatureInfo.GetString(UtilString.GetIdFromTypeLevel(type, level), "Bullet"));
            AudioManager.InitFightAudioForSoldier(type);
        }
        // Starting defense cash and mine are also the totals the rob managers can take from.
        defCash = initDefCash = (int)(long)dict["cash"];
        cashRobManager.InitResource(defCash);
        maxDefCash = (int)(long)dict["maxCash"];
        defMine = initDefMine = (int)(long)dict["mine"];
        mineRobManager.InitResource(defMine);

        maxDefMine = (int)(long)dict["maxMine"];

        // "level" is optional; without it defenseLevel keeps its earlier value, which starts at 1.
        if (dict.ContainsKey("level"))
        {
            defenseLevel = (int)(long)dict["level"];
        }

        defName = (string)dict["name"];
    }

    public void InitBuff()
    {
        BuffManager.InitInstance();
    }

    public virtual void Init(object attackData, object defenseData)
    {
        // InitBuff has to come first, because InitAttack and InitDefense pass buff data to
        // BuffManager.Instance().
        InitBuff();
        InitAttack(attackData);
        InitDefense(defenseData);
        InitFightSync();
        InitLogin(defenseData);
    }

    /// <summary>
    /// 初始化入侵信息
    /// </summary>
    /// <param name="defenseData"></param>
    protected virtual void InitLogin(object defenseData)
    {
        // Nothing happens unless the defense data is a dictionary with a "login" key. A value of
        // any other type reaches InitLandingArea as null through the as cast.
        if (defenseData != null && defenseData is Dictionary<string, object>)
        {
            var data = (Dictionary<string, object>) defenseData;
            if (data.ContainsKey("login"))
            {
                FightLoginManager.InitLandingArea(data["login"] as List<object>);
            }
        }
    }

    public virtual void InitUI()
    {
        FightCommonUI ctrl = FightCommonUI.Instance();
        ctrl.SetVisible(true);
        ctrl.SetReturnText("退出战斗");

        // The soldier list is built from the queues InitAttack filled, so InitUI must run after
        // Init.
        var soldierDict = deployManager.GetTypeAmountDict();
        ctrl.InitSoldierSelectList(soldierDict);
        ctrl.onBtnClick = new FightCommonUI.ButtonFlagDelegate(UIBtnClickCb);

        ctrl.SetAttackInfo(attackLevel, attName);
        ctrl.SetDefendInfo(defenseLevel, defName);
        ctrl.SetCanGetRes(defCash, defMine);
        ctrl.SetHaveRes(attCash, maxAttCash, attMine, maxAttMine);
        // Population starts at 0 used out of the round maximum.
        ctrl.SetPopulation(0, deployManager.MaxRoundPopulation);
        ctrl.SetStar(0);
        ctrl.SetCompleted(0);
        ctrl.SetPopulationVisible(true);
        FightCommonUI.Instance().SetStatusBar("可发起一波进攻", false);
        FightCommonUI.Instance().SetNextActive(false, string.Empty, 0, true);
        // Acts as a click on the support button, which calls ReqHelpSoldier, so help-soldier info
        // is requested as soon as the UI opens.
        UIBtnClickCb(FightCommonUI.ButtonFlag.supportsoldier);
    }

    public virtual void ClearUI()
    {
        var ctrl = FightCommonUI.Instance();
        if (ctrl != null)
        {
            ctrl.SetVisible(false);
        }
        // The landing area is hidden even when the common UI instance is missing.
        FightLoginManager.HideLandingArea();
    }
    //-----------------------------------------------------
    public virtual void HeartBeatTemplate()
    {
        // fightSync must already exist, since InitFightSync sets it. The sync, the time sync and
        // the result check run only when more than 1 s of real time has passed since LastSyncTime.
        // HeartBeat runs on every call.
        var curRealTime = Time.realtimeSinceStartup;
        if (curRealTime - fightSync.LastSyncTime > 1.0f)
        {
            fightSync.SyncAllEvent();
            FightRpc.SyncClientTime();

            // The result is checked only while the fight has started and a login type is set.
            if (stage == FightStage.started && Singleton<FightModel>.Instance.CurrentType != LoginType.LoginNone)
            {
                CheckResult();
            }
        }
        HeartBeat();
    }
    //-----------------------------------------------------
    public virtual void OnSoldierHpChange(Soldier soldier, int oldHp)
    {
        // The event carries the soldier's new HP, not the change.
        if (fightSync != null)
            fightSync.AddSoldierHpChangeEvent(soldier.ServerId, soldier.Hp);

        // Death fires only on the move from a non-zero HP to 0, so a second report of 0 does not
        // count the death again.
        if (oldHp != 0 && soldier.hp == 0)
        {
            // 士兵死亡
            OnSoldierDead(soldier);
        }
    }
    //-----------------------------------------------------
    public virtual void OnBuildHpChange(FightBuilding fb, int oldHp)
    {
        // Only damage, meaning a positive loss, feeds the rob managers. A building type in both
        // lists updates both the cash and the mine displays.
        int totalLoss = oldHp - fb.hp;
        if (totalLoss > 0)
        {
            var commonUI = FightCommonUI.Instance();
            if (cashRobManager.IsValidType(fb.BldType))
            {
                cashRobManager.SubHp(totalLoss, fb.BldType);
                var robAmount = cashRobManager.GetRobAmount();
                // The attacker's shown amount is the initial amount plus the loot so far, capped
                // at the max. For example, init 800, max 1000 and 300 robbed gives 1100, which is
                // shown as 1000.
                var userCashValue = initAttCash + robAmount;
                if (userCashValue > maxAttCash)
                {
                    userCashValue = maxAttCash;
                }
                var tarCashValue = initDefCash - robAmount;
                commonUI.SetHaveResourceJingNum(userCashValue, maxAttCash);
                UtilLog.LogDebug(string.Format("UISetResourceJingNum {0},{1},{2}", tarCashValue, userCashValue, maxAttCash));
                if (cashRobManager.IsShow())
                {
                    // The popup appears 8 units above the building whenever the manager's IsShow
                    // allows it, and Show is then called on that manager.
                    ResourceTopupEffect.ShowMineral(new Vector3(fb.transform.position.x, fb.transform.position.y + 8, fb.transform.position.z));
                    cashRobManager.Show();
                }
            }
            if (mineRobManager.IsValidType(fb.BldType))
            {
                mineRobManager.SubHp(totalLoss, fb.BldType);
                var robAmount = mineRobManager.GetRobAmount();
                var userMineValue = initAttMine + robAmount;
                if (userMineValue > maxAttMine)
                {
                    userMineValue = maxAttMine;
                }
                var tarMineValue = initDefMine - robAmount;
                commonUI.SetHaveResourceGasNum(userMineValue, maxAttMine);
                UtilLog.LogDebug(string.Format("UISetResourceGas {0},{1},{2}", tarMineValue, userMineValue, maxAttMine));
                if (mineRobManager.IsShow())
                {
                    ResourceTopupEffect.ShowGas(new Vector3(fb.transform.position.x, fb.transform.position.y + 8, fb.transform.position.z));
                    mineRobManager.Show();
                }
            }
        }

        // Unlike the rob tally, this event is sent for any change, using the raw difference oldHp
        // - hp.
        if (fightSync != null)
            fightSync.AddSubBuildHpEvent(fb.ServerId, oldHp - fb.hp);

        // A building counts as destroyed at 0 or below.
        if (fb.hp <= 0)
        {
            // 建筑摧毁
            OnBuildingDestroy(fb);
        }
    }

    public virtual void HeartBeat()
    {
    }

    //-----------------------------------------------------
    public virtual void PlayFightSceneBg()
    {
        AudioManager.PlayFightSceneBg(String.Empty);
    }

    //-----------------------------------------------------
    protected virtual void OnBuildingDestroy(FightBuilding fightBuilding)
    {
        UtilLog.LogDebug("OnBuildingDestroy~~~~~~~~" + fightBuilding.BldType);
        // Marks the building dead for replay, records a keyframe, frees its footprint in the
        // pathfinder so units can path through the spot, and adds its size × level to score.
        fightBuilding.ReplayState = ReplayState.Dead;
        KeyState(fightBuilding, null);
        SimplePathFinder.Instance().DeleteBuilding(fightBuilding.WorldCoor, fightBuilding.Size);
        score += GetBuildingScore(fightBuilding);
    }

    protected virtual void CheckResult()
    {
        // Returns early while any target that counts is still alive; reaching the end means all
        // are cleared, so SetResult runs. Inner mode counts buildings inside the map's inner area;
        // outer mode counts buildings in the outer area plus every defense soldier; LoginAll
        // counts everything. Any other login type goes straight to SetResult.
        switch (Singleton<FightModel>.Instance.CurrentType)
        {
            case LoginType.LoginInner: //单人入侵内城
                foreach (var item in FBManager.Instance().fightBuildingMap)
                {
                    if (Map.InInSide(item.Value.Coor) && item.Value.Hp > 0)
                    {
                        return;
                    }
                }
                break;
            case LoginType.LoginOuter://单人入侵外城
                foreach (var item in FBManager.Instance().fightBuildingMap)
                {
                    if (Map.InOutSide(item.Value.Coor) && item.Value.Hp > 0)
                    {
                        return;
                    }
                }

                foreach (var item in SoldierUtil.defenseSoldierMap)
                {
                    if (item.Value.Hp > 0)
                    {
                        return;
                    }
                }
                break;
            case LoginType.LoginAll://组队自由入侵
                foreach (var item in FBManager.Instance().fightBuildingMap)
                {
                    if (item.Value.Hp > 0)
                    {
                        return;
                    }
                }
                foreach (var item in SoldierUtil.defenseSoldierMap)
                {
                    if (item.Value.Hp > 0)
                    {
                        return;
                    }
                }
                break;
        }

        SetResult();
    }

    protected void SetResult()
    {
        // The fight model is cleared first, then the checked end request is sent, so repeated
        // results still send only one request.
        Singleton<FightModel>.Instance.CLear();
        ReqEndFight(true);
    }

    protected virtual void OnSoldierDead(Soldier soldier)
    {
        soldier.ReplayState = ReplayState.Dead;
        // Records a keyframe for the soldier's death. Only attack-side deaths lower
        // attackSoldierAmount.
        KeyState(null, soldier);

        if (soldier.side == Side.defenseSide)
        {
            FightGuide.OnEnemyDead(soldier);
        }
        if (soldier.side == Side.attackSide)
        {
            attackSoldierAmount--;
        }

        // The attack is over once no soldiers are left to deploy and none are alive. The early
        // return skips the rally-mark update below.
        if (deployManager.HasNoMoreSoldier()
            && attackSoldierAmount <= 0)
        {
            SetResult();
            return;
        }
        else
        {
            CheckResult();
        }
        GlobalDispatcher.Instance.Dispatch(RallyConfig.UpdateRallyMark);
    }

    protected virtual int GetBuildingScore(FightBuilding fb)
    {
        // Score is size × level; for example, size 3 at level 4 scores 12.
        return fb.Size * fb.Level;
    }

    protected virtual int GetBuildingScore(string type, int level)
    {
        // Same formula as above, but the size comes from building config, for buildings that have
        // not been spawned yet.
        var idStr = UtilString.GetIdFromTypeLevel(type, level);
        var size = BuildingInfo.GetSize(idStr);
        return size * level;
    }

    protected virtual void UIBtnClickCb(FightCommonUI.ButtonFlag flag)
    {
        UtilLog.LogNormal("UIBtnClickCb:~~~~~~~" + flag);
        switch (flag)
        {
            case FightCommonUI.ButtonFlag.exitbattle:
                // If the guide takes the exit click, the fight does not end.
                if (FightGuide.OnSkipGuide())
                {
                    return;
                }
                // Passes false so the exit always sends the end request, even after an automatic
                // result.
                ReqEndFight(false);
                break;
            case FightCommonUI.ButtonFlag.autoai:
                FightCtrl.instance.ReverseAutoAI();
                break;

            case FightCommonUI.ButtonFlag.supportsoldier://点击援兵
                ReqHelpSoldier();
                break;

            case FightCommonUI.ButtonFlag.supportsoldier_certain://点击确认支付君费按钮
                FightCommonUI.Instance().HideAskForWhetherPayJunFei();
                BuyHelpSoldier();
                break;

            case FightCommonUI.ButtonFlag.supportsoldier_cancel:
                FightCommonUI.Instance().HideAskForWhetherPayJunFei();
                break;

            case FightCommonUI.ButtonFlag.soldierbtnclick:
                SelectArmy.UnselectAllSoldiers();
                break;
            case FightCommonUI.ButtonFlag.selectall:
                SelectArmy.SelectAllAttackSoldier();
                break;
            case FightCommonUI.ButtonFlag.unselectall:
                SelectArmy.UnselectAllSoldiers();
                break;
            default:
                break;
        }
    }

    public virtual bool CheckFirstDeploy()
    {
        // Returns true only on the first call. That call switches the return text, syncs the login
        // type and hides the command-state icons on every defense soldier.
        if (!hasDeployAny)
        {
            hasDeployAny = true;

            OnFirstDeploy();

            foreach (var soldier in SoldierUtil.defenseSoldierMap.Values)
            {
                soldier.ShowCommandStateIcon(false);
            }
            return true;
        }
        return false;
    }

    protected virtual void OnFirstDeploy()
    {
        FightCommonUI.Instance().SetReturnText("撤退");
        // Records the current login type as a change event and flushes all events at once.
        FightCtrl.instance.fightLogic.fightSync.AddChangeType(Singleton<FightModel>.Instance.CurrentType);
        fightSync.SyncAllEvent();
    }

    protected virtual void OnDeploySoldier(Soldier soldier, bool isHelp = false)
    {
        // The emitter scale comes from the soldier's "SoldierSize" config and is 1 when there is
        // none; float.Parse throws if the value is not numeric.
        lastDeployTime = Time.realtimeSinceStartup;
        var size = ArmyNatureData.GetValueByKey(soldier.StrId, "SoldierSize");
        var emitSize = size == null ? 1f : float.Parse(size.ToString());
        EffectManager.PlayParticle("e050", null, soldier.transform.position + new Vector3(0, 0.1f, 0), Quaternion.identity, emitSize, false);
        if (soldier.side == Side.attackSide)
        {
            attackSoldierAmount++;
        }
        // This is checked before AddRoundPopulation, so it matches the first main soldier of a
        // round.
        if (deployManager.roundDeployedPopulation == 0)
        {
            FightCommonUI.Instance().SetStatusBar("可部署兵力未满", false);
        }

        // Only main soldiers use round population; help soldiers just lower their own UI count.
        if (!isHelp)
        {
            deployManager.AddRoundPopulation(soldier.population);
            FightCommonUI.Instance().MinusSoldier(soldier.Type);
        }

        else
        {
            FightCommonUI.Instance().MinusSupportSoldier(soldier.Type);
        }
        FightCommonUI.Instance().SetPopulation(deployManager.leftRoundDeployedPopulation, deployManager.MaxRoundPopulation);

        var pos = soldier.GetV2Pos();

        if (fightSync != null)
        {
            fightSync.AddDeployEvent(soldier.ServerId);
        }

        // The status bar switches to full once the round reaches its cap after this soldier.
        if (deployManager.currRoundReachedMax)
        {
            FightCommonUI.Instance().SetStatusBar("可部署兵力已满", true);
        }
        // The soldier gets a replay id and a keyframe, then every soldier of its type and kind is
        // selected.
        AddSoldierForReplay(soldier);
        KeyState(null, soldier);

        SelectArmy.SelectTypeSolders(soldier.Type, true, soldier.isHelpSoldier);
    }

    /// <summary>
    /// Undo a deployed soldier with given type restore the progress before
    /// </summary>
    /// <param name="soldier"></param> 
    protected virtual void OnUndoDeploySoldier(Soldier soldier, bool isHelp = false)
    {
        // Reverses each step of OnDeploySoldier: the counters, the round population, the UI
        // counts, the sync event and the replay entry. It then destroys the soldier's GameObject
        // and plays the undo sound.
        lastDeployTime = Time.realtimeSinceStartup;
        if (soldier.side == Side.attackSide)
        {
            attackSoldierAmount--;
        }
        if (deployManager.roundDeployedPopulation == 0)
        {
            FightCommonUI.Instance().SetStatusBar("可部署兵力未满", false);
        }

        if (!isHelp)
        {
            deployManager.RemoveRoundPopulation(soldier.population);
            FightCommonUI.Instance().PlusSoldier(soldier.Type);
        }
        else
        {
            FightCommonUI.Instance().PlusSupportSoldier(soldier.Type);
        }
        FightCommonUI.Instance().SetPopulation(deployManager.leftRoundDeployedPopulation, deployManager.MaxRoundPopulation);

        var pos = soldier.GetV2Pos();

        if (fightSync != null)
        {
            fightSync.RemoveDeployEvent(soldier.ServerId);
        }

        if (deployManager.currRoundReachedMax)
        {
            FightCommonUI.Instance().SetStatusBar("可部署兵力已满", true);
        }
        RemoveSoldierForReplay(soldier);
        GameObject.Destroy(soldier.gameObject);

        AudioManager.PlayOnce("m304");
    }
    //-----------------------------------------------------
    public void KeyState(FightBuilding statChangedBuilding, Soldier actionChangedSoldier)
    {
        // Does nothing unless a replay is being recorded. Two null arguments mark a base keyframe,
        // which also stamps lastKeyTime.
        if (!ReplayManager.IsStarted)
        {
            return;
        }
        if (statChangedBuilding == null && actionChangedSoldier == null)
        {
            // Base
            lastKeyTime = Time.realtimeSinceStartup;
        }
        ReplayManager.AddKeyFrame(statChangedBuilding, actionChangedSoldier);
    }

    public void AddSoldierForReplay(Soldier soldier)
    {
        // Dictionary.Add throws on a duplicate key. The shared counter rises after every use, so
        // each id it hands out is new.
        soldier.ReplayId = replayId;
        AllSoldiers.Add(replayId, soldier);
        replayId++;
    }

    public void RemoveSoldierForReplay(Soldier soldier)
    {
        // Removes the soldier from the map and resets its ReplayId to 0.
        AllSoldiers.Remove(soldier.ReplayId);
        soldier.ReplayId = 0;
    }

    public void AddFbForReplay(FightBuilding fb)
    {
        // Uses the same counter as soldiers, so soldier and building ids never collide within a
        // run.
        fb.ReplayId = replayId;
        AllBuildings.Add(replayId, fb);
        replayId++;
    }
    //-----------------------------------------------------
    protected ArrayList DeployMap2ArrayList(Dictionary<string, object> deployMap)
    {
        // Turns a map of type to count (boxed long) into one Hashtable per entry, holding the
        // level-1 icon, level 1 and the count.
        ArrayList ret = new ArrayList();
        foreach (KeyValuePair<string, object> item in deployMap)
        {
            string icon = ArmyNatureInfo.GetIcon(UtilString.GetIdFromTypeLevel(item.Key, 1));
            int count = (int)(long)item.Value;
            int level = 1;

            Hashtable ht = new Hashtable();
            ht.Add("icon", icon);
            ht.Add("level", level);
            ht.Add("count", count);
            ret.Add(ht);
        }
        return ret;
    }

    public virtual bool IsPaused()
    {
        return paused;
    }

    public virtual void SetPause(bool pause)
    {
        paused = pause;
    }

    public virtual void PlayCameraInitEffect()
    {
    }

    public virtual void SetEnd()
    {
        // Only sets CityBuildingCtrl.IsPlayAnimation to true in the base class.
        CityBuildingCtrl.IsPlayAnimation = true;
    }

    protected void SetHeaderTime(bool visible)
    {
        var ctrl = FightCommonUI.Instance();
        ctrl.SetHeaderTime(visible);
    }

    /// <summary>
    /// 是否有掉落抢夺资源
    /// </summary>
    /// <param name="type"></param>
    /// <returns></returns>
    public bool IsDropRes(CapacityType type)
    {
        // Maps each resource type to its dropping counter; any other type returns false.
        switch (type)
        {
            case CapacityType.Mineral:
                return droppingMineral > 0;
            case CapacityType.Gas:
                return droppingGas > 0;
            case CapacityType.DarkMatter:
                return droppingDark > 0;
            default:
                return false;
        }

    }
}
