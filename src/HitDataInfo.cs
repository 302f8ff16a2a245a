using System.Collections.Generic;

/// <summary>
/// 受击特效(Hit 表, 行 id 为兵种或建筑类型)
/// </summary>
public class HitDataInfo
{
    public static Dictionary<object, object> data = HitData.GetData();

    public static string GetHitEffectId(string type)
    {
        return ((Dictionary<object, object>)data[type])["hitEffect"].ToString();
    }
}
