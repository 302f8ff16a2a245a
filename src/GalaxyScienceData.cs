/*
 * Generates the GalaxyScience table once from the sciences name array instead of listing rows by
 * hand. The loops cover every planet, every science on it and levels 0 to 3, and Table turns the
 * rows into the cached dictionary.
 */
using System.Collections.Generic;
using static ConfigMgr;

/// <summary>
/// GalaxyScience 表: 星系科技, 行 id 为 pve星球_科技_等级 (00-03); 等级 n 行: 升到 n 的时间 300n 秒, 升到 n+1 的花费 200(n+1) 水晶与天然气, 加成 2n%;
/// 每个科技 1 级开启同一星球的下一个科技
/// </summary>
public class GalaxyScienceData
{
    static Dictionary<object, object> data;

    /// <summary>
    /// The outer index is the planet minus 1 and the inner index is the science minus 1. The rows
    /// have 4, 4, 4, 3, 5 and 4 names, which makes 24 sciences and 96 rows.
    /// </summary>
    static readonly string[][] sciences =
    {
        new[] { "士兵生命", "战车生命", "飞机生命", "防御塔生命" },
        new[] { "建筑加速", "水晶产量", "天然气产量", "掠夺减免" },
        new[] { "防御塔攻击", "士兵攻击", "战车攻击", "飞机攻击" },
        new[] { "士兵训练", "战车训练", "飞机训练" },
        new[] { "建筑节约", "水晶容量", "天然气容量", "暗物质容量", "科技节约" },
        new[] { "科技研究", "士兵研究", "战车研究", "飞机研究" },
    };

    public static Dictionary<object, object> GetData()
    {
        if (data == null)
        {
            List<object[]> rows = new List<object[]>();
            for (int plan = 1; plan <= sciences.Length; plan++)
            {
                string[] names = sciences[plan - 1];
                for (int sci = 1; sci <= names.Length; sci++)
                {
                    for (int level = 0; level <= 3; level++)
                    {
                        int cost = 200 * (level + 1);
                        // Planet 2, science 1, level 1 gets openId pve02_02_00. A planet's last
                        // science, and every level other than 1, gets an empty list.
                        object[] open = level == 1 && sci < names.Length ? R(string.Format("pve{0:D2}_{1:D2}_00", plan, sci + 1)) : R();
                        // For planet 1, science 1, level 2 the row is id pve01_01_02, cd 600, cost
                        // 600 and 600 followed by two zeros, and percent 4. The "{0}" in desc is
                        // left unformatted.
                        rows.Add(R(string.Format("pve{0:D2}_{1:D2}_{2:D2}", plan, sci, level), names[sci - 1], names[sci - 1] + "提升{0}%",
                            "sci_main" + plan, "sci_sub" + sci, 300 * level, R(cost, cost, 0, 0), 2 * level, open));
                    }
                }
            }
            data = Table(new[] { "id", "name", "desc", "iconMain", "iconSub", "cd", "cost", "percent", "openId" }, rows.ToArray());
        }
        return data;
    }
}
