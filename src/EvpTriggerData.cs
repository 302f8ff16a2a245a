/*
 * Builds the EvpTrigger table on first use and caches it. Its single row links trigger 1 to evpId
 * 1 and holds one pre-drama id and one post-drama id.
 */
using System.Collections.Generic;
using static ConfigMgr;

/// <summary>
/// EvpTrigger 表: 任务触发的波次防守
/// </summary>
public class EvpTriggerData
{
    static Dictionary<object, object> data;

    public static Dictionary<object, object> GetData()
    {
        if (data == null)
        {
            data = Table(new[] { "id", "preDramaList", "surDramaList", "evpId" },
                R("1", R("201"), R("202"), 1));
        }
        return data;
    }
}
