/*
 * Four loading tips keyed "1" to "4" under the single column tip, built on the first GetData call
 * and kept afterwards.
 */
using System.Collections.Generic;
using static ConfigMgr;

/// <summary>
/// Tips 表: 加载界面的小提示
/// </summary>
public class TipsData
{
    static Dictionary<object, object> data;

    public static Dictionary<object, object> GetData()
    {
        if (data == null)
        {
            data = Table(new[] { "id", "tip" },
                R("1", "升级主基地可以解锁更多建筑。"),
                R("2", "仓库越高级，能储存的资源越多。"),
                R("3", "不同兵种之间存在克制关系。"),
                R("4", "完成任务可以获得丰厚奖励。"));
        }
        return data;
    }
}
