/*
 * Two cumulative-pay tiers of 60 and 300 gold. Each itemList entry pairs an item name with its
 * amount, and the amount is given as a string.
 */
using System.Collections.Generic;
using static ConfigMgr;

/// <summary>
/// TotalPayReward 表: 累计充值档位, gold 为所需金额, itemList 为奖励
/// </summary>
public class TotalPayRewardData
{
    static Dictionary<object, object> data;

    public static Dictionary<object, object> GetData()
    {
        if (data == null)
        {
            data = Table(new[] { "id", "gold", "itemList" },
                R("1", 60, new object[] { R("whitecard", "x1"), R("Mineral", "5000") }),
                R("2", 300, new object[] { R("greencard", "x1"), R("Mineral", "10000"), R("Gas", "10000") }));
        }
        return data;
    }
}
