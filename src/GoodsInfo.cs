/*
 * Reads single cells of the goods table for callers that know a good id. Every getter goes through
 * Get, which looks up the row dictionary by id and then the column, and turns the cell into a
 * string or, through Util.ToInt, into an int.
 */
using System.Collections.Generic;
using Sword;

/// <summary>
/// 充值商品(Goods 表, 行 id 为商品 id, 如 a001); 价格单位为分
/// </summary>
public class GoodsInfo
{
    /// <summary>
    /// Set when the class first initializes, so it is the same cached dictionary that GoodsData
    /// returns.
    /// </summary>
    public static Dictionary<object, object> data = GoodsData.GetData();

    static object Get(string goodId, string column)
    {
        // An id or column missing from the table makes the dictionary indexer throw
        // KeyNotFoundException.
        return ((Dictionary<object, object>)data[goodId])[column];
    }

    /// <summary>
    /// 按表中顺序
    /// </summary>
    public static List<string> GetGoodIds()
    {
        List<string> ids = new List<string>();
        // Keys are ids such as a001 and a002, returned as strings.
        foreach (object key in data.Keys)
        {
            ids.Add(key.ToString());
        }
        return ids;
    }

    public static string GetGoodName(string goodId)
    {
        return Get(goodId, "name").ToString();
    }

    public static string GetDesc(string goodId)
    {
        return Get(goodId, "desc").ToString();
    }

    public static string GetSubject(string goodId)
    {
        return Get(goodId, "subject").ToString();
    }

    public static int GetPrice(string goodId)
    {
        return Util.ToInt(Get(goodId, "price"));
    }

    public static int GetGoodNum(string goodId)
    {
        return Util.ToInt(Get(goodId, "num"));
    }

    public static int GetGoodGift(string goodId)
    {
        return Util.ToInt(Get(goodId, "gift"));
    }

    public static string GetGoodIconName(string goodId)
    {
        return Get(goodId, "icon").ToString();
    }

    public static int GetGoodIconWidth(string goodId)
    {
        return Util.ToInt(Get(goodId, "iconWidth"));
    }

    public static int GetGoodIconHeight(string goodId)
    {
        return Util.ToInt(Get(goodId, "iconHeight"));
    }

    public static string GetWareId(string goodId)
    {
        return Get(goodId, "wareId").ToString();
    }

    public static string GetCoolPadGoodId(string goodId)
    {
        return Get(goodId, "coolPadId").ToString();
    }
}
