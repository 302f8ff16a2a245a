/*
 * Holds one search result: a state that starts as Queued and the waypoint list that
 * SimplePathFinder fills.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Seldenor.Pathfinding {
	/// <summary>
	/// 寻路结果: 路点(地面平面x,z)与状态
	/// </summary>
	public class Path
	{
		public PathState state = PathState.Queued;
		public List<Vector2> vectorPath = new List<Vector2>();
	}
}
