/*
 * Lists shop goods, each with the building type it places and a good_type_key group, built on the
 * first GetData call and then cached.
 */
using System.Collections.Generic;
using static ConfigMgr;

/// <summary>
/// BuildShop 表: 建筑商店商品, 行 id 为商品 id
/// </summary>
public class BuildShopData
{
    static Dictionary<object, object> data;

    public static Dictionary<object, object> GetData()
    {
        if (data == null)
        {
            // good_type_key follows the digit after s in the good id: s1xxx rows have 1, s2xxx
            // rows have 2 and s3xxx rows have 3. A new good must keep its prefix and key in step,
            // and must also match its BuildGoodData row.
            data = Table(new[] { "id", "buildType", "good_type_key" },
                R("s1001", "b1022", 1),
                R("s1002", "b1002", 1),
                R("s1003", "b1023", 1),
                R("s1004", "b1003", 1),
                R("s1005", "b1004", 1),
                R("s1006", "b1005", 1),
                R("s1007", "b1006", 1),
                R("s2001", "b1007", 2),
                R("s2002", "b1013", 2),
                R("s2003", "b1010", 2),
                R("s2004", "b1012", 2),
                R("s2005", "b1011", 2),
                R("s2006", "b1008", 2),
                R("s2007", "b1014", 2),
                R("s2008", "b1020", 2),
                R("s3001", "b1016", 3),
                R("s3002", "b1017", 3),
                R("s3003", "b1018", 3),
                R("s3004", "b1019", 3),
                R("s3005", "b1021", 3),
                R("s3006", "b1009", 3));
        }
        return data;
    }
}
