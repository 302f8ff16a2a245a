/*
 * Keeps an obstacle count for every cell of a 170 by 170 grid and finds paths on it. Each building
 * adds or removes one count on every cell it covers, and only cells at zero are walkable. FindPath
 * moves a blocked goal to a nearby free cell and returns a single waypoint when the straight line
 * is clear. Otherwise it runs A* over eight neighbours and thins the cell path down to the points
 * where line of sight breaks.
 */
using System.Collections.Generic;
using Seldenor.Pathfinding;
using UnityEngine;

/// <summary>
/// 网格A*寻路: 一格一单位，覆盖整张战斗地图(-50..119)；建筑占据的格子不可走。
/// 同一格可被多个障碍占据，计数为0才可走。
/// </summary>
public class SimplePathFinder
{
	public const int MIN = -50;
	public const int SIZE = 170;
	private const float SQRT2 = 1.41421356f;

	private static SimplePathFinder instance = null;

	private int[] blocked = new int[SIZE * SIZE];
	private float[] gScore = new float[SIZE * SIZE];
	private int[] parent = new int[SIZE * SIZE];
	/// <summary>
	/// The search arrays are reused between calls. visitMark rises with each search, and gScore and
	/// parent count only where visit equals it, so nothing needs clearing.
	/// </summary>
	private int[] visit = new int[SIZE * SIZE];
	private int visitMark = 0;

	private HeuristicFormula formula = HeuristicFormula.DiagonalShortCut;

	public static SimplePathFinder Instance()
	{
		if (instance == null)
		{
			instance = new SimplePathFinder();
		}
		return instance;
	}

	public void AddBuilding(Int2 coor, int size)
	{
		MarkBuilding(coor, size, 1);
	}

	public void DeleteBuilding(Int2 coor, int size)
	{
		Obstacle.Release(coor, size);
		RemoveCells(coor, size);
	}

	public void RemoveCells(Int2 coor, int size)
	{
		MarkBuilding(coor, size, -1);
	}

	private void MarkBuilding(Int2 coor, int size, int delta)
	{
		for (int x = coor.x; x < coor.x + size; x++)
		{
			for (int y = coor.y; y < coor.y + size; y++)
			{
				if (!InGrid(x, y))
				{
					continue;
				}
				int i = Index(x, y);
				// Counts never drop below 0, so removing an area that was never added changes
				// nothing.
				blocked[i] = Mathf.Max(0, blocked[i] + delta);
			}
		}
	}

	private bool IsWalkable(int x, int y)
	{
		return InGrid(x, y) && blocked[Index(x, y)] == 0;
	}

	private static bool InGrid(int x, int y)
	{
		return x >= MIN && y >= MIN && x < MIN + SIZE && y < MIN + SIZE;
	}

	private static int Index(int x, int y)
	{
		// Cell (0, 0) maps to 50 * 170 + 50 = 8550, and CellCenter(8550) gives (0.5, 0.5).
		return (x - MIN) * SIZE + (y - MIN);
	}

	private static Vector2 CellCenter(int index)
	{
		return new Vector2(index / SIZE + MIN + 0.5f, index % SIZE + MIN + 0.5f);
	}

