/*
 * Runs a defense-mode fight and ends it when either side is wiped out. Init stores the attack data
 * and creates the single deploy point. StartFight pauses the game and may show a drama before the
 * battle. A task queued by InitUI then ends preparation: it opens the in-fight window and starts
 * deploying, at that point, each unit listed in the attack data. Hooks for deployment, building
 * damage and deaths update unit counters, score and the sync event log. CheckResult waits for the
 * first deployment before testing for a wiped-out side, ReqEndFight sends the end request, and
 * EndFight turns the server reply into the result screen.
 */
using UnityEngine;
using System.Collections;
using Sword;
using System.Collections.Generic;
using System;

public class LogicDefense : FightLogic
{
	/// <summary>
	/// Stage id used as the key for FubenMap and attribute config lookups and, plus one, as the
	/// stage to enter after a win.
	/// </summary>
	public int evpId;
	/// <summary>
	/// When positive, enables the dramas before and after the battle and serves as the key for the
	/// first-fight check.
	/// </summary>
	public int fubenId;
	/// <summary>
	/// Deploy-point objects made by CreateDeploySoldierPoint, searched by GetHasDeploySoldierPoint
	/// and destroyed by ClearUI.
	/// </summary>
	private List<GameObject> deploysoldierpointlist = new List<GameObject>();
	/// <summary>
	/// The initial value is replaced from attribute config in Init, before IntoEvpFighting looks
	/// the point up by this same position.
	/// </summary>
	private Vector3 deployPos = new Vector3 (27, 0.2f, 37);
	private float endPrepareTime;
	private float onPrepareStartTime;
	/// <summary>
	/// Stays false until CheckFirstDeploy reports the first deployment, and CheckResult does
	/// nothing before then.
	/// </summary>
	private bool IsStart;
	public  LogicDefense (){}
	
	public override SceneType GetSceneType ()
	{
		// The FubenMap sceneType for evpId decides the scene. MainCity also clears the galaxy's
		// current star; any other value gives Galaxy.
		if (Util.ToInt (ConfigMgr.GetValue ("FubenMap", evpId.ToString (), "sceneType")) == (int)SceneType.MainCity) {
			SceneGalaxy.Instance.CurStarId = null;
			return SceneType.MainCity;
		}
		
		return SceneType.Galaxy;
	}

	/// <summary>
	/// Called from the InitUI task or the wait-window play button. IntoEvpFighting relies on Init
	/// having stored the attack data and created the deploy point.
	/// </summary>
	protected void OnPrepareEnd ()
	{
		stage = FightStage.started;
		endPrepareTime = Time.realtimeSinceStartup;
		
		IntoEvpFighting ();
		
		AudioManager.PlayOnce ("m303");
	}
	
	protected void ModifyCountDownSeconds (int leftTime)
	{
		EvpFightUI.ModifyEvpWaitWndLeftTime (leftTime);
	}
	
