/*
 * Reads the soldier training table captured from SoldierBuildData when the class initializes. Each
 * getter fetches a row by soldier id and then a cell by column name, and an unknown id makes the
 * dictionary indexer throw KeyNotFoundException.
 */
using System.Collections.Generic;
using UnityEngine;
using Sword;

/// <summary>
/// 兵种与训练建筑的对应(SoldierBuild 表, 行 id 为兵种, 如 s001)
/// </summary>
public class SoldierBuildInfo
{
    public static Dictionary<object, object> data = SoldierBuildData.GetData();

    public static object GetCellValue(string type, string column)
    {
        return ((Dictionary<object, object>)data[type])[column];
    }

    static Vector3 GetVector3(string type, string column)
    {
        // The cell is cast to an object array, and its first three entries are converted with
        // Util.ToFloat.
        object[] v = (object[])GetCellValue(type, column);
        return new Vector3(Util.ToFloat(v[0]), Util.ToFloat(v[1]), Util.ToFloat(v[2]));
    }

    public static string GetBuildType(string type)
    {
        return GetCellValue(type, "buildType").ToString();
    }

    /// <summary>
    /// 该建筑可训练的兵种, 按表中顺序
    /// </summary>
    public static List<string> GetSoldierIds(string buildType)
    {
        List<string> ids = new List<string>();
        // Scans every row; with the shown table, "b1007" yields s001, s002 and s003.
        foreach (KeyValuePair<object, object> pair in data)
        {
            if (((Dictionary<object, object>)pair.Value)["buildType"].ToString() == buildType)
            {
                ids.Add(pair.Key.ToString());
            }
        }
        return ids;
    }

    public static int GetMaxLevel(string type)
    {
        return Util.ToInt(GetCellValue(type, "maxLevel"));
    }

    public static string GetFinishTrainAudio(string type)
    {
        return GetCellValue(type, "finishTrainAudio").ToString();
    }

    public static Vector3 GetModelPos(string type)
    {
        return GetVector3(type, "modelPos");
    }

    public static Quaternion GetModelRot(string type)
    {
        // The stored values are Euler angles in degrees, so (0, 150, 0) turns the model 150
        // degrees about the Y axis.
        return Quaternion.Euler(GetVector3(type, "modelRot"));
    }

    public static Vector3 GetModelScale(string type)
    {
        return GetVector3(type, "modelScale");
    }
}
