/*
 * Static helpers for fight targeting, damage and unit-id ranges. The SelectTarget variants walk a
 * map of in-range units and skip null, dead (Hp 0 or below) and non-targetable units. Of the rest
 * they keep the one with the smallest CalcSoldierSelectWeight, which is the squared distance.
 * DamageFormula turns attack, defense and a restraint factor into damage of at least 1, and
 * GetSoldier2SoldierAttack supplies it with the factor looked up for the attacker and defender
 * types.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

using Seldenor.Pathfinding;

using Sword;

public class FightUtil
{
    public static float CalcSoldierSelectWeight(Soldier selector, Soldier soldier)
    {
        float factorHp = soldier.Hp * 0.3f;
        // The returned weight is the squared distance between the two positions; for example,
        // (0,0) and (3,4) give 25. A lower weight wins, and comparing squares gives the same order
        // as comparing distances.
        float factorDistance = (soldier.GetV2Pos() - selector.GetV2Pos()).sqrMagnitude;
        return factorDistance;
    }

    /// <summary>
    /// 选取目标（由于多种类型目标转换，需要保留两个方法）
    /// </summary>
    /// <param name="selector"></param>
    /// <param name="inRangeSoldierMap"></param>
    /// <returns></returns>
    public static Soldier SelectTarget(Soldier selector, Dictionary<int, FightUnit> inRangeSoldierMap)
    {
        // Starting bound of 1e8: a unit whose squared distance is 1e8 or more is never picked, and
        // null is returned when no unit qualifies. Ties keep the unit met first, because the
        // comparison is strict.
        float maxWeight = 100000000f;
        float weight = 0;
        Soldier soldierTarget = null;
        foreach (var item in inRangeSoldierMap)
        {
            // The cast throws InvalidCastException if a map value is a FightUnit that is not a
            // Soldier; a null value passes the cast and is then skipped.
            Soldier soldier = (Soldier)item.Value;
            if (soldier == null)
                continue;

            // 已死亡
            if (soldier.Hp <= 0)
                continue;
            // 无法被攻击 
            if (!selector.CanAttack(soldier, true))
                continue;
            weight = CalcSoldierSelectWeight(selector, soldier);
            if (weight < maxWeight)
            {
                soldierTarget = soldier;
                maxWeight = weight;
            }
        }
        return soldierTarget;
    }

    public static Soldier SelectTarget(Soldier selector, Dictionary<int, Soldier> inRangeSoldierMap)
    {
        float maxWeight = 100000000f;
        float weight = 0;
        Soldier soldierTarget = null;
        // Unlike the FightUnit overload, this one returns null at once unless FightManager reports
        // that the selector's side attacks soldiers.
        if (!Singleton<FightManager>.Instance.IsAttackSolider(selector.side))
        {
            return soldierTarget;
        }
        foreach (var item in inRangeSoldierMap)
        {
            Soldier soldier = item.Value;
            if (soldier == null)
                continue;

            // 已死亡
            if (soldier.Hp <= 0)
                continue;
            // 无法被攻击 
            if (!selector.CanAttack(soldier, true))
                continue;
            weight = CalcSoldierSelectWeight(selector, soldier);
            if (weight < maxWeight)
            {
                soldierTarget = soldier;
                maxWeight = weight;
            }
        }
        return soldierTarget;
    }

    /// <summary>
    /// 医疗兵选取目标（跳过自己和其他医疗兵）
    /// </summary>
    public static Soldier SelectTargetInDoctor(Soldier selector, Dictionary<int, Soldier> inRangeSoldierMap)
    {
        float maxWeight = 100000000f;
        float weight = 0;
        Soldier soldierTarget = null;
        foreach (var item in inRangeSoldierMap)
        {
            Soldier soldier = item.Value;
            if (soldier == null)
                continue;

            // 已死亡
            if (soldier.Hp <= 0)
                continue;
            // There is no CanAttack check here. The doctor skips only itself and other doctors, so
            // any living non-doctor in the map can be chosen.
            if (soldier == selector)
                continue;
            if (soldier.IsDoctor())
                continue;
            weight = CalcSoldierSelectWeight(selector, soldier);
            if (weight < maxWeight)
            {
                soldierTarget = soldier;
                maxWeight = weight;
            }
        }
        return soldierTarget;
    }

    public static int DamageFormula(int attack, int defense, float restrainFactor)
    {
        // Example: attack 50, defense 20 and factor 1.5 give 30 × 1.5 = 45. With attack 10 and
        // defense 30 the product is negative and Max raises it to 1, so a hit deals at least 1.
        float damage = UtilMath.FloorToInt(attack - defense) * restrainFactor;
        return UtilMath.FloorToInt(Mathf.Max(1f, damage));
    }

    public static int GetSoldier2SoldierAttack(string attackType, int attack, Soldier underAttacker)
    {
        string defendType = underAttacker.Type;
        float restrainFactor = (float)System.Convert.ToDouble(ArmyRestrainData.GetValueByKey(attackType, defendType));
        return DamageFormula(attack, underAttacker.Defense, restrainFactor);
    }

    /// <summary>
    /// 将所有士兵设置为idle状态
    /// </summary>
    public static void MakeAllSoldierIdle()
    {
    }

    /// <summary>
    /// 销毁所有子弹
    /// </summary>
    public static void DestroyAllBullets()
    {
    }


    public static bool IsSoldierId(int fightUnitId)
    {
        // Soldier ids run from 10000 to 19999 and building ids from 20000 up. So 19999 is a
        // soldier, 20000 is a building, and any id below 10000 is neither.
        return fightUnitId >= 10000 && fightUnitId < 20000;
    }

    public static bool IsFightBuildingId(int fightUnitId)
    {
        return fightUnitId >= 20000;
    }
}
