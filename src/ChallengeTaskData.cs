/*
 * Builds the ChallengeTask table once and caches it: three rows keyed "1" to "3", each mapping the
 * nine column names to its cells, with uiList an empty object[] in every row.
 */
using System.Collections.Generic;
using static ConfigMgr;

/// <summary>
/// ChallengeTask 表: 每日任务引导目标
/// </summary>
public class ChallengeTaskData
{
    static Dictionary<object, object> data;

    public static Dictionary<object, object> GetData()
    {
        if (data == null)
        {
            data = Table(new[] { "id", "type", "buildingType", "buildAmount", "buildLevel", "fubenId", "soldierType", "soldierAmount", "uiList" },
                R("1", 8, "b1022", 0, 0, 0, "", 0, R()),
                R("2", 6, "b1007", 0, 0, 0, "s001", 20, R()),
                R("3", 4, "", 0, 0, 1, "", 0, R()));
        }
        return data;
    }
}
