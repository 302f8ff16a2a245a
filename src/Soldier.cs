/*
 * Defines a battlefield soldier that loads its stats, animation names, effects and sounds from
 * tables keyed by type and level. Each tick it runs a death check, attack-range pruning, AI order
 * choice, the order's update, the action's update and movement. An external fight logic gets the
 * first chance to pick an order. Failing that, defenders pick by command stance and attackers by
 * auto-AI mode, doctor status and nearest target. A trigger sensor fills the in-range map, and
 * lists of units that attacked this soldier drive counterattacks. Init fills the StrId-based
 * fields that the sensor, hp bar and selection code read.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Sword;

/// <summary>
/// Command stances a soldier can hold. WaitCommand and Defend are aliases with the same values as
/// Guard (0) and Defense (3), so they compare equal to those stances.
/// </summary>
public enum SoldierCommandState
{
	Attack = 1,
	Guard = 0,
	MoveTo = 2,
	Defense = 3,
	WaitCommand = Guard,
	Defend = Defense,
	Expel = 4,
}

/// <summary>
/// Soldier unit. The order and action properties keep the OrderType and ActionType fields in step
/// with the objects they hold.
/// </summary>
public class Soldier : FightUnit
{
	/// <summary>
	/// Backing field for the order property. Write through the property so OrderType stays in step.
	/// </summary>
	private Order _order = null;
	/// <summary>
	/// Id of the last attacker that UnderAttackCheck turned into a chase order.
	/// </summary>
	public int lastAttackMeSoldierId = 0;
	/// <summary>
	/// Mirror of order.orderType, set by the order setter. It is Null while there is no order.
	/// </summary>
	public OrderType OrderType;


	/// <summary>
	/// The target.
	/// </summary>
	private FightUnit _target = null;

	/// <summary>
	/// The action.
	/// </summary>
	private AIAction _action = null;
	/// <summary>
	/// Mirror of action.actionType, set by the action setter. It is Null while there is no action.
	/// </summary>
	public ActionType ActionType;

	public NavMoveHandler moveHandler = null;
	public bool isHelpSoldier = false;
	/// <summary>
	/// ChangeDetectorDirection and OldChangeDetectorDirection return at once while this is null.
	/// </summary>
	private ObstDetector obstDetector = null;
	public Vector2 detectorDirection;
	private float detectorOffsetLen = 0f;

	/// <summary>
	/// Filled by AddAttackMeSoldier without duplicates and only with units CanAttack accepts. It is
	/// emptied only by ClearAttackMeSoldier.
	/// </summary>
	public List<Soldier> attackMeSoldierList = new List<Soldier>();
	public List<FightBuilding> AttackMeBuildings = new List<FightBuilding>();
	/// <summary>
	/// Real-time stamp of the last player or AI order. UpdateAttackSideOrder leaves the order alone
	/// for 0.5 s after it.
	/// </summary>
	private float lastGiveOrderTime = 0f;
	private bool isSelect = false;
	public MoveWay moveWay;
	public AttackType attackType;
	private List<string> orderAudios = new List<string>();
	public Vector3 targetPointPos = Vector3.zero;
	/// <summary>
	/// Enemy soldiers inside the attack sensor, keyed by Id. The sensor's enter and exit callbacks
	/// add and remove them, and AttackRangeMapUpdate drops dead ones every seventh frame.
	/// </summary>
	public Dictionary<int, Soldier> inAttackRangeMap = new Dictionary<int, Soldier>();
	public Sensor attackRangeSensor = null;
	public Animation animationCtrl = null;
	public Animator animatorCtrl = null;
	/// <summary>
	/// Holds zero, one or two muzzle points found by InitEffectShotList. Effects pick one of them
	/// at random.
	/// </summary>
	private List<Transform> shotEffectPosList = null;
	private string dieAudioId;

	public float speed = 0f;
	public int extraAoeDamage = 0;
	public string bulletPrefabPath;
	public int population = 0;
	public BulletMoveWay bulletMoveWay = 0;

	//攻击者的攻击动作时间
	private float waitAttackAniTime = 0f; //隔多久才开始播放动作效果
	private float waitAttackAniEndTime = 0f; //隔多久才去调用行为接口
	private string runAniName = null;
	private string attack1AniName = null;
	private string attack2AniName = null;
	private string standAniName = null;
	/// <summary>
	/// Last clip started through the legacy Animation component. The run and stand methods compare
	/// against it so they don't restart a crossfade already playing.
	/// </summary>
	protected SoldierAnimationState animState = SoldierAnimationState.Idle;

	public NavMeshAgent Agent;
	public Transform commandStateIcon;
	public Vector3 originalPos = Vector3.zero;
	public float BodyRadius = 0.5f;
	/// <summary>
	/// Read by NewDefenseOrder and UpdateDefenseOrder to pick the defender's order, and by
	/// ChangeSensorColRadius to widen the sensor.
	/// </summary>
	public SoldierCommandState commandState = SoldierCommandState.Defense;

	public Order order
	{
		get { return this._order; }
		// Assigning null also resets OrderType to Null, so callers never need to clear both.
		set
		{
			this._order = value;
			if (this._order == null)
			{
				this.OrderType = global::OrderType.Null;
			}
			else
			{
				this.OrderType = value.orderType;
			}
		}
	}

	public FightUnit target
	{
		get { return this._target; }
		set { this._target = value; }
	}

	public AIAction action
	{
		get { return this._action; }
		// OnActionChanged runs before ActionType is refreshed, so it reads _action directly rather
		// than the mirrored field.
		set
		{
			this._action = value;
			OnActionChanged();
			if (this._action != null)
			{
				this.ActionType = this._action.actionType;
			}
			else
			{
				this.ActionType = global::ActionType.Null;
			}
		}
	}

	public string Type { get; set; }

	//当前动画状态
	public SoldierAnimationState AnimState
	{
		get { return this.animState; }
	}


	/// <summary>
	/// Gets or sets the state of the replay.
	/// 回放状态
	/// OnMoving
	/// OnAttacking
	/// OnIdle
	/// OnRepelling
	/// </summary>
	public ReplayState ReplayState { get; set; }


	/// <summary>
	/// 网格相关数据
	/// </summary>
	public int lastAttackedFrame = 0;
	public Int2 ScaledPos { get; set; }


	public List<string> OrderAudios
	{
		get { return this.orderAudios; }
	}


	/// <summary>
	/// 添加已经攻击自己的兵
	/// </summary>
	/// <param name="soldier"></param>
	public void AddAttackMeSoldier(Soldier soldier)
	{
		// Null or dead attackers are ignored, and so are ones already listed or ones CanAttack
		// rejects (repelled units, allies, the wrong air or ground layer).
		if (soldier == null || soldier.Hp <= 0)
		{
			return;
		}
		if (!this.attackMeSoldierList.Contains(soldier) && this.CanAttack(soldier))
		{
			attackMeSoldierList.Add(soldier);
		}
	}

	public void AddAttackMeBuilding(FightBuilding fb)
	{
		if (fb == null || fb.Hp <= 0)
		{
			return;
		}
		if (!this.AttackMeBuildings.Contains(fb) && this.CanAttack(fb))
		{
			this.AttackMeBuildings.Add(fb);
		}
	}



	public override void PlayShotEffect()
	{
		if (shotEffectPosList == null || shotEffectPosList.Count == 0)
		{
			return;
		}
		// Random.Range with ints excludes the upper bound, so with two points each is picked about
		// half the time. lastShotPos is recorded even when no effect id is set.
		Transform effectPos = shotEffectPosList[Random.Range(0, shotEffectPosList.Count)];
		lastShotPos = effectPos.position;
		if (shotEffectId == null || shotEffectId.Length == 0)
		{
			return;
		}
		EffectManager.PlayFightEffect(shotEffectId, effectPos, Vector3.zero, Quaternion.identity, Vector3.one, false);
	}

	/// <summary>
	/// Same random point choice as PlayShotEffect, but passes true as the last effect argument and
	/// does not update lastShotPos.
	/// </summary>
	private void PlayExplodeEffect()
	{

		if (shotEffectPosList == null || shotEffectPosList.Count == 0)
		{
			return;
		}
		Transform effectPos = shotEffectPosList[Random.Range(0, shotEffectPosList.Count)];
		if (effectPos == null)
		{
			return;
		}
		if (shotEffectId == null || shotEffectId.Length == 0)
		{
			return;
		}
		EffectManager.PlayFightEffect(shotEffectId, effectPos, Vector3.zero, Quaternion.identity, Vector3.one, true);
	}



	public override void PlayHitEffect(string hitEffectId)
	{
		// The hit point is the target point raised by BodyRadius. It is computed before the id
		// check, so targetPointT must already exist from InitTargetPoint.
		Vector3 dstPos = targetPointT.position + new Vector3(0f, this.BodyRadius, 0f);
		if (hitEffectId == null || hitEffectId.Length == 0)
		{
			return;
		}
		EffectManager.PlayFightEffect(hitEffectId, null, dstPos, Quaternion.identity, Vector3.one, false);
	}

	/// <summary>
	/// Gets the attack interval.
	/// 获取攻击间隔
	/// </summary>
	/// <returns>The attack interval.</returns>
	public float GetAttackInterval()
	{
		return this.attackInterval;
	}

	public float GetWaitAttackAniEndTime()
	{
		return this.waitAttackAniEndTime;
	}

	public float GetWaitAttackAniTime()
	{
		return this.waitAttackAniTime;
	}

	protected override void OnHpChange(int oldHp)
	{
		// Only a drop in Hp counts as being under attack for the guide. Every change, up or down,
		// is reported to FightCtrl.
		if (oldHp > Hp)
		{
			FightGuide.OnUnderAttack(this);
		}
		FightCtrl.OnSoldierHpChange(this, oldHp);
	}

	/// <summary>
	/// 播放跑步动画
	/// </summary>
	public void PlayRunAni()
	{
		if (this.animationCtrl == null)
		{
			return;
		}
		// An empty clip name leaves both the animation and animState unchanged. The state test
		// stops a per-frame call from restarting the run crossfade.
		if (this.runAniName != null && this.runAniName.Length > 0 && this.animState != SoldierAnimationState.Run)
		{
			this.animationCtrl.CrossFade(this.runAniName);
			this.animState = SoldierAnimationState.Run;
		}
	}

	/// <summary>
	/// Animator path: sets the integer parameter only and does not touch animState. animatorCtrl
	/// must be set.
	/// </summary>
	private void PlayRunAniByAnimator()
	{
		this.animatorCtrl.SetInteger("AnimState", (int)SoldierAnimationState.Run);
	}

	/// <summary>
	/// 播放待机动画
	/// </summary>
	public void PlayStandAni()
	{
		if (this.animationCtrl == null)
		{
			return;
		}
		// Like PlayRunAni, this does nothing when the stand clip is missing or Idle is already
		// recorded.
		if (this.standAniName != null && this.standAniName.Length > 0 && this.animState != SoldierAnimationState.Idle)
		{
			this.animationCtrl.CrossFade(this.standAniName);
			this.animState = SoldierAnimationState.Idle;
		}
	}

	private void PlayStandAniByAnimator()
	{
		this.animatorCtrl.SetInteger("AnimState", (int)SoldierAnimationState.Idle);
	}


	/// <summary>
	/// 播放攻击动画
	/// </summary>
	public void PlayAttackAni()
	{
		if (this.animationCtrl == null)
		{
			return;
		}
		if (this.attack1AniName != null && this.attack1AniName.Length > 0)
		{
			// Random.Range(0, 2) yields 0 or 1, so with both clips present each is used about half
			// the time. Without attack1 nothing plays, even when attack2 exists.
			if (this.attack2AniName != null && this.attack2AniName.Length > 0 && Random.Range(0, 2) == 1)
			{
				this.animationCtrl.CrossFade(this.attack2AniName);
				this.animState = SoldierAnimationState.Atk2;
			}
			else
			{
				this.animationCtrl.CrossFade(this.attack1AniName);
				this.animState = SoldierAnimationState.Atk1;
			}
		}
	}

	protected void PlayDie()
	{
		PlayDieEffect();
		PlayDieAudio();
	}

	/// <summary>
	/// A soldier whose Type equals "s004" gets the explode-effect path instead of the shot effect.
	/// Unlike PlayAttackEffect, no shot audio is played here.
	/// </summary>
	public void PlayAttack()
	{
		PlayAttackAni();
		if (this.Type == "s004")
		{
			PlayExplodeEffect();
		}
		else
		{
			PlayShotEffect();
		}
	}

	/// <summary>
	/// An Animator takes precedence over the legacy Animation component. The legacy path uses Play,
	/// which switches at once, and records Atk1 even when no clip name is set.
	/// </summary>
	public void PlayGroundAttack()
	{
		if (this.animatorCtrl != null)
		{
			PlayGroundAtkByAnimator();
			return;
		}
		if (this.animationCtrl == null)
		{
			return;
		}
		this.animState = SoldierAnimationState.Atk1;
		if (this.attack1AniName != null && this.attack1AniName.Length > 0)
		{
			this.animationCtrl.Play(this.attack1AniName);
		}
	}

	private void PlayGroundAtkByAnimator()
	{
		this.animatorCtrl.SetInteger("AnimState", (int)SoldierAnimationState.Atk1);
	}



	/// <summary>
	/// Picks the effect by Type the same way PlayAttack does, then always plays the shot sound.
	/// </summary>
	public void PlayAttackEffect()
	{
		if (this.Type == "s004")
		{
			PlayExplodeEffect();
		}
		else
		{
			PlayShotEffect();
		}
		PlayShotAudio();
	}

	/// <summary>
	/// An Animator takes precedence. Otherwise Atk2 is recorded and the second attack clip is
	/// crossfaded when its name is set.
	/// </summary>
	public void PlayAirAttack()
	{
		if (this.animatorCtrl != null)
		{
			PlayAirAtkByAnimator();
			return;
		}
		this.animState = SoldierAnimationState.Atk2;
		if (this.attack2AniName != null && this.attack2AniName.Length > 0)
		{
			this.animationCtrl.CrossFade(this.attack2AniName);
		}
	}

	private void PlayAirAtkByAnimator()
	{
		this.animatorCtrl.SetInteger("AnimState", (int)SoldierAnimationState.Atk2);
	}

	/// <summary>
	/// 用于更新模型后，删除攻击效果节点
	/// </summary>
	public void DeleteShotEffect()
	{
		// Destroys every child under each muzzle point but keeps the points themselves. Unity
		// defers Destroy to the end of the frame, so the child enumeration is not disturbed.
		if (shotEffectPosList == null || shotEffectPosList.Count == 0)
		{
			return;
		}
		foreach (Transform effectPos in shotEffectPosList)
		{
			if (effectPos == null)
			{
				continue;
			}
			foreach (Transform effect in effectPos)
			{
				if (effect != null)
				{
					//effectPos中的一个object
					GameObject.Destroy(effect.gameObject);
				}
			}
		}
	}

	private void InitEffectShotList()
	{
		// The list is rebuilt on each call, so a second call replaces the earlier points rather
		// than adding to them.
		shotEffectPosList = new List<Transform>();
		// Searches for "ShotEffectPos" as a direct child, then under each child, then under each
		// grandchild, and the first match wins. The inner break only leaves the grandchild loop,
		// so the check after it ends the outer loop.
		Transform shotEffectTr = this.transform.Find("ShotEffectPos");
		if (shotEffectTr == null)
		{
			foreach (Transform tr in this.transform)
			{
				shotEffectTr = tr.Find("ShotEffectPos");
				if (shotEffectTr != null)
				{
					break;
				}
				foreach (Transform tr2 in tr)
				{
					shotEffectTr = tr2.Find("ShotEffectPos");
					if (shotEffectTr != null)
					{
						break;
					}
				}
				if (shotEffectTr != null)
				{
					break;
				}
			}
		}
		if (shotEffectTr != null)
		{
			shotEffectPosList.Add(shotEffectTr);
		}

		// The same three-level search is repeated for the optional second point,
		// "ShotEffectPos_1".
		shotEffectTr = this.transform.Find("ShotEffectPos_1");
		if (shotEffectTr == null)
		{
			foreach (Transform tr in this.transform)
			{
				shotEffectTr = tr.Find("ShotEffectPos_1");
				if (shotEffectTr != null)
				{
					break;
				}
				foreach (Transform tr2 in tr)
				{
					shotEffectTr = tr2.Find("ShotEffectPos_1");
					if (shotEffectTr != null)
					{
						break;
					}
				}
				if (shotEffectTr != null)
				{
					break;
				}
			}
		}
		if (shotEffectTr != null)
		{
			shotEffectPosList.Add(shotEffectTr);
		}
	}

	public void Init(string type, int level)
	{
		// Type, Level and StrId are set first because every later table lookup is keyed by StrId,
		// which combines type and level.
		orderAudios = SoldierAudioInfo.GetSoldierOrderAudio(type);
		this.Type = type;
		Level = level;
		StrId = UtilString.GetIdFromTypeLevel(type, level);
		population = ArmyNatureInfo.GetInt(StrId, "population");
		hp = MaxHp = ArmyNatureInfo.GetSoldierHp(StrId);
		GroundAttack = ArmyNatureInfo.GetGroundAttack(StrId);
		AirAttack = ArmyNatureInfo.GetAirAttack(StrId);
		BodyRadius = ArmyNatureInfo.GetSoldierSize(StrId) / 2.0F;
		AttackRadius = ArmyNatureInfo.GetAttackRadius(StrId);
		Defense = ArmyNatureInfo.GetInt(StrId, "defense");

		if (this.attackType == AttackType.attackNear)
		{
			this.AttackRadius += this.BodyRadius;
		}
		this.attackType = (AttackType)ArmyNatureInfo.GetAttackType(StrId);
		int m = ArmyNatureInfo.GetMoveWay(StrId);
		this.moveWay = (MoveWay)m;
		this.attackInterval = ArmyNatureInfo.GetFloat(StrId, "attackInterval");
		// Converts the interval in seconds to fixed-update frames, truncating any remainder. For
		// example, 1.5 s with a 0.02 s step gives 75 frames.
		this.attackIntervalFrame = (int)(this.attackInterval / Time.fixedDeltaTime);
		// A table entry of MoveNull falls back to ground movement.
		if (this.moveWay == MoveWay.MoveNull)
		{
			this.moveWay = MoveWay.MoveGround;
		}
		// Every soldier starts on the attack side here. Any other side must be assigned after Init
		// returns.
		side = Side.attackSide;
		this.bulletPrefabPath = ArmyNatureInfo.GetString(StrId, "Bullet");
		this.bulletMoveWay = (BulletMoveWay)(byte)ArmyNatureInfo.GetInt(StrId, "BulletMoveWay");
		this.bulletSpeed = ArmyNatureInfo.GetFloat(StrId, "CannonSpeed");
		this.UnitType = FightUnitType.Soldier;
		this.BodyRadius = ArmyNatureInfo.GetNavRadius(StrId);
		// Air units are placed at a fixed height of 4.5. InitSensor lowers their sensor by 3 to
		// compensate.
		if (this.moveWay == MoveWay.MoveAir)
		{
			this.transform.position = new Vector3(transform.position.x, 4.5f, transform.position.z);
		}

		this.waitAttackAniTime = ArmyNatureInfo.GetFloat(StrId, "waitAttackAniTime");
		this.waitAttackAniEndTime = ArmyNatureInfo.GetFloat(StrId, "waitAttackAniEndTime");
		this.speed = ArmyNatureInfo.GetSpeed(StrId);
		this.shotEffectId = ArmyNatureInfo.GetShotEffectId(StrId);
		this.HitEffectId = HitDataInfo.GetHitEffectId(Type);
		this.shotAudioId = ArmyNatureInfo.GetShotAudioId(StrId);
		this.hitAudioId = ArmyNatureInfo.GetHitAudioId(StrId);
		dieAudioId = ArmyNatureInfo.GetString(StrId, "DieAudio");
		this.damageType = ArmyNatureInfo.GetDamageTargetType(StrId);
		damageAffectRange = ArmyNatureInfo.GetAffectedRange(StrId);
		// The table stores a percentage, so 50 becomes 0.5.
		AoePercent = ArmyNatureInfo.GetAoePercent(StrId) / 100.0f;

		// These helpers run last because they read the table values and StrId set above.
		// InitMoveHandler adds a new NavMoveHandler component on each call.
		InitAnimation();
		InitTargetPoint();
		InitObstDetector();
		InitEffectShotList();
		InitMoveHandler();
	}

	public bool InAttackRange(Soldier soldier)
	{
		// Membership is by Id only, so it reflects the sensor's view as of the last enter, exit or
		// prune.
		return this.inAttackRangeMap.ContainsKey(soldier.Id);
	}

	/// <summary>
	/// Inits the blood.
	/// </summary>
	public void InitHpBar()
	{
		// If a bar already exists it is destroyed, and the rebuild waits one frame in
		// InitHpBarDelay, by which time the destroyed bar is gone.
		if (hpBarTr != null)
		{
			GameObject.Destroy(hpBarTr.gameObject);
			this.StartCoroutine(InitHpBarDelay());
			return;
		}

		string prefab;
		// The prefab depends on side, so side must be final before this runs. The new bar starts
		// hidden.
		if (side == Side.attackSide)
		{
			prefab = "Effect/SoldierHpBarAttack.prefab";
		}
		else
		{
			prefab = "Effect/SoldierHPBar.prefab";
		}

		string path = string.Format(prefab);
		UnityEngine.Object hpBarPrefab = AssetManager.GetAsset(path, true, null);
		GameObject hpBarGo = AssetManager.Clone(hpBarPrefab);
		hpBarGo.transform.parent = transform;
		hpBarGo.name = string.Format("Hp {0}", transform.name);

		// A zero hpBarPos means it has not been loaded yet. The table value is then cached for
		// later calls and for the command icon.
		if (hpBarPos == Vector3.zero)
		{
			hpBarPos = ArmyNatureInfo.GetHpBarPos(StrId);
		}
		hpBarGo.transform.localPosition = hpBarPos;
		HpBar = hpBarGo.GetComponentInChildren<UISlider>();
		// The slider's parent is the object that gets shown and hidden, and ComUpdate keeps its
		// rotation level.
		hpBarTr = HpBar.transform.parent;
		hpBarTr.gameObject.SetActive(false);
	}

	private IEnumerator InitHpBarDelay()
	{
		// Runs one frame after InitHpBar destroyed the old bar, then builds the new one with the
		// same steps.
		yield return null;

		string prefab;
		if (side == Side.attackSide)
		{
			prefab = "Effect/SoldierHpBarAttack.prefab";
		}
		else
		{
			prefab = "Effect/SoldierHPBar.prefab";
		}
		string path = string.Format(prefab);
		UnityEngine.Object hpBarPrefab = AssetManager.GetAsset(path, true, null);
		GameObject hpBarGo = AssetManager.Clone(hpBarPrefab);
		hpBarGo.transform.parent = transform;
		hpBarGo.name = string.Format("Hp {0}", transform.name);

		if (hpBarPos == Vector3.zero)
		{
			hpBarPos = ArmyNatureInfo.GetHpBarPos(StrId);
		}
		hpBarGo.transform.localPosition = hpBarPos;
		HpBar = hpBarGo.GetComponentInChildren<UISlider>();
		hpBarTr = HpBar.transform.parent;
		hpBarTr.gameObject.SetActive(false);
	}

	public Vector3 GetHpBarPos()
	{
		// Requires InitHpBar to have created the bar first.
		return hpBarTr.transform.position;
	}



	protected void InitMoveHandler()
	{
		this.moveHandler = this.gameObject.AddComponent<NavMoveHandler>();
		this.moveHandler.Init(this);
	}

	/// <summary>
	/// Inits the obst detector.
	/// 初始化障碍物探测器
	/// </summary>
	protected void InitObstDetector()
	{
	}

	/// <summary>
	/// 获取探测器
	/// </summary>
	/// <returns></returns>
	public ObstDetector GetObstDetector()
	{
		return obstDetector;
	}

	/// <summary>
	/// Inits the target point.
	/// 初始化目标点
	/// </summary>
	protected void InitTargetPoint()
	{
		// Creates a child marker at the table's "hitpos" offset. Hit effects, death effects and
		// attackers aim at this point.
		GameObject targetPointGo = new GameObject("TargetPoint");
		targetPointGo.transform.parent = transform;
		this.targetPointT = targetPointGo.transform;
		this.targetPointPos = ArmyNatureInfo.GetVector3(StrId, "hitpos");
		targetPointGo.transform.localPosition = this.targetPointPos;
	}

	/// <summary>
	/// 播放死亡音效
	/// </summary>
	protected void PlayDieAudio()
	{
		if (dieAudioId != null && dieAudioId.Length > 0)
		{
			AudioManager.PlayFightAudio(dieAudioId);
		}
	}

	/// <summary>
	/// 死亡效果
	/// </summary>
	protected void PlayDieEffect()
	{
		// The death effect name comes from the table and is attached to the target point. An empty
		// name skips the effect.
		string effectName = ArmyNatureInfo.GetString(StrId, "DieEffect");
		if (effectName == null || effectName.Length == 0)
		{
			return;
		}
		UtilLog.LogNormal("PlayDieEffect:" + effectName);
		EffectManager.PlayFightEffect(effectName, this.targetPointT, Vector3.zero, Quaternion.identity, Vector3.one, true);
	}

	/// <summary>
	/// 是否能被攻击
	/// </summary>
	/// <param name="fightUnit"></param>
	/// <returns></returns>
	public bool CanAttack(FightUnit fightUnit, bool isCheck = true)
	{
		if (fightUnit.state == FightUnitState.Repel)
		{
			return false;
		}
		if (this.side == fightUnit.side)
		{
			if (fightUnit.UnitType == FightUnitType.Build)
			{
				return false;
			}
			else
			{
				// Same-side units that are not buildings are assumed to be Soldiers by this cast.
				Soldier soldier = (Soldier)fightUnit;
				if (!this.IsDoctor() || (this.IsDoctor() && soldier.IsDoctor()))
				{
					return false;
				}
			}
		}
		else
		{
			if (this.IsDoctor())
			{
				return false;
			}
		}

		if (fightUnit.UnitType == FightUnitType.Soldier)
		{
			Soldier soldier = (Soldier)fightUnit;
			// Reads the target's moveHandler rather than its moveWay field, so the target must
			// have been through Init.
			if (soldier.moveHandler.moveWay == MoveWay.MoveAir && this.AirAttack <= 0)
			{
				return false;
			}

			if (soldier.moveHandler.moveWay == MoveWay.MoveGround && this.GroundAttack <= 0)
			{
				return false;
			}

			if (!this.CheckTargetLimitSoldier(fightUnit))
			{
				return false;
			}
		}
		else
		{
			if (this.IsDoctor())
			{
				return false;
			}
			if (this.GroundAttack <= 0)
			{
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// on攻击范围触发进入事件
	/// </summary>
	public void OnAttackRangeEnter(Collider col)
	{
		FightUnitComponent com = col.transform.GetComponent<FightUnitComponent>();
		if (!com)
		{
			return;
		}
		FightUnit attackTarget = com.fightUnit;
		if (!this.CanAttack(attackTarget))
		{
			return;
		}
		// A building that is the target of a move-to-attack order switches the action to attacking
		// as soon as it enters range. Buildings are otherwise not recorded.
		if (this.order != null && this.order.orderType == OrderType.MoveToAttackBuild && com.fightUnit == this.order.target)
		{
			this.action = new AttackBuildAction(this, this.order.target);
			return;
		}
		if (attackTarget.UnitType != FightUnitType.Soldier)
		{
			return;
		}
		Soldier fs = (Soldier)attackTarget;
		// The indexer overwrites, so a repeated enter for the same Id leaves a single entry.
		this.inAttackRangeMap[attackTarget.Id] = fs;
	}

	/// <summary>
	/// 攻击范围触发退出事件
	/// </summary>
	/// <param name="col"></param>
	public void OnAttackRangeExit(Collider col)
	{
		FightUnitComponent com = col.transform.GetComponent<FightUnitComponent>();
		if (!com)
		{
			return;
		}
		FightUnit attackTarget = com.fightUnit;
		if (!this.CanAttack(attackTarget))
		{
			return;
		}
		// The entry is removed only when it is present. Exits from units CanAttack now rejects are
		// ignored above.
		if (this.inAttackRangeMap.ContainsKey(attackTarget.Id))
		{
			this.inAttackRangeMap.Remove(attackTarget.Id);
		}
	}

	public bool IsDoctor()
	{
		return ArmyNatureInfo.IsDoctor(StrId);
	}

	private void ChangeSensorColRadius()
	{
		// The radius equals AttackRadius. Non-doctor defenders in the Guard stance get 1.5 times
		// that, so 4 becomes 6.
		SphereCollider col = (SphereCollider)this.attackRangeSensor.collider;
		col.radius = this.AttackRadius;
		if (this.commandState == SoldierCommandState.Guard && !this.IsDoctor() && this.side == Side.defenseSide)
		{
			col.radius = 1.5f * col.radius;
		}
	}

	public void InitSensor()
	{

		// The sensor is a sphere child of the soldier. Its layer depends on side and doctor
		// status, so the physics layer settings decide which colliders can trigger its callbacks.
		UnityEngine.Object sensorPrefab = AssetManager.GetAsset("Colliders/Sphere.prefab", true, null);
		GameObject sensorGo = AssetManager.Clone(sensorPrefab);
		sensorGo.transform.parent = transform;
		sensorGo.transform.localPosition = Vector3.zero;
		if (this.moveWay == MoveWay.MoveAir)
		{
			sensorGo.transform.localPosition = new Vector3(0f, -3f, 0f);
		}
		this.attackRangeSensor = sensorGo.AddComponent<Sensor>();
		this.attackRangeSensor.OnTriggerEnterCB = this.OnAttackRangeEnter;
		this.attackRangeSensor.OnTriggerExitCB = this.OnAttackRangeExit;
		if (side == Side.attackSide)
		{
			attackRangeSensor.gameObject.layer = LayerMask.NameToLayer(IsDoctor() ? "AtkDoctorSensor" : "AtkSoldierSensor");
		}
		else
		{
			attackRangeSensor.gameObject.layer = LayerMask.NameToLayer(IsDoctor() ? "DefDoctorSensor" : "DefSoldierSensor");
		}
		this.ChangeSensorColRadius();
	}

	public override void ModiAttackRadius(float range)
	{
		// The sensor must already exist from InitSensor, because its collider is resized straight
		// away.
		this.AttackRadius = range;
		this.ChangeSensorColRadius();
	}

	public override void ComStart()
	{
		base.ComStart();
		// A legacy Animation on the soldier itself is preferred over one found in children. The
		// Animator is looked up only on the soldier itself.
		this.Agent = this.gameObject.GetComponent<NavMeshAgent>();
		if (this.animation != null)
		{
			this.animationCtrl = this.animation;
		}
		else
		{
			this.animationCtrl = this.transform.GetComponentInChildren<Animation>();
		}
		this.animatorCtrl = this.transform.GetComponent<Animator>();

		PlayStandAni();
	}

	public void Move(Vector2 pos)
	{
		// Maps the 2D position onto the XZ plane (y becomes z) and keeps the current height.
		Vector3 dstPos = new Vector3(pos.x, this.cachedTr.position.y, pos.y);
		this.cachedTr.position = dstPos;
	}

	private void Awake()
	{
		// Caches the transform before Move, ChangeFaceDirection and other code use cachedTr.
		this.cachedTr = this.transform;
	}

	/// <summary>
	/// Gives the chase attack soldier order.
	/// 玩家下达攻击兵指令
	/// </summary>
	/// <param name="targetSoldier">Target soldier.</param>
	public void GiveChaseAttackSoldierOrder(Soldier targetSoldier, bool isManual = false)
	{
		// A range of -1 fails the range > 0 test, so the order keeps its own default range.
		this.GiveChaseAttackSoldierOrder(targetSoldier, -1f, isManual);
	}

	/// <summary>
	/// 玩家下达攻击兵指令
	/// </summary>
	/// <param name="targetSoldier"></param>
	/// <param name="range"></param>
	/// <param name="isManual"></param>
	public void GiveChaseAttackSoldierOrder(Soldier targetSoldier, float range, bool isManual = false)
	{
		// The time stamp starts the 0.5 s hold in UpdateAttackSideOrder. Movement is stopped
		// before the new order takes over, and FightCtrl and the tutorial guide are told about it.
		this.lastGiveOrderTime = Time.realtimeSinceStartup;
		this.moveHandler.Stop();
		ChaseAttackSoldierOrder chaseOrder = new ChaseAttackSoldierOrder(this, targetSoldier, true);
		if (range > 0)
		{
			chaseOrder.SetTargetRange(range);
		}
		this.order = chaseOrder;
		this.order.IsManual = isManual;
		FightCtrl.OnOperateSoldier(this, this.order);
		TeachFightGuide.OnGiveChaseAttackSoldierOrder(targetSoldier);
	}

	/// <summary>
	/// Gives the move order.
	/// 玩家在场上指些移动指令
	/// </summary>
	/// <param name="target">Target.</param>
	public void GiveMoveOrder(Vector2 target, bool isManual = false)
	{
		// Unlike the attack orders, a move order is not reported to FightCtrl or the tutorial
		// guide.
		this.lastGiveOrderTime = Time.realtimeSinceStartup;
		this.moveHandler.Stop();
		MoveToOrder moveOrder = new MoveToOrder(this, target);
		this.order = moveOrder;
		this.order.IsManual = isManual;
	}

	public void GiveAttackBuildOrder(FightBuilding fb, bool isManual = false)
	{
		// A null building, or one CanAttack rejects, leaves the current order and
		// lastGiveOrderTime untouched.
		if (fb == null)
		{
			return;
		}
        if (!this.CanAttack(fb))
        {
            return;
        }
		this.lastGiveOrderTime = Time.realtimeSinceStartup;
		this.moveHandler.Stop();
		MoveToAttackBuild attackBuildOrder = new MoveToAttackBuild(this, fb);
		this.order = attackBuildOrder;
		this.order.IsManual = isManual;
		FightCtrl.OnOperateSoldier(this, this.order);
		TeachFightGuide.OnGiveAttackBuildOrder(fb);
	}

	private void InitAnimation()
	{
		// Clip names come from the table. Empty names make the matching play methods do nothing.
		this.runAniName = ArmyNatureInfo.GetString(StrId, "ani_run");
		this.attack1AniName = ArmyNatureInfo.GetString(StrId, "ani_attack1");
		this.attack2AniName = ArmyNatureInfo.GetString(StrId, "ani_attack2");
		this.standAniName = ArmyNatureInfo.GetString(StrId, "ani_stand");
	}

	/// <summary>
	/// Finds the nearest fight building.
	/// </summary>
	/// <returns>The nearest fight building.</returns>
	private FightBuilding FindNearestFightBuilding()
	{
		// Uses squared distance, so the 100000 cutoff admits only buildings within about 316
		// units. Because the test is <=, a tie goes to the building enumerated later.
		float dstDisOffset = 100000;
		FightBuilding dstFb = null;

		FightBuilding tmpFb = null;
		foreach (KeyValuePair<int, FightBuilding> v in FBManager.Instance().fightBuildingMap)
		{
			tmpFb = v.Value;
			if (FightManager.Instance.IsCanAttackByBuilding(tmpFb))
			{
				Vector2 dstV = this.GetV2Pos() - tmpFb.GetV2Pos();
				if (dstV.sqrMagnitude <= dstDisOffset)
				{
					dstDisOffset = dstV.sqrMagnitude;
					dstFb = tmpFb;
				}
			}
		}
		return dstFb;
	}

	/// <summary>
	/// 获取最近的攻击对象
	/// </summary>
	/// <returns>The nearest fight unit.</returns>
	private FightUnit FindNearestFightUnit()
	{
		// Buildings and enemy soldiers share one running minimum. Buildings are checked first and
		// the test is <=, so a soldier at exactly the same distance wins. Null means nothing was
		// in reach.
		float dstDisOffset = 1e+5f;
		FightUnit dstFu = null;

		FightBuilding tmpFb = null;
		foreach (KeyValuePair<int, FightBuilding> v in FBManager.Instance().fightBuildingMap)
		{
			tmpFb = v.Value;
			if (FightManager.Instance.IsCanAttackByBuilding(tmpFb))
			{
				Vector2 dstV = this.GetV2Pos() - tmpFb.GetV2Pos();
				if (dstV.sqrMagnitude <= dstDisOffset)
				{
					dstDisOffset = dstV.sqrMagnitude;
					dstFu = tmpFb;
				}
			}
		}

		if (this.side == Side.attackSide)
		{
			FightUnit tmpFu = null;
			foreach (KeyValuePair<int, Soldier> v in SoldierUtil.defenseSoldierMap)
			{
				tmpFu = v.Value;
				if (this.CanAttack(tmpFu))
				{
					Vector2 dstV = this.GetV2Pos() - tmpFu.GetV2Pos();
					if (dstV.sqrMagnitude <= dstDisOffset)
					{
						dstDisOffset = dstV.sqrMagnitude;
						dstFu = tmpFu;
					}
				}
			}
		}
		else
		{
			FightUnit tmpFu = null;
			foreach (KeyValuePair<int, Soldier> v in SoldierUtil.attackSoldierMap)
			{
				tmpFu = v.Value;
				if (this.CanAttack(tmpFu))
				{
					Vector2 dstV = this.GetV2Pos() - tmpFu.GetV2Pos();
					if (dstV.sqrMagnitude <= dstDisOffset)
					{
						dstDisOffset = dstV.sqrMagnitude;
						dstFu = tmpFu;
					}
				}
			}
		}
		return dstFu;
	}

	/// <summary>
	/// 改变兵朝向
	/// </summary>
	/// <param name="direction"></param>
	public void ChangeFaceDirection(Vector2 direction)
	{
		// The 2D direction's y maps to world z. The same direction is also stored as
		// detectorDirection.
		this.detectorDirection = direction;
		Quaternion dstRot = Quaternion.LookRotation(new Vector3(direction.x, 0f, direction.y));
		this.cachedTr.rotation = dstRot;
	}

	public void OldChangeDetectorDirection(Vector2 direction)
	{
		if (this.obstDetector == null)
		{
			return;
		}
		detectorDirection = direction.normalized;
		this.obstDetector.transform.position = base.transform.position + new Vector3(detectorDirection.x * detectorOffsetLen, base.transform.position.y, detectorDirection.y * detectorOffsetLen);
	}

	/// <summary>
	/// 改变探测器方向
	/// </summary>
	/// <param name="direction"></param>
	public void ChangeDetectorDirection(Vector2 direction)
	{
		if (this.obstDetector == null)
		{
			return;
		}
		detectorDirection = direction.normalized;
		Vector3 curPos = this.obstDetector.transform.position;
		// Aims the detector by looking at a point one step along the direction from its current
		// position.
		Vector3 tmpPos = new Vector3(curPos.x + direction.x, curPos.y, curPos.z + direction.y);
		this.obstDetector.transform.LookAt(tmpPos);
	}

	private void AttackRangeMapUpdate()
	{
		// The prune runs only on every seventh frame, such as frames 0, 7 and 14. Ids are
		// collected first because removing keys while enumerating a Dictionary throws.
		if (FightCtrl.instance.Frame % 7 != 0)
		{
			return;
		}
		LinkedList<int> deleteList = new LinkedList<int>();
		foreach (KeyValuePair<int, Soldier> tmpItem in this.inAttackRangeMap)
		{
			Soldier fs = tmpItem.Value;
			if (fs.Hp <= 0)
			{
				deleteList.AddLast(tmpItem.Key);
			}
		}
		foreach (int id in deleteList)
		{
			this.inAttackRangeMap.Remove(id);
		}
	}

	/// <summary>
	/// Update this instance.
	/// </summary>
	public override void SCUpdate()
	{
		// Destroy is deferred to the end of the frame, so the soldier can still be unregistered
		// and play its death effect and sound afterwards.
		if (this.Hp <= 0)
		{
			GameObject.Destroy(gameObject);
			SoldierUtil.DeleteSoldier(this);
			PlayDie();
			return;
		}

		// The AI picks or revises an order before the order runs, and the action runs last.
		// Movement still updates when FightCtrl is absent.
		if (FightCtrl.instance != null)
		{
			AttackRangeMapUpdate();
			AIUpdate();
			OrderUpdate();
			ActionUpdate();
		}
		MoveUpdate();
	}

	private void FindTargetSoldier()
	{
	}

	private void NewAttackOrder()
	{
		// The cases are tried in order. A doctor under auto-AI heals. In manual mode every soldier
		// holds position. An auto soldier with zero ground attack guards. Otherwise it attacks its
		// current target or the nearest one. If nothing is found, order stays null and AIUpdate
		// tries again later.
		if (IsDoctor() && FightCtrl.instance.isAutoAI)
		{
			this.order = new HealOrder(this);
		}
		else if (!FightCtrl.instance.isAutoAI)
		{
			this.order = new PositionDefenseOrder(this);
		}
		else if (this.GroundAttack == 0)
		{
			this.order = new GuardOrder(this);
		}
		else
		{
			FightUnit target = null;

			if (this.target != null)
			{
				target = this.target;
			}
			else
			{
				target = this.FindNearestFightUnit();
			}
			if (target != null)
			{
				if (target is FightBuilding)
				{
					this.order = new MoveToAttackBuild(this, (FightBuilding)target);
				}
				else if (target is Soldier)
				{
					this.order = new ChaseAttackSoldierOrderInAuto(this, (Soldier)target, true);
				}
			}

		}
	}

	private void NewDefenseOrder()
	{
		// Records the spawn spot before the stance-based orders, which take it as the position to
		// defend.
		this.originalPos = this.transform.position;
		if (this.IsDoctor())
		{
			this.order = new HealOrder(this);
		}
		else if (this.commandState == SoldierCommandState.Defense)
		{
			this.order = new GuardDefenseOrder(this);
		}
		else if (this.commandState == SoldierCommandState.Guard)
		{
			this.order = new PositionDefenseOrder(this);
		}
		else
		{
			this.order = new AgressiveDefenseOrder(this);
		}
	}

	public void UpdateDefenseOrder()
	{
		// Targets on the old order and action are cleared before they are dropped. The attacker
		// list is emptied, and the order is then rebuilt with the same stance rules as
		// NewDefenseOrder.
		if (this.order != null)
		{
			this.order.target = null;
			this.order.targetSoldier = null;
			this.order = null;
		}
		if (this.action != null)
		{
			this.action.target = null;
			// Setting action to null also runs OnActionChanged, which marks the replay state Idle.
			this.action = null;
		}
		this.ClearAttackMeSoldier();
		this.originalPos = this.transform.position;
		if (this.IsDoctor())
		{
			this.order = new HealOrder(this);
		}
		else if (this.commandState == SoldierCommandState.Defense)
		{
			this.order = new GuardDefenseOrder(this);
		}
		else if (this.commandState == SoldierCommandState.Guard)
		{
			this.order = new PositionDefenseOrder(this);
		}
		else
		{
			this.order = new AgressiveDefenseOrder(this);
		}

	}

	/// <summary>
	/// 分配一个指令(只有空闲才调用)
	/// </summary>
	/// <returns></returns>
	private void NewOrder()
	{
		if (FightCtrl.instance != null && FightCtrl.instance.fightLogic != null)
		{
			// The fight logic may supply the order. Only a null result falls back to the
			// side-based choice below.
			this.order = FightCtrl.instance.fightLogic.NewOrder(this);
			//替换newOrder
			if (this.order != null)
			{
				return;
			}
		}

		if (this.side == Side.defenseSide)
		{
			this.NewDefenseOrder();
		}
		else
		{
			this.NewAttackOrder();
		}
	}

	public Soldier GetAttackMeSoldier()
	{
		// Returns the first listed attacker that CanAttack accepts, in insertion order. CanAttack
		// does not look at Hp, so dead attackers are not filtered out here.
		if (this.attackMeSoldierList.Count > 0)
		{
			foreach (Soldier fs in this.attackMeSoldierList)
			{
				if (fs == null)
				{
					continue;
				}
				if (this.CanAttack(fs))
				{
					return fs;
				}
			}
			return null;
		}
		return null;
	}

	public FightBuilding GetAttackMeBuilding()
	{
		// Same rule as GetAttackMeSoldier, applied to attacking buildings.
		if (this.AttackMeBuildings.Count > 0)
		{
			foreach (FightBuilding fb in this.AttackMeBuildings)
			{
				if (fb == null)
				{
					continue;
				}
				if (this.CanAttack(fb))
				{
					return fb;
				}
			}
			return null;
		}
		return null;
	}

	public void ClearAttackMeSoldier()
	{
		this.attackMeSoldierList.Clear();
	}

	private bool UnderAttackCheck()
	{
		// Switching to a chase order drops the current action, so the new order starts from
		// scratch.
		Soldier attackMeSoldier = this.GetAttackMeSoldier();
		if (attackMeSoldier != null)
		{
			this.order = new ChaseAttackSoldierOrderInAuto(this, attackMeSoldier, true);
			this.action = null;
			this.lastAttackMeSoldierId = attackMeSoldier.Id;
			return true;
		}
		return false;
	}

	/// <summary>
	/// 更新进攻方的命令
	/// </summary>
	private void UpdateAttackSideOrder()
	{
		// Guard and Heal orders are never replaced here, and no order is revised during the 0.5 s
		// hold.
		int curFrame = FightCtrl.instance.Frame;
		// The time test holds for 0.5 s after an order has been given. During that time the
		// under-attack and in-range checks below are skipped.
		if (this.order.orderType == OrderType.Guard || this.order.orderType == OrderType.Heal ||
			(this.lastGiveOrderTime != 0 && this.lastGiveOrderTime > Time.realtimeSinceStartup - 0.5f))
		{
			return;
		}
		// Orders other than a chase may switch to chasing an attacker. When none does, a
		// non-doctor with an enemy in range, or one hit within the last 15 frames, guards and
		// stops moving. For example, a hit at frame 100 still holds it at frame 110 but not at
		// frame 115.
		if (this.order.orderType != OrderType.ChaseAttackSoldier)
		{
			if (this.UnderAttackCheck())
			{
				return;
			}
		}
		if ((!IsDoctor() && this.inAttackRangeMap.Count > 0) || (this.lastAttackedFrame != 0 && curFrame - this.lastAttackedFrame < 15))
		{
			this.order = new GuardOrder(this);
			this.action = null;
			this.moveHandler.Stop();
			return;
		}
	}

	private void UpdateOrder()
	{
		if (FightCtrl.instance)
		{
			// On the defense side this calls UpdateDefenseSideOrder, which has no body, so an
			// existing defender order runs on unchanged.
			if (this.side == Side.attackSide)
			{
				this.UpdateAttackSideOrder();
			}
			else
			{
				this.UpdateDefenseSideOrder();
			}
		}
	}

	private void UpdateDefenseSideOrder()
	{
	}

	/// <summary>
	/// Ais the update.
	/// </summary>
	public void AIUpdate()
	{
		// Attackers check for counterattacks first. An existing order is then revised rather than
		// replaced. A new order is requested only while FightCtrl's per-frame budget allows, and
		// the request counts against the budget even when NewOrder leaves the order null.
		if (this.side == Side.attackSide)
		{
			this.DetectUnderAttackStatus();
		}
		if (this.order != null)
		{
			this.UpdateOrder();
			return;
		}
		if (FightCtrl.instance == null)
		{
			return;
		}
		if (FightCtrl.instance && !FightCtrl.instance.CanRequestNewOrder())
		{
			return;
		}
		this.NewOrder();
		FightCtrl.instance.IncrCurrFrameOrderCount();
	}

	//检测是否处于被攻击状态, 手动操作不检测
	private void DetectUnderAttackStatus()
	{
		//非auto状态不检测
		if (!FightCtrl.instance.isAutoAI)
		{
			return;
		}
		if (this.order != null && this.order.IsManual)
		{
			return;
		}
		// A current target that is among the attackers is kept. Attacking soldiers are handled
		// before attacking buildings.
		if (this.target != null && this.target is Soldier)
		{
			if (this.attackMeSoldierList != null && this.attackMeSoldierList.Contains((Soldier)this.target))
			{
				return;
			}
		}
		Soldier soldier = this.GetAttackMeSoldier();
		if (soldier != null && this.CanAttack(soldier))
		{
			this.target = soldier;
			// This order goes through GiveChaseAttackSoldierOrder as non-manual, which also starts
			// the 0.5 s hold.
			this.GiveChaseAttackSoldierOrder(soldier);
			return;
		}
		if (this.target != null && (this.target is FightBuilding))
		{
			if (this.AttackMeBuildings != null && this.AttackMeBuildings.Contains((FightBuilding)this.target))
			{
				return;
			}
		}
		FightBuilding fb = this.GetAttackMeBuilding();
		if (fb != null && this.CanAttack(fb))
		{
			this.target = fb;
			this.GiveAttackBuildOrder(fb);
		}

	}

	/// <summary>
	/// Orders the update.
	/// </summary>
	protected void OrderUpdate()
	{
		// The active order is advanced before its action each tick.
		if (this.order == null)
		{
			return;
		}
		this.order.SCUpdate();
	}

	protected void ActionUpdate()
	{
		// An action runs only while an order exists, so dropping the order also pauses its action.
		if (this.order == null || this.action == null)
		{
			return;
		}
		this.action.SCUpdate();
	}

	protected void MoveUpdate()
	{
		if (moveHandler == null)
		{
			return;
		}
		moveHandler.SCUpdate();
	}

	public void ShowSelection(bool show, Color col)
	{
		isSelect = show;
		// The selection node's path comes from the table. A missing entry is logged, and nothing
		// further happens.
		string hierarchyName = (string)ArmyNatureData.GetValueByKey(StrId, "select_hierarchy");
		if (string.IsNullOrEmpty(hierarchyName))
		{
			UtilLog.LogError("no select of:" + StrId);
			return;
		}
		Transform selectionTr = transform.Find(hierarchyName);
		if (selectionTr != null)
		{
			selectionTr.gameObject.SetActive(show);
			// Tinting happens only when showing, through the "_TintColor" shader property.
			if (show)
			{
				selectionTr.gameObject.renderer.material.SetColor("_TintColor", col);
			}
		}
		// The hp bar and the command icon are toggled only when no FightCtrl instance exists, and
		// hpBarTr must exist by then.
		if (FightCtrl.instance)
		{
			return;
		}
		hpBarTr.gameObject.SetActive(show);
		this.ShowCommandStateIcon(show);
	}

	public void ShowSelection(bool show)
	{
		this.ShowSelection(show, SoldierSelectColor.Attack);
	}

	public void SetCommandState(SoldierCommandState state)
	{
		this.commandState = state;
		if (this.commandStateIcon == null)
		{
			return;
		}
		// Activates only the icon child whose name matches the stance. A stance without a table
		// entry gives an empty name, so every icon is hidden.
		string stateName = this.GetCommandStateIconName(this.commandState);
		foreach (Transform iconTr in this.commandStateIcon)
		{
			bool b = (iconTr.name == stateName);
			iconTr.gameObject.SetActive(b);
		}
	}

	public string GetCommandStateIconName(SoldierCommandState state)
	{
		string str = null;
		// Only Defense and Attack have entries, so Guard, MoveTo and Expel yield an empty string.
		Soldier.commandStateIconNameTable.TryGetValue(state, out str);
		if (str == null)
		{
			return string.Empty;
		}
		return str;
	}

	public void ShowCommandStateIcon(bool show)
	{
		// Newbie fights never show the icon, even when asked to.
		if (!show || GuideModel.Instance.IsInNewbieFight)
		{
			if (this.commandStateIcon != null)
			{
				this.commandStateIcon.gameObject.SetActive(false);
			}
		}
		else
		{
			if (this.commandStateIcon == null)
			{
				// The icon is created on first use, parented to the soldier, and placed one unit
				// above the hp bar position.
				UnityEngine.Object iconPrefab = AssetManager.GetAsset("UI/Army/CommandStateIcon.prefab", true, null);
				GameObject iconGo = AssetManager.Clone(iconPrefab);
				iconGo.transform.parent = this.transform;
				iconGo.name = string.Format("CommandStateIcon {0}", this.transform.name);
				this.commandStateIcon = iconGo.transform;
				if (this.hpBarPos == Vector3.zero)
				{
					this.hpBarPos = ArmyNatureInfo.GetHpBarPos(this.StrId);
				}
				Vector3 iconCenter = this.hpBarPos;
				iconCenter.y = iconCenter.y + 1f;
				this.commandStateIcon.localPosition = iconCenter;
			}
			this.commandStateIcon.gameObject.SetActive(true);
			string stateName = this.GetCommandStateIconName(this.commandState);
			foreach (Transform iconTr in this.commandStateIcon)
			{
				bool b = (iconTr.name == stateName);
				iconTr.gameObject.SetActive(b);
			}
		}
	}

	/// <summary>
	/// 激活sensor
	/// </summary>
	/// <param name="act"></param>
	public void ActiveAttackRangeSensor(bool act)
	{
		if (this.attackRangeSensor != null)
		{
			this.attackRangeSensor.gameObject.SetActive(act);
		}
	}

	public void ShowHud(bool isShow)
	{
	}

	public bool TargetLimitCheckOut(FightUnit target)
	{
		// Returns true only when the check for the target's unit type passes. A null target or any
		// other unit type gives false.
		if (target != null)
		{
			switch (target.UnitType)
			{
				case FightUnitType.Soldier:
					{
						if (this.CheckTargetLimitSoldier(target))
						{
							return true;
						}
						break;

					}
				case FightUnitType.Build:
					{
						if (this.CheckTargetLimitBuilding(target))
						{
							return true;
						}
						break;
					}
			}
		}
		return false;
	}

	public void OnTargetChanged(FightUnit newTarget)
	{
		this.target = newTarget;
	}

	/// <summary>
	/// 当行为改变时通知
	/// </summary>
	private void OnActionChanged()
	{
		if (FightCtrl.instance == null)
		{
			return;
		}
		if (FightCtrl.instance.fightLogic == null)
		{
			return;
		}
		// Move and chase actions map to Moving, and attack actions map to Attacking. Any other
		// non-null type leaves ReplayState as it was. Every change is then reported to the fight
		// logic's KeyState.
		if (_action == null || _action.actionType == ActionType.Null)
		{
			this.ReplayState = global::ReplayState.Idle;
		}
		else
		{
			switch (_action.actionType)
			{
				case ActionType.MoveTo:
				case ActionType.ChaseSoldier:
					{
						this.ReplayState = global::ReplayState.Moving;
						break;
					}
				case ActionType.AttackBuild:
				case ActionType.AttackSoldier:
					{
						this.ReplayState = global::ReplayState.Attacking;
						break;
					}
			}
		}
		FightCtrl.instance.fightLogic.KeyState(null, this);
	}

	public bool IsAttackMe(Soldier s)
	{
		// Compares references, not Ids.
		foreach (Soldier e in this.attackMeSoldierList)
		{
			if (e == s)
			{
				return true;
			}
		}
		return false;
	}

	public override void SetOcclusionVisible(bool visible)
	{
	}

	public void ShowAllMeshRender()
	{
		// Passing true also collects renderers on inactive children, so hidden parts are switched
		// back on.
		MeshRenderer[] mrs = this.GetComponentsInChildren<MeshRenderer>(true);
		for (int i = 0; i < mrs.Length; i++)
		{
			mrs[i].gameObject.SetActive(true);
		}
	}

	public override void ComUpdate()
	{
		// Resets the world rotation every frame so the hp bar and the icon stay level while the
		// soldier turns.
		if (HpBar != null)
			HpBar.transform.parent.rotation = Quaternion.identity;
		if (commandStateIcon != null)
			commandStateIcon.rotation = Quaternion.identity;
	}

	/// <summary>
	/// Maps stances to icon child names, and is shared by every soldier.
	/// </summary>
	public static Dictionary<SoldierCommandState, string> commandStateIconNameTable
		= new Dictionary<SoldierCommandState, string>
		{
		{SoldierCommandState.Defense, "Defense"},
		{SoldierCommandState.Attack, "Attack"}
		};

	public float createTime = -1f;
}
