/*
 * Looks up a soldier's row and turns its orders cell, cast to an object array, into a new list of
 * strings; an unknown soldier id throws KeyNotFoundException.
 */
using System.Collections.Generic;

/// <summary>
/// 兵种接受命令时的语音(SoldierAudio 表, 行 id 为兵种)
/// </summary>
public class SoldierAudioInfo
{
    public static Dictionary<object, object> data = SoldierAudioData.GetData();

    public static List<string> GetSoldierOrderAudio(string type)
    {
        List<string> list = new List<string>();
        foreach (object o in (object[])((Dictionary<object, object>)data[type])["orders"])
        {
            list.Add(o.ToString());
        }
        return list;
    }
}
