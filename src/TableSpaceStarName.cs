/*
 * Three rows of planet names, each row giving one name for each of the CashName, MineName and
 * DarkName columns.
 */
using static ConfigMgr;

/// <summary>
/// SpaceStarName 表: 星球名
/// </summary>
public class TableSpaceStarName : NewTableBase
{
    public TableSpaceStarName()
        : base(Table(new[] { "id", "CashName", "MineName", "DarkName" },
                R("1", "晶石星", "晶矿星", "暗影星"),
                R("2", "金辉星", "蓝晶星", "幽冥星"),
                R("3", "曙光星", "冰晶星", "虚空星")))
    {
    }
}
