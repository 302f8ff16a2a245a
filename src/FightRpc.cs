/*
 * Static entry points that turn server RPC payloads into fights and pass a few fight requests back
 * to the server. Each Start method unpacks a List<object> payload by fixed index, builds the
 * matching fight-logic object, fills in its ids and player data, and hands it to
 * FightCtrl.InitInstance().Init. Each of them returns at once if FightCtrl.instance already
 * exists, so a start that arrives while a fight runs is dropped. EndFight and ExitFight go the
 * other way and do nothing when no fight exists. The remaining methods send requests through
 * TcpRpc or update the help-soldier counter.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

using Seldenor.Pathfinding;
using Sword;

public class FightRpc
{
    /// <summary>
    /// Payload: [index 0 not read here, fightData, heroInfo, battleId, attack power, defense
    /// power].
    /// </summary>
    public static void StartPVP(object rpcData)
    {
        UtilLog.LogNormal("StartPVP~~~~~~~");
        if (FightCtrl.instance != null)
        {
            return;
        }
		
        // A payload that is not a List<object> leaves listData null, and the index reads below
        // then throw NullReferenceException.
        List<object> listData = rpcData as List<object>;
		
        object fightData = listData[1];
        object heroInfo = listData[2];
        string battleId = listData[3] as string;
		// Convert.ToInt32 accepts the power whether it arrives boxed as int, long or double, and
		// throws OverflowException above Int32.MaxValue.
		int attackFightPower = System.Convert.ToInt32(listData[4]);
		int defFightPower = System.Convert.ToInt32(listData[5]);
		
        PVPFightLogic pvpFightLogic = new PVPFightLogic();
		
        //是否开启新集结系统
        if(FunctionConfig.IsNewRally == true)
        {
            Dictionary<string, object> heroInfoDic = heroInfo as Dictionary<string, object>;
            // Replaces heroInfo's "login" entry with the new-rally login config before heroInfo is
            // handed to Init.
            heroInfoDic["login"] = Singleton<ConfigManager>.Instance.GetLoginConfig().GetData();
        }
		
        pvpFightLogic.Init(fightData, heroInfo);
        pvpFightLogic.battleId = battleId;
        FightCtrl fightCtrl = FightCtrl.InitInstance();
        fightCtrl.Init(pvpFightLogic);
        // The fight powers are assigned only after FightCtrl.Init has already received the logic
        // object.
        pvpFightLogic.attackFightPower = attackFightPower;
        pvpFightLogic.defFightPower = defFightPower;


        // Shows the main-scene loading view and hides the PVE one; StartPVE and StartAP do the
        // opposite.
        StaticShowLoading.ShowStatic(staticType.mainScene, true);
        StaticShowLoading.ShowStatic(staticType.pveScene, false);

        //显示集结旗子
        Dictionary<string, object> userInfo = (Dictionary<string, object>)heroInfo;
        // The direct cast throws if heroInfo is not a Dictionary<string, object>, and the indexer
        // throws KeyNotFoundException if "population" is missing.
        GlobalDispatcher.Instance.Dispatch(RallyConfig.RefreshRallyMarkPVP, Util.ToInt(userInfo["population"]));
    
    }

    public static void StartChallengeFight(object rpcData)
    {
        UtilLog.LogNormal("StartChallenge~~~~~~~");
        if (FightCtrl.instance != null)
        {
            return;
        }
        // Payload: [battleId, fightData, heroInfo, type]. The logic's battleId field receives the
        // index 3 string, not the index 0 one.
        List<object> listData = rpcData as List<object>;
        string battleId = listData[0] as string;
        object fightData = listData[1];
        object heroInfo = listData[2];
        string typeChallengeFight = listData[3] as string;
        ChallengeLogic challengeFightLogic = new ChallengeLogic();
        challengeFightLogic.Init(fightData, heroInfo);
        challengeFightLogic.battleId = typeChallengeFight;
        FightCtrl fightCtrl = FightCtrl.InitInstance();
        fightCtrl.Init(challengeFightLogic);
    }

    public static void StartPVE(object rpcData)
    {
        UtilLog.LogNormal("StartPVE~~~~~~~~~~~~");
        if (FightCtrl.instance != null)
        {
            return;
        }

        List<object> listData = rpcData as List<object>;
        // (int)(long) requires the level to arrive boxed as long; a boxed int throws
        // InvalidCastException. The level is stored in FightModel first because the fuben lookup
        // and fubenId below read it back from there.
        Singleton<FightModel>.Instance.CurLevel = (int)(long)listData[0];
        object fightData = listData[1];
        object heroInfo = listData[2];

		
        Dictionary<string, object> heroData = heroInfo as Dictionary<string, object>;
        Dictionary<string, object> fubenData = ConfigFuBen.GetFuBenByID(Singleton<FightModel>.Instance.CurLevel) as Dictionary<string, object>;
        // Copies the level's "login" entry from the fuben config into heroInfo. If that config is
        // not a Dictionary<string, object>, fubenData is null and this line throws.
        heroData["login"] = fubenData["login"];
        heroInfo = heroData;

        PVEFightLogic pveFightLogic = new PVEFightLogic();
        pveFightLogic.fubenId = Singleton<FightModel>.Instance.CurLevel;
        pveFightLogic.Init(fightData, heroInfo);

        FightCtrl fightCtrl = FightCtrl.InitInstance();
        fightCtrl.Init(pveFightLogic);

        StaticShowLoading.ShowStatic(staticType.mainScene, false);
        StaticShowLoading.ShowStatic(staticType.pveScene, true);

    }

    public static void StartAP(object rpcData)
    {
        if (FightCtrl.instance != null)
        {
            return;
        }

        // Payload: [battleId, fightData, heroInfo]. The id is turned into a string with ToString
        // after Init, so any boxed type is accepted at index 0.
        List<object> listData = rpcData as List<object>;

        object fightData = listData[1];
        object heroInfo = listData[2];

        Dictionary<string, object> heroData = heroInfo as Dictionary<string, object>;
        // Uses the AP login config, not the rally one that StartPVP and StartArena use.
        heroData["login"] = Singleton<ConfigManager>.Instance.GetLoginAPConfig().GetData();
        heroInfo = heroData;

        APFightLogic pveFightLogic = new APFightLogic();
        pveFightLogic.Init(fightData, heroInfo);
        pveFightLogic.battleId = listData[0].ToString();


        FightCtrl fightCtrl = FightCtrl.InitInstance();
        fightCtrl.Init(pveFightLogic);

        StaticShowLoading.ShowStatic(staticType.mainScene, false);
        StaticShowLoading.ShowStatic(staticType.pveScene, true);

    }

    public static void StartArena(object rpcData)
    {
        UtilLog.LogNormal("StartArena~~~~~~~~~~~~");
        if (FightCtrl.instance != null)
        {
            return;
        }
        // Same layout as StartPVP, except that index 0 holds a battle id and the index 3 type
        // string becomes the logic's battleId.
        List<object> listData = rpcData as List<object>;
        string battleId = listData[0] as string;
        object fightData = listData[1];
        object heroInfo = listData[2];
        string type = listData[3] as string;
        int attackFightPower = System.Convert.ToInt32(listData[4]);
        int defFightPower = System.Convert.ToInt32(listData[5]);
        ArenaFightLogic arenaFightLogic = new ArenaFightLogic(); 
        //新集结系统
        if (FunctionConfig.IsNewRally == true)
        {
            Dictionary<string, object> heroInfoDic = heroInfo as Dictionary<string, object>;
            heroInfoDic["login"] = Singleton<ConfigManager>.Instance.GetLoginConfig().GetData();
        }


        arenaFightLogic.Init(fightData, heroInfo);
        arenaFightLogic.battleId = type;
        FightCtrl fightCtrl = FightCtrl.InitInstance();
        fightCtrl.Init(arenaFightLogic);
        // Arena state is cleared only after the new fight controller has been initialised with the
        // arena logic.
        ArenaCtrl.Clear();
        arenaFightLogic.attackFightPower = attackFightPower;
        arenaFightLogic.defFightPower = defFightPower;

        Dictionary<string, object> userInfo = (Dictionary<string, object>)heroInfo;
        GlobalDispatcher.Instance.Dispatch(RallyConfig.RefreshRallyMarkPVP, Util.ToInt(userInfo["population"]));
    }

    public static void StartEvp(object rpcData)
    {
        UtilLog.LogNormal("StartEvp~~~~~~~~~~~~");
        if (FightCtrl.instance != null)
        {
            return;
        }
        // Payload: [evpId boxed as long, defender player info, fightData]. Unlike the other
        // starts, Init receives the player info first and the fight data second.
        List<object> listData = rpcData as List<object>;
        int evpId = (int)(long)listData[0];
        Dictionary<string, object> dfPlayerInfo = listData[1] as Dictionary<string, object>;
        // Overwrites the defender's info with fixed values: level 1, name "EVP" plus the id (evpId
        // 7 gives "EVP7"), one mine and one cash with caps of one, no dark resource, main building
        // level 0 and population 9999. The values are boxed as long, matching how this class
        // unboxes other payload numbers.
        dfPlayerInfo["level"] = (long)1;
        dfPlayerInfo["name"] = "EVP" + evpId;
        dfPlayerInfo["mine"] = (long)1;
        dfPlayerInfo["maxMine"] = (long)1;
        dfPlayerInfo["cash"] = (long)1;
        dfPlayerInfo["maxCash"] = (long)1;
        dfPlayerInfo["dark"] = (long)0;
        dfPlayerInfo["maxDark"] = (long)0;
        dfPlayerInfo["mainBuildLevel"] = (long)0;
        dfPlayerInfo["population"] = (long)9999;

        object fightData = listData[2];
        EvpFightLogic evpFightLogic = new EvpFightLogic();
        evpFightLogic.evpId = evpId;
        evpFightLogic.Init(dfPlayerInfo, fightData);
        FightCtrl fightCtrl = FightCtrl.InitInstance();
        fightCtrl.Init(evpFightLogic);
    }
    //与StartEvp几乎完全一致，只是将logicEvp换为logicDefense
    public static void StartDefense(object rpcData)
    {
        UtilLog.LogNormal("StartEvp~~~~~~~~~~~~");
        if (FightCtrl.instance != null)
        {
            return;
        }
        List<object> listData = rpcData as List<object>;
        int evpId = (int)(long)listData[0];
        // Index 3 carries the fuben id, so the payload here is [evpId, player info, fightData,
        // fubenId]; the rest follows StartEvp.
        int fubenId = UtilList.ToInt(listData, 3);
        Dictionary<string, object> dfPlayerInfo = listData[1] as Dictionary<string, object>;
        dfPlayerInfo["level"] = (long)1;
        dfPlayerInfo["name"] = "EVP" + evpId;
        dfPlayerInfo["mine"] = (long)1;
        dfPlayerInfo["maxMine"] = (long)1;
        dfPlayerInfo["cash"] = (long)1;
        dfPlayerInfo["maxCash"] = (long)1;
        dfPlayerInfo["dark"] = (long)0;
        dfPlayerInfo["maxDark"] = (long)0;
        dfPlayerInfo["mainBuildLevel"] = (long)0;
        dfPlayerInfo["population"] = (long)9999;

        object fightData = listData[2];
        LogicDefense logicDefense = new LogicDefense();
        logicDefense.evpId = evpId;
        logicDefense.fubenId = fubenId;
        logicDefense.Init(dfPlayerInfo, fightData);
        FightCtrl fightCtrl = FightCtrl.InitInstance();
        fightCtrl.Init(logicDefense);
    }

    public static void UpdateUIHelpSoldierTimes(object rpcData)
    {
        UtilLog.LogNormal("UpdateUIHelpSoldierTimes~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~");
        // The remaining count must arrive boxed as long; any other boxed type throws
        // InvalidCastException.
        int leftTimes = (int)(long)rpcData;
        FightChooseCtrl.SetLeftYuanBingTimes(leftTimes);
    }

    public static void ReqLeftHelpSoldierTimes()
    {
        UtilLog.LogNormal("ReqLeftHelpSoldierTimes~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~");
        TcpRpc.Call(RpcDispatch.RPC_SERVER_HELP_SOLDIER_TIMES, string.Empty);
    }

    public static void EndFight(object rpcData)
    {
        // A repeated end message arriving after the fight has gone does nothing here.
        if (FightCtrl.instance == null)
        {
            return;
        }

        FightCtrl.instance.EndFight(rpcData);
    }

    public static void ExitFight()
    {
        UtilLog.LogNormal("FightRpc ExitFight~~~~~~~~~~~~~~~~");
        FightCtrl fightCtrl = FightCtrl.instance;
        if (fightCtrl == null)
        {
            return;
        }
        fightCtrl.ExitFight();
    }

    /// <summary>
    /// 启动矿战
    /// </summary>
    /// <param name="rpcData"></param>
    public static void StartKuanzhanFight(object rpcData)
    {
        if (FightCtrl.instance != null)
        {
            return;
        }
        // Index 0 is the star index. An unowned star (ownerID 0 or below) reads [star, fightData,
        // heroInfo] and starts a PVE fight with fubenId 0; an owned one also reads battleId and
        // the two powers at indices 3 to 5 and starts a PVP fight.
        List<object> listData = rpcData as List<object>;
        int starIndex = System.Convert.ToInt32(listData[0]);
        SpaceDataManager sdm = SpaceDataManager.GetInstance();
        SpaceDataManager.Star star = sdm.GetStar(starIndex);
        // An unknown star is logged and no fight starts, so FightCtrl.instance stays unset.
        if (SpaceDataManager.Star.IsNull(star))
        {
            UtilLog.LogException("no star when star kuanzhan:" + starIndex);
            return;
        }
        if (star.ownerID <= 0)
        {
            object fightData = listData[1];
            object heroInfo = listData[2];
            int fubenId = 0;
            KuangzhanPVE pveFightLogic = new KuangzhanPVE();
            pveFightLogic.fubenId = fubenId;
            pveFightLogic.Init(fightData, heroInfo);

            FightCtrl fightCtrl = FightCtrl.InitInstance();
            fightCtrl.Init(pveFightLogic);
        }
        else
        {
            object fightData = listData[1];
            object heroInfo = listData[2];
            string battleId = listData[3] as string;
            int attackFightPower = System.Convert.ToInt32(listData[4]);
            int defFightPower = System.Convert.ToInt32(listData[5]);
            KuanzhanPVP pvpFightLogic = new KuanzhanPVP();
            pvpFightLogic.Init(fightData, heroInfo);
            pvpFightLogic.battleId = battleId;
            pvpFightLogic.attackFightPower = attackFightPower;
            pvpFightLogic.defFightPower = defFightPower;
            FightCtrl fightCtrl = FightCtrl.InitInstance();
            fightCtrl.Init(pvpFightLogic);
        }

    }


    public static void ReqEndFight()
    {
        TcpRpc.ReqEndFight();
    }
    public static void SendInviteFight()
    {
        TcpRpc.Call(RpcDispatch.RPC_SERVER_INVITE_FIGHT, string.Empty);
    }
    public static void SyncClientTime()
    {
        // While the newbie guide runs, no sync goes out. The warning log and the call each read
        // the server time separately.
        if (NewbieGuide.NewbieGuideCtrl.IsRunningGuide())
        {
            return;
        }
        UtilLog.LogWarning("SyncClientTime:" + TimeManager.GetServerTime());
        TcpRpc.SyncClientTime(TimeManager.GetServerTime());
    }

    public static void SendQuit()
    {
    }
}
