/*
 * Builds the Exp table of twenty levels on first use and caches it; ExpInfo reads it. The gap
 * between levels grows by 100 each step: 100 exp to reach level 2, 200 more for level 3, and so on
 * up to 1900 more for level 20, a total of 19000.
 */
using System.Collections.Generic;
using static ConfigMgr;

/// <summary>
/// Exp 表: 到达该指挥官等级的累计经验
/// </summary>
public class ExpData
{
    static Dictionary<object, object> data;

    public static Dictionary<object, object> GetData()
    {
        if (data == null)
        {
            data = Table(new[] { "id", "exp" },
                R("1", 0),
                R("2", 100),
                R("3", 300),
                R("4", 600),
                R("5", 1000),
                R("6", 1500),
                R("7", 2100),
                R("8", 2800),
                R("9", 3600),
                R("10", 4500),
                R("11", 5500),
                R("12", 6600),
                R("13", 7800),
                R("14", 9100),
                R("15", 10500),
                R("16", 12000),
                R("17", 13600),
                R("18", 15300),
                R("19", 17100),
                R("20", 19000));
        }
        return data;
    }
}
