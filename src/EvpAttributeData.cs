/*
 * Builds the EvpAttribute table on the first GetData call and returns the same cached dictionary
 * afterwards. Each row holds a position triple, a radius and two drama lists, and those lists are
 * empty for rows 2 and 3.
 */
using System.Collections.Generic;
using static ConfigMgr;

/// <summary>
/// EvpAttribute 表: 波次防守关卡的位置、范围与前后剧情
/// </summary>
public class EvpAttributeData
{
    static Dictionary<object, object> data;

    public static Dictionary<object, object> GetData()
    {
        if (data == null)
        {
            data = Table(new[] { "id", "pos", "radius", "preDramaList", "surDramaList" },
                R("1", R(10, 0, -20), 5, R("201"), R("202")),
                R("2", R(20, 0, -20), 5, R(), R()),
                R("3", R(30, 0, -20), 5, R(), R()));
        }
        return data;
    }
}
