/*
 * Holds the commander level needed for each main base level from 1 to 20, built lazily and cached.
 */
using System.Collections.Generic;
using static ConfigMgr;

/// <summary>
/// MainCityLevelLimit 表: 主基地升到该等级所需的指挥官等级
/// </summary>
public class MainCityLevelLimitData
{
    static Dictionary<object, object> data;

    public static Dictionary<object, object> GetData()
    {
        if (data == null)
        {
            // From level 2 on, main base level n needs commander level 2n - 2, so level 3 needs 4
            // and level 20 needs 38; level 1 needs 1.
            data = Table(new[] { "id", "roleLevel" },
                R("1", 1),
                R("2", 2),
                R("3", 4),
                R("4", 6),
                R("5", 8),
                R("6", 10),
                R("7", 12),
                R("8", 14),
                R("9", 16),
                R("10", 18),
                R("11", 20),
                R("12", 22),
                R("13", 24),
                R("14", 26),
                R("15", 28),
                R("16", 30),
                R("17", 32),
                R("18", 34),
                R("19", 36),
                R("20", 38));
        }
        return data;
    }
}
