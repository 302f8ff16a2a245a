/*
 * Builds the soldier training table on the first GetData call; row values line up by position with
 * the column names. buildType ties each soldier to a building, and SoldierBuildInfo.GetSoldierIds
 * searches by it. modelPos, modelRot and modelScale each hold three numbers that SoldierBuildInfo
 * reads as a Vector3.
 */
using System.Collections.Generic;
using static ConfigMgr;

/// <summary>
/// SoldierBuild 表: 兵种对应的训练建筑与展示模型, 行 id 为兵种
/// </summary>
public class SoldierBuildData
{
    static Dictionary<object, object> data;

    public static Dictionary<object, object> GetData()
    {
        if (data == null)
        {
            data = Table(new[] { "id", "name", "buildType", "maxLevel", "finishTrainAudio", "modelPos", "modelRot", "modelScale" },
                R("s001", "陆战队员", "b1007", 3, "m209", R(0, -1, 0), R(0, 150, 0), R(1, 1, 1)),
                R("s002", "喷火兵", "b1007", 3, "m209", R(0, -1, 0), R(0, 150, 0), R(1, 1, 1)),
                R("s003", "医疗兵", "b1007", 3, "m209", R(0, -1, 0), R(0, 150, 0), R(1, 1, 1)),
                R("s006", "坦克", "b1013", 3, "m209", R(0, -1, 0), R(0, 150, 0), R(1, 1, 1)),
                R("s007", "机甲", "b1013", 3, "m209", R(0, -1, 0), R(0, 150, 0), R(1, 1, 1)),
                R("s011", "战机", "b1012", 3, "m209", R(0, -1, 0), R(0, 150, 0), R(1, 1, 1)),
                R("s012", "轰炸机", "b1012", 3, "m209", R(0, -1, 0), R(0, 150, 0), R(1, 1, 1)));
        }
        return data;
    }
}
