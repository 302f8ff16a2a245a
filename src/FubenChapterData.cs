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
                R("2", "荒原要塞", "突破荒原要塞的防线。", R("3", "4", "12"), 80));
        }
        return data;
    }
}
