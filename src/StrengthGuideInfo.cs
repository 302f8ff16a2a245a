/*
 * Reads the strength-guide table captured from StrengthGuideData when the class initializes. Each
 * getter looks up a row by id and a cell by column name, then converts it with ToString or
 * Util.ToInt. An unknown id makes the dictionary indexer throw KeyNotFoundException.
 */
using System.Collections.Generic;
using Sword;

/// <summary>
/// 变强指引(StrengthGuide 表); type 1 战斗 2 竞技 3 防守 4 资源 5 练兵
/// </summary>
public class StrengthGuideInfo
{
    public static Dictionary<object, object> data = StrengthGuideData.GetData();

    static object Get(string id, string column)
    {
        // Shared by every getter: the row is cast to a dictionary keyed by column name.
        return ((Dictionary<object, object>)data[id])[column];
    }

    /// <summary>
    /// Scans every row and collects the ids whose type cell converts to the given value; with the
    /// shown table, type 4 gives only "4".
    /// </summary>
    public static List<string> GetAllIdsByType(int type)
    {
        List<string> ids = new List<string>();
        foreach (KeyValuePair<object, object> pair in data)
        {
            if (Util.ToInt(((Dictionary<object, object>)pair.Value)["type"]) == type)
            {
                ids.Add(pair.Key.ToString());
            }
        }
        return ids;
    }

    public static string GetTitle(string id)
    {
        return Get(id, "title").ToString();
    }

    public static string GetDesc(string id)
    {
        return Get(id, "desc").ToString();
    }

    public static string GetIconAtlas(string id)
    {
        return Get(id, "iconAtlas").ToString();
    }

    public static string GetIconName(string id)
    {
        return Get(id, "iconName").ToString();
    }

    public static int GetIconWidth(string id)
    {
        return Util.ToInt(Get(id, "iconWidth"));
    }

    public static int GetIconHeight(string id)
    {
        return Util.ToInt(Get(id, "iconHeight"));
    }

    public static string GetBtnHint(string id)
    {
        return Get(id, "btnHint").ToString();
    }

    public static string GetActionType(string id)
    {
        return Get(id, "actionType").ToString();
    }

    public static int GetActionArgs(string id)
    {
        return Util.ToInt(Get(id, "actionArgs"));
    }
}
