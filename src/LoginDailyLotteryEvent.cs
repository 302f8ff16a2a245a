using System.Collections.Generic;

/// <summary>
/// Login lottery prizes, table "LoginDailyLottery": one row per weekday (1 = Monday .. 7) whose
/// rewardIdList maps reward ids to their weight. Weekdays and reward ids are keyed by int, as
/// LoginReward reads them.
/// </summary>
public class LoginDailyLotteryEvent
{
    static Dictionary<object, object> data;

    public static Dictionary<object, object> GetData()
    {
        if (data == null)
        {
            data = LoginDailySignEvent.ByIntKey(ConfigMgr.GetData("LoginDailyLottery"));
            foreach (Dictionary<object, object> row in data.Values)
            {
                row["rewardIdList"] = LoginDailySignEvent.ByIntKey((Dictionary<object, object>)row["rewardIdList"]);
            }
        }
        return data;
    }
}
