/*
 * Maps each guide event id ("1" and "2") to an event type number; the table is built once on the
 * first GetData call and then cached.
 */
using System.Collections.Generic;
using static ConfigMgr;

/// <summary>
/// GuideEvent 表: eventType 为 NGEvent.EventType
/// </summary>
public class GuideEventData
{
    static Dictionary<object, object> data;

    public static Dictionary<object, object> GetData()
    {
        if (data == null)
        {
            data = Table(new[] { "id", "eventType" },
                R("1", 2),
                R("2", 3));
        }
        return data;
    }
}
