// Stands in for the Unity engine: LayerMask and the project's layer table (Unity's built-in layers, then the
// layers the game names, from 8 up).
namespace UnityEngine
{
	/// <summary>
	/// Unlike Unity, which reads layer names from the project's settings, this stub fixes them in
	/// its own table, and its KeyCode holds only three of Unity's keys.
	/// </summary>
	public struct LayerMask
	{
		static readonly string[] names = new string[32];

		static LayerMask()
		{
			string[] builtIn = { "Default", "TransparentFX", "Ignore Raycast", null, "Water", "UI" };
			string[] user = { "NGUI", "NGUI3D", "UI_0", "UI_1", "UI_2", "UI_Scroll", "Unit", "UnitSelect",
				"AtkSoldier", "DefSoldier", "AtkSoldierSensor", "DefSoldierSensor", "AtkDoctorSensor", "DefDoctorSensor",
				"BuildingObstacle", "BuildingSensor", "FrontCamera", "Stage" };
			builtIn.CopyTo(names, 0);
			user.CopyTo(names, 8);
		}

		public int value;

		public static implicit operator int(LayerMask mask) { return mask.value; }
		public static implicit operator LayerMask(int intVal) { return new LayerMask { value = intVal }; }

		public static int NameToLayer(string layerName) { return layerName == null ? -1 : System.Array.IndexOf(names, layerName); }
		public static string LayerToName(int layer) { return layer >= 0 && layer < 32 ? names[layer] ?? "" : ""; }

		public static int GetMask(params string[] layerNames)
		{
			int mask = 0;
			foreach (string n in layerNames)
			{
				int layer = NameToLayer(n);
				if (layer != -1) mask |= 1 << layer;
			}
			return mask;
		}
	}

	public enum KeyCode
	{
		None = 0,
		Escape = 27,
		Delete = 127
	}
}
