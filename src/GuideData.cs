/*
 * Holds the newbie guide step table, built lazily and cached on the first GetData call.
 */
using System.Collections.Generic;
using static ConfigMgr;

/// <summary>
/// Guide 表: 新手引导步骤; 步骤 "0" 或 10501 及以上为引导结束
/// </summary>
public class GuideData
{
    static Dictionary<object, object> data;

    public static Dictionary<object, object> GetData()
    {
        if (data == null)
        {
            // Steps chain through nextID: 10001 leads to 10002, which leads to 10501, whose nextID
            // is "0". The node column holds a building type such as b1001 with nodeType 2, or a UI
            // path with nodeType 1.
            data = Table(new[] { "id", "nextID", "endID", "rollbackID", "text", "tipText", "tipTextPos", "node", "nodeType", "coor", "size", "uiDirection", "uiOffsetPos", "startCondID", "endCondID", "eventStart", "eventEnd" },
                R("10001", "10002", "10501", "10001", "101", "点击主基地", R(0, -200), "b1001", 2, R(33, 33), R(4, 4), 0, R(0, 0), new object[] { R("1", 1) }, R(), R(), R()),
                R("10002", "10501", "10501", "10002", "102", "点击建造按钮", R(0, -200), "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/InfoPanel/CreateBtn", 1, R(), R(1, 1), 0, R(0, 0), new object[] { R("2", 1) }, R(), R(), R()),
                R("10501", "0", "0", "10501", "", "", R(0, 0), "", 0, R(), R(0, 0), 0, R(0, 0), R(), R(), R(), R()));
        }
        return data;
    }
}
