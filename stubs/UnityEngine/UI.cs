// Stands in for the Unity engine's uGUI (UnityEngine.UI): the components keep what is set on them and draw nothing.
namespace UnityEngine.UI
{
	public class Text : Behaviour
	{
		public string text = "";
	}

	public class ScrollRect : Behaviour
	{
	}

	public class GridLayoutGroup : Behaviour
	{
	}
}
