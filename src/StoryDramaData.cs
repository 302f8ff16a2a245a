/*
 * Builds the dialogue table on the first GetData call and returns the same dictionary afterwards.
 * Row values line up by position with the column names; ids are strings such as "101", and side
 * picks the speaker's screen side.
 */
using System.Collections.Generic;
using static ConfigMgr;

/// <summary>
/// StoryDrama 表: 剧情对话, side 0 左 1 右
/// </summary>
public class StoryDramaData
{
    static Dictionary<object, object> data;

    public static Dictionary<object, object> GetData()
    {
        if (data == null)
        {
            data = Table(new[] { "id", "content", "icon", "roleName", "side" },
                R("101", "指挥官，欢迎来到新的星球！先建造资源建筑吧。", "role_adjutant", "副官", 0),
                R("102", "敌人就在附近，我们需要更多的防御。", "role_adjutant", "副官", 0),
                R("201", "侦测到敌方部队正在接近！", "role_enemy", "敌军指挥官", 1),
                R("202", "干得漂亮，敌人撤退了。", "role_adjutant", "副官", 0));
        }
        return data;
    }
}
