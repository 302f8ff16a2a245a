// Stands in for the Unity engine: UnityEvent calls the listeners added to it, in order.
namespace UnityEngine.Events
{
	public delegate void UnityAction();

	public class UnityEvent
	{
		UnityAction calls;

		public void AddListener(UnityAction call) { calls += call; }
		public void RemoveListener(UnityAction call) { calls -= call; }
		public void Invoke() { if (calls != null) calls(); }
	}
}
