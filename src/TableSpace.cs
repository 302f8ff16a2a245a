using static ConfigMgr;

/// <summary>
/// Space 表: 星图上的星球, 行 id 为星球 id; name 为 SpaceStarName 表 id, type 为 cash/mine/dark
/// </summary>
public class TableSpace : NewTableBase
{
    public TableSpace()
        : base(Table(new[] { "id", "res", "name", "type", "pos" },
                R("1", "star1", 1, "cash", R(100, 60)),
                R("2", "star2", 2, "mine", R(200, 120)),
                R("3", "star3", 3, "dark", R(300, 180)),
                R("4", "star1", 1, "cash", R(400, 0)),
                R("5", "star2", 2, "mine", R(500, 60)),
                R("6", "star3", 3, "dark", R(600, 120))))
    {
    }
}
