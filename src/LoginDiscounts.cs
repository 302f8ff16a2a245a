/*
 * Stores discount settings pushed by the server and applies them to gold costs.
 * AnalyzeLoginDiscountsS2CData merges the server dictionary into a static map, overwriting keys it
 * resends and keeping the rest. Each discount type maps through Table to a key whose value is a
 * list of start time, end time and percent. The getters fall back to 0 for times and 100 for
 * percent when a key is absent, and getDiscountsGold combines them with the server time to give
 * the charged gold.
 */
using System;
using System.Collections.Generic;

public class LoginDiscounts
{

    /// <summary>
    /// Shared store keyed by the names in Table; values are kept as the server sent them.
    /// </summary>
    private static Dictionary<String, Object> Data = new Dictionary<String, Object>();

    public enum DiscountsType
    {
        finishUpgrade,          //升级
        finishResearch,         //科研
        finishTrain,            //训练
    }

    public static int getLoginRewardKey()
    {
        return 3;
    }
    /// <summary>
    /// 服务器链接回调处理
    /// </summary>
    /// <param name="rwData"></param>
    public static void AnalyzeLoginDiscountsS2CData(Dictionary<string, object> rwData)
    {
        // A null payload leaves earlier data untouched.
        if (rwData != null)
        {
            foreach (string key in rwData.Keys)
            {
                Data[key] = rwData[key];
            }
        }
    }

    static Dictionary<DiscountsType, String> Table = new Dictionary<DiscountsType, String> { 
    {DiscountsType.finishUpgrade, "finishUpgrade"},
    {DiscountsType.finishResearch, "finishResearch"},
    {DiscountsType.finishTrain, "finishTrain"},
    };

    /// <summary>
    /// 获取特惠开始时间
    /// </summary>
    /// <param name="type"></param>
    /// <returns></returns>
    public static int getDiscountsStartTime(DiscountsType type)
    {
        String key = Table[type];
        if (!Data.ContainsKey(key))
        {
            return 0;
        }
        // Each entry is laid out as start, end, percent, all boxed longs; the start and end
        // getters narrow their values to int.
        var list = ((List<object>)Data[key]);
        return (int)((long)list[0]);
    }

    /// <summary>
    /// 获取特惠结束时间
    /// </summary>
    /// <param name="type"></param>
    /// <returns></returns>
    public static int getDiscountsEndTime(DiscountsType type)
    {
        String key = Table[type];
        if (!Data.ContainsKey(key))
        {
            return 0;
        }
        var list = ((List<object>)Data[key]);
        return (int)((long)list[1]);
    }

    /// <summary>
    /// 获取特惠比例
    /// </summary>
    /// <param name="type"></param>
    /// <returns></returns>
    public static int getDiscountsPercent(DiscountsType type)
    {
        string key = Table[type];
        if (!Data.ContainsKey(key))
        {
            return 100;
        }
        var list = ((List<object>)Data[key]);
        return (int)((long)list[2]);
    }

    /// <summary>
    /// 获取特惠后的金币数
    /// </summary>
    /// <param name="type"></param>
    /// <param name="gold"></param>
    /// <returns></returns>
    public static int getDiscountsGold(DiscountsType type, int gold)
    {
        int startTime = getDiscountsStartTime(type);
        int endTime = getDiscountsEndTime(type);
        int percent = getDiscountsPercent(type);
        int serverTime = TimeManager.GetServerTime();
        // 100 percent means no discount, and it is also the default when no entry exists, so a
        // type the server never sent returns gold unchanged.
        if (percent == 100)
        {
            return gold;
        }
        // Both ends of the window are inclusive; outside it the full price applies.
        if (serverTime >= startTime && serverTime <= endTime)
        {
            // The product is computed in floating point and rounded up; gold 15 at 80 percent
            // gives 12, and gold 7 at 50 percent gives 3.5, charged as 4.
            return (int)UnityEngine.Mathf.Ceil((float)(gold * 1.0 * percent) / 100f);
        }
        return gold;
    }
}
