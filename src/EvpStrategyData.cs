using System.Collections.Generic;
using static ConfigMgr;

/// <summary>
/// EvpStrategy 表: 每项 [x, y, 兵种id(类型_等级), 等级, [出兵点 x, y, z, w]]
/// </summary>
public class EvpStrategyData
{
    static Dictionary<object, object> data;

    public static Dictionary<object, object> GetData()
    {
        if (data == null)
        {
            data = Table(new[] { "id", "strategy" },
                R("1", R(R(0, 35, "s001_01", 1, R(0, 35, 0, 0)), R(70, 35, "s002_01", 1, R(70, 35, 0, 0)))),
                R("2", R(R(0, 35, "s001_02", 2, R(0, 35, 0, 0)), R(70, 35, "s002_02", 2, R(70, 35, 0, 0)))),
                R("3", R(R(0, 35, "s001_03", 3, R(0, 35, 0, 0)), R(70, 35, "s002_03", 3, R(70, 35, 0, 0)))));
        }
        return data;
    }
}