	/// <summary>
	/// 两点间直线经过的格子都可走(起点所在格除外)
	/// </summary>
	private bool IsLineFree(Vector2 from, Vector2 to)
	{
		Vector2 d = to - from;
		// Samples at most 0.4 units apart, so a 2-unit line checks 5 points and a zero-length line
		// passes. Skipping the start cell lets a unit standing on a blocked cell move out.
		int steps = Mathf.CeilToInt(d.magnitude / 0.4f);
		int startX = Mathf.FloorToInt(from.x), startY = Mathf.FloorToInt(from.y);
		for (int i = 1; i <= steps; i++)
		{
			Vector2 p = from + d * ((float)i / steps);
			int x = Mathf.FloorToInt(p.x), y = Mathf.FloorToInt(p.y);
			if ((x != startX || y != startY) && !IsWalkable(x, y))
			{
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// 目标格被占据时，取离它最近的可走格
	/// </summary>
	private bool NearestWalkable(ref int x, ref int y)
	{
		if (IsWalkable(x, y))
		{
			return true;
		}
		// Checks square rings of radius 1 to 19. In the first ring that has a free cell, it takes
		// the one with the smallest squared distance, and ties go to the first one found.
		for (int r = 1; r < 20; r++)
		{
			float best = float.MaxValue;
			int bx = 0, by = 0;
			for (int i = -r; i <= r; i++)
			{
				for (int j = -r; j <= r; j++)
				{
					if (Mathf.Abs(i) != r && Mathf.Abs(j) != r)
					{
						continue;
					}
					if (IsWalkable(x + i, y + j) && i * i + j * j < best)
					{
						best = i * i + j * j;
						bx = x + i;
						by = y + j;
					}
				}
			}
			if (best < float.MaxValue)
			{
				x = bx;
				y = by;
				return true;
			}
		}
		return false;
	}

	private float Heuristic(int dx, int dy)
	{
		dx = Mathf.Abs(dx);
		dy = Mathf.Abs(dy);
		switch (formula)
		{
			case HeuristicFormula.Manhattan:
				return dx + dy;
			case HeuristicFormula.MaxDXDY:
				return Mathf.Max(dx, dy);
			case HeuristicFormula.Euclidean:
				return Mathf.Sqrt(dx * dx + dy * dy);
			case HeuristicFormula.EuclideanNoSQR:
				return dx * dx + dy * dy;
			default:
				// Octile distance, matching the step costs of 1 and SQRT2: dx 3 and dy 1 give
				// 3.414.
				return Mathf.Max(dx, dy) + (SQRT2 - 1f) * Mathf.Min(dx, dy);
		}
	}

	public Path FindPath(Vector2 start, Vector2 end)
	{
		Path path = new Path();
		path.state = PathState.Calculating;
		int ex = Mathf.FloorToInt(end.x), ey = Mathf.FloorToInt(end.y);
		int sx = Mathf.Clamp(Mathf.FloorToInt(start.x), MIN, MIN + SIZE - 1);
		int sy = Mathf.Clamp(Mathf.FloorToInt(start.y), MIN, MIN + SIZE - 1);
		ex = Mathf.Clamp(ex, MIN, MIN + SIZE - 1);
		ey = Mathf.Clamp(ey, MIN, MIN + SIZE - 1);
		bool endFree = IsWalkable(ex, ey);
		if (!NearestWalkable(ref ex, ref ey))
		{
			path.state = PathState.Error;
			return path;
		}
		// A free end point is kept exactly; otherwise the path ends at the centre of the
		// substituted cell.
		Vector2 goal = endFree ? end : CellCenter(Index(ex, ey));
		if (IsLineFree(start, goal))
		{
			path.vectorPath.Add(goal);
			path.state = PathState.Complete;
			return path;
		}

		visitMark++;
		int startIdx = Index(sx, sy), goalIdx = Index(ex, ey);
		PriorityQueue<int, float> open = new PriorityQueue<int, float>();
		gScore[startIdx] = 0;
		parent[startIdx] = -1;
		// The start cell is never tested for walkability, so a search can begin inside a blocked
		// cell.
		visit[startIdx] = visitMark;
		open.Enqueue(startIdx, Heuristic(ex - sx, ey - sy));
		bool found = false;
		while (open.Count > 0)
		{
			int cur = open.Dequeue();
			if (cur == goalIdx)
			{
				found = true;
				break;
			}
			int cx = cur / SIZE + MIN, cy = cur % SIZE + MIN;
			for (int dx = -1; dx <= 1; dx++)
			{
				for (int dy = -1; dy <= 1; dy++)
				{
					if (dx == 0 && dy == 0)
					{
						continue;
					}
					int nx = cx + dx, ny = cy + dy;
					if (!IsWalkable(nx, ny))
					{
						continue;
					}
					// 斜走不能穿过建筑的角
					if (dx != 0 && dy != 0 && (!IsWalkable(cx + dx, cy) || !IsWalkable(cx, cy + dy)))
					{
						continue;
					}
					int n = Index(nx, ny);
					float g = gScore[cur] + (dx != 0 && dy != 0 ? SQRT2 : 1f);
					// Queue entries are never updated. A cell reached more cheaply is enqueued
					// again, and an older copy just expands it a second time.
					if (visit[n] == visitMark && g >= gScore[n])
					{
						continue;
					}
					visit[n] = visitMark;
					gScore[n] = g;
					parent[n] = cur;
					open.Enqueue(n, g + Heuristic(ex - nx, ey - ny));
				}
			}
		}
		if (!found)
		{
			path.state = PathState.Error;
			return path;
		}

		List<Vector2> cells = new List<Vector2>();
		// Follows parent links from the goal back to, but not including, the start cell; the
		// start's parent of -1 also ends the walk.
		for (int i = goalIdx; i != startIdx && i >= 0; i = parent[i])
		{
			cells.Add(CellCenter(i));
		}
		cells.Reverse();
		cells[cells.Count - 1] = goal;
		// 去掉直线可达的中间路点
		Vector2 from = start;
		for (int i = 0; i < cells.Count; i++)
		{
			// A cell is kept only when the next one is out of straight view from the last kept
			// point, and the final goal is always kept.
			if (i == cells.Count - 1 || !IsLineFree(from, cells[i + 1]))
			{
				path.vectorPath.Add(cells[i]);
				from = cells[i];
			}
		}
		path.state = PathState.Complete;
		return path;
	}
}
