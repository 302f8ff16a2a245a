/*
 * RandomTip picks a row index from 0 to data.Count - 1, since Random.Range excludes its int
 * maximum, and returns that row's tip text.
 */
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// 加载界面的小提示(Tips 表)
/// </summary>
public class TipsInfo
{
    public static Dictionary<object, object> data = TipsData.GetData();

    public static string RandomTip()
    {
        object row = data.Values.ElementAt(UnityEngine.Random.Range(0, data.Count));
        return ((Dictionary<object, object>)row)["tip"].ToString();
    }
}
