using System.Collections.Generic;
using static ConfigMgr;

/// <summary>
/// Rank 表: 军衔, 行 id 为军衔等级
/// </summary>
public class RankData
{
    static Dictionary<object, object> data;

    public static Dictionary<object, object> GetData()
    {
        if (data == null)
        {
            data = Table(new[] { "id", "name", "jungong", "pvpExtraReward", "iconName" },
                R("1", "列兵", 0, 0f, "rank01"),
                R("2", "下士", 100, 0.02f, "rank02"),
                R("3", "中士", 300, 0.04f, "rank03"),
                R("4", "上士", 600, 0.06f, "rank04"),
                R("5", "少尉", 1000, 0.08f, "rank05"));
        }
        return data;
    }
}
