using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 我自己的建筑拜访区域
/// </summary>
public class GuardArea
{
    /// <summary>
	/// 拜访区域的xy变为索引
	/// </summary>
	public Dictionary<int, Int2> Area { get; private set; }
	//! 拜访区域最小x、最大x
	public int MinX { get; private set; }
	/// <summary>
	/// The inclusive bounds 0..69 give 70 cells on each axis, matching the 70-unit plane in
	/// GuardAreaRenderer.
	/// </summary>
	public int MaxX { get; private set; }
    //! 拜访区域最小y、最大y
    public int MinY { get; private set; }
    public int MaxY { get; private set; }

    public GuardArea()
    {
        MinX = 0;
        // Cells outside 0..69 are dropped in AddBuildingGuard.
        MaxX = 69;
        MinY = 0;
        MaxY = 69;
        Area = new Dictionary<int, Int2>();
    }

    /// <summary>
    /// 建筑物的拜访区域
    /// </summary>
    public void AddBuildingGuard(Int2 coordinate, int size)
    {
        //根据网格大小与上下左右各偏移一格
        for (int i = -1; i <= size; i++)
        {
            // Covers the footprint plus a one-cell ring; for size 2 at (10,10) that is x and y
            // from 9 to 12, so 16 cells.
            for (int j = -1; j <= size; j++)
            {
                int x = coordinate.x + i;
                int y = coordinate.y + j;
                //是否为合法区域
                if (x < MinX || x > MaxX || y < MinY || y > MaxY)
                    continue;
                // The key comes from MakeGridKey, so each cell gets its own entry.
                int index = UtilMap.MakeGridKey(x, y);

                // Assigning by key keeps one entry per cell, so guard areas from
                // repeated or overlapping calls may share cells.
                Area[index] = new Int2(x, y);
            }
        }
    }

    /// <summary>
    /// 拜访区域中，随机获取一个坐标
    /// </summary>
    public Int2 GetRandomGuardPos()
    {
        if (Area.Keys.Count == 0)
        {
            // An empty area returns (0,0), which callers cannot tell apart from a real cell at the
            // origin.
            return Int2.zero;
        }
        // Random.Range with ints excludes the upper bound, so the index always falls inside the
        // list.
        int index = Random.Range(0, Area.Keys.Count);
        List<Int2> pos = new List<Int2>();
        foreach (Int2 value in Area.Values)
        {
            pos.Add(value);
        }
        return pos.ToArray()[index];
    }

	/// <summary>
	/// 判断当前坐标是否属于拜访区域内
	/// </summary>
	public bool IsInGuardArea(Int2 pos)
	{
		// Searches the values one by one, so the cost grows with the size of the area.
		return Area.ContainsValue(pos);
	}

    //显示拜访区域的Mesh
    public void Show()
    {
        GuardAreaRenderer.Instance.Show(Area);
    }

    //隐藏拜访区域的Mesh
    public void Hide()
    {
        GuardAreaRenderer.Instance.Hide();
    }
}
