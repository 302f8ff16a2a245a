/*
 * Orders decide, once per battle frame, what a soldier does next. Each SCUpdate checks its target
 * and then calls one of four steps: Attack, which stops movement and installs an attack action;
 * MoveTo, which throttles re-pathing and installs a movement action; StandBy; or Finish.
 * CombatOrder holds the shared loop of picking a target, attacking it in range, and chasing it or
 * returning home. Its subclasses differ only in how they select, keep and chase targets. Orders
 * share state with their soldier through soldier.order, soldier.action, soldier.target and the
 * soldier's move handler.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 兵的指令: 每个战斗帧由Soldier.OrderUpdate调用SCUpdate，决定移动或攻击(行为AIAction)。
/// 指令完成时把soldier.order置空，兵空闲后由AI分配新指令。
/// </summary>
public class Order
{
	public OrderType orderType;
	public bool IsManual = false;
	public FightUnit target;
	public Soldier targetSoldier;
	protected Soldier soldier;
	/// <summary>
	/// Starting at -100 means the first MoveTo is never throttled, since Frame minus this value is
	/// at least 100 even on frame 0.
	/// </summary>
	private int lastPathFrame = -100;

	public Order(Soldier soldier, OrderType orderType)
	{
		this.soldier = soldier;
		this.orderType = orderType;
	}

	public virtual void SCUpdate()
	{
	}

	protected static int Frame
	{
		get { return FightCtrl.instance != null ? FightCtrl.instance.Frame : 0; }
	}

	protected void Finish()
	{
		// The check stops an order that has already been replaced on the soldier from clearing its
		// successor.
		if (soldier.order == this)
		{
			soldier.order = null;
			soldier.action = null;
		}
		// 死去或不能再攻击的目标不再留给下一个指令
		if (soldier.target != null && (!IsAlive(soldier.target) || !soldier.CanAttack(soldier.target)))
		{
			soldier.OnTargetChanged(null);
		}
	}

	protected static bool IsAlive(FightUnit unit)
	{
		return unit != null && unit.Hp > 0;
	}

	/// <summary>
	/// 到目标的距离: 兵算到身体边缘，建筑算到占地边缘
	/// </summary>
	protected float DistanceTo(FightUnit unit)
	{
		Vector2 pos = soldier.GetV2Pos();
		FightBuilding fb = unit as FightBuilding;
		if (fb != null)
		{
			// Clamping the soldier's position into the square footprint gives the nearest point on
			// it. With WorldCoor (10,10), size 3 and the soldier at (15,11), the nearest point is
			// (13,11) and the distance is 2. A soldier inside the footprint gets 0.
			float x = Mathf.Clamp(pos.x, fb.WorldCoor.x, fb.WorldCoor.x + fb.Size);
			float y = Mathf.Clamp(pos.y, fb.WorldCoor.y, fb.WorldCoor.y + fb.Size);
			return (pos - new Vector2(x, y)).magnitude;
		}
		Soldier s = unit as Soldier;
		float dist = (pos - unit.GetV2Pos()).magnitude;
		// For soldiers the body radius is subtracted, so the result goes negative when bodies
		// overlap, which still counts as in range.
		return s != null ? dist - s.BodyRadius : dist;
	}

	protected bool InRange(FightUnit unit, float range)
	{
		return DistanceTo(unit) <= range;
	}

	protected Dictionary<int, Soldier> EnemyMap()
	{
		return soldier.side == Side.attackSide ? SoldierUtil.defenseSoldierMap : SoldierUtil.attackSoldierMap;
	}

	/// <summary>
	/// 范围内最近的可攻击敌兵(包括攻击范围触发器记录的兵)
	/// </summary>
	protected Soldier FindEnemyInRange(float range)
	{
		Soldier best = null;
		float bestDist = float.MaxValue;
		// A soldier found in both maps is visited twice. The strict less-than keeps the first hit,
		// so the duplicate does not change the result.
		foreach (Dictionary<int, Soldier> map in new Dictionary<int, Soldier>[] { EnemyMap(), soldier.inAttackRangeMap })
		{
			foreach (Soldier s in map.Values)
			{
				if (!IsAlive(s) || !soldier.CanAttack(s))
				{
					continue;
				}
				float dist = DistanceTo(s);
				if (dist <= range && dist < bestDist)
				{
					bestDist = dist;
					best = s;
				}
			}
		}
		return best;
	}

	protected void Attack(FightUnit unit)
	{
		target = unit;
		targetSoldier = unit as Soldier;
		soldier.OnTargetChanged(unit);
		// If the current action already attacks this unit it is kept, so an attack in progress is
		// not restarted each frame. The target fields and OnTargetChanged still run on every call.
		AttackAction cur = soldier.action as AttackAction;
		if (cur != null && cur.target == unit)
		{
			return;
		}
		soldier.moveHandler.Stop();
		if (unit is FightBuilding)
		{
			soldier.action = new AttackBuildAction(soldier, unit);
		}
		else
		{
			// Every target that is not a FightBuilding must be a Soldier for this cast.
			soldier.action = new AttackSoldierAction(soldier, (Soldier)unit);
		}
	}

	/// <summary>
	/// 走向某点; 目的地变化不大时不重新寻路，重新寻路至少间隔10帧
	/// </summary>
	protected void MoveTo(Vector2 pos, ActionType actionType)
	{
		NavMoveHandler handler = soldier.moveHandler;
		// Example: while already moving to (5,5), a request for (5.5,5.5) has squared distance
		// 0.5, which is under 1, so no new path is made. A far new point is also ignored until 10
		// frames have passed since the last path request. When the soldier is not moving,
		// including after a failed path search, every call requests a new path.
		if (handler.IsMoving && ((handler.Destination - pos).sqrMagnitude < 1f || Frame - lastPathFrame < 10))
		{
			return;
		}
		lastPathFrame = Frame;
		handler.MoveTo(pos);
		// The action is replaced only when its type differs, so repeated chase calls keep the same
		// action object.
		if (soldier.action == null || soldier.action.actionType != actionType)
		{
			soldier.action = new AIAction(soldier, null, actionType);
		}
	}

	protected void StandBy()
	{
		if (soldier.action != null)
		{
			soldier.action = null;
		}
		if (soldier.moveHandler.IsMoving)
		{
			soldier.moveHandler.Stop();
		}
	}
}

/// <summary>
/// 移动到指定点，到达后指令完成
/// </summary>
public class MoveToOrder : Order
{
	public Vector2 targetPos;

	public MoveToOrder(Soldier soldier, Vector2 targetPos) : base(soldier, OrderType.MoveTo)
	{
		this.targetPos = targetPos;
		// The path search runs in the constructor. If it fails, the handler is already stopped and
		// the first SCUpdate finishes the order.
		soldier.moveHandler.MoveTo(targetPos);
		soldier.action = new AIAction(soldier, null, ActionType.MoveTo);
	}

	public override void SCUpdate()
	{
		// Both arrival (ARRIVED) and a stop (STOPPED) end the order.
		if (!soldier.moveHandler.IsMoving)
		{
			Finish();
		}
	}
}

/// <summary>
/// 交战指令的共同流程: 选目标，射程内攻击，射程外追击，没有目标时回到原位待命
/// </summary>
public abstract class CombatOrder : Order
{
	protected Vector2 homePos;
	protected bool finishWhenIdle = false;

	protected CombatOrder(Soldier soldier, OrderType orderType) : base(soldier, orderType)
	{
		// Home is where the soldier stood when the order was created; idle combat orders walk back
		// to it.
		homePos = soldier.GetV2Pos();
	}

	protected abstract FightUnit SelectTarget();

	protected virtual bool KeepTarget(FightUnit unit)
	{
		return true;
	}

	protected virtual bool CanChase(FightUnit unit)
	{
		return true;
	}

	public override void SCUpdate()
	{
		FightUnit unit = target;
		// A lost target is replaced by a new pick: one that is dead, can no longer be attacked, or
		// is rejected by KeepTarget. While the target stays valid there is no reselection, even if
		// a closer enemy appears.
		if (!IsAlive(unit) || !soldier.CanAttack(unit) || !KeepTarget(unit))
		{
			unit = SelectTarget();
		}
		if (unit == null)
		{
			target = null;
			targetSoldier = null;
			if (finishWhenIdle)
			{
				Finish();
				return;
			}
			// Within 0.5 units of home the soldier stands still instead of re-pathing to the exact
			// point.
			if ((soldier.GetV2Pos() - homePos).magnitude > 0.5f)
			{
				MoveTo(homePos, ActionType.MoveTo);
			}
			else
			{
				StandBy();
			}
			return;
		}
		if (InRange(unit, soldier.AttackRadius))
		{
			Attack(unit);
		}
		else if (CanChase(unit))
		{
			target = unit;
			targetSoldier = unit as Soldier;
			MoveTo(unit.GetV2Pos(), ActionType.ChaseSoldier);
		}
		else
		{
			target = null;
			StandBy();
		}
	}
}

/// <summary>
/// 原地警戒: 只打射程内的敌人，没有就结束指令
/// </summary>
public class GuardOrder : CombatOrder
{
	public GuardOrder(Soldier soldier) : base(soldier, OrderType.Guard)
	{
		// finishWhenIdle makes the order end on the first frame with no enemy in attack range,
		// which hands the soldier back to the AI.
		finishWhenIdle = true;
		soldier.moveHandler.Stop();
	}

	protected override FightUnit SelectTarget()
	{
		return FindEnemyInRange(soldier.AttackRadius);
	}

	protected override bool CanChase(FightUnit unit)
	{
		return false;
	}
}

/// <summary>
/// 待命: 反击警戒范围内(待命的守方是射程的1.5倍)的敌人，之后回到原位
/// </summary>
public class PositionDefenseOrder : CombatOrder
{
	public PositionDefenseOrder(Soldier soldier) : base(soldier, OrderType.PositionDefense)
	{
	}

	private float SenseRange
	{
		get
		{
			// Example: a defending, non-doctor soldier in Guard command state with attack radius 4
			// senses enemies within 6; all other soldiers sense within 4.
			bool wide = soldier.commandState == SoldierCommandState.Guard && soldier.side == Side.defenseSide && !soldier.IsDoctor();
			return wide ? soldier.AttackRadius * 1.5f : soldier.AttackRadius;
		}
	}

	protected override FightUnit SelectTarget()
	{
		Soldier enemy = FindEnemyInRange(SenseRange);
		if (enemy != null)
		{
			return enemy;
		}
		FightBuilding fb = soldier.GetAttackMeBuilding();
		// A building that is attacking the soldier is picked only if it is already in attack
		// range, and enemy soldiers take precedence over it.
		return fb != null && InRange(fb, soldier.AttackRadius) ? fb : null;
	}

	protected override bool KeepTarget(FightUnit unit)
	{
		// The distance is measured from home rather than from the soldier, so chases stay near the
		// post. With attack radius 4 and sense range 6, a target is dropped once it is more than
		// 10 from home.
		return (unit.GetV2Pos() - homePos).magnitude <= SenseRange + soldier.AttackRadius;
	}
}

/// <summary>
/// 防御: 反击入侵基地(警戒区)的敌人，不追出警戒区
/// </summary>
public class GuardDefenseOrder : CombatOrder
{
	public GuardDefenseOrder(Soldier soldier) : base(soldier, OrderType.GuardDefense)
	{
	}

	private static bool InGuardArea(Vector2 pos)
	{
		// Points outside the deploy zone count as the base; the soldier's attacker is picked only
		// while it stands there.
		return FightLogic.CheckDeployZone(pos) == false;
	}

	protected override FightUnit SelectTarget()
	{
		Soldier enemy = soldier.GetAttackMeSoldier();
		if (enemy != null && InGuardArea(enemy.GetV2Pos()))
		{
			return enemy;
		}
		return FindEnemyInRange(soldier.AttackRadius);
	}

	protected override bool CanChase(FightUnit unit)
	{
		// A target outside the base is dropped and the soldier stands by; the next frame selects
		// again.
		return InGuardArea(unit.GetV2Pos());
	}
}

/// <summary>
/// 攻击: 反击入侵的敌人，追到死为止; 雷达范围内的敌人都会被追击
/// </summary>
public class AgressiveDefenseOrder : CombatOrder
{
	public AgressiveDefenseOrder(Soldier soldier) : base(soldier, OrderType.AgressiveDefense)
	{
	}

	protected override FightUnit SelectTarget()
	{
		// Targets are tried in this order: the soldier attacking this one, then the nearest enemy
		// in attack range, then the nearest attackable enemy that FightRadar.InRange accepts. The
		// last pick has no distance limit of its own, and since KeepTarget is not overridden, the
		// chase lasts until the target is lost.
		Soldier enemy = soldier.GetAttackMeSoldier();
		if (enemy != null)
		{
			return enemy;
		}
		enemy = FindEnemyInRange(soldier.AttackRadius);
		if (enemy != null)
		{
			return enemy;
		}
		Soldier best = null;
		float bestDist = float.MaxValue;
		foreach (Soldier s in EnemyMap().Values)
		{
			if (FightRadar.InRange(s) && soldier.CanAttack(s) && DistanceTo(s) < bestDist)
			{
				bestDist = DistanceTo(s);
				best = s;
			}
		}
		return best;
	}
}

/// <summary>
/// 医疗兵: 治疗最近的受伤友军，没有伤员时跟随最近的友军
/// </summary>
public class HealOrder : CombatOrder
{
	public HealOrder(Soldier soldier) : base(soldier, OrderType.Heal)
	{
	}

	/// <summary>
	/// Allies go through the same CanAttack check used for enemies. The nearest living ally below
	/// MaxHp wins, so an ally at full health is never picked.
	/// </summary>
	protected override FightUnit SelectTarget()
	{
		Dictionary<int, Soldier> allies = soldier.side == Side.attackSide ? SoldierUtil.attackSoldierMap : SoldierUtil.defenseSoldierMap;
		Soldier best = null;
		float bestDist = float.MaxValue;
		foreach (Soldier s in allies.Values)
		{
			if (IsAlive(s) && s.Hp < s.MaxHp && soldier.CanAttack(s) && DistanceTo(s) < bestDist)
			{
				bestDist = DistanceTo(s);
				best = s;
			}
		}
		return best;
	}

	protected override bool KeepTarget(FightUnit unit)
	{
		return unit.Hp < unit.MaxHp;
	}

	public override void SCUpdate()
	{
		// && binds tighter than ||, so the test reads: a valid current target, or some wounded
		// ally found. SelectTarget may run again inside base.SCUpdate when the current target is
		// no longer valid.
		if (IsAlive(target) && KeepTarget(target) || SelectTarget() != null)
		{
			base.SCUpdate();
			return;
		}
		target = null;
		Soldier follow = SoldierUtil.GetMinDistanceInSide(soldier);
		// With no wounded ally, the medic walks toward the nearest ally on its side until it is
		// within attack radius, then stands by.
		if (follow != null && !InRange(follow, soldier.AttackRadius))
		{
			MoveTo(follow.GetV2Pos(), ActionType.MoveTo);
		}
		else
		{
			StandBy();
		}
	}
}

/// <summary>
/// 追击并攻击指定的兵，目标死亡后指令完成
/// </summary>
public class ChaseAttackSoldierOrder : Order
{
	protected bool isChase;
	protected float targetRange;

	public ChaseAttackSoldierOrder(Soldier soldier, Soldier targetSoldier, bool isChase) : base(soldier, OrderType.ChaseAttackSoldier)
	{
		this.target = targetSoldier;
		this.targetSoldier = targetSoldier;
		this.isChase = isChase;
		this.targetRange = soldier.AttackRadius;
	}

	/// <summary>
	/// 进入此距离后开始攻击
	/// </summary>
	public void SetTargetRange(float range)
	{
		// The range can only shrink. With attack radius 4, SetTargetRange(10) keeps 4 and
		// SetTargetRange(2) sets 2.
		this.targetRange = Mathf.Min(range, soldier.AttackRadius);
	}

	public override void SCUpdate()
	{
		if (!IsAlive(targetSoldier) || !soldier.CanAttack(targetSoldier))
		{
			Finish();
			return;
		}
		if (InRange(targetSoldier, targetRange))
		{
			Attack(targetSoldier);
		}
		else if (isChase)
		{
			MoveTo(targetSoldier.GetV2Pos(), ActionType.ChaseSoldier);
		}
		else
		{
			// Without chase, a target out of range ends the order at once instead of being waited
			// for.
			Finish();
		}
	}
}

/// <summary>
/// 自动战斗中的追击: 目标跑出射程时，改打射程内的其它敌人
/// </summary>
public class ChaseAttackSoldierOrderInAuto : ChaseAttackSoldierOrder
{
	public ChaseAttackSoldierOrderInAuto(Soldier soldier, Soldier targetSoldier, bool isChase) : base(soldier, targetSoldier, isChase)
	{
	}

	public override void SCUpdate()
	{
		// A nearer enemy within attack radius is swapped in only while the original target is
		// alive but out of range. The swap lasts for the rest of this order. Because targetRange
		// can be below attack radius, the new target may still need chasing in base.SCUpdate.
		if (IsAlive(targetSoldier) && !InRange(targetSoldier, targetRange))
		{
			Soldier near = FindEnemyInRange(soldier.AttackRadius);
			if (near != null)
			{
				target = targetSoldier = near;
			}
		}
		base.SCUpdate();
	}
}

/// <summary>
/// 走向建筑并攻击，建筑摧毁后指令完成
/// </summary>
public class MoveToAttackBuild : Order
{
	public MoveToAttackBuild(Soldier soldier, FightBuilding fb) : base(soldier, OrderType.MoveToAttackBuild)
	{
		this.target = fb;
	}

	public override void SCUpdate()
	{
		if (!IsAlive(target) || !soldier.CanAttack(target))
		{
			Finish();
			return;
		}
		// 走到建筑旁的空格后，离建筑边缘还差不到一格也开始攻击
		if (InRange(target, soldier.AttackRadius) || (!soldier.moveHandler.IsMoving && InRange(target, soldier.AttackRadius + 1f)))
		{
			Attack(target);
		}
		else
		{
			// Movement aims at the building's position. While the soldier is out of range and not
			// moving, a new path is requested every frame.
			MoveTo(target.GetV2Pos(), ActionType.MoveTo);
		}
	}
}

/// <summary>
/// 进攻方的AI状态
/// </summary>
public enum AttackAIState
{
	FirstAI,
}
