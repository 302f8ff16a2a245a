/*
 * Gives the maximum count of each building type at main base levels 1 to 3, built on the first
 * GetData call and then cached.
 */
using System.Collections.Generic;
using static ConfigMgr;

/// <summary>
/// BuildNumLimit 表: 各主基地等级下每种建筑的数量上限, 行 id 为建筑类型
/// </summary>
public class BuildNumLimitData
{
    static Dictionary<object, object> data;

    public static Dictionary<object, object> GetData()
    {
        if (data == null)
        {
            // The column number is the main base level. b1022 allows 2, 3 and 4, b1023 has 0 at
            // level 1 and 1 from level 2, and b1021 is above 0 only at level 3.
            data = Table(new[] { "id", "count_limit_1", "count_limit_2", "count_limit_3" },
                R("b1022", 2, 3, 4),
                R("b1002", 2, 3, 4),
                R("b1023", 0, 1, 1),
                R("b1003", 1, 2, 2),
                R("b1004", 1, 1, 2),
                R("b1005", 1, 1, 2),
                R("b1006", 0, 1, 1),
                R("b1007", 1, 1, 1),
                R("b1013", 1, 1, 1),
                R("b1010", 1, 1, 1),
                R("b1012", 1, 1, 1),
                R("b1011", 1, 1, 1),
                R("b1008", 1, 1, 1),
                R("b1014", 1, 1, 1),
                R("b1020", 1, 1, 1),
                R("b1016", 2, 3, 4),
                R("b1017", 1, 2, 2),
                R("b1018", 0, 1, 2),
                R("b1019", 0, 1, 1),
                R("b1021", 0, 0, 1),
                R("b1009", 1, 1, 1));
        }
        return data;
    }
}
