using System.Collections.Generic;

/// <summary>
/// 可研究解锁的兵种(ArmyCategory 表, 行 id 为兵种)
/// </summary>
public class ArmyCategoryInfo
{
    public static Dictionary<object, object> data = ArmyCategoryData.GetData();

    /// <summary>
    /// 每次返回新列表, 调用方可修改
    /// </summary>
    public static List<string> GetArmyCategory()
    {
        List<string> list = new List<string>();
        foreach (object key in data.Keys)
        {
            list.Add(key.ToString());
        }
        return list;
    }
}
