/*
 * Packs grid coordinates into one int key, with x in the upper 16 bits and y in the lower 16, so
 * (3, 5) becomes 196613. y survives the round trip only within 0..65535.
 */
using UnityEngine;

public class UtilMap
{
	public UtilMap() {}

	public static int MakeGridKey(int x, int y)
	{
		return (x << 16) + y;
	}

	public static int GetGridKeyX(int key)
	{
		return key >> 16;
	}

	public static int GetGridKeyY(int key)
	{
		return key & 0XFFFF;
	}
}
