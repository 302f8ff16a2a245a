using System.Collections.Generic;

/// <summary>
/// 波次防守关卡(EvpBase 表, 行 id 为关卡号)
/// </summary>
public class EvpBaseInfo
{
    public static Dictionary<object, object> data = EvpBaseData.GetData();

    public static int GetCount()
    {
        return data.Count;
    }
}
