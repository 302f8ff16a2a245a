/*
 * Typed reads of FubenMap rows, whose int ids are turned into string keys. Get casts the row and
 * indexes the column directly, so a missing id or column throws KeyNotFoundException.
 * GetDungeonIdsByChapter scans every row and keeps those whose chapter column matches.
 */
using System.Collections.Generic;
using Sword;

/// <summary>
/// PvE 关卡(FubenMap 表, 行 id 为关卡号 "1", "2", ...)
/// </summary>
public class FubenMapInfo
{
    public static Dictionary<object, object> data = FubenMapData.GetData();

    static object Get(int id, string column)
    {
        // Throws for an unknown id or a missing column, and for a row that is not a dictionary.
        return ((Dictionary<object, object>)data[id.ToString()])[column];
    }

    public static string GetFubenName(int id)
    {
        return Get(id, "name").ToString();
    }

    public static string GetCitySprite(int id)
    {
        return Get(id, "city_sprite").ToString();
    }

    public static float GetFubenBtnPosX(int id)
    {
        return Util.ToFloat(Get(id, "btn_pos_x"));
    }

    public static float GetFubenBtnPosY(int id)
    {
        return Util.ToFloat(Get(id, "btn_pos_y"));
    }

    /// <summary>
    /// 该章节的关卡, 按表中顺序
    /// </summary>
    public static List<DungeonItemInfo> GetDungeonIdsByChapter(int chapter)
    {
        List<DungeonItemInfo> list = new List<DungeonItemInfo>();
        foreach (KeyValuePair<object, object> pair in data)
        {
            if (Util.ToInt(((Dictionary<object, object>)pair.Value)["chapter"]) == chapter)
            {
                // The string key, such as "3", is turned back into the int id 3.
                list.Add(new DungeonItemInfo { Id = Util.ToInt(pair.Key) });
            }
        }
        return list;
    }
}
