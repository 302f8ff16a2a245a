/*
 * Provides typed getters for mission target rows. MissionTargetInfo<TData> turns the cells of any
 * table with the Mission columns into ints, strings, a MissionType or a string list. MissionInfo
 * binds it to MissionData and adds the research level. All reads go through Get, inherited from
 * TableRowInfo<TData>.
 */
using System.Collections.Generic;
using Sword;

/// <summary>
/// Mission 表(ChallengeTask 表同列): 任务引导所需的目标(类型、建筑、兵种、副本、界面路径)
/// </summary>
public class MissionInfo : MissionTargetInfo<MissionData>
{
    public static int GetResearchRequireLevel(string id)
    {
        return Util.ToInt(Get(id, "researchLevel"));
    }
}

/// <summary>
/// The rows of a table with the Mission columns; TData is its XxxData table class.
/// </summary>
public class MissionTargetInfo<TData> : TableRowInfo<TData>
{
    public static BaseMissionGuide.MissionType GetMissionType(string id)
    {
        // The type cell is cast straight to the enum, so a number with no named member still
        // passes through.
        return (BaseMissionGuide.MissionType)Util.ToInt(Get(id, "type"));
    }

    public static string GetBuildingType(string id)
    {
        return Get(id, "buildingType").ToString();
    }

    public static int GetBuildAmount(string id)
    {
        return Util.ToInt(Get(id, "buildAmount"));
    }

    public static int GetBuildRequireLevel(string id)
    {
        return Util.ToInt(Get(id, "buildLevel"));
    }

    public static int GetFubenId(string id)
    {
        return Util.ToInt(Get(id, "fubenId"));
    }

    public static string GetSoldierType(string id)
    {
        return Get(id, "soldierType").ToString();
    }

    public static int GetSoldierRequireAmount(string id)
    {
        return Util.ToInt(Get(id, "soldierAmount"));
    }

    public static List<string> GetUiList(string id)
    {
        List<string> list = new List<string>();
        // An empty uiList gives an empty list; each path is copied as a string.
        foreach (object o in (object[])Get(id, "uiList"))
        {
            list.Add(o.ToString());
        }
        return list;
    }
}
