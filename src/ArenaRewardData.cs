/*
 * Builds the arena reward table on the first GetData call and keeps it in a static field, so every
 * later call returns the same dictionary.
 */
using System.Collections.Generic;
using static ConfigMgr;

/// <summary>
/// ArenaReward 表: 竞技场排名档(行 id) 在各主基地等级的奖励 reward_等级 = 四种道具数量
/// </summary>
public class ArenaRewardData
{
    static Dictionary<object, object> data;

    public static Dictionary<object, object> GetData()
    {
        if (data == null)
        {
            data = Table(new[] { "id", "reward_1", "reward_2", "reward_3" },
                R("1", R(3, 2, 1, 0), R(6, 4, 2, 1), R(9, 6, 3, 1)),
                R("2", R(2, 2, 1, 0), R(4, 4, 2, 1), R(6, 6, 3, 1)),
                R("3", R(1, 2, 1, 0), R(2, 4, 2, 1), R(3, 6, 3, 1)));
        }
        return data;
    }
}
