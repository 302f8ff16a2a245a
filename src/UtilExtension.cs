using System.Collections.Generic;

/// <summary>
/// Extension forms of helpers the code also calls as static methods.
/// </summary>
public static class UtilExtension
{
    public static string GetBuildingUIPrefabPath(this string name)
    {
        return BuildingUtil.GetBuildingUIPrefabPath(name);
    }

    public static string GetParentPath(this string path)
    {
        return UtilString.GetParentPath(path);
    }

    public static string GetIdFromTypeLevel(this string type, int level)
    {
        return UtilString.GetIdFromTypeLevel(type, level);
    }

    public static string FormatCdTime(this int seconds)
    {
        return UtilMath.FormatCdTime(seconds);
    }

    /// <summary>
    /// A random element, or the default value when the list is empty.
    /// </summary>
    public static T RandomChoice<T>(this List<T> list)
    {
        if (list.Count == 0)
        {
            return default(T);
        }
        return list[UnityEngine.Random.Range(0, list.Count)];
    }
}
