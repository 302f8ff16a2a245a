using System.Collections.Generic;

/// <summary>
/// Daily sign-in rewards, table "LoginDailySign": one row per day of the month (signCnt, itemID
/// [item id, count], vipRewardIdList). Callers look days up by int, so the rows are keyed by int
/// here.
/// </summary>
public class LoginDailySignEvent
{
    static Dictionary<object, object> data;

    public static Dictionary<object, object> GetData()
    {
        if (data == null)
        {
            data = ByIntKey(ConfigMgr.GetData("LoginDailySign"));
        }
        return data;
    }

    /// <summary>
    /// Copy of a table whose string keys ("1", "2", ...) become ints; an unloaded table gives an
    /// empty one.
    /// </summary>
    public static Dictionary<object, object> ByIntKey(Dictionary<object, object> table)
    {
        Dictionary<object, object> result = new Dictionary<object, object>();
        if (table != null)
        {
            foreach (var pair in table)
            {
                result[int.Parse(pair.Key.ToString())] = pair.Value;
            }
        }
        return result;
    }
}
