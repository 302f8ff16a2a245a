using System.Collections.Generic;

/// <summary>
/// 波次防守出兵策略(EvpStrategy 表, 行 id 为关卡号); 每项 [x, y, 兵种, 等级, [四个出兵点坐标]]
/// </summary>
public class EvpStrategyInfo
{
    public static Dictionary<object, object> data = EvpStrategyData.GetData();

    public static object GetStrategy(int evpId)
    {
        return ((Dictionary<object, object>)data[evpId.ToString()])["strategy"];
    }
}
