/*
 * Turns buff entries into stat changes on fight units. MakeBuff maps a numeric effect type to a
 * subclass whose Do changes one stat, adding either a flat value (ADD_WAY_VALUE) or a fraction of
 * the current stat (any other way). SoldierBuffContainer groups the buffs by soldier type string
 * so callers can fetch one list per type and apply each buff in turn. Most percent buffs read the
 * stat as it stands, so the order in which buffs are applied changes the result.
 */
using System.Collections.Generic;
using UnityEngine;


/// <summary>
/// Buff基类
/// </summary>
public class Buff
{
	/// <summary>
	/// Do only tests for ADD_WAY_VALUE, so every other code, not just ADD_WAY_PERCENT, is handled
	/// as a percent buff.
	/// </summary>
	public const int ADD_WAY_VALUE = 2;
	public const int ADD_WAY_PERCENT = 1;
	
	protected float value = 0f;
	protected float percent = 0f;
	
	protected int addWay = ADD_WAY_VALUE;
	
	
    /// <summary>
	/// 构建Buff
    /// </summary>
	public Buff(int buffEffectWay, float value, float percent)
	{
		this.addWay = buffEffectWay;
		this.value = value;
		this.percent = percent;
	}
	
	
    /// <summary>
    /// 构建一个特效类型为buffEffectType的Buff对象
    /// </summary>
	public static Buff MakeBuff(string soldierType, int buffEffectType, int buffEffectWay, float value, float percent)
	{
		// Effect types not listed yield null, and AddBuff stores that null in the list like any
		// other buff.
		BuffEffectType buffType = (BuffEffectType)buffEffectType;
		switch (buffType)
		{
		case BuffEffectType.ATTACK_RANGE:
			return new AttackRangeBuff(buffEffectWay, value, percent);
		case BuffEffectType.ATTACK:
			return new AttackBuff(buffEffectWay, value, percent);
		case BuffEffectType.DEFENSE:
			return new DefenseBuff(buffEffectWay, value, percent);
		case BuffEffectType.MOVE_SPEED:
			return new MoveSpeedBuff(buffEffectWay, value, percent);
		case BuffEffectType.AOE:
			return new AoeDamageBuff(buffEffectWay, value, percent);
		case BuffEffectType.HP:
			return new HpAddBuff(buffEffectWay, value, percent);
		case BuffEffectType.ATTACK_SPEED:
			return new AttackSpeedBuff(buffEffectWay, value, percent);
		default:
			return null;
		}
	}
	
	/// <summary>
	/// 增益兵，使兵具有buff效果
	/// </summary>
	public virtual void Do(FightUnit fightUnit)
	{
	}
}

/// <summary>
/// 防御buff
/// </summary>
public class DefenseBuff : Buff
{

    /// <summary>
    /// 防御buff
    /// </summary>
	public DefenseBuff(int buffEffectWay, float value, float percent) : base(buffEffectWay, value, percent) {}
	
	public override void Do(FightUnit fightUnit)
	{
		if (addWay == ADD_WAY_VALUE)
		{
			fightUnit.Defense += (int)value;
		}
		else
		{
			// The percent is a fraction of the current defense, truncated: defense 50 with percent
			// 0.1 gains 5, and defense 9 gains 0.
			fightUnit.Defense += (int)(percent * fightUnit.Defense);
		}
	}
}

/// <summary>
/// 攻击范围buff
/// </summary>
public class AttackRangeBuff : Buff
{
	public AttackRangeBuff(int buffEffectWay, float value, float percent) : base(buffEffectWay, value, percent) {}
	
	public override void Do(FightUnit fightUnit)
	{
		float baseValue = fightUnit.AttackRadius;
		float buffRange = 0f;
		
		//普通效果
		if (addWay == ADD_WAY_VALUE)
		{
			buffRange = this.value;
		}
		else
		{
			buffRange = baseValue * this.percent;
		}
		
		// The new radius is passed through ModiAttackRadius rather than assigned: radius 3 with
		// percent 0.2 becomes 3.6.
		fightUnit.ModiAttackRadius(baseValue + buffRange);
	}
}

/// <summary>
/// 生命值buff
/// </summary>
public class HpAddBuff : Buff
{
	public HpAddBuff(int buffEffectWay, float value, float percent) : base(buffEffectWay, value, percent) {}
	
	public override void Do(FightUnit fightUnit)
	{
		//普通效果
		if (addWay == ADD_WAY_VALUE)
		{
			fightUnit.hp += (int)this.value;
			fightUnit.MaxHp += (int)this.value;
		}
		else
		{
			// The percent is taken of MaxHp and added to both hp and MaxHp: hp 50 of 100 with
			// percent 0.1 becomes 60 of 110.
			int buffHpValue = (int)(fightUnit.MaxHp * this.percent);
			fightUnit.hp += buffHpValue;
			fightUnit.MaxHp += buffHpValue;
		}
	}
}

