/*
 * Provides a mutable integer coordinate class with value equality, conversion from Vector2,
 * subtraction and scaling, plus two distances: straight-line distance to a center through
 * DistanceToCenter, and grid steps through Int2Ext.Distance.
 */
using UnityEngine;

/// <summary>
/// Integer grid coordinate; y holds the map's z axis. Equal when both coordinates are.
/// </summary>
public class Int2
{
    public int x;
    public int y;

    public Int2()
    {
    }

    public Int2(int x, int y)
    {
        this.x = x;
        this.y = y;
    }

    public static Int2 zero
    {
        // Each read allocates a new instance, so changing the returned object never alters later
        // zero values.
        get { return new Int2(0, 0); }
    }

    /// <summary>
    /// Components are cut to int.
    /// </summary>
    public static Int2 FromVector2(Vector2 v)
    {
        return new Int2((int)v.x, (int)v.y);
    }

    public static float DistanceToCenter(Int2 coor)
    {
        return DistanceToCenter(coor, Map.CenterCoor.x, Map.CenterCoor.y);
    }

    public static float DistanceToCenter(Int2 coor, float centerX, float centerY)
    {
        float dx = coor.x - centerX;
        float dy = coor.y - centerY;
        return Mathf.Sqrt(dx * dx + dy * dy);
    }

    public static Int2 operator -(Int2 a, Int2 b)
    {
        return new Int2(a.x - b.x, a.y - b.y);
    }

    public static Int2 operator *(Int2 a, float f)
    {
        // Each product is truncated toward zero: (3, -3) * 0.5 gives (1, -1).
        return new Int2((int)(a.x * f), (int)(a.y * f));
    }

    public static bool operator ==(Int2 a, Int2 b)
    {
        // The reference check lets two nulls compare equal before the null check rejects a single
        // null.
        if (ReferenceEquals(a, b))
        {
            return true;
        }
        if (ReferenceEquals(a, null) || ReferenceEquals(b, null))
        {
            return false;
        }
        return a.x == b.x && a.y == b.y;
    }

    public static bool operator !=(Int2 a, Int2 b)
    {
        return !(a == b);
    }

    public override bool Equals(object obj)
    {
        return this == obj as Int2;
    }

    public override int GetHashCode()
    {
        // (3, 4) hashes to 3 * 10007 + 4 = 30025; equal coordinates always give equal hashes, in
        // line with operator ==.
        return x * 10007 + y;
    }

    public override string ToString()
    {
        return "(" + x + "," + y + ")";
    }
}

public static class Int2Ext
{
    /// <summary>
    /// Grid steps between two coordinates (|dx| + |dy|).
    /// </summary>
    public static int Distance(Int2 a, Int2 b)
    {
        return Mathf.Abs(a.x - b.x) + Mathf.Abs(a.y - b.y);
    }
}
