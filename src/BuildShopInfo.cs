using System.Collections.Generic;
using Sword;

/// <summary>
/// 建筑商店商品(BuildShop 表, 行 id 为商品 id, 如 s3001); good_type_key 1 资源 2 军事 3 防御
/// </summary>
public class BuildShopInfo
{
    public static Dictionary<object, object> data = BuildShopData.GetData();

    public static string GetBuildType(string goodId)
    {
        return ((Dictionary<object, object>)data[goodId])["buildType"].ToString();
    }

    public static int GetGoodTypeKey(string goodId)
    {
        return Util.ToInt(((Dictionary<object, object>)data[goodId])["good_type_key"]);
    }
}
