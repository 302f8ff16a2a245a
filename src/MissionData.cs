/*
 * Holds the mission guide targets, one row per mission id, built lazily on the first GetData call
 * and cached.
 */
using System.Collections.Generic;
using static ConfigMgr;

/// <summary>
/// Mission 表: 主线任务引导目标(type 为 BaseMissionGuide.MissionType)
/// </summary>
public class MissionData
{
    static Dictionary<object, object> data;

    public static Dictionary<object, object> GetData()
    {
        if (data == null)
        {
            // Each row fills only the columns its type uses and leaves the rest as 0, an empty
            // string or R(); row 5000 holds only a UI path in uiList.
            data = Table(new[] { "id", "type", "buildingType", "buildAmount", "buildLevel", "fubenId", "soldierType", "soldierAmount", "researchLevel", "uiList" },
                R("1", 1, "b1022", 1, 1, 0, "", 0, 0, R()),
                R("2", 2, "b1001", 1, 2, 0, "", 0, 0, R()),
                R("3", 6, "b1007", 0, 0, 0, "s001", 10, 0, R()),
                R("4", 4, "", 0, 0, 1, "", 0, 0, R()),
                R("5", 17, "b1014", 0, 0, 0, "s002", 0, 1, R()),
                R("5000", 3, "", 0, 0, 0, "", 0, 0, R("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/InfoPanel/ArenaBtn")));
        }
        return data;
    }
}
