using System.Collections.Generic;
using static ConfigMgr;

/// <summary>
/// galaxy_gift_box 表: 星系宝箱内容, resourceId 为 Item 表 id
/// </summary>
public class GalaxyGiftBoxData
{
    static Dictionary<object, object> data;

    public static Dictionary<object, object> GetData()
    {
        if (data == null)
        {
            data = Table(new[] { "id", "resourceId", "num" },
                R("1", 1001, 2),
                R("2", 1002, 2),
                R("3", 1003, 1));
        }
        return data;
    }
}