	/// <summary>
	/// Expects the reply as a list of ten entries: soldier map, user id, end time, win flag
	/// (nonzero means win), cash, key count, funds, experience, VIP points and key string. Numbers
	/// arrive boxed as long and are narrowed to int, so a missing index or another boxed type
	/// throws.
	/// </summary>
	public override void EndFight (System.Object rpcData)
	{
		base.EndFight (rpcData);
		List<object> rpcDataLst = (List<object> ) rpcData;
		stage = FightStage.end;
		Dictionary<string, object> soldierMap = (Dictionary<string, object>)rpcDataLst [0];
		int userId = (int)((long)rpcDataLst [1]);
		int endTime = (int)((long)rpcDataLst [2]);
		bool ifWin = ((int)((long)rpcDataLst [3]) == 0) ? false : true;
		
		int addCash = (int)((long)rpcDataLst [4]);
		int addCdKeyCnt = (int)((long)rpcDataLst [5]);
		int addFuns = (int)((long)rpcDataLst [6]);
		int exp = (int)((long)rpcDataLst [7]);
		int vipPoints = (int)((long)rpcDataLst [8]);
		string cdKey = (string)rpcDataLst [9];
		
		
		
		int evpTimes = 0;//战斗结束的时候可用的冲锋令数量
		
		ArrayList deploySoldierList = DeployMap2ArrayList (soldierMap);
		
		PveBattleResult.BattleResultBean battleResultBean = new PveBattleResult.BattleResultBean (ifWin, addCdKeyCnt, addCash, userId, evpTimes, endTime, addFuns, exp, vipPoints, deploySoldierList, cdKey);
		
		PveBattleResult.ShowResult (battleResultBean);
		
		// The result-screen buttons exit, exit and run, or enter another fight through FightCtrl.
		PveBattleResult.ClickReturnCallBack = new PveBattleResult.OnClickReturnCallBack (FightCtrl.StaticExitFight);
		PveBattleResult.ClickHomeAndRunCallBack = new PveBattleResult.OnClickHomeAndRunCallBack (FightCtrl.StaticExitFightAndRun);
		PveBattleResult.ClickFightCallBack = new PveBattleResult.OnClickFightCallBack (FightCtrl.IntoPve);
	    FightCommonUI.Instance().SetVisible(false);
		
		AudioManager.Clear ();	
	}
	
	/// <summary>
	/// Queues the end of preparation as a common task instead of waiting on the wait window, then
	/// starts the task manager so the task runs.
	/// </summary>
	public override void InitUI ()
	{
		FightCtrl.RemoveFightGusture ();
		
		SingletonMonoBehaviour<TaskManager>.Instance.AddCommonTask (() => {
			EvpFightUI.DestroyEvpWaitWnd ();
	
			OnPrepareEnd ();
			FightModel.Instance.CurrentType = LoginType.LoginAll;
		}
		);
		
		SingletonMonoBehaviour<TaskManager>.Instance.StartTask ();
	}
	
	/// <summary>
	/// Kept from Init for IntoEvpFighting, which reads its soldierList as the units to release.
	/// </summary>
	private object attackData = null;
	public override void Init (object attackData, object defenseData)
	{		
		// Set before base.Init so the fight type is already in place while the base setup runs.
		FightCtrl.fightType = FightCtrl.FightType.EvpFight;
		base.Init (attackData, defenseData);
		
		this.attackData = attackData;
		// Uses evpId for the config lookup, so evpId must be assigned before Init.
		CreateDelplySoldierPoint ();
	}
	
	
	
	protected override void InitLogin (object defenseData)
	{
	}
	
	
	/// <summary>
	/// Enters preparation paused. Defender selection rings and command icons are hidden, AI is
	/// automatic, and the pause lasts until StartBattle runs, either directly or after the drama.
	/// </summary>
	public override void StartFight ()
	{				
		onPrepareStartTime = Time.realtimeSinceStartup;	
		stage = FightStage.preparing;
		//view
		FightCtrl.instance.isAutoAI = true;
		SelectArmy.Clear ();
		foreach (Soldier soldier in SoldierUtil.defenseSoldierMap.Values) {
			
			soldier.ShowSelection (false, SoldierSelectColor.Defense);
			soldier.ShowCommandStateIcon (false);
		}
		FightModel.Instance.unitState = UnitState.StateIdle;

		FightCtrl.IsPause = true;
		PrePlot ();
	}
	
