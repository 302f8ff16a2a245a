using System.Collections.Generic;
using static ConfigMgr;

/// <summary>
/// TeachFightStep 表: 教学战斗步骤, 行 id 为 int; type 见 TeachFightGuide 的 STEP 常量
/// </summary>
public class TeachFightStepData
{
    static Dictionary<object, object> data;

    public static Dictionary<object, object> GetData()
    {
        if (data == null)
        {
            data = Table(new[] { "id", "type", "soldierType", "buildType", "area", "amount" },
                R(1, 1, "s001", "", R(0, 0, 0), 0),
                R(2, 3, "", "b1016", R(0, 0, 0), 0),
                R(3, 5, "", "b1016", R(0, 0, 0), 1));
        }
        return data;
    }
}
