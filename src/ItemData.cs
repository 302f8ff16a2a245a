/*
 * Holds the item table, built lazily on the first GetData call and cached, with one row per item
 * id.
 */
using System.Collections.Generic;
using static ConfigMgr;

/// <summary>
/// Item 表: 道具
/// </summary>
public class ItemData
{
    static Dictionary<object, object> data;

    public static Dictionary<object, object> GetData()
    {
        if (data == null)
        {
            // The values agree with each description: 1003 adds 300 seconds for five minutes,
            // 10603001 adds 28800 for eight hours, the shield 1005 lasts 28800f seconds and the
            // VIP card 1006 lasts 86400f, one day. Rows 1003 and 10601001 share type 6 and the
            // same five-minute effect.
            data = Table(new[] { "id", "type", "name", "iconName", "desc", "price", "addFixedValue", "subFixedValue", "effectTime", "canUse", "overLap", "quality", "cueType", "tipText" },
                R("1001", 13, "晶矿箱", "item_mineral", "使用后获得1000晶矿。", 10, 1000, 0f, 0f, 1, 1, 1, 4, "获得1000晶矿"),
                R("1002", 14, "气矿箱", "item_gas", "使用后获得1000天然气。", 10, 1000, 0f, 0f, 1, 1, 1, 4, "获得1000天然气"),
                R("1003", 6, "建筑加速", "item_speed_build", "建造时间减少5分钟。", 5, 300, 0f, 0f, 1, 1, 2, 0, ""),
                R("1004", 8, "训练加速", "item_speed_train", "训练时间减少5分钟。", 5, 300, 0f, 0f, 1, 1, 2, 0, ""),
                R("10601001", 6, "建筑加速5分钟", "item_speed_build", "建造时间减少5分钟。", 5, 300, 0f, 0f, 1, 1, 2, 0, ""),
                R("10602001", 6, "建筑加速1小时", "item_speed_build", "建造时间减少1小时。", 50, 3600, 0f, 0f, 1, 1, 3, 0, ""),
                R("10603001", 6, "建筑加速8小时", "item_speed_build", "建造时间减少8小时。", 300, 28800, 0f, 0f, 1, 1, 4, 0, ""),
                R("1005", 10, "保护罩", "item_shield", "8小时内不会被攻击。", 50, 0, 0f, 28800f, 1, 1, 3, 1, "保护罩已开启"),
                R("1006", 3, "VIP时效卡", "item_vip", "获得1天VIP。", 30, 1, 0f, 86400f, 1, 1, 3, 0, ""));
        }
        return data;
    }
}