	/// <summary>
	/// 外星战关卡剧情
	/// </summary>
	public void PrePlot()
	{
		// Example: fubenId 0 skips the drama and unpauses at once. fubenId 5 shows the drama,
		// flagged by whether this is the first fight of 5, with StartBattle as its finish
		// callback.
		if (fubenId > 0) {
			bool firstTime = FightChooseCtrl.FirstFight(fubenId);
			DramaManager.ShowEvpPreDrama(evpId, firstTime, StartBattle);
		} else {
			StartBattle();
		}
	}
	private void StartBattle()
	{
		FightCtrl.IsPause = false;
		FightModel.Instance.unitState = UnitState.StateStart;
	}
	
	
	/// <summary>
	/// Clears the stage controller state, records the result and leaves the fight without sending
	/// an end request.
	/// </summary>
	private void EvpWaitWndGoHomeCallback (object args)
	{
		EvpCtrl.Clear ();
		
		SetResult ();
		
		FightCtrl.StaticExitFight ();
		
	}
	
	/// <summary>
	/// Takes the same path as the InitUI task: it closes the wait window, then ends preparation.
	/// </summary>
	private void EvpWaitWndPlayCallback (object args)
	{		
		EvpFightUI.DestroyEvpWaitWnd ();
		
		OnPrepareEnd ();
	}
	
	/// <summary>
	/// Clones the deploy-point prefab, places it at pos and keeps it in the list so it can be found
	/// and destroyed later.
	/// </summary>
	private void CreateDeploySoldierPoint (Vector4 pos)
	{
		UnityEngine.Object deploysolierpointObj = AssetManager.GetAsset ("Building/DeploySoldierPoint.prefab");
		GameObject deploysolierpoint = FightManager.ClonePrefab (deploysolierpointObj);
		deploysolierpoint.GetComponent<DeploySoldierPoint> ().SetPos (pos);
		deploysoldierpointlist.Add (deploysolierpoint);
	}
	
	private void DestroyAllDeploySoldierPoint ()
	{
		foreach (GameObject dsp in deploysoldierpointlist) {
			GameObject.Destroy (dsp);
		}
		deploysoldierpointlist.Clear ();
	}
	
	/// <summary>
	/// When the deploy manager has none of this type left, logs and returns null. Otherwise pops
	/// one entry and spawns it as an attack-side soldier at pos, shown with the defense selection
	/// color.
	/// </summary>
	public override Soldier DeploySoldier (string type, Vector2 pos)
	{
		int amount = deployManager.GetAmountByType (type);
		if (amount == 0) {
			UtilLog.LogDebug ("该兵种不足");
			return null;
		}
		AudioManager.PlayOnce("m141");
		
		DeploySoldierData data = deployManager.PopSoldier (type);
		Soldier soldier = SoldierUtil.NewAttackSoldier (data.id, data.type, data.level, data.hp, pos, false);
		soldier.ShowSelection (true, SoldierSelectColor.Defense);
		
		OnDeploySoldier (soldier);
		return soldier;
	}
	
	/// <summary>
	/// 第一次部署
	/// </summary>
	protected override void OnFirstDeploy ()
	{	
		UtilLog.LogNormal ("OnFirstDeploy~~~~~~~");
		// Flushes queued sync events before the base handling of the first deployment.
		fightSync.SyncAllEvent ();
		base.OnFirstDeploy ();		
	}
		
	/// <summary>
	/// Does not call the base version. It counts attack-side units, queues the deploy event for
	/// sync and latches IsStart once CheckFirstDeploy returns true, which unblocks CheckResult.
	/// </summary>
	protected override void OnDeploySoldier (Soldier soldier, bool isHelp = false)
	{
		string effectId = "e050";
		
		GameObject effect = EffectManager.Play (effectId, null, soldier.transform.position + new Vector3 (0, 0.1f, 0), Quaternion.identity, Vector3.one, false);
			if (soldier.side == Side.attackSide) {
				attackSoldierAmount++;
			}	
			fightSync.AddDeployEvent (soldier.ServerId);
		bool firstDeploy = CheckFirstDeploy ();
		if(firstDeploy)
			IsStart = true;
	}
	
