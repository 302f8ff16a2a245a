/*
 * Maps soldier ids (s…) and building ids (b…) to the effect id played when they are hit; GetData
 * builds the table on first use and caches it.
 */
using System.Collections.Generic;
using static ConfigMgr;

/// <summary>
/// Hit 表: 受击特效, 行 id 为兵种或建筑类型
/// </summary>
public class HitData
{
    static Dictionary<object, object> data;

    public static Dictionary<object, object> GetData()
    {
        if (data == null)
        {
            // Every row uses e004 except b1018 and b1021, which use e006. The rows are not in id
            // order, which does not matter because callers look them up by key.
            data = Table(new[] { "id", "hitEffect" },
                R("s001", "e004"),
                R("s002", "e004"),
                R("s003", "e004"),
                R("s006", "e004"),
                R("s007", "e004"),
                R("s011", "e004"),
                R("s012", "e004"),
                R("b1001", "e004"),
                R("b1022", "e004"),
                R("b1002", "e004"),
                R("b1023", "e004"),
                R("b1003", "e004"),
                R("b1004", "e004"),
                R("b1005", "e004"),
                R("b1006", "e004"),
                R("b1007", "e004"),
                R("b1013", "e004"),
                R("b1012", "e004"),
                R("b1010", "e004"),
                R("b1011", "e004"),
                R("b1014", "e004"),
                R("b1020", "e004"),
                R("b1008", "e004"),
                R("b1009", "e004"),
                R("b1016", "e004"),
                R("b1017", "e004"),
                R("b1018", "e006"),
                R("b1019", "e004"),
                R("b1021", "e006"),
                R("b3004", "e004"),
                R("b3005", "e004"),
                R("b3006", "e004"));
        }
        return data;
    }
}
