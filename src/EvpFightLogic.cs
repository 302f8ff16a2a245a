/*
 * Runs a defence fight identified by evpId. Init loads the strategy entries for that id and
 * creates one deploy point per distinct position. InitUI shows a wait window, and its play button
 * calls OnPrepareEnd, which adds an EvpArmy component and tells each deploy point to start
 * spawning. Building losses raise a destroy percentage, and the result is forced at 50 percent or
 * when the player has no soldiers left. EndFight waits two seconds, then tears down deploy points,
 * the controller state and the EvpArmy component, and shows a win or fail window. Building damage,
 * deployments and state changes are queued on fightSync.
 */
using UnityEngine;
using Sword;
using System.Collections.Generic;
using System;

public class EvpFightLogic : FightLogic
{
    public int evpId;
    float endPrepareTime;
    List<GameObject> deploysoldierpointlist = new List<GameObject>();
    /// <summary>
    /// Holds the strategy entries for evpId. Each entry is an object array: x, y, unit id, level,
    /// and a four-number deploy point position.
    /// </summary>
    private object[] fightData = null;

    protected void OnPrepareEnd()
    {
        stage = FightStage.started;
        // As LogicDefense.StartBattle: units act once the fight has started.
        FightModel.Instance.unitState = UnitState.StateStart;
        endPrepareTime = Time.realtimeSinceStartup;
        IntoEvpFighting();
    }

    protected void ModifyCountDownSeconds(int leftTime)
    {
        EvpFightUI.ModifyEvpWaitWndLeftTime(leftTime);
    }
    public override void EndFight(object rpcData)
    {
        base.EndFight(rpcData);
        // The result window is delayed by two seconds; rpcData is passed on to _EndFight
        // unchanged.
        TimeManager.RunAfterTime(2, _EndFight, rpcData);
    }
    public void _EndFight(object rpcData)
    {
        DestroyAllDeploySoldierPoint();
        EvpCtrl.Clear();
        AlertDialog.Close();
        if (FightCtrl.instance.gameObject.GetComponent<EvpArmy>())
        {
            GameObject.Destroy(FightCtrl.instance.gameObject.GetComponent<EvpArmy>());
        }

        List<object> itemList = (List<object>)rpcData;
        stage = FightStage.end;
        // A zero in element 0 opens the fail window; any other value opens the win window.
        int notTimeOut = (int)(Int64)itemList[0];
        int buildingCountInFight = (int)(Int64)itemList[1];
        if (notTimeOut == 0)
        {
            EvpFightUI.InitEvpEndFailWnd((UIEventManager.UIEventCallback)OnFightLostHomeBtn, (UIEventManager.UIEventCallback)(OnFightLostRestartBtn), evpId);
        }
        else
        {
            EvpFightUI.InitEvpEndWinWndById((UIEventManager.UIEventCallback)OnFightWinCertainBtn, (UIEventManager.UIEventCallback)OnFightLostHomeBtn, (UIEventManager.UIEventCallback)OnFightWinCertainBtn, evpId);
        }
    }



    public override void InitUI()
    {
        // Replaces the base UI with the wait window; fighting only begins when its play button
        // calls EvpWaitWndPlayCallback.
        EvpFightUI.InitEvpWaitWndById(EvpWaitWndGoHomeCallback, EvpWaitWndPlayCallback, evpId);
        FightCtrl.RemoveFightGusture();
    }

    public override void Init(object attackData, object defenseData)
    {
        FightCtrl.fightType = FightCtrl.FightType.EvpFight;
        base.Init(attackData, defenseData);
        // fightData must be loaded before the deploy points are created, because
        // CreateDelplySoldierPoint reads it.
        fightData = (object[])EvpStrategyInfo.GetStrategy(evpId);
        CreateDelplySoldierPoint();
    }

    public override void StartFight()
    {
        fightStartTime = Time.realtimeSinceStartup;
        stage = FightStage.preparing;

        // Turns on auto AI and removes selection marks and command icons from every defense
        // soldier before the fight starts.
        FightCtrl.instance.isAutoAI = true;
        SelectArmy.Clear();
        foreach (Soldier soldier in SoldierUtil.defenseSoldierMap.Values)
        {
            soldier.ShowSelection(false,SoldierSelectColor.Defense);
            soldier.ShowCommandStateIcon(false);
        }
    }

