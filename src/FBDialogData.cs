/*
 * Builds the FBDialog table on first use and caches it. The two rows are keyed "201" and "202",
 * and each holds the content text, an icon name and a role name.
 */
using System.Collections.Generic;
using static ConfigMgr;

/// <summary>
/// FBDialog 表: 关卡内剧情对话
/// </summary>
public class FBDialogData
{
    static Dictionary<object, object> data;

    public static Dictionary<object, object> GetData()
    {
        if (data == null)
        {
            data = Table(new[] { "id", "content", "icon", "roleName" },
                R("201", "侦测到敌方部队正在接近！", "role_enemy", "敌军指挥官"),
                R("202", "干得漂亮，敌人撤退了。", "role_adjutant", "副官"));
        }
        return data;
    }
}
