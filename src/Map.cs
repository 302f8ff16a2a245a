/*
 * City grid geometry and coordinate conversion. The inner area spans x and y in [0,70). The outer
 * area spans x in [0,70) and y in [-50,-10), below the inner area. Placement checks combine a
 * building's allowed area type with these bounds and the controller's BoundingArea. A wider range
 * of -49..119 limits soldier movement, and soldier positions use a fixed-point scale of 10 per
 * cell.
 */
using UnityEngine;
using System.Collections.Generic;
using Sword;

public static class Map
{
	public const int Size = 70;
	private const float SIZE_OFFSET = 0.7f;
	/// <summary>
	/// Inclusive bounds on both axes for soldier movement and ClampPos.
	/// </summary>
	public const int SizeMax = 119;
	public const int SizeMin = -49;
	public const float YAxis = 0.2f;
	/// <summary>
	/// Tenths of a cell per unit: scaled 32 is cell 3 plus 0.2.
	/// </summary>
	public const int SOLDIER_COORDINATE_SCALE = 10;

	public static Vector3 Center = Vector3.zero;
	/// <summary>
	/// Middle cell of the inner 70×70 grid.
	/// </summary>
	public static Int2 CenterCoor = new Int2(35, 35);

	private static int MinXInside = 0;
	private static int MaxXInside = Size;
	private static int MinYInside = 0;
	private static int MaxYInside = Size;

	public static int OutOffset = 0;

	/// <summary>
	/// These static initializers read OutOffset once, when the type is first initialized, so
	/// assigning OutOffset later does not move the outer bounds.
	/// </summary>
	private static int MinXOutside = 0 + OutOffset;
	private static int MaxXOutside = Size + OutOffset;
	private static int MinYOutside = -50;
	private static int MaxYOutside = -10;

	/// <summary>
	/// An inner point accepts Innerside and OuterAndInner. An outer point accepts Outerside and
	/// OuterAndInner.
	/// </summary>
	public static bool IsValidNew(int x, int y, string id)
	{
		BuildingAreaType areaType = BuildingInfo.GetBuildingArea(id);
		Int2 coor = new Int2(x, y);
		if (InInSide(coor) && (areaType == BuildingAreaType.Innerside || areaType == BuildingAreaType.OuterAndInner))
		{
			return true;
		}

		if (InOutSide(new Int2(x, y)))
		{
			if (areaType == BuildingAreaType.Outerside || areaType == BuildingAreaType.OuterAndInner)
			{
				return true;
			}
		}

		return false;
	}

	/// <summary>
	/// For a null or empty id, OuterAndInner, or any other area, the four getters fall back to the
	/// union of both areas: x 0..70 and y -50..70.
	/// </summary>
	public static int GetMinX(string id)
	{
		if (!string.IsNullOrEmpty(id))
		{
			BuildingAreaType areaType = BuildingInfo.GetBuildingArea(id);
			switch (areaType)
			{
				case BuildingAreaType.Innerside:
					return MinXInside;
				case BuildingAreaType.Outerside:
					return MinXOutside;
			}
		}

		return MinXInside;
	}

	public static int GetMaxX(string id)
	{
		if (!string.IsNullOrEmpty(id))
		{
			BuildingAreaType areaType = BuildingInfo.GetBuildingArea(id);
			switch (areaType)
			{
				case BuildingAreaType.Innerside:
					return MaxXInside;
				case BuildingAreaType.Outerside:
					return MaxXOutside;
			}
		}

		return MaxXOutside;
	}

	public static int GetMinY(string id)
	{
		if (!string.IsNullOrEmpty(id))
		{
			BuildingAreaType areaType = BuildingInfo.GetBuildingArea(id);
			switch (areaType)
			{
				case BuildingAreaType.Innerside:
					return MinYInside;
				case BuildingAreaType.Outerside:
					return MinYOutside;
			}
		}

		return MinYOutside;
	}

	public static int GetMaxY(string id)
	{
		if (!string.IsNullOrEmpty(id))
		{
			BuildingAreaType areaType = BuildingInfo.GetBuildingArea(id);
			switch (areaType)
			{
				case BuildingAreaType.Innerside:
					return MaxYInside;
				case BuildingAreaType.Outerside:
					return MaxYOutside;
			}
		}

		return MaxYInside;
	}

	/// <summary>
	/// Same as InInSide with the default inner bounds.
	/// </summary>
	public static bool IsCoorValid(Int2 coor)
	{
		return coor.x >= 0 && coor.x < Size && coor.y >= 0 && coor.y < Size;
	}

	public static bool InInSide(Int2 coor)
	{
		return coor.x >= MinXInside && coor.x < MaxXInside && coor.y >= MinYInside && coor.y < MaxYInside;
	}

	/// <summary>
	/// Upper bounds are exclusive, so y = -10 is in neither area.
	/// </summary>
	public static bool InOutSide(Int2 coor)
	{
		return coor.x >= MinXOutside && coor.x < MaxXOutside && coor.y >= MinYOutside && coor.y < MaxYOutside;
	}

	public static BuildingAreaType GetAreaType(Int2 coor)
	{
		if (InInSide(coor))
		{
			return BuildingAreaType.Innerside;
		}

		if (InOutSide(coor))
		{
			return BuildingAreaType.Outerside;
		}

		return BuildingAreaType.Other;
	}

