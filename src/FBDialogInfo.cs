using System.Collections.Generic;

/// <summary>
/// 副本剧情对话(FBDialog 表, 行 id 为对话 id)
/// </summary>
public class FBDialogInfo
{
    public static Dictionary<object, object> data = FBDialogData.GetData();

    public static bool HasFBDialog(string id)
    {
        return id != null && data.ContainsKey(id);
    }
}
