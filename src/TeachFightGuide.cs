/*
 * Runs a scripted tutorial inside a fight. TeachFightGuide loads a guide's dialog lines and step
 * ids from table data. Its HeartBeat then moves through fixed phases: wait for StartFight, show
 * the dialogs one click at a time, wait guideWaitTime after the fight start, then run the steps in
 * order. Each step is a GuideStep subclass built from its table row by type code; it shows a hint
 * on Start, is finished by game events or its own HeartBeat, and hides the hint on Stop.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 教学
/// </summary>

internal class GuideStep
{
	private const int STEP_TYPE_SELECT_ONE_TYPE_SOLDIER = 1;	//选择单个类型兵种
	private const int STEP_TYPE_SELECT_ALL_SOLDIER = 2;			//选择所有兵种
	private const int STEP_ATTACK_BUILD = 3;					//点击建筑，攻击建筑
	private const int STEP_MOVE_TO_AREA = 4;					//进入某个范围
	private const int STEP_WAIT_BUILD_DESTROY = 5;				//等待建筑物销毁
	private const int STEP_WAIT_ONE_TYPE_SOLDIER_DEAD = 6;		//等待所有指定类型兵种死亡
	private const int STEP_ATTACK_TYPE_SOLDIER = 7;				//攻击指定类型兵种


	protected float startTime;
	public bool isFinish = false;
	public bool isStop = false;

	public GuideStep()
	{
		startTime = Time.realtimeSinceStartup;
	}

	/// <summary>
	/// Maps a table type code to a step class, and codes outside 1 to 7 return null.
	/// </summary>
	public static GuideStep GetStepInstance(int stepType)
	{
		UtilLog.LogDebug("GetStepInstance~~~~~stepType:" + stepType);
		if (stepType == STEP_TYPE_SELECT_ONE_TYPE_SOLDIER)
			return new StepSelectOneTypeSoldier();
		else if (stepType == STEP_TYPE_SELECT_ALL_SOLDIER)
			return new StepSelectAllSoldier();
		else if (stepType == STEP_ATTACK_BUILD)
			return new StepAttackBuild();
		else if (stepType == STEP_MOVE_TO_AREA)
			return new StepMoveToArea();
		else if (stepType == STEP_WAIT_BUILD_DESTROY)
			return new StepWaitBuildDestroy();
		else if (stepType == STEP_WAIT_ONE_TYPE_SOLDIER_DEAD)
			return new StepWaitTypeSoldierDead();
		else if (stepType == STEP_ATTACK_TYPE_SOLDIER)
			return new StepAttackTypeSoldier();

		return null;
	}

	public static GuideStep MakeGuideStep(int stepId)
	{
		Dictionary<object, object> tblData = null;
		Dictionary<object, object> tb = TeachFightStepData.GetData();
		// The indexer throws KeyNotFoundException for an unknown stepId, and the null check covers
		// only a row stored as null.
		tblData = (Dictionary<object, object>)tb[stepId];
		if (tblData == null)
			return null;

		// The row's type field picks the subclass, and InitByTbl then reads the fields that
		// subclass needs from the same row.
		int type = System.Convert.ToInt32(tblData["type"]);
		GuideStep step = GetStepInstance(type);
		step.InitByTbl(tblData);
		UtilLog.LogDebug(string.Format("MakeGuideStep stepId:{0},stepType:{1}",stepId,type));
		return step;
	}

	public virtual void InitByTbl(Dictionary<object, object> tblData)
	{
		
	}

	public virtual void Start()
	{

	}

	public virtual void Stop()
	{

	}

	public virtual bool IsFinish()
	{
		return isFinish;
	}

	/// <summary>
	/// Each event hook returns false by default, which makes the guide call Stop on a step that
	/// does not handle that event; this hides its hint while it stays the current step.
	/// </summary>
	public virtual bool OnSelectAllSoldier()
	{
		return false;
	}

	public virtual bool OnSelectOneTypeSoldier(string type)
	{
		return false;
	}

	public virtual bool OnGiveAttackBuildOrder(FightBuilding fb)
	{
		return false;
	}

	public virtual bool OnSoldierDead(Soldier soldier)
	{
		return false;
	}

	public virtual bool OnBuildDestroy(FightBuilding fb)
	{
		return false;
	}

	public virtual bool OnGiveChaseAttackSoldierOrder(Soldier soldier)
	{
		return false;
	}

	public virtual void HeartBeat()
	{

	}

}

/// <summary>
/// Waits for the player to order a chase attack on a soldier of the given type, pointing the hand
/// at a target's HP bar. With no area in the row, the target is the first defending soldier of that
/// type at init. With an area, the target is searched on Start among colliders in that circle,
/// falling back to the first defending soldier of the type.
/// </summary>
internal class StepAttackTypeSoldier:GuideStep{

	private string soldierType;
	private Vector2 point;
	private float radius;
	private Soldier target;

	public StepAttackTypeSoldier()
	{

	}

	public override void InitByTbl(Dictionary<object, object> tblData)
	{
		soldierType = System.Convert.ToString(tblData["soldierType"]);
		if (!tblData.ContainsKey("area"))
		{
			List<Soldier> soldierList = SoldierUtil.GetSoldiersByTypeAndSide(soldierType, Side.defenseSide);
			target = soldierList[0];
		}
		else
		{
			object[] vec = (object[])tblData["area"];
			// The area holds x, y and radius, and y becomes the world z of the search sphere in
			// Start.
			float x = (float)System.Convert.ToInt32(vec[0]);
			float y = (float)System.Convert.ToInt32(vec[1]);
			float r = (float)System.Convert.ToInt32(vec[2]);
			point = new Vector2(x, y);
			radius = r;
		}
	}

	public override bool OnGiveChaseAttackSoldierOrder(Soldier soldier)
	{
		if (soldier == null)
			return false;

		if (!soldier.Type.Equals(soldierType))
			return false;

		// Any soldier of the type completes the step, not only the chosen target.
		isFinish = true;
		return true;
	}

	public override void Start()
	{//显示手型

		Collider[] cols = Physics.OverlapSphere(new Vector3(point.x, 0f, point.y), radius);
		if (target == null)
		{
			foreach (Collider col in cols)
			{
				Soldier col_soldier = SoldierUtil.GetSoldierFromCol(col);
				if (col_soldier == null)
					continue;

				UtilLog.LogDebug("has col soldier~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~");
				if (col_soldier.Type.Equals(soldierType))
				{
					target = col_soldier;
					break;
				}
			}
		}

		if (target == null)
		{
			List<Soldier> soldierList = SoldierUtil.GetSoldiersByTypeAndSide(soldierType, Side.defenseSide);
			target = soldierList[0];
		}

		Vector3 barPos = target.GetHpBarPos();
		GuideUtil.PutHandGuideAtPos(barPos);
	}

	public override void HeartBeat()
	{
		if (isFinish)
			return;

		// The step also completes when the target is gone or its HP reaches 0, even after Stop.
		if (target == null || target.Hp <= 0)
		{
			isFinish = true;
			return;
		}

		// After Stop the hand is no longer moved, so it stays hidden.
		if (isStop)
			return;
		Vector3 barPos = target.GetHpBarPos();
		GuideUtil.PutHandGuideAtPos(barPos);
	}

	public override void Stop()
	{
		isStop = true;
		GuideUtil.HideHand();
	}
}

/// <summary>
/// Completes after enough defending soldiers of one type die, or when none of that type remain on
/// the defending side.
/// </summary>
internal class StepWaitTypeSoldierDead: GuideStep
{
	private string soldierType;
	private int deadAmount;
	private int needDeadAmount = 1;

	public StepWaitTypeSoldierDead()
	{

	}

	public override void InitByTbl(Dictionary<object, object> tblData)
	{//兵种类型，最少死亡数量
		soldierType = System.Convert.ToString(tblData["soldierType"]);
		if (!tblData.ContainsKey("amount"))
		{
			List<Soldier> soldierList = SoldierUtil.GetSoldiersByTypeAndSide(soldierType, Side.defenseSide);
			// Without an amount, the count is every defending soldier of that type alive at init;
			// for example, 4 present means 4 deaths are needed.
			needDeadAmount = soldierList.Count;
		}
		else
		{
			needDeadAmount = System.Convert.ToInt32(tblData["amount"]);
		}

	}

	public override bool OnSoldierDead(Soldier soldier)
	{
		// Returns true for every soldier, so a death never stops this step. Deaths of other types
		// or on the attacking side are not counted.
		if (!soldierType.Equals(soldier.Type))
			return true;

		if (soldier.side == Side.attackSide)
			return true;

		deadAmount++;
		if (deadAmount >= needDeadAmount)
		{
			isFinish = true;
		}

		return true;
	}

	public override void HeartBeat()
	{
		if (isFinish)
			return;

		List<Soldier> soldierList = SoldierUtil.GetSoldiersByTypeAndSide(soldierType,Side.defenseSide);
		if (soldierList == null || soldierList.Count == 0)
			isFinish = true;

	}

}

/// <summary>
/// Completes when any building whose type equals buildType is destroyed, whichever building
/// InitByTbl resolved.
/// </summary>
internal class StepWaitBuildDestroy : GuideStep
{
	private string buildType;
	private FightBuilding fb;

	public StepWaitBuildDestroy()
	{

	}

	public override void InitByTbl(Dictionary<object, object> tblData)
	{//建筑类型
		buildType = System.Convert.ToString(tblData["buildType"]);
		buildType = System.Convert.ToString(tblData["buildType"]);
		if (tblData.ContainsKey("area"))
		{
			object[] vec = (object[])tblData["area"];
			int coorX = System.Convert.ToInt32(vec[0]);
			int coorY = System.Convert.ToInt32(vec[1]);
			fb = FBManager.Instance().GetBuildingByCoor(coorX, coorY);
		}
		else
		{
			List<FightBuilding> list = FBManager.Instance().GetBuildingListByType(buildType);
			fb = list[0];
		}
	}
	
	public override bool OnBuildDestroy(FightBuilding fb)
	{
		if (fb.BldType.Equals(this.buildType))
			isFinish = true;

		return true;
	}

}

/// <summary>
/// Completes when any soldier not on the defending side enters a circle given as x, y and radius. A
/// hand at (x, 0, y) shows the spot, and a sphere collider cloned from a prefab watches it.
/// </summary>
internal class StepMoveToArea : GuideStep
{//进入某个区域

	private Vector2 center;
	private Vector3 guidePos;
	private float radius;
	private GameObject sensorGObj;

	public StepMoveToArea()
	{

	}

	public override void InitByTbl(Dictionary<object, object> tblData)
	{
		object[] vec = (object[])tblData["area"];
		float x = (float)System.Convert.ToInt32(vec[0]);
		float y = (float)System.Convert.ToInt32(vec[1]);
		float r = (float)System.Convert.ToInt32(vec[2]);
		center = new Vector2(x, y);
		radius = r;
	}

	public bool OnSoldierEnter(Soldier soldier)
	{
		if (soldier.side == Side.defenseSide)
		{//只有进攻方的兵种才考虑
			return true;
		}
		isFinish = true;
		return true;
	}
    
    public void OnTriggerEnter(Collider col)
	{
		Soldier soldier = SoldierUtil.GetSoldierFromCol(col);
		if (soldier != null)
			OnSoldierEnter(soldier);
	}

	private void InitSensor()
	{
		// Start must set guidePos before this runs, since the sensor is placed there. The sensor's
		// trigger callback routes entering colliders to OnTriggerEnter.
		UnityEngine.Object assetObj = AssetManager.GetAsset("Colliders/Sphere.prefab");
		sensorGObj = AssetManager.Clone(assetObj);
		sensorGObj.transform.position = guidePos;
		SphereCollider col = (SphereCollider)sensorGObj.collider;
		col.radius = radius;
		Sensor sensor = sensorGObj.AddComponent<Sensor>();
		sensor.OnTriggerEnterCB = OnTriggerEnter;
	}

	public override void Start()
	{//显示手型
		guidePos = new Vector3(center.x, 0, center.y);
		GuideUtil.PutHandGuideAtPos(guidePos);
		InitSensor();
	}

	public override void Stop()
	{
		GuideUtil.HideHand();
		GameObject.Destroy(sensorGObj);
	}

}

/// <summary>
/// Points the hand at the HP bar of a building chosen by area coordinates or, without an area, the
/// first building of buildType. An attack order on any building of that type completes it.
/// </summary>
internal class StepAttackBuild : GuideStep
{
	private string buildType;
	private FightBuilding fb;

	public StepAttackBuild()
	{

	}

	public override void InitByTbl(Dictionary<object, object> tblData)
	{
		buildType = System.Convert.ToString(tblData["buildType"]);
		if (tblData.ContainsKey("area"))
		{
			object[] vec = (object[])tblData["area"];
			int coorX = System.Convert.ToInt32(vec[0]);
			int coorY = System.Convert.ToInt32(vec[1]);
			fb = FBManager.Instance().GetBuildingByCoor(coorX, coorY);
		}
		else
		{
			List<FightBuilding> list = FBManager.Instance().GetBuildingListByType(buildType);
			fb = list[0];
		}
	}

	public override bool OnGiveAttackBuildOrder(FightBuilding fb)
	{
		if (fb == null)
			return false;

		// A null building or a building of another type returns false, so the guide stops this
		// step's hint.
		if (fb.BldType.Equals(this.buildType))
			isFinish = true;
		else
			return false;

		return true;
	}

	public override void Start()
	{//显示手型
		Vector2 v2pos = fb.GetV2Pos();
		Vector3 barPos = fb.HpBar.transform.position;
		GuideUtil.PutHandGuideAtPos(barPos);
	}

	public override void Stop()
	{
		GuideUtil.HideHand();
	}

}

/// <summary>
/// Highlights the select-all button and completes on the select-all event, while other events stop
/// its 2D hint.
/// </summary>
internal class StepSelectAllSoldier:GuideStep
{
	public StepSelectAllSoldier()
	{

	}

	public override bool OnSelectAllSoldier()
	{
		isFinish = true;
		return true;
	}

	public override void Start()
	{
		Transform tran = FightCommonUI.Instance().GetSelectAllBtn();
		GuideUtil.PutGuideOnUi(tran);
	}

	public override void Stop()
	{
		GuideUtil.Hide2D();
	}

}

/// <summary>
/// Points the hand at a fixed spot and completes when the player selects soldiers of soldierType.
/// </summary>
internal class StepSelectOneTypeSoldier:GuideStep
{
	private string soldierType;
	private Vector3 guidePos;

	public StepSelectOneTypeSoldier()
	{
		UtilLog.LogDebug("StepSelectOneTypeSoldier~~~~~~~~~~~~~~~~~~~~~");
	}

	public override void InitByTbl(Dictionary<object, object> tblData)
	{//兵种类型，显示区域
		UtilLog.LogDebug("StepSelectOneTypeSoldier~~~~~~~~~~~~~~~~~~~~~InitByTbl");
		// This step expects area as a List<object>, while the other steps cast it to object[]. The
		// first value is x and the second becomes world z, with the height fixed at 2.
		List<object> vec = (List<object>)tblData["area"];
		soldierType = System.Convert.ToString(tblData["soldierType"]);
		float x = (float)System.Convert.ToInt32(vec[0]);
		float z = (float)System.Convert.ToInt32(vec[1]);
		float y = (float)System.Convert.ToInt32(vec[2]);
		guidePos = new Vector3(x, 2f, z);
	}

	public override bool OnSelectOneTypeSoldier(string type)
	{
		if (soldierType.Equals(type))
			isFinish = true;
		else
			return false;

		return true;
	}

	public override void Start()
	{
		UtilLog.LogDebug("StepSelectOneTypeSoldier~~~~~~~~~~~~~~~~~~~~~Start");
		GuideUtil.PutHandGuideAtPos(guidePos);
	}

	public override void Stop()
	{
		GuideUtil.HideHand();
	}

}


/// <summary>
/// Holds one tutorial run, and game events reach only the one held in the static instance.
/// </summary>
public class TeachFightGuide
{
	private int guideId;
	private float startGuideTime;
	private float startFightTime;
	private float startDialogTime;
	private float guideWaitTime;
	private GuideStep currStep;
	/// <summary>
	/// Both indexes start at -1 and are incremented before use, so the first call yields element 0.
	/// </summary>
	private int dialogIdx = -1;
	private int currStepNum = -1;
	private List<string> dialogList = new List<string>();
	private List<int> stepList = new List<int>();

	public static TeachFightGuide instance = null;

	public static void OnSelectOneTypeSoldier(string type)
	{//玩家选择了某种兵种
		if (instance == null || instance.currStep == null)
			return;

		if (!instance.currStep.OnSelectOneTypeSoldier(type))
			instance.currStep.Stop();
	}

	public static void OnSelectAllSoldier()
	{//玩家选择所有单位
		if (instance == null || instance.currStep == null)
			return;

		bool b = instance.currStep.OnSelectAllSoldier();
		if (!b)
			instance.currStep.Stop();
	}

	public static void OnGiveChaseAttackSoldierOrder(Soldier soldier)
	{
		if (instance == null || instance.currStep == null)
			return;
		bool b = instance.currStep.OnGiveChaseAttackSoldierOrder(soldier);
		if (!b)
			instance.currStep.Stop();
	}

	public static void OnGiveAttackBuildOrder(FightBuilding fb)
	{//玩家给出了攻击建筑的命令
		if (instance == null || instance.currStep == null)
			return;
		bool b = instance.currStep.OnGiveAttackBuildOrder(fb);
		if (!b)
			instance.currStep.Stop();
	}

	public static void OnBuildDestroy(FightBuilding fb)
	{
		if (instance == null || instance.currStep == null)
			return;
		bool b = instance.currStep.OnBuildDestroy(fb);
		if (!b)
			instance.currStep.Stop();
	}

	public static void OnSoldierDead(Soldier soldier)
	{
		if (instance == null || instance.currStep == null)
			return;
		bool b = instance.currStep.OnSoldierDead(soldier);
		if (!b)
			instance.currStep.Stop();
	}

	/***********************************************************/

	public void OnDialogButtonClicked()
	{//玩家点击了对话框
		ShowNextDialog();
	}

	private void InitDialogList()
	{
		object[] dl = (object[])TeachFightGuideData.GetValueByKey(guideId, "dialog");
		UtilLog.LogDebug("DialogList:" + dialogList);
		if (dl != null)
		{
			foreach (object dialog in dl)
			{
				dialogList.Add(System.Convert.ToString(dialog));
			}
		}
	}

	private void InitStepList()
	{
		object[] stepArray = (object[])TeachFightGuideData.GetValueByKey(guideId, "stepList");
		if (stepArray != null)
		{
			foreach (object step in stepArray)
			{
				stepList.Add(System.Convert.ToInt32(step));
			}
		}
		currStepNum = -1;
		currStep = null;
	}

	public void Init(int guideId)
	{
		this.guideId = guideId;
		InitDialogList();
		InitStepList();
	}

	//初始化，一个战斗引导实例对象
	public static TeachFightGuide NewFightGuide(int guideId)
	{
		// A new guide replaces any previous one as the target of the static event handlers.
		instance = new TeachFightGuide();
		instance.Init(guideId);
		return instance;
	}

	public void StartGuide()
	{//开始引导
		startGuideTime = Time.realtimeSinceStartup;
		FightCommonUI.Instance().OnlyShowThreeBtn();
		currStep = NextStep();
		if (currStep != null)
			currStep.Start();	
	}

	public void StartFight()
	{//开始战斗，战斗开始多久后开始进行引导
		startFightTime = Time.realtimeSinceStartup;
	}

	private GuideStep NextStep()
	{//获得下一个步骤
		currStepNum++;
		// Past the last id it returns null, which ends the step phase in HeartBeat.
		if (currStepNum >= stepList.Count)
			return null;

		int stepId = stepList[currStepNum];
		currStep = GuideStep.MakeGuideStep(stepId);
		return currStep;
	}

	private string GetNextDialog() 
	{//获得下一句对话
		dialogIdx++;
		if (IsDialogFinish())
			return null;
		return dialogList[dialogIdx];
	}

	public bool IsDialogFinish()
	{//是否对话已经完成
		return dialogList == null || dialogList.Count == 0 || dialogIdx >= dialogList.Count;
	}

	private void ShowNextDialog()
	{//显示对话框及下一句对话
		// The previous dialog is cleared before the next is shown. Once the list is used up
		// nothing new appears, and HeartBeat moves on.
		FightDialog.Clear();
		string dialog = GetNextDialog();
		if(dialog != null)
			FightDialog.ShowMMDialog(null,OnDialogButtonClicked,dialog);
	}

	private void StartDialog()
	{//引导开始时第一次对话框
		string dialog = GetNextDialog();
		if (dialog != null)
		{
			UtilLog.LogDebug("StartDialog " + dialog);
			FightDialog.ShowMMDialog(null, OnDialogButtonClicked, dialog);
		}

		// Set even when there was no line to show, so HeartBeat does not call StartDialog again.
		startDialogTime = Time.realtimeSinceStartup;
	}

	public void HeartBeat()
	{
		// Zero in the time fields means that phase has not begun, since each is set from
		// realtimeSinceStartup when its phase starts.
		if (startFightTime == 0)
			return;

		if (startDialogTime == 0)
		{//如果还没有开始过对话框，则一直等到第一次对话框
			StartDialog();
			return;
		}

		if (!IsDialogFinish())//等待对话框结束
			return;

		if (startGuideTime == 0)
		{//过一定时间后开始引导，调用它的Start接口
			// guideWaitTime is not assigned in this class, so it keeps 0 and the guide starts on
			// the first beat after the dialogs end.
			if (Time.realtimeSinceStartup - startFightTime >= guideWaitTime)
				StartGuide();
			return;
		}

		if (currStep == null)
			return;
		// A finished step is stopped before the next one is built and started, so its hand, sensor
		// or UI hint is cleared first.
		if (currStep.IsFinish())
		{
			//停止当前这一步
			currStep.Stop();
			currStep = this.NextStep();
			if (currStep == null)
				return;
			currStep.Start();
		}
		else
		{
			currStep.HeartBeat();
		}	
	}
			
}
