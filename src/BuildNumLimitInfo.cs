using System.Collections.Generic;
using Sword;

/// <summary>
/// 各主基地等级下每种建筑的数量上限(BuildNumLimit 表, 行 id 为建筑类型, 列 count_limit_等级)
/// </summary>
public class BuildNumLimitInfo
{
    public static Dictionary<object, object> data = BuildNumLimitData.GetData();

    public static int GetLimitNum(int mainCityLevel, string buildType)
    {
        return Util.ToInt(((Dictionary<object, object>)data[buildType])["count_limit_" + mainCityLevel]);
    }
}
