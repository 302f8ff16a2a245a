// Stands in for the Unity engine's player loop: host/ and tests step frames with EngineLoop.RunFrame and
// clear everything between runs with EngineLoop.Reset. Time advances 1/30 s a frame, scaled by timeScale.
using System.Diagnostics;

namespace UnityEngine
{
	public static class EngineLoop
	{
		public const float FrameLength = 1f / 30f;

		// One frame: the messages the Java side sent (UnitySendMessage), Start (for behaviours not started yet), FixedUpdate steps (each with its trigger messages), Update, Invokes, coroutines,
		// LateUpdate, end-of-frame coroutines, the destroys that are due, then a quit if one was asked for.
		public static void RunFrame()
		{
			Time.Advance();
			Activity.SendMessages();
			MonoBehaviour[] all = Scene.behaviours.ToArray();
			foreach (MonoBehaviour b in all)
				if (!b.started && Runs(b, false))
				{
					b.started = true;
					Scene.Call(b, "Start");
				}
			while (Time.fixedTime + Time.fixedDeltaTime <= Time.time)
			{
				Time.fixedTime += Time.fixedDeltaTime;
				Time.inFixedStep = true;
				foreach (MonoBehaviour b in Scene.behaviours.ToArray()) if (Runs(b, true)) Scene.Call(b, "FixedUpdate");
				Physics.Simulate();
				Time.inFixedStep = false;
			}
			foreach (MonoBehaviour b in Scene.behaviours.ToArray()) if (Runs(b, true)) Scene.Call(b, "Update");
			Scene.RunInvokes();
			Scene.RunCoroutines(false);
			foreach (MonoBehaviour b in Scene.behaviours.ToArray()) if (Runs(b, true)) Scene.Call(b, "LateUpdate");
			Scene.RunCoroutines(true);
			Scene.RunDestroys();
			Input.EndFrame();
			Application.EndFrame();
		}

		static bool Runs(MonoBehaviour b, bool started)
		{
			return b.started == started && b.enabledFlag && b.awoken && !b.destroyed && b.go.Live;
		}

		// Empties the scene (every object is then destroyed, without callbacks) and clears time, input,
		// the loaded resources and the cached PlayerPrefs. The Application paths stay as set.
		public static void Reset()
		{
			Scene.Clear();
			Time.Reset();
			Input.Clear();
			Application.quitRequested = false;
			Resources.ClearCache();
			PlayerPrefs.Unload();
		}
	}

	public static class Time
	{
		static readonly Stopwatch clock = Stopwatch.StartNew();
		static float now, delta;
		internal static bool inFixedStep;

		public static float time { get { return inFixedStep ? fixedTime : now; } }
		public static float deltaTime { get { return inFixedStep ? fixedDeltaTime : delta; } }
		public static float fixedDeltaTime { get; set; } = 0.02f;
		public static float fixedTime { get; internal set; }
		public static int frameCount { get; private set; }
		public static float realtimeSinceStartup { get { return (float)clock.Elapsed.TotalSeconds; } }
		public static float timeScale { get; set; } = 1f;
		public static float timeSinceLevelLoad { get { return time; } }

		internal static void Advance()
		{
			frameCount++;
			delta = EngineLoop.FrameLength * timeScale;
			now += delta;
		}

		internal static void Reset()
		{
			now = delta = fixedTime = 0f;
			frameCount = 0;
			timeScale = 1f;
			fixedDeltaTime = 0.02f;
			inFixedStep = false;
			clock.Restart();
		}
	}
}
