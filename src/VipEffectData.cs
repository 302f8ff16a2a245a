/*
 * Descriptions carry placeholders such as {0}. Most take one value, but freeDefBuildNum's text
 * takes two, {0}x{1}. VipNew's freeDefBuildNum column holds a dictionary such as (b1016, 1) rather
 * than a number.
 */
using System.Collections.Generic;
using static ConfigMgr;

/// <summary>
/// VipEffect 表: VIP 特权说明, 行 id 为 VipNew 表的列名
/// </summary>
public class VipEffectData
{
    static Dictionary<object, object> data;

    public static Dictionary<object, object> GetData()
    {
        if (data == null)
        {
            data = Table(new[] { "id", "desc", "icon" },
                R("freeBuildTime", "免费加速建造{0}分钟", "vip_build"),
                R("trainSoldierTime", "训练时间减少{0}%", "vip_train"),
                R("upgradeSoldierTime", "研究时间减少{0}%", "vip_research"),
                R("freePlanetTechTime", "免费加速科技{0}分钟", "vip_tech"),
                R("freeFightPopulation", "最大人口增加{0}%", "vip_population"),
                R("freeArenaFightCnt", "竞技场挑战次数+{0}", "vip_arena"),
                R("freeDefBuildNum", "赠送{0}x{1}", "vip_defense"));
        }
        return data;
    }
}
