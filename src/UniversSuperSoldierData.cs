/*
 * Eleven cards. Ids 1 and 2 have their own icons. Ids 3 to 11 use card_mecha_1 to card_mecha_9,
 * numbered id - 2, so id 7 uses card_mecha_5. GetValueByKey builds the table on first use and
 * reads one cell.
 */
using System.Collections.Generic;
using static ConfigMgr;

/// <summary>
/// UniversSuperSoldier 表: 超级兵种卡
/// </summary>
public class UniversSuperSoldierData
{
    static Dictionary<object, object> data;

    public static Dictionary<object, object> GetData()
    {
        if (data == null)
        {
            data = Table(new[] { "id", "name", "icon" },
                R("1", "精英陆战队", "card_marine"),
                R("2", "精英坦克", "card_tank"),
                R("3", "机甲头部", "card_mecha_1"), R("4", "机甲躯干", "card_mecha_2"), R("5", "机甲左臂", "card_mecha_3"),
                R("6", "机甲右臂", "card_mecha_4"), R("7", "机甲左腿", "card_mecha_5"), R("8", "机甲右腿", "card_mecha_6"),
                R("9", "机甲核心", "card_mecha_7"), R("10", "机甲武器", "card_mecha_8"), R("11", "机甲护盾", "card_mecha_9"));
        }
        return data;
    }

    public static object GetValueByKey(object id, string key)
    {
        return GetCell(GetData(), id, key);
    }
}
