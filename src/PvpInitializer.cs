/*
 * Overrides FightInitializer's attacker and defender data setup but only passes each dictionary to
 * the base, adding nothing.
 */
using UnityEngine;
using System.Collections.Generic;
/// <summary>
/// 进攻方数据设置
/// </summary>
public class PvpInitializer : FightInitializer
{
    protected override void InitAttackerData(Dictionary<string, object> dict)
    {
        base.InitAttackerData(dict);

    }

    protected override void InitDefenderData(Dictionary<string, object> dict)
    {
        base.InitDefenderData(dict);
    }
}