    /// <summary>
    /// Left empty, so this mode has no per-tick countdown; the fight ends through building loss,
    /// soldier loss or the end request.
    /// </summary>
    public override void HeartBeat()
    {
       
        
    }

    void EvpWaitWndGoHomeCallback(object args)
    {
        EvpCtrl.Clear();
        SetResult();
        FightCtrl.StaticExitFight();
    }

    void EvpWaitWndPlayCallback(object args)
    {
        EvpFightUI.DestroyEvpWaitWnd();
        OnPrepareEnd();
    }

    void CreateDeploySoldierPoint(Vector4 pos)
    {
        GameObject deploysoldierpoint = (GameObject)FightManager.ClonePrefab(AssetManager.GetAsset("Building/DeploySoldierPoint.prefab"));
        deploysoldierpoint.GetComponent<DeploySoldierPoint>().SetPostion(pos);
        deploysoldierpointlist.Add(deploysoldierpoint);
    }

    void DestroyAllDeploySoldierPoint()
    {
        foreach (GameObject deploysoldierpoint in deploysoldierpointlist)
        {
            GameObject.Destroy(deploysoldierpoint);
        }
        deploysoldierpointlist.Clear();
    }

    /// <summary>
    /// Returns null, after only a debug log, when no soldier of that type is left. Otherwise it
    /// pops one from the deploy manager and spawns it as an attack soldier drawn with the defense
    /// selection colour.
    /// </summary>
    public override Soldier DeploySoldier(string type, Vector2 pos)
    {
        int num = deployManager.GetAmountByType(type);
        if (num == 0)
        {
            UtilLog.LogDebug("该兵种不足");
            return null;
        }

        AudioManager.PlayOnce("m141");
        DeploySoldierData deploySoldierData = deployManager.PopSoldier(type);
        Soldier soldier = SoldierUtil.NewAttackSoldier(
            deploySoldierData.id, deploySoldierData.type, deploySoldierData.level, deploySoldierData.hp, pos);

        soldier.ShowSelection(true, SoldierSelectColor.Defense);
        OnDeploySoldier(soldier);
        return soldier;
    }

    protected override void OnFirstDeploy()
    {
        UtilLog.LogNormal("OnFirstDeploy~~~~~~~");
        fightSync.SyncAllEvent();
        base.OnFirstDeploy();
    }

    /// <summary>
    /// Replaces the base handler. It plays the deploy effect slightly above the ground, counts
    /// attacking soldiers, and queues a deploy event for the server.
    /// </summary>
    protected override void OnDeploySoldier(Soldier soldier, bool isHelp = false)
    {
        EffectManager.Play(
                "e050",
                null,
                soldier.transform.position + new Vector3(0, 0.1f, 0),
                Quaternion.identity,
                Vector3.one, false
                );

        if (soldier.side == Side.ATTACK)
        {
            attackSoldierAmount++;
        }

        fightSync.AddDeployEvent(soldier.ServerId);
    }

    public override void OnBuildHpChange(FightBuilding fb, int oldHp)
    {
        // The HP lost is queued as a positive amount; a building reaching exactly 0 HP goes
        // through the destroy handling.
        int reducteHp = oldHp - fb.hp;
        fightSync.AddSubBuildHpEvent(fb.ServerId, oldHp - fb.hp);
        if (fb.hp == 0)
        {
            OnBuildingDestroy(fb);
        }
    }

