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
                R("2", "精英坦克", "card_tank"));
        }
        return data;
    }

    public static object GetValueByKey(object id, string key)
    {
        return GetCell(GetData(), id, key);
    }
}
