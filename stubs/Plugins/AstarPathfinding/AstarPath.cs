// Stands in for the A* Pathfinding Project's AstarPath scene object: only the two references FightUi
// reads from it; no path finding.
using UnityEngine;

public class AstarPath : MonoBehaviour
{
	public static AstarPath Instance;

	public GameObject SoldierSelection;
	public Transform SoldierSelectionContainer;

	void Awake()
	{
		Instance = this;
	}
}
