/*
 * Holds the monthly sign-in table, one row for each day from 1 to 31, built lazily on the first
 * GetData call and cached. In every row the id and signCnt are the same number.
 */
using System.Collections.Generic;
using static ConfigMgr;

/// <summary>
/// LoginDailySign 表: 每月第 N 天的签到奖励, itemID 为 [道具 id, 数量], vipRewardIdList 为 VIP 等级 -> 倍数
/// </summary>
public class LoginDailySignData
{
    static Dictionary<object, object> data;

    public static Dictionary<object, object> GetData()
    {
        if (data == null)
        {
            // Items cycle from 1001 to 1006 by day while the amount rises stepwise from 1 to 5
            // over the month: day 7 gives 1001 x2 and day 31 gives 1001 x5. Every fifth day (5,
            // 10, … 30) has the entry 2 -> 2, so VIP level 2 doubles that day's reward; the other
            // days have no VIP entries.
            data = Table(new[] { "id", "signCnt", "itemID", "vipRewardIdList" },
                R("1", 1, R("1001", 1), Dict()),
                R("2", 2, R("1002", 1), Dict()),
                R("3", 3, R("1003", 1), Dict()),
                R("4", 4, R("1004", 1), Dict()),
                R("5", 5, R("1005", 1), Dict(2, 2)),
                R("6", 6, R("1006", 1), Dict()),
                R("7", 7, R("1001", 2), Dict()),
                R("8", 8, R("1002", 2), Dict()),
                R("9", 9, R("1003", 2), Dict()),
                R("10", 10, R("1004", 2), Dict(2, 2)),
                R("11", 11, R("1005", 2), Dict()),
                R("12", 12, R("1006", 2), Dict()),
                R("13", 13, R("1001", 2), Dict()),
                R("14", 14, R("1002", 3), Dict()),
                R("15", 15, R("1003", 3), Dict(2, 2)),
                R("16", 16, R("1004", 3), Dict()),
                R("17", 17, R("1005", 3), Dict()),
                R("18", 18, R("1006", 3), Dict()),
                R("19", 19, R("1001", 3), Dict()),
                R("20", 20, R("1002", 3), Dict(2, 2)),
                R("21", 21, R("1003", 4), Dict()),
                R("22", 22, R("1004", 4), Dict()),
                R("23", 23, R("1005", 4), Dict()),
                R("24", 24, R("1006", 4), Dict()),
                R("25", 25, R("1001", 4), Dict(2, 2)),
                R("26", 26, R("1002", 4), Dict()),
                R("27", 27, R("1003", 4), Dict()),
                R("28", 28, R("1004", 5), Dict()),
                R("29", 29, R("1005", 5), Dict()),
                R("30", 30, R("1006", 5), Dict(2, 2)),
                R("31", 31, R("1001", 5), Dict()));
        }
        return data;
    }
}
