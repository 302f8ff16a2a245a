/*
 * Builds the strength-guide table on the first GetData call and reuses it after that. Row values
 * line up by position with the column names. StrengthGuideInfo.GetAllIdsByType groups rows by
 * type, and GetActionArgs reads actionArgs as an integer.
 */
using System.Collections.Generic;
using static ConfigMgr;

/// <summary>
/// StrengthGuide 表: 变强指引; type 1 战斗 2 竞技 3 防守 4 资源 5 练兵
/// </summary>
public class StrengthGuideData
{
    static Dictionary<object, object> data;

    public static Dictionary<object, object> GetData()
    {
        if (data == null)
        {
            data = Table(new[] { "id", "type", "title", "desc", "iconAtlas", "iconName", "iconWidth", "iconHeight", "btnHint", "actionType", "actionArgs" },
                R("1", 1, "研究兵种", "升级兵种提升战斗力。", "ShopIcon", "sg_research", 80, 80, "前往", "research", 0),
                R("2", 2, "竞技场", "挑战其他指挥官。", "ShopIcon", "sg_arena", 80, 80, "前往", "arena", 0),
                R("3", 3, "建造防御", "建造更多防御建筑。", "ShopIcon", "sg_defense", 80, 80, "前往", "defense", 0),
                R("4", 4, "购买资源", "在商城购买资源。", "ShopIcon", "sg_res", 80, 80, "前往", "cashshop", 2),
                R("5", 5, "训练士兵", "训练更多士兵。", "ShopIcon", "sg_train", 80, 80, "前往", "train", 0));
        }
        return data;
    }
}
