/*
 * Runs a soldier's current action on each update. The base AIAction only holds the soldier, the
 * target and the action type, and does nothing per update. AttackAction turns the soldier to face
 * its target and fires at most once per attack interval. Fire picks the ground or air attack
 * value, then either heals (for a doctor), spawns a bullet that carries the damage, or subtracts
 * the damage from the target at once. The attack subclasses only fix the action type, and an
 * action ends by clearing soldier.action.
 */
using UnityEngine;

/// <summary>
/// 兵当前的行为(移动、追击、攻击)，由指令设置; 行为变化会记入回放关键帧。
/// 移动和追击的位移由NavMoveHandler完成。
/// </summary>
public class AIAction
{
	public ActionType actionType;
	public FightUnit target;
	protected Soldier soldier;

	public AIAction(Soldier soldier, FightUnit target, ActionType actionType)
	{
		this.soldier = soldier;
		this.target = target;
		this.actionType = actionType;
	}

	public virtual void SCUpdate()
	{
	}
}

/// <summary>
/// 攻击目标: 面向目标，每隔攻击间隔帧开火一次; 有子弹的发射子弹，没有的直接结算伤害。医疗兵改为治疗。
/// </summary>
public class AttackAction : AIAction
{
	public AttackAction(Soldier soldier, FightUnit target, ActionType actionType) : base(soldier, target, actionType)
	{
	}

	public override void SCUpdate()
	{
		// The action ends itself by clearing soldier.action when the target is gone or dead, or
		// when a doctor's target already has full health.
		if (target == null || target.Hp <= 0 || (soldier.IsDoctor() && target.Hp >= target.MaxHp))
		{
			soldier.action = null;
			return;
		}
		Vector2 dir = target.GetV2Pos() - soldier.GetV2Pos();
		// Turning is skipped when the two positions nearly coincide (distance under 0.01), because
		// the direction would then be close to zero.
		if (dir.sqrMagnitude > 0.0001f)
		{
			soldier.ChangeFaceDirection(dir);
		}
		int frame = FightCtrl.instance.Frame;
		// A lastAttackFrame of 0 means the soldier has never fired, so the first shot is
		// immediate. With attackIntervalFrame 30 and a shot at frame 100, frames 101 to 129 return
		// early and frame 130 fires.
		if (soldier.lastAttackFrame != 0 && frame - soldier.lastAttackFrame < soldier.attackIntervalFrame)
		{
			return;
		}
		soldier.lastAttackFrame = frame;
		Fire(frame);
	}

	private void Fire(int frame)
	{
		Soldier targetSoldier = target as Soldier;
		int attack = soldier.GroundAttack;
		if (targetSoldier != null && targetSoldier.moveWay == MoveWay.MoveAir)
		{
			attack = soldier.AirAttack;
		}
		soldier.PlayAttackAni();
		soldier.PlayAttackEffect();

		// Doctors heal with the ground or air attack value and skip both the damage adjustment and
		// the bullet.
		if (soldier.IsDoctor())
		{
			target.PlayHitEffect(soldier.HitEffectId);
			target.Hp += attack;
			return;
		}
		// Only soldier targets get the type-based adjustment and are told who attacked them;
		// building targets take the raw attack value.
		if (targetSoldier != null)
		{
			attack = FightUtil.GetSoldier2SoldierAttack(soldier.Type, attack, targetSoldier);
			targetSoldier.AddAttackMeSoldier(soldier);
			targetSoldier.lastAttackedFrame = frame;
		}
		if (!string.IsNullOrEmpty(soldier.bulletPrefabPath))
		{
			Vector3 startPos = soldier.GetLastShotPos();
			// A zero shot position is treated as not set, and the bullet then starts from the
			// soldier's own position.
			if (startPos == Vector3.zero)
			{
				startPos = soldier.transform.position;
			}
			// A bulletSpeed of zero or less falls back to 15.
			float speed = soldier.bulletSpeed > 0 ? soldier.bulletSpeed : 15f;
			// The damage travels with the bullet, so nothing is subtracted from the target here.
			BulletUnit.SpawnBullet(soldier.bulletPrefabPath, soldier.bulletMoveWay, attack, target, soldier.HitEffectId, startPos, soldier.StrId, soldier.side, speed);
		}
		else
		{
			target.PlayHitEffect(soldier.HitEffectId);
			target.Hp -= attack;
		}
	}
}

public class AttackSoldierAction : AttackAction
{
	public AttackSoldierAction(Soldier soldier, Soldier target) : base(soldier, target, ActionType.AttackSoldier)
	{
	}
}

public class AttackBuildAction : AttackAction
{
	public AttackBuildAction(Soldier soldier, FightUnit target) : base(soldier, target, ActionType.AttackBuild)
	{
	}
}
