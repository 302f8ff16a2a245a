/*
 * Builds the EvpBase table of three wave names, keyed "1" to "3", on the first GetData call and
 * returns that cached dictionary after that.
 */
using System.Collections.Generic;
using static ConfigMgr;

/// <summary>
/// EvpBase 表: 波次防守关卡
/// </summary>
public class EvpBaseData
{
    static Dictionary<object, object> data;

    public static Dictionary<object, object> GetData()
    {
        if (data == null)
        {
            data = Table(new[] { "id", "name" },
                R("1", "第1波"),
                R("2", "第2波"),
                R("3", "第3波"));
        }
        return data;
    }
}
