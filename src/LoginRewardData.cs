/*
 * Holds the reward definitions that the daily lottery weights point at, built lazily on the first
 * GetData call and cached. Each row mixes resource amounts, soldier, weapon and picture lists,
 * time values and icons, and empty entries mark the parts a reward does not use. GetValueByKey
 * reads one cell, while LoginRewardDataInfo reads the weapon, picture and tips columns.
 */
using System.Collections.Generic;
using static ConfigMgr;

/// <summary>
/// LoginReward 表: 奖励内容; resource 为 [晶矿, 气矿, 军费, 暗物质]
/// </summary>
public class LoginRewardData
{
    static Dictionary<object, object> data;

    public static Dictionary<object, object> GetData()
    {
        if (data == null)
        {
            // The ids are grouped by kind: 1–7 give mineral (resource slot 0), 11–15 give gas
            // (slot 1) and 21–25 give military funds (slot 2), so reward 12 yields R(0, 3600, 0,
            // 0). Row 42 sets cdTime 300, the five minutes its tips name. iconAtlas and iconName
            // run in parallel: row 32 lists two atlases for its two icons, w3 and p0001, which are
            // also its weapon and picture ids. Row 32 comes last, out of id order.
            data = Table(new[] { "id", "tips", "resource", "percentResource", "soldierList", "weapon", "picture", "cdTime", "arenaTimes", "yuanbingTimes", "builderAmount", "iconAtlas", "iconName" },
                R("1", "晶矿x500", R(500, 0, 0, 0), R(), R(), R(), R(), 0, 0, 0, 0, R("ShopIcon"), R("qikuang")),
                R("2", "晶矿x1000", R(1000, 0, 0, 0), R(), R(), R(), R(), 0, 0, 0, 0, R("ShopIcon"), R("qikuang")),
                R("3", "晶矿x1500", R(1500, 0, 0, 0), R(), R(), R(), R(), 0, 0, 0, 0, R("ShopIcon"), R("qikuang")),
                R("4", "晶矿x2000", R(2000, 0, 0, 0), R(), R(), R(), R(), 0, 0, 0, 0, R("ShopIcon"), R("qikuang")),
                R("5", "晶矿x2500", R(2500, 0, 0, 0), R(), R(), R(), R(), 0, 0, 0, 0, R("ShopIcon"), R("qikuang")),
                R("6", "晶矿x3000", R(3000, 0, 0, 0), R(), R(), R(), R(), 0, 0, 0, 0, R("ShopIcon"), R("qikuang")),
                R("7", "晶矿x3500", R(3500, 0, 0, 0), R(), R(), R(), R(), 0, 0, 0, 0, R("ShopIcon"), R("qikuang")),
                R("11", "天然气x3300", R(0, 3300, 0, 0), R(), R(), R(), R(), 0, 0, 0, 0, R("ShopIcon"), R("tianranqi")),
                R("12", "天然气x3600", R(0, 3600, 0, 0), R(), R(), R(), R(), 0, 0, 0, 0, R("ShopIcon"), R("tianranqi")),
                R("13", "天然气x3900", R(0, 3900, 0, 0), R(), R(), R(), R(), 0, 0, 0, 0, R("ShopIcon"), R("tianranqi")),
                R("14", "天然气x4200", R(0, 4200, 0, 0), R(), R(), R(), R(), 0, 0, 0, 0, R("ShopIcon"), R("tianranqi")),
                R("15", "天然气x4500", R(0, 4500, 0, 0), R(), R(), R(), R(), 0, 0, 0, 0, R("ShopIcon"), R("tianranqi")),
                R("21", "军费x210", R(0, 0, 210, 0), R(), R(), R(), R(), 0, 0, 0, 0, R("ShopIcon"), R("junfei")),
                R("22", "军费x220", R(0, 0, 220, 0), R(), R(), R(), R(), 0, 0, 0, 0, R("ShopIcon"), R("junfei")),
                R("23", "军费x230", R(0, 0, 230, 0), R(), R(), R(), R(), 0, 0, 0, 0, R("ShopIcon"), R("junfei")),
                R("24", "军费x240", R(0, 0, 240, 0), R(), R(), R(), R(), 0, 0, 0, 0, R("ShopIcon"), R("junfei")),
                R("25", "军费x250", R(0, 0, 250, 0), R(), R(), R(), R(), 0, 0, 0, 0, R("ShopIcon"), R("junfei")),
                R("31", "陆战队员x10", R(), R(), new object[] { R("s001", 1, 10) }, R(), R(), 0, 0, 0, 0, R("ShopIcon"), R("marine")),
                R("41", "8小时保护", R(), R(), R(), R(), R(), 0, 0, 0, 0, R("ShopIcon"), R("baohu")),
                R("42", "建造加速5分钟", R(), R(), R(), R(), R(), 300, 0, 0, 0, R("ShopIcon"), R("jiasu")),
                R("32", "武器与兵书", R(), R(), R(), new object[] { R("w3", 1) }, new object[] { R("p0001", 1) }, 0, 0, 0, 0, R("ShopIcon", "ShopIcon"), R("w3", "p0001")));
        }
        return data;
    }

    /// <summary>
    /// Builds the table on demand through GetData before reading the cell.
    /// </summary>
    public static object GetValueByKey(object id, string key)
    {
        return GetCell(GetData(), id, key);
    }
}
