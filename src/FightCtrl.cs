/*
 * Runs a fight as a single MonoBehaviour held in the static instance, whose presence means a fight
 * is under way. Start entry points refuse while instance is set. They call InitInstance to enter
 * or re-enter the fight scene, which is expected to produce instance, and hand it a FightLogic
 * through Init; from then on FixedUpdate counts frames and drives the logic's heartbeat. Exit
 * paths destroy every soldier and fight building, clear SoldierUtil, FBManager and the radar,
 * destroy the object and null instance. ExitFight then switches scene, while _JustExitFight leaves
 * the next step to callers that poll instance until it is null and then ask the server for the
 * next fight.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Sword;

public class FightCtrl : MonoBehaviour
{
    public enum FightType
    {
        TeachFight,
        EvpFight,
        Other,
        PvpFight,
    }
    /// <summary>
    /// Static, so it outlives the component: StartExercise sets it to PvpFight and ExitFight resets
    /// it to Other.
    /// </summary>
    public static FightType fightType = FightType.Other;

    /// <summary>
    /// Non-null only between scene setup and the last teardown step. Every start guard, IsFighting
    /// and InFightScene read it, and the Into coroutines wait for it to become null.
    /// </summary>
    public static FightCtrl instance;
    public static bool IsExitingFight = false;

    /// <summary>
    /// Counts FixedUpdate ticks while a logic is attached. Each fight gets a fresh component, so
    /// the count starts again at zero.
    /// </summary>
    public int Frame { get; set; }
    public FightLogic fightLogic;
    public bool isAutoAI = false;

    // gesture
    private FightGesture fightGesture;

    /// <summary>
    /// Write-only. The value is pushed to every soldier in soldierList and in both side maps, and
    /// to every fight building; a soldier held in more than one collection just receives the same
    /// value again.
    /// </summary>
    public static bool IsPause
    {
        set
        {
            foreach (Soldier sol in SoldierUtil.soldierList)
            {
                sol.IsPause = value;
            }
            foreach (KeyValuePair<int, Soldier> kv in SoldierUtil.attackSoldierMap)
            {
                kv.Value.IsPause = value;
            }
            foreach (KeyValuePair<int, Soldier> kv in SoldierUtil.defenseSoldierMap)
            {
                kv.Value.IsPause = value;
            }
            foreach (FightBuilding fb in FBManager.Instance().fightBuildingMap.Values)
            {
                fb.IsPause = value;
            }
        }
    }

    #region 公用静态方法

    /// <summary>
    /// Dialog callback: only a confirmed choice sends the invite.
    /// </summary>
    public static void InviteFightCb(bool isSure, object paras)
    {
        if (!isSure)
        {
            return;
        }
        FightRpc.SendInviteFight();
    }

    /// <summary>
    /// A null or empty id returns silently. An empty soldier map shows a tip and sends nothing.
    /// </summary>
    public static void ChallengeInviteFight(string opponentId)
    {
        if (opponentId == null || opponentId.Length == 0)
        {
            return;
        }

        if (SoldierUtil.soldierMap.Count == 0)
        {
            TinyTip.Instance().SetTip("没有士兵,不能挑战约战!");
            return;
        }

        UtilLog.LogDebug(@"ChallengeInviteFight~~~~~~~~~~" + opponentId);
        TcpRpc.ChallengeInviteFight(opponentId);
    }

    /// <summary>
    /// The soldier check runs before the in-fight check, so with no soldiers the tip appears even
    /// during a fight.
    /// </summary>
    public static void StartExercise()
    {
        if (SoldierUtil.soldierMap.Count == 0)
        {
            TinyTip.Instance().SetTip("没有士兵,不能进行演练!");
            return;
        }

        if (instance != null)	// already in fight
        {
            return;
        }

        // The exercise reads the city's buildings and soldiers, which the scene switch clears, so
        // it is set up before InitInstance; it lands on the own base as a raid does (the Login table).
        ExerciseLogic el = new ExerciseLogic();
        fightType = FightType.PvpFight;
        el.Init(null, new Dictionary<string, object> { { "login", Singleton<ConfigManager>.Instance.GetLoginConfig().GetData() } });
        FightCtrl fc = FightCtrl.InitInstance();
        fc.Init(el);
    }

    /// <summary>
    /// Calls through instance without a check, so this is valid only while a fight exists.
    /// </summary>
    public static void StaticRestartTeachFight(int teachFightId)
    {
        UtilLog.LogDebug("StaticRestartTeachFight~~~~~~~~~~~~~~~~~~~~~~~~");
        instance.RestartTeachFight(teachFightId);
    }

    /// <summary>
    /// Unlike StartExercise, this creates the instance before building the logic, and gives the
    /// logic no attack or defense data.
    /// </summary>
    public static void StartTeachFight(int teachFightId)
    {
        if (instance != null) // already in fight
        {
            return;
        }

        FightCtrl fc = FightCtrl.InitInstance();
        TeachFightLogic tfl = new TeachFightLogic();
        tfl.teachFightId = teachFightId;
        tfl.Init(null, null);
        fc.Init(tfl);
    }

    //开启AI
    public void OnAutoAIOn()
    {
        foreach (KeyValuePair<int, Soldier> kv in SoldierUtil.attackSoldierMap)
        {
            Soldier soldier = kv.Value;
            if (soldier == null)
            {
                continue;
            }
            //读取之前的指令
            if (soldier.order != null && soldier.order.orderType != OrderType.PositionDefense)
            {
                continue;
            }
            soldier.order = null;
            soldier.moveHandler.Stop();
            soldier.action = null;
            soldier.PlayStandAni();
        }
    }

    //关闭AI
    public void OnAutoAIOff()
    {
        foreach (KeyValuePair<int, Soldier> kv in SoldierUtil.attackSoldierMap)
        {
            Soldier soldier = kv.Value;
            if (soldier == null)
            {
                continue;
            }
            soldier.order = null;
            soldier.moveHandler.Stop();
            soldier.action = null;
            soldier.PlayStandAni();
            
        }
    }

    /// <summary>
    /// The flag flips first, so the UI and the On/Off handlers both see the new state.
    /// </summary>
    public void ReverseAutoAI()
    {
        isAutoAI = !isAutoAI;
        FightCommonUI fbc = FightCommonUI.Instance();
        fbc.SetAutoUI(isAutoAI);
        if (isAutoAI)
        {
            OnAutoAIOn();
        }
        else
        {
            OnAutoAIOff();
        }
    }

    public static void StartNewbieFight(object atkData, object defData)
    {
        if (instance != null)	// already in fight
        {
            return;
        }

        FightCtrl fc = FightCtrl.InitInstance();
        NewbieFight nf = new NewbieFight();
        nf.Init(atkData, defData);
        fc.Init(nf);
    }

    public static void StartNewbieEvp(object atkData, object defData)
    {
        if (instance != null)	// already in fight
        {
            return;
        }

        FightCtrl fc = FightCtrl.InitInstance();
        NewbieEvpLogic nel = new NewbieEvpLogic();
        nel.Init(atkData, defData);
        fc.Init(nel);
    }

    // 解决 dialog gusture 问题
    public static void RemoveFightGusture()
    {
        if (!instance)
        {
            return;
        }

        if (instance.gameObject.GetComponent<FightGesture>())
        {
            Object.Destroy(instance.gameObject.GetComponent<FightGesture>());
        }
    }

    /// <summary>
    /// Help soldier updates that arrive outside a fight are dropped.
    /// </summary>
    public static void UpdateHelpSoldiers(object rpcData)
    {
        if (instance != null)
        {
            instance.fightLogic.UpdateHelpSoldierInfo(rpcData);
        }
    }




    public static bool InFightScene()
    {
        return (instance != null);
    }


    #endregion

    #region 创建入口

    // 此方法返回null，代表创建战斗初始化未通过。不需要战斗销毁流程
    // 战斗初始化通过需要在外部初始化fightlogic
    public static FightCtrl InitInstance()
    {
        if (instance)
        {
            return null;
        }

        // The scene switch is expected to create the instance and run Start, which sets the
        // gesture.
        // A fight after a fight (next target, fight again) stays in the fight scene, so the scene is entered anew.
        if (Sword.Singleton<SceneManager>.Instance.CurrentType == SceneType.Fight)
        {
            Sword.Singleton<SceneFight>.Instance.Init();
        }
        else
        {
            Sword.Singleton<SceneManager>.Instance.GoToScene(SceneType.Fight);
        }

        // instance listen Start create
        return instance;
    }

    // 士兵血量发生变化切由血量变为0
    public static void OnSoldierHpChange(Soldier soldier, int oldHp)
    {
        // 战斗进程不正常或者战斗结束士兵血量会变为0
        if (instance == null || instance.fightLogic == null)
        {
            return;
        }
        instance.fightLogic.OnSoldierHpChange(soldier, oldHp);
    }

    // 建筑血量发生变化
    public static void OnBuildHpChange(FightBuilding fightBuilding, int oldHp)
    {
        // 战斗进程不正常或者战斗结束士兵血量会变为0
        if (instance == null || instance.fightLogic == null)
        {
            return;
        }
        instance.fightLogic.OnBuildHpChange(fightBuilding, oldHp);
    }

    /// <summary>
    /// Removes any gesture already on the object before adding one, so exactly one FightGesture is
    /// attached.
    /// </summary>
    public void Start()
    {
        // add gusture
        FightGesture fg = instance.gameObject.GetComponent<FightGesture>();
        if (fg)
        {
            Object.Destroy(fg);
        }
        fightGesture = instance.gameObject.AddComponent<FightGesture>();
    }

    public void Init(FightLogic fightLogic)
    {
        UtilLog.LogNormal("enter fight");
        this.fightLogic = fightLogic;
    }


    #endregion

    #region 战斗逻辑处理

    /// <summary>
    /// Returns the new soldier only for a normal deploy. The result is null when no logic is set or
    /// when a help soldier is placed, because DeployHelpSoldier's result is not kept.
    /// </summary>
    public Soldier DeploySoldier(string type, UnityEngine.Vector2 pos)
    {
        Soldier soldier = null;
        if (fightLogic == null)
        {
            return soldier;
        }

        FarmerCrystal.RunningBack();

        if (FightCommonUI.Instance().IsSupportSelected() == false)
        {
            soldier = fightLogic.DeploySoldier(type, pos);
        }
        else if (FightCommonUI.Instance().IsSupportSelected() == true)
        {
            fightLogic.DeployHelpSoldier(type, pos);
        }
        return soldier;
    }

    /// <summary>
    /// Any non-null logic shows the loading screen. Exit paths call this before they null
    /// fightLogic.
    /// </summary>
    public static bool CanShowLoading(FightLogic fl)
    {
        if (fl == null)
        {
            return false;
        }

        return true;
    }

    public static void OnOperateSoldier(Soldier soldier, Order order)
    {

    }

    #endregion

    #region 战斗销毁逻辑

    /// <summary>
    /// Tears down in a single frame, without clearing UI or effects and without changing scene.
    /// fightLogic is nulled first so FixedUpdate stops driving it; Object.Destroy takes effect at
    /// the end of the frame.
    /// </summary>
    public void Clear()
    {
        fightLogic = null;
        foreach (KeyValuePair<int, Soldier> kv in SoldierUtil.soldierMap)
        {
            int id = kv.Key;
            Soldier soldier = kv.Value;
            if (soldier != null)
            {
                Object.Destroy(soldier.gameObject);
            }
        }
        SoldierUtil.Clear();

        foreach (KeyValuePair<int, FightBuilding> kv in FBManager.Instance().fightBuildingMap)
        {
            int id = kv.Key;
            FightBuilding fightBuilding = kv.Value;
            if (fightBuilding != null)
            {
                Object.Destroy(fightBuilding.gameObject);
            }
        }
        FightRadar.Clear();
        FBManager.Clear();

        if (instance != null)
        {
            Object.Destroy(instance.gameObject);
        }

        instance = null;
    }

    /// <summary>
    /// Steps run in order: read the logic's scene and backToHome, end it, show loading, clear UI,
    /// then null fightLogic. Destruction is then spread over frames by the yields, and the scene
    /// switch comes last. CurStarId is cleared unless the fight returns to the Galaxy scene.
    /// </summary>
    IEnumerator _ExitFight()
    {    
        Sword.Singleton<DungeonModel>.Instance.CurDungeon = null;
        SceneType sceneType = fightLogic.GetSceneType();
        if (sceneType != SceneType.Galaxy)
        {
            Sword.Singleton<SceneGalaxy>.Instance.CurStarId = null;
        }

        // backToHome is nullable; null counts as false. It is read here because fightLogic is
        // nulled before the scene switch needs it.
        bool backToHome = fightLogic.backToHome == null ? false : (bool)fightLogic.backToHome;

        if (fightLogic != null)
        {
            fightLogic.SetEnd();
        }

        if (CanShowLoading(fightLogic))
        {
            Loading.BeginShow(Loading.LoadingType.FightProgress);
        }

	    FightDialog.Clear();

        if (fightLogic != null)
        {
            fightLogic.ClearUI();
        }

        fightLogic = null;

        // One frame passes between clearing UI and destroying soldiers, and another before
        // buildings; the heartbeat has already stopped because fightLogic is null.
        yield return null;

        foreach (KeyValuePair<int, Soldier> kv in SoldierUtil.soldierMap)
        {
            int id = kv.Key;
            Soldier soldier = kv.Value;
            if (soldier != null)
            {
                Object.Destroy(soldier.gameObject);
            }
        }
        SoldierUtil.Clear();

        yield return null;

        foreach (KeyValuePair<int, FightBuilding> kv in FBManager.Instance().fightBuildingMap)
        {
            int id = kv.Key;
            FightBuilding fightBuilding = kv.Value;
            if (fightBuilding != null)
            {
                Object.Destroy(fightBuilding.gameObject);
            }
        }

        yield return null;

        FightRadar.Clear();
        FBManager.Clear();

        if (instance != null)
        {
            Object.Destroy(instance.gameObject);
        }

        // From here the start guards pass again. Any new fight started now sees empty soldier and
        // building maps.
        instance = null;

        FightCommonUI.Clear();

        EffectManager.CleanFightEffects();
        BulletManager.CleanFightBullets();
        AudioManager.CleanFightAudio();

        // Unused assets are unloaded and the GC runs only after every fight object has been
        // destroyed, so their resources can be freed.
        AssetManager.ClearUnuseResouce();
        System.GC.Collect();

        // true goes to the main city; otherwise the scene the logic reported, read before the
        // logic was ended.
        if (backToHome)
        {
            Sword.Singleton<SceneManager>.Instance.GoToScene(SceneType.MainCity);
        }
        else
        {
            Sword.Singleton<SceneManager>.Instance.GoToScene(sceneType);
        }
        RoleController.InitLoginGameData();
    }

    /// <summary>
    /// Same teardown as the exit coroutine, done within one call. It shows no loading, switches no
    /// scene and does not clean effects, bullets or audio.
    /// </summary>
    public void ExitFightSync()
    {
        FightDialog.Clear();

        if (fightLogic != null)
        {
            fightLogic.ClearUI();
        }

        fightLogic = null;

        foreach (KeyValuePair<int, Soldier> kv in SoldierUtil.soldierMap)
        {
            int id = kv.Key;
            Soldier soldier = kv.Value;
            if (soldier != null)
            {
                Object.Destroy(soldier.gameObject);
            }
        }
        SoldierUtil.Clear();

        foreach (KeyValuePair<int, FightBuilding> kv in FBManager.Instance().fightBuildingMap)
        {
            int id = kv.Key;
            FightBuilding fightBuilding = kv.Value;
            if (fightBuilding != null)
            {
                Object.Destroy(fightBuilding.gameObject);
            }
        }

        FightRadar.Clear();
        FBManager.Clear();

        Object.Destroy(instance.gameObject);

        instance = null;

        FightCommonUI.Clear();
        AssetManager.ClearUnuseResouce();
        System.GC.Collect();
    }

    /// <summary>
    /// Teardown for chaining into another fight: no scene switch and no common UI clear. Callers
    /// detect the end by polling instance.
    /// </summary>
    private IEnumerator _JustExitFight()
    {
        if (CanShowLoading(fightLogic))
        {
            Loading.BeginShow(Loading.LoadingType.FightProgress);
        }

        if (fightLogic != null)
        {
            fightLogic.ClearUI();
        }

        fightLogic = null;

        yield return null;

        foreach (KeyValuePair<int, Soldier> kv in SoldierUtil.soldierMap)
        {
            int id = kv.Key;
            Soldier soldier = kv.Value;
            if (soldier != null)
            {
                Object.Destroy(soldier.gameObject);
            }
        }
        SoldierUtil.Clear();

        yield return null;

        foreach (KeyValuePair<int, FightBuilding> kv in FBManager.Instance().fightBuildingMap)
        {
            int id = kv.Key;
            FightBuilding fightBuilding = kv.Value;
            if (fightBuilding != null)
            {
                Object.Destroy(fightBuilding.gameObject);
            }
        }

        yield return null;

        FightRadar.Clear();
        FBManager.Clear();

        Object.Destroy(instance.gameObject);
        instance = null;
    }

    /// <summary>
    /// StartCoroutine runs _ExitFight up to its first yield at once, so the logic is ended and its
    /// UI cleared before the guide stops and fightType resets.
    /// </summary>
    public void ExitFight()
    {
        StartCoroutine(_ExitFight());
        FightGuide.StopGuide();
        fightType = FightType.Other;
    }

    /// <summary>
    /// A backToHome value the logic already set wins; only an unset one becomes false.
    /// </summary>
    public static void StaticExitFight()
    {
        if (instance == null)
        {
            return;
        }

        if (instance.fightLogic != null)
        {
            if (instance.fightLogic.backToHome == null)
            {
                instance.fightLogic.backToHome = false;
            }
        }

        instance.ExitFight();
    }

    public static void StaticExitFightAndRun(Main.RunAfterInitDelegate cb)
    {
        if (instance == null)
        {
            return;
        }

        if (instance.fightLogic != null)
        {
           if (instance.fightLogic.backToHome == null)// 不赋值，其他通过界面退出都回城
           {
              instance.fightLogic.backToHome = true;
           } 
        }

        // The callback is stored before the exit starts.
        Main.onRunAfterInit = cb;
        instance.ExitFight();
    }

    #endregion

    /// <summary>
    /// yield return 1 waits one frame like null. _JustExitFight yields three times before nulling
    /// instance, so the request goes out no earlier than three frames later.
    /// </summary>
    public IEnumerator IntoPvpFightNext()
    {
        StartCoroutine(_JustExitFight());
        FightGuide.StopGuide();

        while (instance != null)
        {
            yield return 1;
        }

        TcpRpc.ReqStartPVPNext(false);
    }

    /// <summary>
    /// Waits for the old fight to vanish so StartTeachFight's in-fight guard passes.
    /// </summary>
    IEnumerator _RestartTeachFight(int teachFightId)
    {
        StartCoroutine(_JustExitFight());

        while (instance != null)
        {
            yield return 1;
        }

        StartTeachFight(teachFightId);
    }

    public void RestartTeachFight(int teachFightId)
    {
        UtilLog.LogDebug("RestartTeachFight~~~~~~~~");
        StartCoroutine(_RestartTeachFight(teachFightId));
    }

    public IEnumerator IntoEvpFight(int evpid)
    {
        StartCoroutine(_JustExitFight());
        FightGuide.StopGuide();

        while (instance != null)
        {
            yield return 1;
        }

        TcpRpc.ReqStartEVP(evpid);
    }

    public IEnumerator IntoPveFight(int level)
    {
        StartCoroutine(_JustExitFight());
        FightGuide.StopGuide();

        while (instance != null)
        {
            yield return 1;
        }

        TcpRpc.ReqStartPVE(level);
    }

    /// <summary>
    /// Forwards the server result to the logic without a null check, so it must arrive while a
    /// logic is set.
    /// </summary>
    public void EndFight(object rpcData)
    {
        fightLogic.EndFight(rpcData);  
    }

	#region interface

    // 进入下个pvp战斗
    public static void IntoPvpNext()
    {
        if (instance != null)
        {
            instance.StartCoroutine(instance.IntoPvpFightNext());
        }
        else
        {
            TcpRpc.ReqStartPVPNext(false);
        }
    }

    public static void IntoEvp(int evpid)
    {
        if (instance != null)
        {
            instance.StartCoroutine(instance.IntoEvpFight(evpid));
        }
        else
        {
            TcpRpc.ReqStartEVP(evpid);
        }
    }

    /// <summary>
    /// Same pattern as IntoEvp, but requests the defense fight.
    /// </summary>
    public static void EnterDefense(int id)
    {
        if (instance != null)
        {
            instance.StartCoroutine(instance.EnterDefenseFight(id));
        }
        else
        {
            TcpRpc.ReqStartDefenseEVP(id);
        }
    }

    public IEnumerator EnterDefenseFight(int id)
    {
        StartCoroutine(_JustExitFight());
        FightGuide.StopGuide();
        while (instance != null)
        {
            yield return 1;
        }
		TcpRpc.ReqStartDefenseEVP(id);
    }

    public static void IntoPve(int level)
    {
        // 结算界面读 CurDungeon 的奖励, 下一关/重新战斗也要换成这一关
        Singleton<DungeonModel>.Instance.CurDungeon = new DungeonItemInfo { Id = level };
        if (instance != null)
        {
            instance.StartCoroutine(instance.IntoPveFight(level));
        }
        else
        {
            TcpRpc.ReqStartPVE(level);
        }
    }

    /// <summary>
    /// Same test as InFightScene.
    /// </summary>
    public static bool IsFighting()
    {
        return instance != null;
    }

    public void StartFight()
    {

    }

    public void IncrCurrFrameOrderCount()
    {
    }

    /// <summary>
    /// Places no limit on new orders.
    /// </summary>
    public bool CanRequestNewOrder()
    {
        return true;
    }

    #endregion

    #region game loop

	// handle heartbeat
    public void FixedUpdate()
    {
        if (fightLogic == null)
        {
            return;
        }

        // Frame, change every fixedupdate
        SCUpdate();


    }

    private void SCUpdate()
    {
        // The frame is counted before the heartbeat, so the heartbeat sees the incremented value.
        Frame++;

        // The heartbeat still runs in the end stage and while paused; the checks below only skip
        // work after it, and none follows yet. An exercise's heartbeat can end and exit the fight.
        fightLogic.HeartBeatTemplate();
        
        if (fightLogic == null || fightLogic.stage == FightStage.end)
        {
            return;
        }

        if (fightLogic.IsPaused())
        {
            return;
        }
    }

    #endregion

    // 战斗方式封装 如过某个建筑的特效全部都是 BEFFECT*，就可以添加在此处
    public static void JustShowBEffect(FightBuilding fb)
    {
        if (fb.BldType == "b1004" || fb.BldType == "b1005" || fb.BldType == "b1006")
        {
            Transform[] childs = fb.transform.GetComponentsInChildren<Transform>();
            for (int i = 0; i < childs.Length; i++)
            {
                if (childs[i].name.EndsWith("a") || childs[i].name.EndsWith("c"))
                {
                    childs[i].gameObject.SetActive(false);
                }
            }
        }
    }
}
