// Stands in for the Unity engine: navigation components keep their settings; there is no NavMesh, so an
// agent keeps its destination and does not move.
namespace UnityEngine
{
	public class NavMeshAgent : Behaviour
	{
		Vector3 target;
		bool hasPath;
		public float radius = 0.5f;

		public bool pathPending { get { return false; } }
		public float remainingDistance { get { return hasPath ? Vector3.Distance(transform.position, target) : 0f; } }

		public bool SetDestination(Vector3 target)
		{
			this.target = target;
			hasPath = true;
			return true;
		}
	}

	public class NavMeshObstacle : Behaviour
	{
		public bool carving;
		public float radius = 0.5f;
		public float height = 2f;
	}
}