	public override void OnBuildHpChange (FightBuilding fb, int oldHp)
	{
		// Example: oldHp 500 and hp 320 send 180 as lost hp. Only an hp of exactly 0 triggers
		// destruction.
		int hpChange = oldHp - fb.hp;
		fightSync.AddSubBuildHpEvent (fb.ServerId, oldHp - fb.hp);
		
		if (fb.hp == 0) {
			
			OnBuildingDestroy (fb);
		}
	}
	
	/// <summary>
	/// Marks the building dead, records its key state, removes it from path finding and adds its
	/// score. Example: a score of 30 out of a totalScore of 120 shows 25 percent destroyed.
	/// </summary>
	protected override void OnBuildingDestroy (FightBuilding fightBuilding)
	{
		fightBuilding.ReplayState = ReplayState.Dead;		
		KeyState (fightBuilding, null);
		SimplePathFinder.Instance ().DeleteBuilding (fightBuilding.WorldCoor, fightBuilding.Size);
		score += GetBuildingScore (fightBuilding);
		int percentage = (int)(score * 100f / totalScore);
		EvpFightUI.ChangeEvpingDestroy (percentage);
	}
	
	/// <summary>
	/// Balances the increment in OnDeploySoldier for attack-side units, then passes the death on to
	/// EvpArmy.
	/// </summary>
	protected override void OnSoldierDead (Soldier soldier)
	{
		soldier.ReplayState = ReplayState.Dead;
		KeyState (null, soldier);
		if (soldier.side == Side.attackSide) {
			attackSoldierAmount--;
		}

		EvpArmy.OnSoldierDead(soldier);
	}
	
	public override void ClearUI ()
	{
		DestroyAllDeploySoldierPoint ();		
		EvpFightUI.Clear();
	}
	
	/// <summary>
	/// Adds the EvpArmy component and opens the in-fight window with its four button handlers. For
	/// each entry in the stored soldierList it starts a deployment of that type. Every entry uses
	/// the same point, because deployPos is not changed here.
	/// </summary>
	private void IntoEvpFighting ()
	{
		FightCtrl.instance.gameObject.AddComponent<EvpArmy>();
		
		stage = FightStage.started;
			
		EvpFightUI.DestroyEvpWaitWnd ();
		EvpFightUI.InitEvpingWnd (OnIngBackHomeBtn, OnIngRepairHomeBtn, OnSelectAllBtn, OnUnSelectBtn, false);

		Dictionary<string, object> defenseData = (Dictionary<string, object>)attackData;
		
		List<object> soldierLst;
		
		soldierLst = (List<object> )defenseData ["soldierList"];
				                   
		foreach (object soldierObj in soldierLst) {
			
			Dictionary<string, object> soldierMap = (Dictionary<string, object> )soldierObj;

			string type = (string)soldierMap ["type"];
			
			int level =  (int)((long)soldierMap ["level"]);	
			
			float delay = 0f;
			float interval = 0.5f;
			// Finds the point created in Init by its position. If none matches, the lookup returns
			// null and the GetComponent call on it throws.
			DeploySoldierPoint deploySoldierPoint = GetHasDeploySoldierPoint (deployPos).GetComponent<DeploySoldierPoint>();

			int radius = ConfigManager.Instance.GetEvpAttributeConfig().GetRadius(evpId.ToString());

			deploySoldierPoint.radius = radius;

		    deploySoldierPoint.StartDeploy (delay, interval, 1, type);
		}

	}
	
	/// <summary>
	/// Reads the point position for evpId from the attribute config into deployPos, then creates
	/// the single deploy point there.
	/// </summary>
	private void CreateDelplySoldierPoint ()
	{
		deployPos = ConfigManager.Instance.GetEvpAttributeConfig().GetPos(evpId.ToString());

		CreateDeploySoldierPoint (deployPos);
	}
	
