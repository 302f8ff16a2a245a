using static ConfigMgr;

/// <summary>
/// Buff 表: 武器效果; buff_effect 为 FuncType, formula 1 百分比 其余为固定值, affect 为作用的兵种或建筑类型
/// </summary>
public class TableBuff : NewTableBase
{
    public TableBuff()
        : base(Table(new[] { "id", "buff_effect", "formula", "affect" },
                R("1", 2, 1, R("s001", "s002")),
                R("2", 4, 2, R("s006", "s007")),
                R("3", 2, 1, R("b1016", "b1018"))))
    {
    }
}
