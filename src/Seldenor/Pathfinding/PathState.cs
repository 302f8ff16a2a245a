/*
 * Byte enum of path states numbered 1 to 4, so a default of 0 matches none of them.
 */
using UnityEngine;

namespace Seldenor.Pathfinding {
	public enum PathState : byte { Queued = 1, Calculating = 2, Complete = 3, Error = 4};

}// namespace Seldenor.Pathfinding