    protected override void OnBuildingDestroy(FightBuilding fightBuilding)
    {
        fightBuilding.ReplayState = ReplayState.Dead;
        KeyState(fightBuilding, null);
        SimplePathFinder.Instance().DeleteBuilding(fightBuilding.WorldCoor, fightBuilding.Size);
        score += GetBuildingScore(fightBuilding);
        // The percentage is score times 100 divided by totalScore, cast to int. For example, score
        // 30 of 60 gives 50, which restarts the percent animation and forces the result.
        int newpercent = (int)(score * 100 / totalScore);
        EvpFightUI.ChangeEvpingDestroy(newpercent);
        if (newpercent >= 50)
        {
            
            GameObject go = GameObject.Find("UIRoot/Camera/Stretch/StretchPanel/EvpFighting/completed/precent");
            if (go)
            {
                go.animation.Stop();
                go.animation.Play();
            }
            SetResult();
        }
        CheckResult();
    }
    /// <summary>
    /// The early return skips EvpArmy.OnSoldierDead and CheckResult once no soldiers remain to
    /// deploy and none are alive.
    /// </summary>
    protected override void OnSoldierDead(Soldier soldier)
    {
        soldier.ReplayState = ReplayState.Dead;
        KeyState(null, soldier);
        if (soldier.side == Side.ATTACK)
        {
            attackSoldierAmount--;
        }

        if (deployManager.HasNoMoreSoldier() && attackSoldierAmount <= 0)
        {
            SetResult();
            return;
        }

        EvpArmy.OnSoldierDead(soldier);
        CheckResult();
    }
    public override void ClearUI()
    {
        DestroyAllDeploySoldierPoint();
        EvpFightUI.Clear();
    }

    /// <summary>
    /// Each strategy entry is sent to the deploy point at its recorded position. This requires that
    /// CreateDelplySoldierPoint created that point and that it has not been destroyed since.
    /// </summary>
    void IntoEvpFighting()
    {
        FightCtrl.instance.gameObject.AddComponent<EvpArmy>();
        stage = FightStage.started;
        EvpFightUI.DestroyEvpWaitWnd();
        EvpFightUI.InitEvpingWnd(OnIngBackHomeBtn, OnIngRepairHomeBtn, OnSelectAllBtn, OnUnSelectBtn, true);
        //将怪刷出来
        for (int i = 0, n = fightData.Length; i < n; ++i )
        {
            var temp = (object[])fightData[i];
            float x = (float)Convert.ToDouble(temp[0]);
            float y = (float)Convert.ToDouble(temp[1]);
            string id = (string)temp[2];
            int level = Convert.ToInt32(temp[3]);
            var pos = (object[])temp[4];
            // The position must match, component for component, a point created in Init, because
            // the lookup compares the whole Vector4.
            var deploysoldierpos = new Vector4((float)Convert.ToDouble(pos[0]), (float)Convert.ToDouble(pos[1]), (float)Convert.ToDouble(pos[2]), (float)Convert.ToDouble(pos[3]));
            UtilLog.LogDebug("get" + deploysoldierpos.ToString());
            GameObject deploysoldierpoint = GetHasDeploySoldierPoint(deploysoldierpos);
            deploysoldierpoint.GetComponent<DeploySoldierPoint>().StartDeploy(x, y, level, UtilString.GetTypeFromId(id));
            
        }
    }

    /// <summary>
    /// Entries that share the same four-number position reuse one deploy point, so three entries at
    /// one position create a single point.
    /// </summary>
    void CreateDelplySoldierPoint()
    {
        for (int i = 0, n = fightData.Length; i < n; ++i)
        {
            var temp = (object[])fightData[i];
            var tempPoint = (object[])temp[4];
            var deploysoldierpos = new Vector4((float)Convert.ToDouble(tempPoint[0]), (float)Convert.ToDouble(tempPoint[1]), (float)Convert.ToDouble(tempPoint[2]), (float)Convert.ToDouble(tempPoint[3]));
            if (GetHasDeploySoldierPoint(deploysoldierpos) != null)
            {
                continue;
            }
            UtilLog.LogDebug("create" + deploysoldierpos.ToString());
            CreateDeploySoldierPoint(deploysoldierpos);
        }

    }

    /// <summary>
    /// Linear search using Vector4.Equals on each stored point's position; returns null when
    /// nothing matches.
    /// </summary>
    GameObject GetHasDeploySoldierPoint(Vector4 pos)
    {
        for (int i = deploysoldierpointlist.Count, j = 0; j < i; j++)
        {
            if (deploysoldierpointlist[j].GetComponent<DeploySoldierPoint>().GetPostion().Equals(pos))
            {
                return deploysoldierpointlist[j];
            }
        }

        return null;
    }


