/*
 * Builds on first use and caches a table keyed by id with firstReward and dailyReward columns; id
 * 1 is the only row with no first reward.
 */
using System.Collections.Generic;
using static ConfigMgr;

/// <summary>
/// RankReward 表: 军衔首次与每日奖励(LoginReward 表 id, 0 为无)
/// </summary>
public class RankRewardData
{
    static Dictionary<object, object> data;

    public static Dictionary<object, object> GetData()
    {
        if (data == null)
        {
            data = Table(new[] { "id", "firstReward", "dailyReward" },
                R("1", 0, 21),
                R("2", 12, 22),
                R("3", 13, 23),
                R("4", 14, 24),
                R("5", 15, 25));
        }
        return data;
    }
}
