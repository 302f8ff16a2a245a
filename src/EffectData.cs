/*
 * Builds the table once and caches it: seven effect rows keyed by effect id. Each row holds a path
 * string and a play time as a float, such as 1.5 for e003.
 */
using System.Collections.Generic;
using static ConfigMgr;

/// <summary>
/// Effect 表: 特效资源路径与播放秒数
/// </summary>
public class EffectData
{
    static Dictionary<object, object> data;

    public static Dictionary<object, object> GetData()
    {
        if (data == null)
        {
            // Ids need not be contiguous: e006 is followed by e050, and any id not listed has no
            // row.
            data = Table(new[] { "id", "path", "playTime" },
                R("e001", "Effect/Fight/gun_fire", 0.3f),
                R("e002", "Effect/Fight/laser", 0.5f),
                R("e003", "Effect/Fight/explode", 1.5f),
                R("e004", "Effect/Fight/hit", 0.5f),
                R("e005", "Effect/Fight/missile_fire", 0.5f),
                R("e006", "Effect/Fight/big_hit", 1f),
                R("e050", "Effect/Fight/deploy", 1f));
        }
        return data;
    }
}