	/// <summary>
	/// Linear search comparing each point's stored position for equality; returns null when none
	/// matches.
	/// </summary>
	private GameObject GetHasDeploySoldierPoint (Vector4 pos)
	{	
		for (int i=0, amount = deploysoldierpointlist.Count; i<amount; i++) {
			if (deploysoldierpointlist [i].GetComponent<DeploySoldierPoint> ().GetPostion ().Equals (pos)) {
				return deploysoldierpointlist [i];
			}
		}
		return null;
		
	}

	
	
	
	
	private void OnIngBackHomeBtn (object args)
	{		
		AlertDialog.ShowDialog (OnBackHomeBtn, args, "提示", "指挥官是否决定暂停本关防守？", new string[]{"确定", "返回"}, AlertDialog.Style.BeAttack);		
	}
	
	
	private void OnIngRepairHomeBtn (object args)
	{
		// The cost grows with purchases made so far: after 2 purchases buy_fix_cnt is 2, so the
		// prompt shows 300.
		AlertDialog.ShowDialog (OnReapirHomeBtn, args, "提示", string.Format ("指挥官是否需要使用[00FF00]{0}[-]军费,超时空修复基地？", (EvpCtrl.buy_fix_cnt + 1) * 100), new string[]{"确定", "返回"}, AlertDialog.Style.Pay);
	}
	
	private void OnSelectAllBtn (object args)
	{
		EvpArmy.SelectAllDefendSoldier ();
	}
	
	private void OnUnSelectBtn (object args)
	{
		EvpArmy.UnselectAllSoldiers ();
	}
	
	
	
	/// <summary>
	/// On confirm, flushes sync events and calls ReqEndFight with the once-only check skipped, so
	/// it goes ahead even if an end was already requested.
	/// </summary>
	private void OnBackHomeBtn (bool isSure, object args)
	{
		
		if (isSure == true) {
			fightSync.SyncAllEvent ();
			EvpCtrl.Clear ();
			ReqEndFight (false);		
		}		
	}
	
	private void OnReturnHomeBtn (bool isSure, object args)
	{
		if (isSure == true) {
			EvpCtrl.Clear ();
			FightCtrl.StaticExitFight ();
		}
	}
	
	/// <summary>
	/// Only sends the purchase request; the reply is handled in EvpReset.
	/// </summary>
	private void OnReapirHomeBtn (bool isSure, object args)
	{
		if (isSure == true) {
			TcpRpc.BuyEvpReset ();
		}
	}
	
	
	private void OnFightLostHomeBtn (object args)
	{
		EvpCtrl.Clear ();
		FightCtrl.StaticExitFight ();
	}
	
	/// <summary>
	/// Closes the failure window and enters the same stage again.
	/// </summary>
	private void OnFightLostRestartBtn (object args)
	{		
		EvpFightUI.DestroyEvpEndFailWnd ();
		FightCtrl.IntoEvp (evpId);
	}
	
	/// <summary>
	/// When evpId has reached the stage count, shows a dialog that returns home on confirm.
	/// Otherwise enters the next stage. Example: with 10 stages, evpId 9 moves to 10, and evpId 10
	/// shows the dialog.
	/// </summary>
	private void OnFightWinCertainBtn (object args)
	{		
		if (evpId >= EvpBaseInfo.GetCount ()) {
			AlertDialog.ShowDialog (OnReturnHomeBtn, args, "提示", "指挥官所有关卡已通关!", new string[]{"确定"}, AlertDialog.Style.UnEnough);
			return;
		}
		
		FightCtrl.IntoEvp (evpId + 1);
	}
	
	
	
