/*
 * Builds the obstacle-type table on the first GetData call. GetValueByKey goes through GetData, so
 * it works even before anything else has built the table.
 */
using System.Collections.Generic;
using static ConfigMgr;

/// <summary>
/// Sundries 表: 障碍物类型
/// </summary>
public class SundriesData
{
    static Dictionary<object, object> data;

    public static Dictionary<object, object> GetData()
    {
        if (data == null)
        {
            data = Table(new[] { "id", "name" },
                R("1", "陨石"),
                R("2", "废墟"),
                R("3", "枯树"));
        }
        return data;
    }

    public static object GetValueByKey(object id, string key)
    {
        return GetCell(GetData(), id, key);
    }
}
