// Stands in for the Unity engine: Animation and Animator keep the states and parameters set on them
// and play nothing (a clip here holds no keys, so it ends as soon as it starts).
using System.Collections.Generic;

namespace UnityEngine
{
	public class AnimationClip : Object
	{
		public float length;
	}

	public class AnimationState
	{
		public AnimationClip clip;
		public float speed = 1f;
	}

	public class Animation : Behaviour
	{
		readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();

		/// <summary>What a clip shows or hides, as the Animator's clipActivations say.</summary>
		public string[] clipActivations;

		// A state named by the caller is made on first use, with an empty clip of that name.
		public AnimationState this[string name]
		{
			get
			{
				AnimationState s;
				if (!states.TryGetValue(name, out s))
				{
					s = new AnimationState { clip = new AnimationClip { name = name } };
					states[name] = s;
				}
				return s;
			}
		}

		public AnimationClip GetClip(string name) { return this[name].clip; }

		public bool isPlaying { get { return false; } }

		public bool Play() { return false; }
		public bool Play(string animation) { Animator.Apply(transform, clipActivations, animation); return false; }
		public void CrossFade(string animation) { }
		public void Stop() { }
	}

	public class Animator : Behaviour
	{
		readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
		string state;

		/// <summary>
		/// What a clip does to the hierarchy, given by the prefab since the clip itself (art) is not here:
		/// "clip:child/path:1" shows that child when the clip plays, ":0" hides it. A bool parameter's
		/// transition is named "param=1" or "param=0" in place of the clip.
		/// </summary>
		public string[] clipActivations;

		public void Play(string stateName)
		{
			state = stateName;
			Apply(transform, clipActivations, stateName);
		}

		internal static void Apply(Transform root, string[] clipActivations, string clip)
		{
			if (clipActivations == null) return;
			foreach (string entry in clipActivations)
			{
				string[] part = entry.Split(':');
				Transform child = part[0] == clip ? root.Find(part[1]) : null;
				if (child != null) child.gameObject.SetActive(part[2] == "1");
			}
		}
		public void SetBool(string name, bool value) { parameters[name] = value; Apply(transform, clipActivations, name + (value ? "=1" : "=0")); }
		public void SetInteger(string name, int value) { parameters[name] = value; }
	}
}
