/*
 * Maps p_line_01 straight to a list of building entries, with no column layer. The two b1016_01
 * entries sit 5 cells either side of b1001_01 on the diagonal.
 */
using System.Collections.Generic;
using static ConfigMgr;

/// <summary>
/// TeachPLine 表: 教学战斗的防守方基地, 每项 building_id 与 coordinate
/// </summary>
public class TeachPLineData
{
    static Dictionary<object, object> data;

    public static Dictionary<object, object> GetData()
    {
        if (data == null)
        {
            data = Dict("p_line_01", R(Dict("building_id", "b1001_01", "coordinate", R(33, 33)), Dict("building_id", "b1016_01", "coordinate", R(28, 28)), Dict("building_id", "b1016_01", "coordinate", R(38, 38))));
        }
        return data;
    }
}
