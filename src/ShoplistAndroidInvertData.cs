/*
 * Builds the shop goods table on the first GetData call and returns the same dictionary on every
 * later call. Each row's seventeen values line up by position with the seventeen column names, so
 * adding a column means adding a value to every row. good_type_key holds the shop category number
 * listed in the summary.
 */
using System.Collections.Generic;
using static ConfigMgr;

/// <summary>
/// ShoplistAndroidInvert 表: 商城(资源 2, 保护 3, 时间 4, VIP 5)商品的本地配置
/// </summary>
public class ShoplistAndroidInvertData
{
    static Dictionary<object, object> data;

    public static Dictionary<object, object> GetData()
    {
        if (data == null)
        {
            data = Table(new[] { "id", "good_type_key", "desc", "res_icon", "good_name", "good_icon", "icon_height", "icon_width", "price", "saleOff", "buy_res_type", "buy_res_percent", "vipLevelLimit", "mainBuildLevelLimit", "militaryrankLevelLimit", "showWeekDay", "rewardIdList" },
                R("c201", 2, "获得1000晶矿", "qikuang", "晶矿", "shop_mineral", 96, 96, R(10), 100, 1, 0, 0, 0, 0, R(), R("2")),
                R("c202", 2, "获得3300天然气", "tianranqi", "天然气", "shop_gas", 96, 96, R(10), 100, 2, 0, 0, 0, 0, R(), R("11")),
                R("c301", 3, "8小时保护", "baohu", "保护罩", "shop_shield", 96, 96, R(50), 100, 0, 0, 0, 0, 0, R(), R("41")),
                R("c401", 4, "建造加速5分钟", "jiasu", "加速", "shop_speed", 96, 96, R(5), 100, 0, 0, 0, 0, 0, R(), R("42")),
                R("c501", 4, "VIP积分100", "vip", "VIP积分", "shop_vip", 96, 96, R(30), 100, 0, 0, 0, 0, 0, R(), R("32")));
        }
        return data;
    }
}
