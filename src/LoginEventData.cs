/*
 * Holds the activity table (name, description, icon, background image and show flag), built lazily
 * on the first GetData call and cached, plus GetValueByKey for reading single cells.
 */
using System.Collections.Generic;
using static ConfigMgr;

/// <summary>
/// LoginEvent 表: 活动; show 0 的活动不在活动列表中(从活动面板的按钮打开)
/// </summary>
public class LoginEventData
{
    static Dictionary<object, object> data;

    public static Dictionary<object, object> GetData()
    {
        if (data == null)
        {
            // The ids are not contiguous, and ids such as 3, 8 and 11 have no row. Rows 5, 6, 12,
            // 13 and 17 carry show 0, and rows 4 and 6 share the compass icon and background.
            data = Table(new[] { "id", "name", "desc", "icon", "image", "show" },
                R("1", "登入有礼", "每天登录抽取一次奖励。", "act_lottery", "act_lottery_bg", 1),
                R("2", "每日签到", "每天登录领取奖励。", "act_sign", "act_sign_bg", 1),
                R("4", "黄金罗盘", "转动罗盘赢取奖励，每天首次免费。", "act_compass", "act_compass_bg", 1),
                R("5", "物资打折", "抽取折扣，每天购买打折礼包，买满十天领取大奖。", "act_discount", "act_discount_bg", 0),
                R("6", "额外罗盘", "活动期间罗盘抽奖额外赠送超级大奖。", "act_compass", "act_compass_bg", 0),
                R("7", "超级兵", "研发收集超级兵碎片，集齐九张训练超级兵。", "act_soldier", "act_soldier_bg", 1),
                R("10", "七日活动", "连续七天登录领取大奖。", "act_seven", "act_seven_bg", 1),
                R("12", "星际基金", "购买基金，主基地升级返还军费。", "act_fund", "act_fund_bg", 0),
                R("13", "累积充值", "累计充值领取奖励。", "act_charge", "act_charge_bg", 0),
                R("14", "月卡", "购买月卡每日领取军费。", "act_month", "act_month_bg", 1),
                R("17", "研究武器", "研究武器提升战力。", "act_weapon", "act_weapon_bg", 0),
                R("18", "掠夺资源有奖励", "完成三个试炼，加入联邦先遣军，掠夺资源领取军需补给。", "act_alliance", "act_alliance_bg", 1),
                R("19", "激活礼包", "输入激活码领取礼包。", "act_cdk", "act_cdk_bg", 1),
                R("24", "单日消耗", "每天使用军费达到额度即可翻牌领取大奖。", "act_consume", "act_consume_bg", 1));
        }
        return data;
    }

    /// <summary>
    /// Goes through GetData, so the table is built on demand even if nothing has read it yet.
    /// </summary>
    public static object GetValueByKey(object id, string key)
    {
        return GetCell(GetData(), id, key);
    }
}
