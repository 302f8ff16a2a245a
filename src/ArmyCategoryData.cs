/*
 * Lists the seven unit types that can be unlocked as id-only rows, built on the first GetData call
 * and cached in the static field afterwards.
 */
using System.Collections.Generic;
using static ConfigMgr;

/// <summary>
/// ArmyCategory 表: 可在研究所解锁的兵种
/// </summary>
public class ArmyCategoryData
{
    static Dictionary<object, object> data;

    public static Dictionary<object, object> GetData()
    {
        if (data == null)
        {
            data = Table(new[] { "id" },
                R("s001"),
                R("s002"),
                R("s003"),
                R("s006"),
                R("s007"),
                R("s011"),
                R("s012"));
        }
        return data;
    }
}
