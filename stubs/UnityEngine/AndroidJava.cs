// Stands in for the Unity engine's Java bridge: there is no Android device here, so calls do nothing and return defaults.
// UnityPlayer's currentActivity is an activity object whose calls do nothing, but for the SDK's logout, which the SDK
// answers as on a device: UnitySendMessage("ScriptContainer", "OnSdkLogOut", ""), delivered at the next frame's start.
namespace UnityEngine
{
	public class AndroidJavaObject
	{
		public virtual void Call(string methodName, params object[] args) { }
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) { }
		public void CallStatic(string methodName, params object[] args) { }
		public T GetStatic<T>(string fieldName) { return fieldName == "currentActivity" ? (T)(object)new Activity() : default(T); }
	}

	sealed class Activity : AndroidJavaObject
	{
		static bool loggedOut;

		public override void Call(string methodName, params object[] args) { if (methodName == "CallLogout") loggedOut = true; }

		internal static void SendMessages()
		{
			if (!loggedOut) return;
			loggedOut = false;
			GameObject go = GameObject.Find("ScriptContainer");
			if (go != null) go.SendMessage("OnSdkLogOut", "", SendMessageOptions.DontRequireReceiver);
		}
	}
}
