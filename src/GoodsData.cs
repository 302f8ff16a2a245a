/*
 * Holds the recharge goods table, built lazily on the first GetData call and cached; each row is
 * keyed by its id, such as a001.
 */
using System.Collections.Generic;
using static ConfigMgr;

/// <summary>
/// Goods 表: 充值商品, price 单位为分
/// </summary>
public class GoodsData
{
    static Dictionary<object, object> data;

    public static Dictionary<object, object> GetData()
    {
        if (data == null)
        {
            // For a002, a price of 3000 fen is 30.00, buying 300 plus a gift of 30; the a007 row
            // has num and gift both 0.
            data = Table(new[] { "id", "name", "desc", "subject", "price", "num", "gift", "icon", "iconWidth", "iconHeight", "wareId", "coolPadId" },
                R("a001", "军费x60", "军费x60", "军费x60", 600, 60, 0, "junfei1", 96, 96, "1", "1"),
                R("a002", "军费x300", "军费x300", "军费x300", 3000, 300, 30, "junfei2", 96, 96, "2", "2"),
                R("a003", "军费x680", "军费x680", "军费x680", 6800, 680, 80, "junfei3", 96, 96, "3", "3"),
                R("a004", "军费x1280", "军费x1280", "军费x1280", 12800, 1280, 200, "junfei4", 96, 96, "4", "4"),
                R("a005", "军费x3280", "军费x3280", "军费x3280", 32800, 3280, 600, "junfei5", 96, 96, "5", "5"),
                R("a006", "军费x6480", "军费x6480", "军费x6480", 64800, 6480, 1500, "junfei6", 96, 96, "6", "6"),
                R("a007", "月卡", "月卡", "月卡", 2500, 0, 0, "yueka", 96, 96, "7", "7"));
        }
        return data;
    }
}
