using System.Collections.Generic;

/// <summary>
/// 建筑类型对应的商店商品(BuildGood 表, 行 id 为建筑类型)
/// </summary>
public class BuildGoodInfo
{
    public static Dictionary<object, object> data = BuildGoodData.GetData();

    public static string GetBuildGoodId(string buildType)
    {
        return ((Dictionary<object, object>)data[buildType])["goodId"].ToString();
    }
}