    void OnIngBackHomeBtn(object args)
    {
        AlertDialog.ShowDialog(OnBackHomeBtn, args, "提示", "指挥官是否决定暂停本关防守？", new string[] { "确定", "返回" }, AlertDialog.Style.BeAttack);
    }

    void OnIngRepairHomeBtn(object args)
    {
        // The displayed cost grows by 100 for each earlier repair: after two repairs it shows 300.
        AlertDialog.ShowDialog(OnReapirHomeBtn, args, "提示", string.Format("指挥官是否需要使用[00FF00]{0}[-]军费,超时空修复基地？", (EvpCtrl.buy_fix_cnt + 1) * 100), new string[] { "确定", "返回" }, AlertDialog.Style.Pay);
    }

    void OnSelectAllBtn(object args)
    {
        EvpArmy.SelectAllDefendSoldier();
    }

    void OnUnSelectBtn(object args)
    {
        EvpArmy.UnselectAllSoldiers();
    }
    /// <summary>
    /// On confirm it flushes pending sync events, clears the controller state, and asks the server
    /// to shut the fight down before leaving.
    /// </summary>
    void OnBackHomeBtn(bool isSure, object args)
    {
        if (!isSure)
        {
            return;
        }
        fightSync.SyncAllEvent();
        EvpCtrl.Clear();
        TcpRpc.ReqEvpShutdown();
        FightCtrl.StaticExitFight();
    }

	/// <summary>
	/// Leaves without the shutdown request; used after the final level has been cleared.
	/// </summary>
	void OnReturnHomeBtn(bool isSure, object args)
	{
		if (!isSure)
		{
			return;
		}
		EvpCtrl.Clear();
		FightCtrl.StaticExitFight();
	}

    void OnReapirHomeBtn(bool isSure, object args)
    {
        if (!isSure)
        {
            return;
        }
        TcpRpc.BuyEvpReset();
    }


    void OnFightLostHomeBtn(object args)
    {
        EvpCtrl.Clear();
        FightCtrl.StaticExitFight();
    }

    void OnFightLostRestartBtn(object args)
    {
        EvpFightUI.DestroyEvpEndFailWnd();
        FightCtrl.IntoEvp(evpId);
    }

    /// <summary>
    /// Moves on to evpId + 1 unless evpId is already at or above the level count. For example, with
    /// 10 levels, evpId 10 shows the all-cleared dialog instead.
    /// </summary>
    void OnFightWinCertainBtn(object args)
    {
        if (evpId >= EvpBaseInfo.GetCount())
        {
			AlertDialog.ShowDialog(OnReturnHomeBtn, args, "提示", "指挥官所有关卡已通关!", new string[] { "确定" }, AlertDialog.Style.UnEnough);
            return;
        }
        FightCtrl.IntoEvp(evpId + 1);
    }

    /// <summary>
    /// Handles the repair reply. A "success" reply raises the repair count and sets every building
    /// back to MaxHp, but only while an EvpFightLogic fight is active. Any other reply offers the
    /// recharge dialog.
    /// </summary>
    public static void EvpReset(object args)
    {
        if (FightCtrl.instance == null)
        {
            return;
        }
        if (FightCtrl.instance.fightLogic == null)
        {
            return;
        }
        var temp = (List<object>)args;
        if ((string)temp[0] == "success")
        {
            EvpCtrl.buy_fix_cnt++;
            if (FightCtrl.instance.fightLogic is EvpFightLogic)
            {
                var tempFightLogic = FightCtrl.instance.fightLogic;
                foreach (FightBuilding fightBuilding in tempFightLogic.AllBuildings.Values)
                {
                    fightBuilding.hp = fightBuilding.MaxHp;
                }
            }
        }
        else
        {
            AlertDialog.ShowDialog(GoToCashShop, null, "军费不足!", string.Empty, new string[] { "去充值", "返回" }, AlertDialog.Style.Welcome);
        }
    }


    /// <summary>
    /// On confirm it plays the button sound and opens the VIP view.
    /// </summary>
    static void GoToCashShop(bool isSure, object args)
    {
        if (!isSure)
        {
            return;
        }
        AudioManager.PlaySecondLevelBtnAudio();
        Sword.Singleton<Sword.ViewMgr>.Instance.Open(Sword.ViewMgr.Old.VipCtrl);
    }
}
