using System.Collections.Generic;
using Sword;

/// <summary>
/// 特效资源(Effect 表, 行 id 为特效 id, 如 e003)
/// </summary>
public class EffectInfo
{
    public static Dictionary<object, object> data = EffectData.GetData();

    /// <summary>
    /// 表中没有的特效返回空串
    /// </summary>
    public static string GetPath(string effectId)
    {
        object row;
        if (effectId == null || !data.TryGetValue(effectId, out row))
        {
            return string.Empty;
        }
        return ((Dictionary<object, object>)row)["path"].ToString();
    }

    /// <summary>
    /// 播放秒数
    /// </summary>
    public static float GetPlayTime(string effectId)
    {
        return Util.ToFloat(((Dictionary<object, object>)data[effectId])["playTime"]);
    }
}
