/*
 * Builds the soldier order-voice table on the first GetData call. Each row pairs a soldier id with
 * a list of audio ids in its orders cell, and SoldierAudioInfo reads that list back.
 */
using System.Collections.Generic;
using static ConfigMgr;

/// <summary>
/// SoldierAudio 表: 兵种接受命令时的语音
/// </summary>
public class SoldierAudioData
{
    static Dictionary<object, object> data;

    public static Dictionary<object, object> GetData()
    {
        if (data == null)
        {
            data = Table(new[] { "id", "orders" },
                R("s001", R("m207", "m208")),
                R("s002", R("m207", "m208")),
                R("s003", R("m207", "m208")),
                R("s006", R("m207", "m208")),
                R("s007", R("m207", "m208")),
                R("s011", R("m207", "m208")),
                R("s012", R("m207", "m208")));
        }
        return data;
    }
}
