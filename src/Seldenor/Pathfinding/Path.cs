using UnityEngine;

namespace Seldenor.Pathfinding {
	/// <summary>
	/// Delegate type used on the OnPath event.
	/// </summary>
	/// <param name="p">The Path returned by the OnPath event.</param>
	public delegate void OnPathDelegate(Path p);
}
