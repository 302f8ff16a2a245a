// Stands in for the Unity engine: particle components keep their settings and emit nothing.
namespace UnityEngine
{
	public class ParticleSystem : Component
	{
		public bool enableEmission = true;
		public float startSize = 1f;
	}

	public class ParticleEmitter : Component
	{
		public bool emit = true;
	}
}
