/*
 * Builds on first use and caches a two-column table from id to size. GetValueByKey reads one cell
 * through GetCell, building the table first if needed.
 */
using System.Collections.Generic;
using static ConfigMgr;

/// <summary>
/// RadarSize 表: 卫星中心各等级的雷达范围
/// </summary>
public class RadarSizeData
{
    static Dictionary<object, object> data;

    public static Dictionary<object, object> GetData()
    {
        if (data == null)
        {
            data = Table(new[] { "id", "size" },
                R("1", 30),
                R("2", 40),
                R("3", 50));
        }
        return data;
    }

    public static object GetValueByKey(object id, string key)
    {
        return GetCell(GetData(), id, key);
    }
}
