/*
 * A picture table whose rows give id, iconName and desc. Ids "1" to "5" hold the quality icons,
 * and the book rows use the same string as id and iconName. NewTableBase receives what
 * ConfigMgr.Table builds from these rows.
 */
using static ConfigMgr;

/// <summary>
/// Picture 表: 兵书与品质图标
/// </summary>
public class TablePicture : NewTableBase
{
    public TablePicture()
        : base(Table(new[] { "id", "iconName", "desc" },
                R("1", "quality1", "品质1"),
                R("2", "quality2", "品质2"),
                R("3", "quality3", "品质3"),
                R("4", "quality4", "品质4"),
                R("5", "quality5", "品质5"),
                R("p0001", "p0001", "兵书1"),
                R("p0006", "p0006", "兵书6"),
                R("p0007", "p0007", "兵书7"),
                R("p0008", "p0008", "兵书8"),
                R("p0009", "p0009", "兵书9"),
                R("p0010", "p0010", "兵书10")))
    {
    }
}
