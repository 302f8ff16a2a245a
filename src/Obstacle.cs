/*
 * Marks a building's footprint as blocked on the shared path finder and frees it when the
 * component is destroyed. A static list of registered obstacles lets Release find one by
 * coordinate and size, so that its later OnDestroy does not free the cells a second time.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 建筑的寻路障碍: 在寻路网格上占据建筑脚下的格子，销毁时让出。
/// </summary>
public class Obstacle : MonoBehaviour
{
	public Int2 Coor;
	public int Size;
	private bool isAdded = false;
	private static List<Obstacle> added = new List<Obstacle>();

	/// <summary>
	/// 建筑的transform位于占地中心，格子从中心减去半个尺寸算起
	/// </summary>
	public static Obstacle AddBuildObstacle(Transform buildingT, int size)
	{
		Obstacle obstacle = buildingT.gameObject.AddComponent<Obstacle>();
		Vector3 pos = buildingT.position;
		// Example: size 3 at x 10.0 gives 10 - 1.5 = 8.5, which RoundToInt turns into 8 because
		// halves round to the even number.
		obstacle.Coor = new Int2(Mathf.RoundToInt(pos.x - size / 2f), Mathf.RoundToInt(pos.z - size / 2f));
		obstacle.Size = size;
		SimplePathFinder.Instance().AddBuilding(obstacle.Coor, size);
		obstacle.isAdded = true;
		added.Add(obstacle);
		return obstacle;
	}

	/// <summary>
	/// 让出格子; 找到占据这些格子的障碍时一并标记，避免销毁时再让一次
	/// </summary>
	public static void Release(Int2 coor, int size)
	{
		// Release frees no cells itself; it only unregisters the first matching obstacle, and
		// stops searching right after removing it.
		foreach (Obstacle o in added)
		{
			if (o.Coor.x == coor.x && o.Coor.y == coor.y && o.Size == size)
			{
				o.isAdded = false;
				added.Remove(o);
				break;
			}
		}
	}

	void OnDestroy()
	{
		if (isAdded)
		{
			isAdded = false;
			added.Remove(this);
			SimplePathFinder.Instance().RemoveCells(Coor, Size);
		}
	}
}
