/*
 * Looks up rank rows from a table loaded once from RankData, where each row is keyed by its level
 * as a string and holds a name, icon name, jungong threshold and pvp extra reward. The
 * jungong-based lookups first turn a jungong total into a level through GetLevelByJungong and then
 * read that level's row. They assume thresholds rise with level.
 */
using System.Collections.Generic;
using UnityEngine;

public class RankInfo
{
    /// <summary>
    /// This is shared by every method here and is keyed by the level number as a string, so lookups
    /// convert ids with ToString.
    /// </summary>
    public static Dictionary<object, object> data = RankData.GetData();
    public static int GetMax()
    {
        return data.Count;
    }
    public static string GetName(int id)
    {
        var dic = (Dictionary<object, object>)data[id.ToString()];
        return dic["name"].ToString();
    }
    public static int GetJunGong(int id)
    {
        // Ids up to data.Count pass this guard, which matches level keys that start at 1.
        if (data.Count < id)
            return 0;
        var dic = (Dictionary<object, object>)data[id.ToString()];
        return Sword.Util.ToInt(dic["jungong"]);
    }
    /// <summary>
    /// 通过军工获取军衔名称
    /// </summary>
    /// <param name="jungong"></param>
    /// <returns></returns>
    public static string GetNameByJungong(int jungong)
    {
        var level = RankInfo.GetLevelByJungong(jungong);
        return RankInfo.GetNameByLevel(level);
    }

    public static float GetExtraRewardByJungong(int jungong)
    {
        var level = RankInfo.GetLevelByJungong(jungong);
        return RankInfo.GetExtraRewardByLevel(level);
    }
    public static string GetRankIconByJunGong(int jungong)
    {
        var level = RankInfo.GetLevelByJungong(jungong);
        return RankInfo.GetRankIconByLevel(level);
    }
    public static string GetNameByLevel(int level)
    {
        if (data.Count < level)
            return string.Empty;
        var element = (Dictionary<object, object>)data[level.ToString()];
        if (element.Count <= 0)
        {
            UtilLog.LogError("Wrong goodId!");
            return string.Empty;
        }
        return element["name"].ToString();
    }

    public static float GetExtraRewardByLevel(int level)
    {
        var element = (Dictionary<object, object>)data[level.ToString()];
        if (element.Count <= 0)
        {
            UtilLog.LogError("Wrong goodId");
            return 0;
        }
        // This is scaled to a percentage, so a stored 0.05 yields 5; GetPvpExtraReward returns the
        // unscaled value.
        return Sword.Util.ToFloat(element["pvpExtraReward"]) * 100;
    }
    /// <summary>
    /// 从军衔等级获取军工
    /// </summary>
    /// <param name="level"></param>
    /// <returns></returns>
    public static int GetJungongByLevel(int level)
    {
        var element = (Dictionary<object, object>)data[level.ToString()];
        if (element.Count <= 0)
        {
            UtilLog.LogError("Wrong goodId!");
            return -1;
        }
        return Sword.Util.ToInt(element["jungong"]);
    }
    public static float GetPvpExtraReward(int level)
    {
        var element = (Dictionary<object, object>)data[level.ToString()];
        if (element.Count <= 0)
        {
            UtilLog.LogError("Wrong goodId!");
            return -1;
        }
        return Sword.Util.ToFloat(element["pvpExtraReward"]);
    }
    /// <summary>
    /// 获取当前军衔的军工经验进度
    /// </summary>
    /// <param name="jungong"></param>
    /// <returns></returns>
    public static float GetExpProgressByJungong(int jungong)
    {
        var level = GetLevelByJungong(jungong);
        // A level at or past data.Count is the top rank, so progress counts as full.
        if (data.Count <= level)
            return 1;
        var element = (Dictionary<object, object>)data[(level + 1).ToString()];
        if (element == null || element.Count <= 0)
        {
            UtilLog.LogError("Wrong goodId!");
            return 1;
        }
        // This divides the whole jungong total by the next level's threshold, not the gain since
        // the current one. With 350 jungong at level 3 and a level 4 threshold of 600, it gives
        // about 0.58.
        return jungong / Sword.Util.ToFloat(element["jungong"]);
    }

    /// <summary>
    /// Binary search over levels 1 to data.Count-1 for the highest level whose threshold is at most
    /// the input. With thresholds 0, 100, 300 and 600 for levels 1 to 4 and 350 jungong, mid level
    /// 2 has 100, so start becomes 3 and the loop ends.
    /// </summary>
    public static int GetLevelByJungong(int jungong)
    {
        var startIndex = 1;
        var endIndex = data.Count - 1;
        var midIndex = 0;
        var midValue = 0;
        while (startIndex < endIndex)
        {
            midIndex = (startIndex + endIndex) / 2;
            midValue = GetJungongByLevel(midIndex);
            if (jungong == midValue)
                return midIndex;
            else if (jungong < midValue)
                endIndex = midIndex - 1;
            else startIndex = midIndex + 1;
        }
        // The search can stop one level off, so the neighbour checks correct it. For 350, level 4
        // needs 600, so there is no step up, and 350 ≥ 300 keeps level 3.
        var result = startIndex;
        if (jungong >= GetJungongByLevel(result + 1))
            result = result + 1;
        if (jungong < GetJungongByLevel(result))
            result = result - 1;
        // This caps the result at the highest level key.
        result = result < data.Count ? result : data.Count;
        return result;
    }
    public static string GetRankIconByLevel(int id)
    {
        var dic = (Dictionary<object, object>)data[id.ToString()];
        return dic["iconName"].ToString();
    }
}
