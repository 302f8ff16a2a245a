/*
 * Looks up static chapter records in a table loaded once on first use, keyed by the chapter ID as
 * a string; each record maps field names to values, and an absent ID throws KeyNotFoundException.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 副本章节静态数据
/// </summary>
public class FubenChapterInfo
{
    public static Dictionary<object, object> data = FubenChapterData.GetData();

    /// <summary>
    /// 获得章节名称
    /// </summary>
    /// <param name="id">章节ID</param>
    public static string GetChapterName(int id)
    {
        // The int ID is turned into its string key, so ID 3 looks up "3"; a key stored as an int
        // would not match.
        Dictionary<object, object> item = (Dictionary<object, object>)FubenChapterInfo.data[id.ToString()];
        return (string)item["chapter_name"];
    }

    /// <summary>
    /// 获得章节描述
    /// </summary>
    /// <param name="id">章节ID</param>
    public static string GetChapterDesc(int id)
    {
        Dictionary<object, object> item = (Dictionary<object, object>)FubenChapterInfo.data[id.ToString()];
        return (string)item["chapter_desc"];
    }

    /// <summary>
    /// 获得章节奖励
    /// </summary>
    /// <param name="id">章节ID</param>
    public static object[] GetChapterReward(int id)
    {
        Dictionary<object, object> item = (Dictionary<object, object>)FubenChapterInfo.data[id.ToString()];
        // The reward list must be stored as object[], or the cast throws InvalidCastException.
        return (object[])item["rewardIdList"];
    }
}
