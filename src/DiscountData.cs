/*
 * Builds the table once and caches it: ten daily rows keyed "1" to "10" with rising prices. Only
 * row "10" has a nonzero finalRewardId.
 */
using System.Collections.Generic;
using static ConfigMgr;

/// <summary>
/// Discount 表: 物资打折每天的礼包; goods 为 [LoginReward id, 数量] 平铺, finalRewardId 在最后一天的行
/// </summary>
public class DiscountData
{
    static Dictionary<object, object> data;

    public static Dictionary<object, object> GetData()
    {
        if (data == null)
        {
            // In R(1, 3, 11, 3) the pairs are (1, 3) and (11, 3), meaning three each of
            // LoginReward ids 1 and 11.
            data = Table(new[] { "id", "price", "goods", "finalRewardId" },
                R("1", 100, R(1, 1, 11, 1), 0), R("2", 120, R(1, 2, 11, 2), 0), R("3", 140, R(1, 3, 11, 3), 0),
                R("4", 160, R(1, 4, 11, 4), 0), R("5", 180, R(1, 5, 11, 5), 0), R("6", 200, R(1, 6, 11, 6), 0),
                R("7", 220, R(1, 7, 11, 7), 0), R("8", 240, R(1, 8, 11, 8), 0), R("9", 260, R(1, 9, 11, 9), 0),
                R("10", 300, R(1, 10, 11, 10), 21));
        }
        return data;
    }
}
