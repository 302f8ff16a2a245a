using System.Collections.Generic;
using Sword;

/// <summary>
/// 军衔奖励(RankReward 表, 行 id 为军衔等级); 值为 LoginReward 表的奖励 id, 0 表示无
/// </summary>
public class RankRewardInfo
{
    public static Dictionary<object, object> data = RankRewardData.GetData();

    public static int GetFirstRewardByLevel(int level)
    {
        return Util.ToInt(((Dictionary<object, object>)data[level.ToString()])["firstReward"]);
    }

    public static int GetDailyRewardByLevel(int level)
    {
        return Util.ToInt(((Dictionary<object, object>)data[level.ToString()])["dailyReward"]);
    }
}
