using System;
using System.Collections.Generic;

/// <summary>
/// Discount-sale table "Discount", one row per buying day ("1".."10"): price (full price of the
/// day's pack), goods (flat pairs of reward id and count) and finalRewardId (the prize after the
/// last day, read from the last row).
/// </summary>
public class DiscountInfo
{
    const string TABLE = "Discount";
    public const int LAST_DAY = 10;

    public static int GetPrice(int day)
    {
        return Convert.ToInt32(ConfigMgr.GetValue(TABLE, day.ToString(), "price"));
    }

    public static List<int> GetGoodsInfo(int day)
    {
        List<int> goods = new List<int>();
        object[] values = ConfigMgr.GetValue(TABLE, day.ToString(), "goods") as object[];
        if (values != null)
        {
            foreach (object value in values)
            {
                goods.Add(Convert.ToInt32(value));
            }
        }
        return goods;
    }

    public static int GetFinalRewardId()
    {
        return Convert.ToInt32(ConfigMgr.GetValue(TABLE, LAST_DAY.ToString(), "finalRewardId"));
    }
}