	/// <summary>
	/// Static handler for the repair purchase reply, ignored when no fight logic is active. On
	/// "success" it raises buy_fix_cnt, and with it the next price, and refills every building to
	/// MaxHp when the active logic is EvpFightLogic. Any other reply offers to open the VIP view
	/// through GoToCashShop.
	/// </summary>
	public static void EvpReset (object args)
	{	
		if (FightCtrl.instance == null) {
			return;
		} else {
			if (FightCtrl.instance.fightLogic == null) {
				return;
			}
		}
		
		List<System.Object> rpcData = (List<System.Object> )args;
		
		if ((string)rpcData [0] == "success") {
			
			EvpCtrl.buy_fix_cnt++;
			//改变战场状态
			if (FightCtrl.instance.fightLogic is EvpFightLogic) {
				foreach (FightBuilding building in FightCtrl.instance.fightLogic.AllBuildings.Values) {
					building.hp = building.MaxHp;
				}
			}
		} else {

			AlertDialog.ShowDialog(GoToCashShop, null, "军费不足!", string.Empty, new string[]{"去充值", "返回"}, AlertDialog.Style.Welcome);
		}
	}

	
	private static void GoToCashShop(bool isSure, object args)
	{		
		if(isSure == false)
			return;
		
		AudioManager.PlaySecondLevelBtnAudio();
		Singleton<ViewMgr>.Instance.Open(ViewMgr.Old.VipCtrl);
		
	}

	/// <summary>
	/// Two end conditions, and both call SetResult. The first is that every building in the map and
	/// every defense soldier is at zero hp; the second is that every attack soldier is. An empty
	/// map counts as wiped out.
	/// </summary>
	protected override void CheckResult ()
	{
		//检车 部署 事件 是否完成

		if (!IsStart) {

			return;
		}
		
		bool over = true;
		
		//检车 防守方除墙外的建筑 是否已被消灭
		foreach (KeyValuePair<int,FightBuilding> fbPair in FBManager.Instance().fightBuildingMap) {
			
			if (fbPair.Value.Hp > 0) {
				over = false;
				break;
			}
		}
		
		//检查 防守方兵 是否已被消灭
		foreach (KeyValuePair<int,Soldier> sPair in SoldierUtil.defenseSoldierMap) {
			
			if (sPair.Value.Hp > 0) {
				over = false;
				break;
			}
		}
		
		if(over)
		{
			SetResult();
			return;
		}
		
		over = true;
		
		//攻击方部署的兵是否都被消灭
		foreach (KeyValuePair<int,Soldier> sPair in SoldierUtil.attackSoldierMap) {
			
			if (sPair.Value.Hp > 0) {
				over = false;
				break;
			}
		}
		
		//攻击方失败
		if(over)
		{
			SetResult();
			return;
		}
	}
	
	public override void PlayCameraInitEffect ()
	{
		MainCamera.Instance.SetEvpCamera();
	}
	
	/// <summary>
	/// With isCheck true, only the first call proceeds, because firstReqEndFight is cleared here.
	/// Passing false skips the check.
	/// </summary>
	public override void ReqEndFight (bool isCheck = true)
	{
		if (isCheck && !firstReqEndFight) {
			return;
		}		
		firstReqEndFight = false;
		
		if (fightSync != null) {
			fightSync.SyncAllEvent ();
		}
		
		//获胜
		bool ifWin = false;
		//检车 防守方除墙外的建筑 是否已被消灭
		foreach (KeyValuePair<int,FightBuilding> fbPair in FBManager.Instance().fightBuildingMap) {
			
			// The flag becomes true as soon as any building still has hp, so ending with a
			// standing building takes the drama branch when fubenId is positive.
			if (fbPair.Value.Hp > 0) {
				ifWin = true;
				break;
			}
		}
		
		
		if(fubenId>0 && ifWin == true)
		{
			bool firstTime = FightChooseCtrl.FirstFight(fubenId);
			DramaManager.ShowEvpSurDrama(evpId, firstTime, () => {
				FightRpc.ReqEndFight ();
			});
		}else
		{
			FightRpc.ReqEndFight ();
		}
		
		UtilLog.LogWarning ("Why here");

		// Pauses the fight while the end request, possibly held back until the drama finishes, is
		// handled.
		FightCtrl.IsPause = true;
	}
	
	
}
