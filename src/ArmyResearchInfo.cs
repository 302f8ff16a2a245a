/*
 * Reads ArmyResearch rows by casting each row to a column dictionary and converting its cells with
 * Util.ToInt.
 */
using System.Collections.Generic;
using Sword;

/// <summary>
/// 兵种研究(ArmyResearch 表, 行 id 为研究到的 兵种_等级)
/// </summary>
public class ArmyResearchInfo
{
    /// <summary>
    /// Filled once when the class is first initialised, from ArmyResearchData.GetData.
    /// </summary>
    public static Dictionary<object, object> data = ArmyResearchData.GetData();

    public static object GetCellValue(string id, string column)
    {
        // The Dictionary indexers throw KeyNotFoundException for an unknown row id or column, so
        // callers must pass an existing id.
        return ((Dictionary<object, object>)data[id])[column];
    }

    /// <summary>
    /// [晶矿, 气矿, 金币, 暗物质]
    /// </summary>
    public static List<int> GetCost(string id)
    {
        List<int> cost = new List<int>();
        // The cost cell must be an object[]; the values come back in array order.
        foreach (object o in (object[])GetCellValue(id, "cost"))
        {
            cost.Add(Util.ToInt(o));
        }
        return cost;
    }

    public static int GetCostTime(string id)
    {
        return Util.ToInt(GetCellValue(id, "costTime"));
    }

    /// <summary>
    /// 所需训练建筑等级
    /// </summary>
    public static int GetLevelLimit(string id)
    {
        return Util.ToInt(GetCellValue(id, "levelLimit"));
    }

    /// <summary>
    /// 所需研究所(b1014)等级
    /// </summary>
    public static int GetResearchLevelLimit(string id)
    {
        return Util.ToInt(GetCellValue(id, "researchLevelLimit"));
    }
}
