/*
 * Holds the daily lottery table keyed by weekday id "1" to "7", built once on the first GetData
 * call and then cached.
 */
using System.Collections.Generic;
using static ConfigMgr;

/// <summary>
/// LoginDailyLottery 表: 每周第 N 天(1 = 周一)的抽奖, rewardIdList 为 LoginReward 表 id -> 权重
/// </summary>
public class LoginDailyLotteryData
{
    static Dictionary<object, object> data;

    public static Dictionary<object, object> GetData()
    {
        if (data == null)
        {
            // All seven days carry the same eight LoginReward ids; their weights
            // 20+15+10+5+20+15+10+5 add up to 100, so reward 1 holds 20 of every 100 weight.
            data = Table(new[] { "id", "rewardIdList" },
                R("1", Dict("1", 20, "2", 15, "3", 10, "4", 5, "11", 20, "12", 15, "21", 10, "22", 5)),
                R("2", Dict("1", 20, "2", 15, "3", 10, "4", 5, "11", 20, "12", 15, "21", 10, "22", 5)),
                R("3", Dict("1", 20, "2", 15, "3", 10, "4", 5, "11", 20, "12", 15, "21", 10, "22", 5)),
                R("4", Dict("1", 20, "2", 15, "3", 10, "4", 5, "11", 20, "12", 15, "21", 10, "22", 5)),
                R("5", Dict("1", 20, "2", 15, "3", 10, "4", 5, "11", 20, "12", 15, "21", 10, "22", 5)),
                R("6", Dict("1", 20, "2", 15, "3", 10, "4", 5, "11", 20, "12", 15, "21", 10, "22", 5)),
                R("7", Dict("1", 20, "2", 15, "3", 10, "4", 5, "11", 20, "12", 15, "21", 10, "22", 5)));
        }
        return data;
    }
}