/// <summary>
/// 攻速buff
/// </summary>
public class AttackSpeedBuff : Buff
{
	public AttackSpeedBuff(int buffEffectWay, float value, float percent) : base(buffEffectWay, value, percent) {}
	
	public override void Do(FightUnit fightUnit)
	{
		//普通效果
		if (addWay == ADD_WAY_VALUE)
		{
			fightUnit.attackInterval -= this.value;
		}
		else
		{
			fightUnit.attackInterval -= fightUnit.attackInterval * this.percent;
		}
		
		// The frame count is recomputed from the new interval and truncated: 1.0 at a fixed step
		// of 0.02 gives 50 frames.
		fightUnit.attackIntervalFrame = (int)(fightUnit.attackInterval /Time.fixedDeltaTime);
	}
}

/// <summary>
/// 移动速度buff
/// </summary>
public class MoveSpeedBuff : Buff
{
	public MoveSpeedBuff(int buffEffectWay, float value, float percent) : base(buffEffectWay, value, percent) {}
	
	public override void Do(FightUnit fightUnit)
	{
		// Only Soldier units carry a speed and a move handler; other units are left unchanged.
		if (fightUnit.UnitType != FightUnitType.Soldier)
		{
			return;
		}
		
		Soldier soldier = (Soldier)fightUnit;
		//普通效果
		if (addWay == ADD_WAY_VALUE)
		{
			soldier.speed += this.value;
		}
		else
		{
			soldier.speed += soldier.speed * this.percent;
		}
		
		soldier.moveHandler.UpdateSpeed();
	}
}

/// <summary>
/// 攻击力buff
/// </summary>
public class AttackBuff : Buff
{
	public AttackBuff(int buffEffectWay, float value, float percent) : base(buffEffectWay, value, percent) {}
	
	public override void Do(FightUnit fightUnit)
	{
		//普通效果
		if (addWay == ADD_WAY_VALUE)
		{
			// The flat bonus only goes to attack kinds the unit already has, so a unit with zero
			// air attack keeps zero.
			if (fightUnit.GroundAttack > 0)
			{
				fightUnit.GroundAttack += (int)this.value;
			}
			if (fightUnit.AirAttack > 0)
			{
				fightUnit.AirAttack += (int)this.value;
			}
		}
		else
		{
			// Both attacks are scaled and truncated: 40 with percent 0.25 gives 50.
			fightUnit.GroundAttack = (int)(fightUnit.GroundAttack * (1 + this.percent));
			fightUnit.AirAttack = (int)(fightUnit.AirAttack * (1 + this.percent));
		}
	}
}

/// <summary>
/// aoe伤害buff
/// </summary>
public class AoeDamageBuff : Buff
{
	public AoeDamageBuff(int buffEffectWay, float value, float percent) : base(buffEffectWay, value, percent) {}
	
	public override void Do(FightUnit fightUnit)
	{
		//普通效果
		if (addWay == ADD_WAY_VALUE)
		{
			// Flat and percent AOE bonuses go to two separate fields.
			fightUnit.aoeExtraDamage += (int)this.value;
		}
		else
		{
			fightUnit.AoePercent += this.percent;
		}
	}
}

/// <summary>
/// 士兵buff容器
/// </summary>
public class SoldierBuffContainer
{
	//[兵种, Buff列表]
	private Dictionary< string, List<Buff> > buffMap = new Dictionary<string, List<Buff>>();
	
	/// <summary>
	/// Creates the buff and appends it to the list for soldierType, making that list on first use.
	/// Repeated calls add duplicate buffs.
	/// </summary>
	public void AddBuff(string soldierType, int buffEffectType, int buffEffectWay, float value, float percent)
	{
		UtilLog.LogDebug("AddBuff~~~~~~~~~~" + soldierType);
		Buff buff = Buff.MakeBuff(soldierType, buffEffectType, buffEffectWay, value, percent);

		List<Buff> buffList = null;
		buffMap.TryGetValue(soldierType, out buffList);
		
		if (buffList == null)
		{
			buffList = new List<Buff>();
			buffMap[soldierType] = buffList;
		}
		
		buffList.Add(buff);
	}
	
	/// <summary>
	/// Returns null, not an empty list, for a soldier type that has no buffs.
	/// </summary>
	public List<Buff> GetBuffList(string soldierType)
	{
		List<Buff> buffList = null;
		buffMap.TryGetValue(soldierType, out buffList);
		
		return buffList;
	}
	
}
