/*
 * Builds, on the first GetData call, and caches a table keyed by id whose OpenPvpStarIdList column
 * holds a list of star ids; each row's list extends the one before it.
 */
using System.Collections.Generic;
using static ConfigMgr;

/// <summary>
/// PvpOpenLimit 表: 卫星中心各等级开放的 PvP 星球
/// </summary>
public class PvpOpenLimitData
{
    static Dictionary<object, object> data;

    public static Dictionary<object, object> GetData()
    {
        if (data == null)
        {
            data = Table(new[] { "id", "OpenPvpStarIdList" },
                R("b1011_01", R(7, 8)),
                R("b1011_02", R(7, 8, 9)),
                R("b1011_03", R(7, 8, 9, 10)));
        }
        return data;
    }
}
