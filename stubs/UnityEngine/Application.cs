// Stands in for the Unity engine: Application (paths host/ or a test may set), Screen (a fixed size), SystemInfo,
// Input (no device: only what host/ or a test feeds it, for one frame) and Debug (the console).
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Text;

namespace UnityEngine
{
	public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13 }

	public static class Application
	{
		static string data, persistent;

		// Defaults: the Assets folder found upward from the working directory, and a folder under the temp dir.
		public static string dataPath
		{
			get
			{
				if (data != null) return data;
				for (DirectoryInfo d = new DirectoryInfo(Directory.GetCurrentDirectory()); d != null; d = d.Parent)
					if (Directory.Exists(Path.Combine(d.FullName, "Assets"))) return data = Path.Combine(d.FullName, "Assets");
				return data = Path.Combine(Directory.GetCurrentDirectory(), "Assets");
			}
		}

		public static string persistentDataPath
		{
			get
			{
				if (persistent == null) persistent = Path.Combine(Path.GetTempPath(), "UnityEngineStandIn", "persistent");
				Directory.CreateDirectory(persistent);
				return persistent;
			}
		}

		public static string streamingAssetsPath { get { return Path.Combine(dataPath, "StreamingAssets"); } }

		// For host/ and tests: a null argument keeps that path. Loaded resources and PlayerPrefs are reread.
		public static void SetPaths(string dataPath, string persistentDataPath)
		{
			if (dataPath != null) data = dataPath;
			if (persistentDataPath != null) persistent = persistentDataPath;
			Resources.ClearCache();
			PlayerPrefs.Unload();
		}

		public static bool isEditor { get { return false; } }
		public static int targetFrameRate { get; set; } = -1;
		public static string loadedLevelName { get { return "Main"; } }

		public static RuntimePlatform platform
		{
			get
			{
				if (OperatingSystem.IsWindows()) return RuntimePlatform.WindowsPlayer;
				return OperatingSystem.IsMacOS() ? RuntimePlatform.OSXPlayer : RuntimePlatform.LinuxPlayer;
			}
		}

		// Raised at the end of the frame in which Quit was called, after OnApplicationQuit has gone to every
		// behaviour: host/ ends the process on it.
		public static event Action quitting;
		internal static bool quitRequested;

		public static void Quit() { quitRequested = true; }

		internal static void EndFrame()
		{
			if (!quitRequested) return;
			quitRequested = false;
			foreach (MonoBehaviour b in Scene.behaviours.ToArray())
				if (!b.destroyed) Scene.Call(b, "OnApplicationQuit");
			PlayerPrefs.Save();
			if (quitting != null) quitting();
		}
	}

	public enum ScreenOrientation { Unknown = 0, Portrait = 1, PortraitUpsideDown = 2, LandscapeLeft = 3, Landscape = 3, LandscapeRight = 4, AutoRotation = 5 }

	public static class Screen
	{
		public static int width { get { return 1280; } }
		public static int height { get { return 720; } }
		public static ScreenOrientation orientation { get; set; } = ScreenOrientation.LandscapeLeft;
	}

	public static class SystemInfo
	{
		public static string deviceModel { get { return "PC"; } }
		public static string operatingSystem { get { return RuntimeInformation.OSDescription; } }

		// Stable for this machine and user.
		public static string deviceUniqueIdentifier
		{
			get { return Convert.ToHexString(SHA1.HashData(Encoding.UTF8.GetBytes(Environment.MachineName + "/" + Environment.UserName))).ToLowerInvariant(); }
		}
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public int fingerId;
		public Vector2 position;
		public TouchPhase phase;
	}

	public static class Input
	{
		static Touch[] touches = new Touch[0];
		static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>(), keysUp = new HashSet<KeyCode>();
		static readonly HashSet<int> mouseHeld = new HashSet<int>(), mouseUp = new HashSet<int>();

		public static int touchCount { get { return touches.Length; } }
		public static Touch GetTouch(int index) { return touches[index]; }
		public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return keysUp.Contains(key); }
		public static bool GetMouseButton(int button) { return mouseHeld.Contains(button); }
		public static bool GetMouseButtonUp(int button) { return mouseUp.Contains(button); }

		// For host/ and tests. Touches and key presses last until the end of the next frame; a mouse
		// button stays held until released, and its release shows for one frame.
		public static void SetTouches(params Touch[] current) { touches = current ?? new Touch[0]; }
		public static void SetKey(KeyCode key, bool down) { (down ? keysDown : keysUp).Add(key); }

		public static void SetMouseButton(int button, bool held)
		{
			if (held) mouseHeld.Add(button);
			else if (mouseHeld.Remove(button)) mouseUp.Add(button);
		}

		internal static void Clear()
		{
			mouseHeld.Clear();
			EndFrame();
		}

		internal static void EndFrame()
		{
			touches = new Touch[0];
			keysDown.Clear();
			keysUp.Clear();
			mouseUp.Clear();
		}
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
		public static void Log(object message, Object context) { Log(message); }
		public static void LogWarning(object message) { Console.Error.WriteLine("Warning: " + message); }
		public static void LogWarning(object message, Object context) { LogWarning(message); }
		public static void LogError(object message) { Console.Error.WriteLine("Error: " + message); }
		public static void LogError(object message, Object context) { LogError(message); }
		public static void LogException(Exception exception) { Console.Error.WriteLine("Exception: " + exception); }
	}
}
