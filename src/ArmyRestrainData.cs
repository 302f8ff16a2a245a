/*
 * Holds a damage multiplier for each attacker type (row) against each defender type (column),
 * built on the first GetData call. For example, ("s006", "s001") gives 1.5.
 */
using System.Collections.Generic;
using static ConfigMgr;

/// <summary>
/// ArmyRestrain 表: 攻击方兵种(行)对防守方兵种(列)的伤害系数
/// </summary>
public class ArmyRestrainData
{
    static Dictionary<object, object> data;

    public static Dictionary<object, object> GetData()
    {
        if (data == null)
        {
            // s001 to s003 get 1.5 only against s011 and s012, s006 and s007 get 1.5 only against
            // s001 to s003, and s011 and s012 get 1.5 only against s006 and s007. Every other pair
            // is 1.
            data = Table(new[] { "id", "s001", "s002", "s003", "s006", "s007", "s011", "s012" },
                R("s001", 1f, 1f, 1f, 1f, 1f, 1.5f, 1.5f),
                R("s002", 1f, 1f, 1f, 1f, 1f, 1.5f, 1.5f),
                R("s003", 1f, 1f, 1f, 1f, 1f, 1.5f, 1.5f),
                R("s006", 1.5f, 1.5f, 1.5f, 1f, 1f, 1f, 1f),
                R("s007", 1.5f, 1.5f, 1.5f, 1f, 1f, 1f, 1f),
                R("s011", 1f, 1f, 1f, 1.5f, 1.5f, 1f, 1f),
                R("s012", 1f, 1f, 1f, 1.5f, 1.5f, 1f, 1f));
        }
        return data;
    }

    public static object GetValueByKey(object id, string key)
    {
        return GetCell(GetData(), id, key);
    }
}
