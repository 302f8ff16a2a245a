// Replaces DOTween (DG.Tweening): the Transform shortcuts, DOTween.To/Kill/KillAll and SetTarget the game calls.
// Tweens run linearly on the frame loop, advanced by a driver object made on demand.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
	public class Tweener
	{
		internal object target;
		readonly float duration;
		readonly Action<float> apply;
		float elapsed;

		internal Tweener(UnityEngine.Object target, float duration, Action<float> apply)
		{
			this.target = target;
			this.duration = duration;
			this.apply = apply;
		}

		// Returns true when the tween is over (finished or its target destroyed).
		internal bool Step(float deltaTime)
		{
			if (target is UnityEngine.Object unityTarget && unityTarget == null)
				return true;
			elapsed += deltaTime;
			// Progress here is linear: the lerp factor t is elapsed over duration, capped at 1.
			// DOTween instead applies an ease, by default OutQuad, so on-screen motion here
			// differs from DOTween everywhere but at the two ends.
			float t = duration > 0f ? Math.Min(1f, elapsed / duration) : 1f;
			apply(t);
			return t >= 1f;
		}
	}

	public static class DOTween
	{
		static readonly List<Tweener> tweens = new List<Tweener>();
		static DOTweenComponent driver;

		public static Tweener To(Func<float> getter, Action<float> setter, float endValue, float duration)
		{
			// The start value is read at once, when To is called. DOTween reads it when the tween
			// starts up, on a later update.
			float from = getter();
			return Add(null, duration, t => setter(from + (endValue - from) * t));
		}

		// Kills the tweens whose target is the given object.
		public static int Kill(object target)
		{
			return tweens.RemoveAll(tween => Equals(tween.target, target));
		}

		public static int KillAll()
		{
			int n = tweens.Count;
			tweens.Clear();
			return n;
		}

		internal static Tweener Add(UnityEngine.Object target, float duration, Action<float> apply)
		{
			if (driver == null)
			{
				GameObject go = new GameObject("[DOTween]");
				UnityEngine.Object.DontDestroyOnLoad(go);
				driver = go.AddComponent<DOTweenComponent>();
			}
			Tweener tween = new Tweener(target, duration, apply);
			tweens.Add(tween);
			return tween;
		}

		internal static void Update(float deltaTime)
		{
			foreach (Tweener tween in tweens.ToArray())
			{
				if (tweens.Contains(tween) && tween.Step(deltaTime))
					tweens.Remove(tween);
			}
		}
	}

	public static class TweenSettingsExtensions
	{
		public static Tweener SetTarget(this Tweener tween, object target)
		{
			tween.target = target;
			return tween;
		}
	}

	public class DOTweenComponent : MonoBehaviour
	{
		void Update()
		{
			DOTween.Update(Time.deltaTime);
		}
	}

	public static class ShortcutExtensions
	{
		/// <summary>
		/// DOMove, DOLocalMove, DORotate and DOLocalRotate all read the start value at once, when
		/// they are called. DOTween reads it when the tween starts.
		/// </summary>
		public static Tweener DOMove(this Transform target, Vector3 endValue, float duration)
		{
			Vector3 from = target.position;
			return DOTween.Add(target, duration, t => target.position = Vector3.Lerp(from, endValue, t));
		}

		public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration)
		{
			Vector3 from = target.localPosition;
			return DOTween.Add(target, duration, t => target.localPosition = Vector3.Lerp(from, endValue, t));
		}

		public static Tweener DORotate(this Transform target, Vector3 endValue, float duration)
		{
			Vector3 from = target.eulerAngles;
			return DOTween.Add(target, duration, t => target.eulerAngles = LerpAngles(from, endValue, t));
		}

		public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration)
		{
			Vector3 from = target.localEulerAngles;
			return DOTween.Add(target, duration, t => target.localEulerAngles = LerpAngles(from, endValue, t));
		}

		// Each axis turns the short way round, as DOTween's default rotate mode does.
		static Vector3 LerpAngles(Vector3 a, Vector3 b, float t)
		{
			return new Vector3(LerpAngle(a.x, b.x, t), LerpAngle(a.y, b.y, t), LerpAngle(a.z, b.z, t));
		}

		static float LerpAngle(float a, float b, float t)
		{
			float d = ((b - a) % 360f + 540f) % 360f - 180f;
			return a + d * t;
		}
	}
}
