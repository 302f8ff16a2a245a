using System.Collections.Generic;

/// <summary>
/// 音频(Audio 表, 行 id 为音频 id, 如 m144); 路径相对 Audio/
/// </summary>
public class AudioInfo
{
    public static Dictionary<object, object> data = AudioData.GetData();

    public static string GetAudioPath(string audioId)
    {
        return ((Dictionary<object, object>)data[audioId])["path"].ToString();
    }
}
