/*
 * Row 1 places three side-1 units in a line at (5, 5), (6, 5) and (7, 5), and one side-2 unit at
 * (30, 30). GetValueByKey reads one cell, building the table on first use.
 */
using System.Collections.Generic;
using static ConfigMgr;

/// <summary>
/// TeachFightSoldier 表: 每项 [兵种_等级, 阵营(1 进攻), x, y]
/// </summary>
public class TeachFightSoldierData
{
    static Dictionary<object, object> data;

    public static Dictionary<object, object> GetData()
    {
        if (data == null)
        {
            data = Table(new[] { "id", "soldierList" },
                R("1", R(R("s001_01", 1, 5, 5), R("s001_01", 1, 6, 5), R("s006_01", 1, 7, 5), R("s002_01", 2, 30, 30))));
        }
        return data;
    }

    public static object GetValueByKey(object id, string key)
    {
        return GetCell(GetData(), id, key);
    }
}
