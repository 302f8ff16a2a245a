/*
 * Builds the FubenChapter table of six chapters, keyed "1" to "6", on first use and caches it.
 * Each row holds a name, a description, three reward ids and a pveDefenseMaxPopulation, which
 * rises by 30 per chapter from 50 to 200.
 */
using System.Collections.Generic;
using static ConfigMgr;

/// <summary>
/// FubenChapter 表: PvE 章节
/// </summary>
public class FubenChapterData
{
    static Dictionary<object, object> data;

    public static Dictionary<object, object> GetData()
    {
        if (data == null)
        {
            data = Table(new[] { "id", "chapter_name", "chapter_desc", "rewardIdList", "pveDefenseMaxPopulation" },
                R("1", "新星前哨", "夺回前哨基地。", R("1", "2", "3"), 50),
                R("2", "荒原要塞", "突破荒原要塞的防线。", R("3", "4", "12"), 80),
                R("3", "熔岩矿区", "夺取熔岩矿区的晶矿。", R("2", "11", "21"), 110),
                R("4", "冰封峡谷", "穿越冰封峡谷。", R("3", "12", "22"), 140),
                R("5", "虚空船坞", "摧毁虚空船坞的舰队。", R("4", "11", "21"), 170),
                R("6", "星门核心", "攻占星门核心。", R("4", "12", "22"), 200));
        }
        return data;
    }
}
