/*
 * Holds one guide row with its dialog list and steps 1 to 3. GetValueByKey builds the table if
 * needed and reads a single cell through GetCell, for example GetValueByKey("1", "stepList").
 */
using System.Collections.Generic;
using static ConfigMgr;

/// <summary>
/// TeachFightGuide 表: 教学战斗的对话与步骤
/// </summary>
public class TeachFightGuideData
{
    static Dictionary<object, object> data;

    public static Dictionary<object, object> GetData()
    {
        if (data == null)
        {
            data = Table(new[] { "id", "dialog", "stepList" },
                R("1", R("201"), R(1, 2, 3)));
        }
        return data;
    }

    public static object GetValueByKey(object id, string key)
    {
        return GetCell(GetData(), id, key);
    }
}
