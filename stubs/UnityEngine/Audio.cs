// Stands in for the Unity engine: audio components keep their settings and play no sound.
namespace UnityEngine
{
	public class AudioClip : Object
	{
		public float length;
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;
		public float volume = 1f;

		// Nothing sounds here, so a source is never playing.
		public bool isPlaying { get { return false; } }
		public void Play() { }
		public void Stop() { }
	}
}
