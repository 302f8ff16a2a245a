using static ConfigMgr;

/// <summary>
/// Achievement 表: 成就; reward_id 为 LoginReward 表 id 列表
/// </summary>
public class TableAchievement : NewTableBase
{
    public TableAchievement()
        : base(Table(new[] { "id", "star", "name", "desc", "reward_id" },
                R("1", 1, "初来乍到", "主基地升到2级", R("1")),
                R("2", 2, "兵强马壮", "训练100名士兵", R("11")),
                R("3", 3, "百战百胜", "赢得10场战斗", R("21"))))
    {
    }
}
