using System.Collections.Generic;
using static ConfigMgr;

/// <summary>
/// NewbieFight 表: 新手战斗的防守方单位, 按 loc 分组; kind 1 建筑 2 士兵 3 场景物件(anim, pos, rot, scale)
/// </summary>
public class TableNewbieFight : NewTableBase
{
    public TableNewbieFight()
        : base(Table(new[] { "id", "loc", "coor", "kind", "unit", "anim", "pos", "rot", "scale" },
                R("1", "newbie_fight", "33_33", 1, "b1001_01"),
                R("2", "newbie_fight", "28_28", 1, "b1016_01"),
                R("3", "newbie_fight", "38_38", 1, "b1016_01"),
                R("4", "newbie_fight", "30_36", 2, "s001_01"),
                R("5", "newbie_fight", "36_30", 2, "s001_01"),
                R("6", "newbie_fight", "0_0", 3, "Building/yunshi", "", R(10f, 0f, 10f), R(0f, 0f, 0f), R(1f, 1f, 1f))))
    {
    }

    /// <summary>
    /// 该位置的全部单位, 每项 [坐标 "x_y", 种类, 单位 id 或资源路径, 场景物件再加 动画, 位置, 旋转, 缩放]
    /// </summary>
    public List<object> GetAllFightUnits(string loc)
    {
        List<object> units = new List<object>();
        foreach (object value in data.Values)
        {
            Dictionary<object, object> row = (Dictionary<object, object>)value;
            if ((string)row["loc"] != loc)
            {
                continue;
            }
            List<object> unit = new List<object> { row["coor"], row["kind"], row["unit"] };
            if (row.ContainsKey("anim"))
            {
                unit.Add(row["anim"]);
                unit.Add(row["pos"]);
                unit.Add(row["rot"]);
                unit.Add(row["scale"]);
            }
            units.Add(unit);
        }
        return units;
    }
}
