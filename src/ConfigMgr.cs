/*
 * Holds the loaded config tables in one static dictionary keyed by the camel-cased table name. Its
 * lookups by table, row and column return null instead of throwing when a piece is absent. The
 * XxxData classes use the Table, R and Dict helpers to write their tables inline. R makes a cell
 * array, Table turns arrays into row dictionaries keyed by their first cell, and Dict makes a
 * nested key-value dictionary.
 */
using System.Collections.Generic;
using System.Text;

/// <summary>
/// 老配置表仓库: TaskOldConfig 对每个表名反射 XxxData.GetData() 填入 datas;
/// 行是 Dictionary&lt;object, object&gt;(列名 -> 值), 数组是 object[]
/// </summary>
public class ConfigMgr
{
    public static Dictionary<string, Dictionary<object, object>> datas = new Dictionary<string, Dictionary<object, object>>();

    static readonly string[] configNames =
    {
        "Build", "BuildNumLimit", "BuildGood", "BuildShop", "BuildingButton", "BuildingMenu", "MainCityLevelLimit",
        "ArmyNature", "ArmyResearch", "ArmyCategory", "ArmyRestrain", "ArmyScore", "SoldierBuild", "SoldierAudio",
        "Exp", "Rank", "RankReward", "Item", "Task", "Mission", "ChallengeTask", "Guide", "GuideGen",
        "GuideCondition", "GuideEvent", "StoryDrama", "FubenMap", "FubenChapter", "FBDialog", "EvpAttribute",
        "EvpTrigger", "EvpBase", "EvpStrategy", "VipNew", "VipEffect", "GalaxyScience", "PvpOpenLimit",
        "GalaxyStarPos", "galaxy_gift_box", "LoginEvent", "LoginReward", "LoginDailySign", "LoginDailyLottery",
        "ArenaReward", "Goods", "ShoplistAndroidInvert", "TotalPayReward", "StrengthGuide", "Sundries", "RadarSize",
        "WeaponScore", "UniversSuperSoldier", "Tips", "Audio", "Effect", "Hit", "TeachFightStep", "TeachPLine",
        "TeachFightGuide", "TeachFightSoldier", "Discount"
    };

    /// <summary>
    /// Returns the array itself, not a copy.
    /// </summary>
    public static string[] GetConfigNames()
    {
        return configNames;
    }

    /// <summary>
    /// galaxy_gift_box -> GalaxyGiftBox, Build -> Build
    /// </summary>
    public static string camelName(string name)
    {
        // Splits on '_', upper-cases the first letter of each part and keeps the rest unchanged,
        // dropping empty parts: "a__b" gives "AB".
        StringBuilder sb = new StringBuilder();
        foreach (string part in name.Split('_'))
        {
            if (part.Length > 0)
            {
                sb.Append(char.ToUpper(part[0])).Append(part.Substring(1));
            }
        }
        return sb.ToString();
    }

    public static void FillData(string name, Dictionary<object, object> data)
    {
        // Names are normalized first, so "galaxy_gift_box" and "GalaxyGiftBox" share one slot, and
        // the later fill replaces the earlier one.
        datas[camelName(name)] = data;
    }

    /// <summary>
    /// 未加载的表返回 null
    /// </summary>
    public static Dictionary<object, object> GetData(string name)
    {
        Dictionary<object, object> data;
        datas.TryGetValue(camelName(name), out data);
        return data;
    }

    public static Dictionary<object, object> GetRow(string name, string id)
    {
        Dictionary<object, object> data = GetData(name);
        object row;
        // Row keys must match in type as well as value, so a table keyed by strings such as "1" is
        // found only with a string id.
        if (data == null || id == null || !data.TryGetValue(id, out row))
        {
            return null;
        }
        return row as Dictionary<object, object>;
    }

    public static object GetValue(string name, string id, string column)
    {
        Dictionary<object, object> row = GetRow(name, id);
        object value;
        if (row == null || !row.TryGetValue(column, out value))
        {
            return null;
        }
        return value;
    }

    /// <summary>
    /// XxxData.GetValueByKey: 行 id 可为 int 或 string; 没有该行或该列时返回 null
    /// </summary>
    public static object GetCell(Dictionary<object, object> data, object id, string column)
    {
        object row;
        object value = null;
        // The id becomes a string, so int 3 finds row "3", but a row keyed by int 3 would not be
        // found. A null id throws.
        if (data.TryGetValue(id.ToString(), out row))
        {
            ((Dictionary<object, object>)row).TryGetValue(column, out value);
        }
        return value;
    }

    /// <summary>
    /// 由列名与行构造表: 每行第一格是行 id (同时作为 columns[0] 列); 短行缺少的尾列不出现在行中
    /// </summary>
    public static Dictionary<object, object> Table(string[] columns, params object[][] rows)
    {
        Dictionary<object, object> data = new Dictionary<object, object>();
        foreach (object[] cells in rows)
        {
            Dictionary<object, object> row = new Dictionary<object, object>();
            // Cells past the last column are dropped, and a row shorter than the columns simply
            // lacks those keys.
            for (int i = 0; i < columns.Length && i < cells.Length; i++)
            {
                row[columns[i]] = cells[i];
            }
            // A repeated first cell replaces the earlier row, and a row with no cells throws here.
            data[cells[0]] = row;
        }
        return data;
    }

    /// <summary>
    /// 一行或一个数组的格子
    /// </summary>
    public static object[] R(params object[] cells)
    {
        // Returns the params array itself, so R("a", "b") is an object[] of two items and R() is
        // an empty one.
        return cells;
    }

    /// <summary>
    /// 键值交替的嵌套字典, 如 Dict("b1016", 1, "b1017", 1)
    /// </summary>
    public static Dictionary<object, object> Dict(params object[] keyValues)
    {
        Dictionary<object, object> dict = new Dictionary<object, object>();
        // Reads pairs two at a time and drops a trailing odd key: Dict("a", 1, "b") gives {"a":
        // 1}. A repeated key keeps its last value.
        for (int i = 0; i + 1 < keyValues.Length; i += 2)
        {
            dict[keyValues[i]] = keyValues[i + 1];
        }
        return dict;
    }
}
