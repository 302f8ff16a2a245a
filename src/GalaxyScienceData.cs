using System.Collections.Generic;
using static ConfigMgr;

/// <summary>
/// GalaxyScience 表: 星系科技, 行 id 为 pve星球_科技_等级
/// </summary>
public class GalaxyScienceData
{
    static Dictionary<object, object> data;

    public static Dictionary<object, object> GetData()
    {
        if (data == null)
        {
            data = Table(new[] { "id", "name", "desc", "iconMain", "iconSub", "cd", "cost", "percent", "openId" },
                R("pve01_01_01", "攻击强化", "部队攻击提升{0}%", "sci_main1", "sci_sub1", 300, R(200, 200, 0, 0), 2, R("pve01_02_01")),
                R("pve01_01_02", "攻击强化", "部队攻击提升{0}%", "sci_main1", "sci_sub1", 600, R(400, 400, 0, 0), 4, R()),
                R("pve01_01_03", "攻击强化", "部队攻击提升{0}%", "sci_main1", "sci_sub1", 900, R(600, 600, 0, 0), 6, R()),
                R("pve01_02_01", "生命强化", "部队生命提升{0}%", "sci_main1", "sci_sub2", 300, R(200, 200, 0, 0), 2, R()),
                R("pve01_02_02", "生命强化", "部队生命提升{0}%", "sci_main1", "sci_sub2", 600, R(400, 400, 0, 0), 4, R()),
                R("pve01_02_03", "生命强化", "部队生命提升{0}%", "sci_main1", "sci_sub2", 900, R(600, 600, 0, 0), 6, R()),
                R("pve02_01_01", "攻击强化", "部队攻击提升{0}%", "sci_main2", "sci_sub1", 300, R(200, 200, 0, 0), 2, R("pve02_02_01")),
                R("pve02_01_02", "攻击强化", "部队攻击提升{0}%", "sci_main2", "sci_sub1", 600, R(400, 400, 0, 0), 4, R()),
                R("pve02_01_03", "攻击强化", "部队攻击提升{0}%", "sci_main2", "sci_sub1", 900, R(600, 600, 0, 0), 6, R()),
                R("pve02_02_01", "生命强化", "部队生命提升{0}%", "sci_main2", "sci_sub2", 300, R(200, 200, 0, 0), 2, R()),
                R("pve02_02_02", "生命强化", "部队生命提升{0}%", "sci_main2", "sci_sub2", 600, R(400, 400, 0, 0), 4, R()),
                R("pve02_02_03", "生命强化", "部队生命提升{0}%", "sci_main2", "sci_sub2", 900, R(600, 600, 0, 0), 6, R()));
        }
        return data;
    }
}
