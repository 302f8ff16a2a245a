/*
 * Maps each building type to its shop good id, built on the first GetData call and then cached.
 */
using System.Collections.Generic;
using static ConfigMgr;

/// <summary>
/// BuildGood 表: 建筑类型对应的商店商品
/// </summary>
public class BuildGoodData
{
    static Dictionary<object, object> data;

    public static Dictionary<object, object> GetData()
    {
        if (data == null)
        {
            // This is the reverse of BuildShopData, where s1001 points back to b1022, so a new
            // building needs a matching row in both tables.
            data = Table(new[] { "id", "goodId" },
                R("b1022", "s1001"),
                R("b1002", "s1002"),
                R("b1023", "s1003"),
                R("b1003", "s1004"),
                R("b1004", "s1005"),
                R("b1005", "s1006"),
                R("b1006", "s1007"),
                R("b1007", "s2001"),
                R("b1013", "s2002"),
                R("b1010", "s2003"),
                R("b1012", "s2004"),
                R("b1011", "s2005"),
                R("b1008", "s2006"),
                R("b1014", "s2007"),
                R("b1020", "s2008"),
                R("b1016", "s3001"),
                R("b1017", "s3002"),
                R("b1018", "s3003"),
                R("b1019", "s3004"),
                R("b1021", "s3005"),
                R("b1009", "s3006"));
        }
        return data;
    }
}
