/*
 * Unity layer indices looked up by name once, when the class is first used. LayerMask.NameToLayer
 * returns -1 for a name missing from the project's layer settings, so such a field holds -1.
 */
namespace Sword
{
	public class LayerConfig
	{
		public static readonly int LAYER_DEFAULT = UnityEngine.LayerMask.NameToLayer("Default");
		public static readonly int LAYER_NGUI = UnityEngine.LayerMask.NameToLayer("NGUI");
		public static readonly int LAYER_NGUI_3D = UnityEngine.LayerMask.NameToLayer("NGUI3D");
		public static readonly int LAYER_STAGE = UnityEngine.LayerMask.NameToLayer("Stage");
		public static readonly int LAYER_UNIT = UnityEngine.LayerMask.NameToLayer("Unit");

		public static readonly int UI_0 = UnityEngine.LayerMask.NameToLayer("UI_0");
		public static readonly int UI_1 = UnityEngine.LayerMask.NameToLayer("UI_1");
		public static readonly int UI_2 = UnityEngine.LayerMask.NameToLayer("UI_2");
	}
}
