/*
 * Reads cells of any XxxData table by row id and column name. For example,
 * TableRowInfo<WeaponScoreData>.GetInt("2_03", "score") gives 120 through Util.ToInt.
 */
using System.Collections.Generic;
using UnityEngine;
using Sword;

/// <summary>
/// Cells of a table's rows (行 id 为 类型_等级 等); TData is its XxxData table class.
/// </summary>
public class TableRowInfo<TData>
{
    /// <summary>
    /// Each TData gets its own static data, filled once by calling TData's public static GetData
    /// through reflection. A type without that method makes the first use of this class throw.
    /// </summary>
    public static Dictionary<object, object> data = (Dictionary<object, object>)typeof(TData).GetMethod("GetData").Invoke(null, null);

    protected static object Get(string id, string column)
    {
        return ((Dictionary<object, object>)data[id])[column];
    }

    public static int GetInt(string id, string column)
    {
        return Util.ToInt(Get(id, column));
    }

    public static float GetFloat(string id, string column)
    {
        return Util.ToFloat(Get(id, column));
    }

    public static string GetString(string id, string column)
    {
        return Get(id, column).ToString();
    }

    public static Vector3 GetVector3(string id, string column)
    {
        object[] v = (object[])Get(id, column);
        return new Vector3(Util.ToFloat(v[0]), Util.ToFloat(v[1]), Util.ToFloat(v[2]));
    }
}
