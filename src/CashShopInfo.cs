/*
 * Serves per-good cash-shop data from one shared static dictionary, goodsServerInfo, that maps a
 * good id to a Dictionary<object, object> of fields. Each getter checks that the id is present,
 * casts its entry, looks up one field by position in serverKeys or configKeys and converts it, so
 * both key lists are read from the same per-good dictionary. A missing id yields 0, an empty
 * string or null, but a present id whose entry lacks the field throws KeyNotFoundException.
 * GetGoodIdsByTypeKey and ClearGoodIdsByTypeKey scan all ids through GetGoodType, so every entry
 * must carry good_type_key.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class CashShopInfo
{

    /// <summary>
    /// Getters index this list by position (GetCdOverTime reads [0], GetSaleOffEndTime reads [11]),
    /// so reordering or inserting entries silently changes which field each getter reads; new keys
    /// can only go at the end.
    /// </summary>
    public static readonly List<string> serverKeys = new List<string>{ "cdTime", "userLimit", "maxUserLimit", 
        "serverLimit", "maxServerLimit", "startTime", "endTime", "limitType", "showStartTime", "showEndTime", 
        "saleOffshowStartTime", "saleOffshowEndTime"
    };
    /// <summary>
    /// Indexed by position like serverKeys, from [0] in GetGoodType to [15] in GetRewardIdList;
    /// these fields are looked up in the same per-good dictionary as the server keys, not in a
    /// separate store.
    /// </summary>
    public static readonly List<string> configKeys = new List<string>{ "good_type_key", "desc", "res_icon", 
        "good_name", "good_icon", "icon_height", "icon_width", "price", "saleOff", "buy_res_type", "buy_res_percent",
        "vipLevelLimit", "mainBuildLevelLimit", "militaryrankLevelLimit", "showWeekDay", "rewardIdList"
    };
    /// <summary>
    /// Filled outside this class; each value must be a Dictionary&lt;object, object&gt; or the
    /// getters throw InvalidCastException. Within this class, entries are removed only by
    /// ClearGoodIdsByTypeKey.
    /// </summary>
    public static Dictionary<string, object> goodsServerInfo = new Dictionary<string, object>();

    #region serverJson
    /// <summary>
    /// A result of 0 means either an unknown id or a stored 0, and callers cannot tell the two
    /// apart.
    /// </summary>
    public static int GetCdOverTime(string goodId)
    {
        if (!goodsServerInfo.ContainsKey(goodId))
            return 0;

        Dictionary<object, object> jsonDict = (Dictionary<object, object>)goodsServerInfo[goodId];
        // Convert.ToInt32 accepts boxed numbers and numeric strings; a null field gives 0, and a
        // double is rounded to the nearest integer with ties to even, so 2.5 gives 2.
        return Convert.ToInt32(jsonDict[serverKeys[0]]);
    }

    public static int GetUserLimit(string goodId)
    {
        if (!goodsServerInfo.ContainsKey(goodId))
            return 0;

        Dictionary<object, object> jsonDict = (Dictionary<object, object>)goodsServerInfo[goodId];
        return Convert.ToInt32(jsonDict[serverKeys[1]]);
    }

    public static int GetMaxUserLimit(string goodId)
    {
        if (!goodsServerInfo.ContainsKey(goodId))
            return 0;

        Dictionary<object, object> jsonDict = (Dictionary<object, object>)goodsServerInfo[goodId];
        return Convert.ToInt32(jsonDict[serverKeys[2]]);
    }

    public static int GetServerLimit(string goodId)
    {
        if (!goodsServerInfo.ContainsKey(goodId))
            return 0;

        Dictionary<object, object> jsonDict = (Dictionary<object, object>)goodsServerInfo[goodId];
        return Convert.ToInt32(jsonDict[serverKeys[3]]);
    }

    public static int GetMaxServerLimit(string goodId)
    {
        if (!goodsServerInfo.ContainsKey(goodId))
            return 0;

        Dictionary<object, object> jsonDict = (Dictionary<object, object>)goodsServerInfo[goodId];
        return Convert.ToInt32(jsonDict[serverKeys[4]]);
    }

    /// <summary>
    /// Times are returned as int, so a stored value outside the int range makes Convert.ToInt32
    /// throw OverflowException.
    /// </summary>
    public static int GetStartTime(string goodId)
    {
        if (!goodsServerInfo.ContainsKey(goodId))
            return 0;

        Dictionary<object, object> jsonDict = (Dictionary<object, object>)goodsServerInfo[goodId];
        return Convert.ToInt32(jsonDict[serverKeys[5]]);
    }

    public static int GetEndTime(string goodId)
    {
        if (!goodsServerInfo.ContainsKey(goodId))
            return 0;

        Dictionary<object, object> jsonDict = (Dictionary<object, object>)goodsServerInfo[goodId];
        return Convert.ToInt32(jsonDict[serverKeys[6]]);
    }

    public static int GetLimitType(string goodId)
    {
        if (!goodsServerInfo.ContainsKey(goodId))
            return 0;

        Dictionary<object, object> jsonDict = (Dictionary<object, object>)goodsServerInfo[goodId];
        return Convert.ToInt32(jsonDict[serverKeys[7]]);
    }

    public static int GetShowStartTime(string goodId)
    {
        if (!goodsServerInfo.ContainsKey(goodId))
            return 0;

        Dictionary<object, object> jsonDict = (Dictionary<object, object>)goodsServerInfo[goodId];
        return Convert.ToInt32(jsonDict[serverKeys[8]]);
    }

    public static int GetShowEndTime(string goodId)
    {
        if (!goodsServerInfo.ContainsKey(goodId))
            return 0;

        Dictionary<object, object> jsonDict = (Dictionary<object, object>)goodsServerInfo[goodId];
        return Convert.ToInt32(jsonDict[serverKeys[9]]);
    }

    public static int GetSaleOffStartTime(string goodId)
    {
        if (!goodsServerInfo.ContainsKey(goodId))
            return 0;

        Dictionary<object, object> jsonDict = (Dictionary<object, object>)goodsServerInfo[goodId];
        return Convert.ToInt32(jsonDict[serverKeys[10]]);
    }

    public static int GetSaleOffEndTime(string goodId)
    {
        if (!goodsServerInfo.ContainsKey(goodId))
            return 0;

        Dictionary<object, object> jsonDict = (Dictionary<object, object>)goodsServerInfo[goodId];
        return Convert.ToInt32(jsonDict[serverKeys[11]]);
    }
    #endregion

    #region configJson
    public static int GetGoodType(string goodId)
    {
        if (!goodsServerInfo.ContainsKey(goodId))
            return 0;

        Dictionary<object, object> jsonDict = (Dictionary<object, object>)goodsServerInfo[goodId];
        return Convert.ToInt32(jsonDict[configKeys[0]]);
    }

    /// <summary>
    /// String getters cast rather than convert, so a non-string field throws InvalidCastException,
    /// and a stored null comes back as null, unlike the empty string returned for an unknown id.
    /// </summary>
    public static string GetGoodDesc(string goodId)
    {
        if (!goodsServerInfo.ContainsKey(goodId))
            return string.Empty;

        Dictionary<object, object> jsonDict = (Dictionary<object, object>)goodsServerInfo[goodId];
        return (string)jsonDict[configKeys[1]];
    }

    public static string GetResIcon(string goodId)
    {
        if (!goodsServerInfo.ContainsKey(goodId))
            return string.Empty;

        Dictionary<object, object> jsonDict = (Dictionary<object, object>)goodsServerInfo[goodId];
        return (string)jsonDict[configKeys[2]];
    }

    public static string GetGoodName(string goodId)
    {
        if (!goodsServerInfo.ContainsKey(goodId))
            return string.Empty;

        Dictionary<object, object> jsonDict = (Dictionary<object, object>)goodsServerInfo[goodId];
        return (string)jsonDict[configKeys[3]];
    }

    public static string GetGoodIcon(string goodId)
    {
        if (!goodsServerInfo.ContainsKey(goodId))
            return string.Empty;

        Dictionary<object, object> jsonDict = (Dictionary<object, object>)goodsServerInfo[goodId];
        return (string)jsonDict[configKeys[4]];
    }

    public static int GetIconHeight(string goodId)
    {
        if (!goodsServerInfo.ContainsKey(goodId))
            return 0;

        Dictionary<object, object> jsonDict = (Dictionary<object, object>)goodsServerInfo[goodId];
        return Convert.ToInt32(jsonDict[configKeys[5]]);
    }

    public static int GetIconWidth(string goodId)
    {
        if (!goodsServerInfo.ContainsKey(goodId))
            return 0;

        Dictionary<object, object> jsonDict = (Dictionary<object, object>)goodsServerInfo[goodId];
        return Convert.ToInt32(jsonDict[configKeys[6]]);
    }

    /// <summary>
    /// Unlike the other numeric getters, price holds an array rather than a single number.
    /// </summary>
    public static int GetPrice(string goodId)
    {
        if (!goodsServerInfo.ContainsKey(goodId))
            return 0;

        Dictionary<object, object> jsonDict = (Dictionary<object, object>)goodsServerInfo[goodId];
        // The cast requires an object[]; a list or any other collection stored in this field
        // throws InvalidCastException.
        object[] numbers = (object[])jsonDict[configKeys[7]];
        // Returns the first strictly positive entry in array order: [0, 0, 50, 30] gives 50. An
        // empty array, or one with no positive entry, falls through to 0.
        foreach (object number in numbers)
        {
            int result = Convert.ToInt32(number);
            if (result > 0)
                return result;
        }
        return 0;
    }

    public static int GetSaleOff(string goodId)
    {
        if (!goodsServerInfo.ContainsKey(goodId))
            return 0;

        Dictionary<object, object> jsonDict = (Dictionary<object, object>)goodsServerInfo[goodId];
        return Convert.ToInt32(jsonDict[configKeys[8]]);
    }

    public static int GetBuyResType(string goodId)
    {
        if (!goodsServerInfo.ContainsKey(goodId))
            return 0;

        Dictionary<object, object> jsonDict = (Dictionary<object, object>)goodsServerInfo[goodId];
        return Convert.ToInt32(jsonDict[configKeys[9]]);
    }

    public static int GetBuyResPercent(string goodId)
    {
        if (!goodsServerInfo.ContainsKey(goodId))
            return 0;

        Dictionary<object, object> jsonDict = (Dictionary<object, object>)goodsServerInfo[goodId];
        return Convert.ToInt32(jsonDict[configKeys[10]]);
    }

    public static int GetVipLevelLimit(string goodId)
    {
        if (!goodsServerInfo.ContainsKey(goodId))
            return 0;

        Dictionary<object, object> jsonDict = (Dictionary<object, object>)goodsServerInfo[goodId];
        return Convert.ToInt32(jsonDict[configKeys[11]]);
    }

    public static int GetMainBuildLevelLimit(string goodId)
    {
        if (!goodsServerInfo.ContainsKey(goodId))
            return 0;

        Dictionary<object, object> jsonDict = (Dictionary<object, object>)goodsServerInfo[goodId];
        return Convert.ToInt32(jsonDict[configKeys[12]]);
    }

    public static int GetMilitaryRankLevelLimit(string goodId)
    {
        if (!goodsServerInfo.ContainsKey(goodId))
            return 0;

        Dictionary<object, object> jsonDict = (Dictionary<object, object>)goodsServerInfo[goodId];
        return Convert.ToInt32(jsonDict[configKeys[13]]);
    }

    /// <summary>
    /// Returns the raw showWeekDay value unconverted, so callers must know its shape; null for an
    /// unknown id.
    /// </summary>
    public static object  GetShowWeekDay(string goodId)
    {
        if (!goodsServerInfo.ContainsKey(goodId))
            return null;
        

        Dictionary<object, object> jsonDict= (Dictionary<object, object>)goodsServerInfo[goodId];
        return jsonDict[configKeys[14]];
    }

    public static object GetRewardIdList(string goodId)
    {
        if (!goodsServerInfo.ContainsKey(goodId))
            return null;

        Dictionary<object, object> jsonDict = (Dictionary<object, object>)goodsServerInfo[goodId];
        // Copies the stored object[] into a new List<object>, so callers can change the result
        // without touching the stored array; the declared return type is object, so callers must
        // cast it back to List<object>.
        List<object> rewardObjArray= new List<object>( (object[])jsonDict[configKeys[15]]);
        return rewardObjArray;
    }
    #endregion


    /// <summary>
    /// Linear scan over every stored good; any entry without good_type_key throws and aborts the
    /// whole lookup.
    /// </summary>
    public static List<string> GetGoodIdsByTypeKey(int goodTypeKey)
    {
        List<string> goodIds = new List<string>();
        foreach (string goodId in goodsServerInfo.Keys)
        {
            if (goodTypeKey == GetGoodType(goodId))
                goodIds.Add(goodId);
        }
        return goodIds;
    }

    /// <summary>
    /// Removes every good whose type matches goodTypeKey.
    /// </summary>
    public static void ClearGoodIdsByTypeKey(int goodTypeKey)
    {
        bool stop = false;
        do
        {
            stop = false;
            // A Dictionary cannot be changed while its Keys are enumerated, so each pass removes
            // one match, breaks out and sets stop to request another pass; a pass that finds no
            // match leaves stop false and ends the do-while. With k matches this takes k + 1
            // passes.
            foreach (string goodId in goodsServerInfo.Keys)
            {
                if (goodTypeKey == GetGoodType(goodId))
                {
                    goodsServerInfo.Remove(goodId);
                    stop = true;
                    break;
                }
            }
        } while (stop);

    }
}
