/*
 * Holds several small fight types. DeploySoldierPoint places itself from a Vector4 and, on
 * request, runs a coroutine that asks the current fight logic to deploy soldiers one at a time
 * around that point. EvpArmy keeps one static list of selected defense soldiers, shared by all
 * instances. The remaining types are named constants and an empty command class.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 防守战/EVP的出兵点: 按设定的延迟和间隔，在点周围radius范围内投放敌方部队。
/// 位置为Vector4，x、y是地面坐标。
/// </summary>
public class DeploySoldierPoint : MonoBehaviour
{
	public int radius = 0;
	private Vector4 pos;

	public void SetPos(Vector4 pos)
	{
		this.pos = pos;
		// Only x and y are used: x becomes world x, y becomes world z, and the height is 0.
		this.transform.position = new Vector3(pos.x, 0f, pos.y);
	}

	public void SetPostion(Vector4 pos)
	{
		SetPos(pos);
	}

	public Vector4 GetPostion()
	{
		return pos;
	}

	public void StartDeploy(float delay, float interval, int count, string type)
	{
		// Each call runs its own coroutine, and Unity stops it when this object is destroyed or
		// deactivated.
		StartCoroutine(Deploy(delay, interval, count, type));
	}

	private IEnumerator Deploy(float delay, float interval, int count, string type)
	{
		if (delay > 0)
		{
			yield return new WaitForSeconds(delay);
		}
		for (int i = 0; i < count; i++)
		{
			if (FightCtrl.instance == null || FightCtrl.instance.fightLogic == null)
			{
				yield break;
			}
			// The int overload of Random.Range excludes its maximum, so radius 2 gives offsets
			// from -2 to 2 on each axis, within a square. Radius 0 always deploys on the point
			// itself.
			Vector2 offset = new Vector2(Random.Range(-radius, radius + 1), Random.Range(-radius, radius + 1));
			FightCtrl.instance.fightLogic.DeploySoldier(type, new Vector2(pos.x, pos.y) + offset);
			yield return new WaitForSeconds(interval);
		}
	}
}

/// <summary>
/// EVP中玩家的防守部队: 全选、取消选择，死亡时移出选择
/// </summary>
public class EvpArmy : MonoBehaviour
{
	private static List<Soldier> selectedSoldiers = new List<Soldier>();

	public static void SelectAllDefendSoldier()
	{
		// Clearing first keeps a soldier from being listed twice.
		UnselectAllSoldiers();
		foreach (Soldier soldier in SoldierUtil.defenseSoldierMap.Values)
		{
			if (soldier == null || soldier.Hp <= 0)
			{
				continue;
			}
			soldier.ShowSelection(true, SoldierSelectColor.Defense);
			selectedSoldiers.Add(soldier);
		}
	}

	public static void UnselectAllSoldiers()
	{
		foreach (Soldier soldier in selectedSoldiers)
		{
			if (soldier != null)
			{
				soldier.ShowSelection(false);
			}
		}
		selectedSoldiers.Clear();
	}

	public static void OnSoldierDead(Soldier soldier)
	{
		selectedSoldiers.Remove(soldier);
	}

	void OnDestroy()
	{
		selectedSoldiers.Clear();
	}
}

/// <summary>
/// 兵被选中时光圈的颜色
/// </summary>
public static class SoldierSelectColor
{
	public static readonly Color Attack = Color.green;
	public static readonly Color Defense = Color.red;
}

/// <summary>
/// 伤害目标类型(与单位的damageType相同): 2为溅射
/// </summary>
public enum TAttackType
{
	Atanother = 2,
}

/// <summary>
/// AoeHelper.GetAffectedUnit的攻击类型: 0对地(GROUND_AIR), 1对空
/// </summary>
public static class AttackRangeType
{
	public const int GROUND_AIR = 0;
}

namespace Sword
{
	/// <summary>
	/// 部队的AI状态(同SoldierCommandState的值)
	/// </summary>
	public static class ArmyTeamType
	{
		public const int ATTACK = (int)SoldierCommandState.Attack;
	}
}

namespace FightEditor
{
	/// <summary>
	/// 战斗编辑器时间线上的部队移动命令
	/// </summary>
	public class TLMoveArmyCmd
	{
	}
}
