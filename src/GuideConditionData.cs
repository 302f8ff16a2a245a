/*
 * Builds the two-row guide condition table on the first GetData call through ConfigMgr.Table and
 * returns that same cached dictionary afterwards.
 */
using System.Collections.Generic;
using static ConfigMgr;

/// <summary>
/// GuideCondition 表: condType 为 NGCondition.ConditionType, type 为条件对象
/// </summary>
public class GuideConditionData
{
    static Dictionary<object, object> data;

    public static Dictionary<object, object> GetData()
    {
        if (data == null)
        {
            data = Table(new[] { "id", "condType", "type" },
                R("1", 1, "b1001"),
                R("2", 10, "MainCity"));
        }
        return data;
    }
}
