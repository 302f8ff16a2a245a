/*
 * Base class of soldiers and buildings in a fight. It holds their stats, effect ids and HP bar
 * references. FixedUpdate decides whether the subclass SCUpdate runs: paused units never act, and
 * while FightCtrl.instance exists, idle or stopped units also skip. The Hp setter clamps the
 * value, notifies subclasses and refreshes the bar. FightUnitComponent lets a collider lead back
 * to its unit.
 */
using System.Collections.Generic;
using Sword;
using UnityEngine;

/// <summary>
/// 战斗单位(兵和建筑)的基类: 属性、血量、射击点和每个固定帧的更新。
/// </summary>
public class FightUnit : ComMonoUpdate, IOcclusion
{
	public int Id;
	public string ServerId;
	public string StrId;
	public int Level;
	public int ReplayId;
	public Side side;
	public UnitState state;
	public FightUnitType UnitType;
	public bool IsPause = false;

	public int hp;
	public int MaxHp;
	public int GroundAttack;
	public int AirAttack;
	public int Defense;
	public float AttackRadius;
	public float attackInterval;
	public int attackIntervalFrame;
	public int lastAttackFrame;
	public float bulletSpeed;
	public int damageType = 1;
	public float damageAffectRange;
	public float AoePercent;
	public int aoeExtraDamage;
	public float WaitAttackAniTime;
	public int Size;
	public float Radius;

	public string shotEffectId;
	public string shotAudioId;
	public string hitAudioId;
	public string HitEffectId;
	public string HitAudio;

	public Weapon weapon;
	public FightUnitComponent fightUnitComp;
	public Transform cachedTr;
	public Transform targetPointT;
	public Transform shotPosParentT;
	public List<Transform> shotEffectTList;
	public Vector3 lastShotPos;

	public UISlider HpBar;
	public Transform hpBarTr;
	public Vector3 hpBarPos = Vector3.zero;
	public GameObject Panel;

	/// <summary>
	/// 血量在0到MaxHp之间; 每次变化都通知OnHpChange并刷新血条
	/// </summary>
	public int Hp
	{
		get { return hp; }
		set
		{
			int oldHp = hp;
			// Clamped to the range 0 to MaxHp; with MaxHp 100, setting -20 gives 0 and setting 150
			// gives 100. With MaxHp 0, hp is always 0.
			hp = Mathf.Clamp(value, 0, MaxHp);
			// An unchanged value fires nothing, so clamping to the same value causes no callback
			// and no redraw.
			if (hp == oldHp)
			{
				return;
			}
			// Runs after hp already holds the new value; the old value is passed in.
			OnHpChange(oldHp);
			RefreshHpBar();
		}
	}

	protected virtual void OnHpChange(int oldHp)
	{
	}

	public void RefreshHpBar()
	{
		// Skipping a MaxHp of 0 or less also avoids dividing by zero.
		if (HpBar == null || MaxHp <= 0)
		{
			return;
		}
		HpBar.value = (float)hp / MaxHp;
		// 受伤后才显示血条
		if (hpBarTr != null)
		{
			// The bar is hidden both at full health and at 0, so a dead unit shows no bar.
			hpBarTr.gameObject.SetActive(hp > 0 && hp < MaxHp);
		}
	}

	public void HandleBuffList(List<Buff> buffList)
	{
		if (buffList == null)
		{
			return;
		}
		foreach (Buff buff in buffList)
		{
			// Buffs are applied in list order.
			buff.Do(this);
		}
	}

	public Vector2 GetV2Pos()
	{
		Vector3 pos = transform.position;
		// Drops height and keeps x and z as the 2D ground position.
		return new Vector2(pos.x, pos.z);
	}

	public Vector3 GetLastShotPos()
	{
		return lastShotPos;
	}

	public static FightUnit GetGObjFightUnit(Collider col)
	{
		if (col == null)
		{
			return null;
		}
		FightUnitComponent com = col.GetComponent<FightUnitComponent>();
		// Also checks the collider's parent, but only one level up.
		if (com == null && col.transform.parent != null)
		{
			com = col.transform.parent.GetComponent<FightUnitComponent>();
		}
		return com == null ? null : com.fightUnit;
	}

	/// <summary>
	/// 当前登陆方式下能否攻击该兵
	/// </summary>
	public bool CheckTargetLimitSoldier(FightUnit target)
	{
		// Only this unit's side is passed to FightManager; the target's side is not checked here.
		return target != null && target.Hp > 0 && Singleton<FightManager>.Instance.IsAttackSolider(side);
	}

	/// <summary>
	/// 当前登陆方式下能否攻击该建筑
	/// </summary>
	public bool CheckTargetLimitBuilding(FightUnit target)
	{
		FightBuilding fb = target as FightBuilding;
		// Any target that is not a FightBuilding gives false.
		return fb != null && fb.Hp > 0 && Singleton<FightManager>.Instance.IsCanAttackByBuilding(fb);
	}

	public virtual void ModiAttackRadius(float range)
	{
		AttackRadius = range;
	}

	protected virtual void InitShotPosParentT()
	{
		shotPosParentT = transform;
	}

	public virtual void PlayShotEffect()
	{
	}

	public virtual void PlayHitEffect(string hitEffectId)
	{
	}

	public void PlayShotAudio()
	{
		if (!string.IsNullOrEmpty(shotAudioId))
		{
			AudioManager.PlayFightAudio(shotAudioId);
		}
	}

	public virtual void SetOcclusionVisible(bool visible)
	{
	}

	/// <summary>
	/// 战斗逻辑，每个固定帧一次; 战斗中未开战或暂停(Stop)的单位不行动
	/// </summary>
	public virtual void SCUpdate()
	{
	}

	void FixedUpdate()
	{
		if (IsPause)
		{
			return;
		}
		// The state is checked only while FightCtrl.instance exists; otherwise an unpaused unit
		// always updates.
		if (FightCtrl.instance != null && (state == UnitState.StateIdle || state == UnitState.Stop))
		{
			return;
		}
		SCUpdate();
	}

	public override void ComUpdate()
	{
	}

	public override void ComEnable()
	{
	}

	public override void ComDisable()
	{
	}
}

/// <summary>
/// 挂在单位的碰撞体上，由碰撞体找到战斗单位
/// </summary>
public class FightUnitComponent : MonoBehaviour
{
	/// <summary>
	/// Set by FBManager.NewFightBuilding to the building on the same GameObject.
	/// </summary>
	public FightUnit fightUnit;
}

/// <summary>
/// 战斗单位额外的状态(与Sword.UnitState同用于FightUnit.state)
/// </summary>
public static class FightUnitState
{
	/// <summary>
	/// 被击退中: 不能被选为目标
	/// </summary>
	public const UnitState Repel = UnitState.Repel;
}
