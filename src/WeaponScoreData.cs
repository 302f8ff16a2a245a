/*
 * Ids are a quality from 1 to 5 and a two-digit level from 01 to 03. Every score is 20 × quality ×
 * level, so 3_02 is 20 × 3 × 2 = 120. GetValueByKey builds the table if needed and reads one cell.
 */
using System.Collections.Generic;
using static ConfigMgr;

/// <summary>
/// WeaponScore 表: 武器战力分, 行 id 为 品质_等级
/// </summary>
public class WeaponScoreData
{
    static Dictionary<object, object> data;

    public static Dictionary<object, object> GetData()
    {
        if (data == null)
        {
            data = Table(new[] { "id", "score" },
                R("1_01", 20),
                R("1_02", 40),
                R("1_03", 60),
                R("2_01", 40),
                R("2_02", 80),
                R("2_03", 120),
                R("3_01", 60),
                R("3_02", 120),
                R("3_03", 180),
                R("4_01", 80),
                R("4_02", 160),
                R("4_03", 240),
                R("5_01", 100),
                R("5_02", 200),
                R("5_03", 300));
        }
        return data;
    }

    public static object GetValueByKey(object id, string key)
    {
        return GetCell(GetData(), id, key);
    }
}
