/*
 * Declares four enums for tables: background placement, the shown and hidden states of an extra
 * element with an in-progress state for each, four move directions, and two move axes.
 */
using UnityEngine;
using DynamicTable;

namespace DynamicTable
{
    /// <summary>
    /// 背景类型
    /// </summary>
    public enum BackType
    {
        None,   //没有背景
        Top,    //头部背景
        Bottom, //底部背景
    }

    public enum ExtraStatus
    {
        Show,
        Showing,
        Hide,
        Hiding,
    }

    public enum MoveDirection
    {
        None,
        Up,
        Down,
        Left,
        Right,
    }	

    public enum MoveType
    {
        Horizontal,
        Vertical,
    }
}