	/// <summary>
	/// An empty area returns true. An area type without a case is also accepted with no check.
	/// </summary>
	public static bool CheckArea(List<Int2> area, BuildingAreaType type)
	{
		// When IsNewRally is off, every footprint must lie entirely inside the inner area.
		if (!FunctionConfig.IsNewRally)
		{
			type = BuildingAreaType.Innerside;
		}

		switch (type)
		{
			case BuildingAreaType.Innerside:
			case BuildingAreaType.Outerside:
			{
				foreach (Int2 coor in area)
				{
					if (CityBuildingCtrl.Instance.BoundingArea.Contains(coor))
					{
						return false;
					}

					BuildingAreaType coorType = GetAreaType(coor);
					if (coorType != type)
					{
						return false;
					}
				}
				break;
			}
			// Each cell may be inner or outer, but all must match the first. A footprint that
			// spans both areas, or leaves both, fails.
			case BuildingAreaType.OuterAndInner:
			{
				BuildingAreaType firstType = BuildingAreaType.Other;
				foreach (Int2 coor in area)
				{
					if (CityBuildingCtrl.Instance.BoundingArea.Contains(coor))
					{
						return false;
					}

					BuildingAreaType coorType = GetAreaType(coor);
					if (coorType == BuildingAreaType.Other)
					{
						return false;
					}

					if (firstType == BuildingAreaType.Other)
					{
						firstType = coorType;
					}

					if (firstType != coorType)
					{
						return false;
					}
				}
				break;
			}
		}

		return true;
	}

	/// <summary>
	/// World x and z are floored. For example, -49.5 floors to -50 and fails, while 119.9 floors to
	/// 119 and passes.
	/// </summary>
	public static bool IsSoldierCanMoveThere(Vector2 fingerpos)
	{
		Vector3 worldPos = MainCamera.Instance.GetEyesightPos(fingerpos);
		int x = Mathf.FloorToInt(worldPos.x);
		int z = Mathf.FloorToInt(worldPos.z);
		if (x <= SizeMax && x >= SizeMin && z <= SizeMax && z >= SizeMin)
		{
			return true;
		}

		return false;
	}

	/// <summary>
	/// Clamps to the same inclusive -49..119 range on both axes.
	/// </summary>
	public static Vector2 ClampPos(Vector2 pos)
	{
		pos.x = Mathf.Clamp(pos.x, SizeMin, SizeMax);
		pos.y = Mathf.Clamp(pos.y, SizeMin, SizeMax);
		return pos;
	}

	/// <summary>
	/// The tenths come from the fraction above floor(pos - 0.5), and the cell comes from floor(pos -
	/// 0.5). For example, x = 3.7 gives offset 2 and cell 3, so 32. x = 3.2 gives offset 7 and cell
	/// 2, so 27. The result is clamped to -490..1189 on both axes.
	/// </summary>
	public static Int2 Pos2ScaledInt2(Vector3 pos)
	{
		float fractionX = (pos.x - 0.5f) - Mathf.FloorToInt(pos.x - 0.5f);
		float fractionZ = (pos.z - 0.5f) - Mathf.FloorToInt(pos.z - 0.5f);
		int offsetX = (int)(fractionX * 10f);
		int offsetY = (int)(fractionZ * 10f);
		Int2 cell = new Int2(Mathf.FloorToInt(pos.x - 0.5f), Mathf.FloorToInt(pos.z - 0.5f));
		Int2 scaled = Int2.zero;
		scaled.x = cell.x * SOLDIER_COORDINATE_SCALE + offsetX;
		scaled.y = cell.y * SOLDIER_COORDINATE_SCALE + offsetY;
		int maxScaled = 1189;
		int minScaled = -490;
		scaled.x = Mathf.Clamp(scaled.x, minScaled, maxScaled);
		scaled.y = Mathf.Clamp(scaled.y, minScaled, maxScaled);
		return scaled;
	}

	/// <summary>
	/// Inverse of Pos2ScaledInt2: 32 gives cell 3 and offset 0.2, so 3.5 + 0.2 = 3.7. Division and
	/// % truncate toward zero, so -5 gives cell 0 and offset -0.5, which is position 0.0.
	/// Pos2ScaledInt2 maps 0.0 back to -5.
	/// </summary>
	public static Vector3 ScaledInt2ToPos(Int2 scaledCoor)
	{
		int cellX = scaledCoor.x / SOLDIER_COORDINATE_SCALE;
		int cellY = scaledCoor.y / SOLDIER_COORDINATE_SCALE;
		float offsetX = scaledCoor.x % SOLDIER_COORDINATE_SCALE / 10f;
		float offsetY = scaledCoor.y % SOLDIER_COORDINATE_SCALE / 10f;
		Int2 cell = new Int2(cellX, cellY);
		Vector3 pos = new Vector3(cell.x + 0.5f, YAxis, cell.y + 0.5f);
		pos.x += offsetX;
		pos.z += offsetY;
		return pos;
	}

	/// <summary>
	/// Inclusive -49..119 on both axes, the same range as IsSoldierCanMoveThere but applied to cell
	/// coordinates.
	/// </summary>
	public static bool IsCoorValidInWholeMap(Int2 coor)
	{
		return coor.x >= SizeMin && coor.x <= SizeMax && coor.y >= SizeMin && coor.y <= SizeMax;
	}
}
