// Stands in for the Unity engine: colliders keep their settings; there is no physics world. A ray hits the
// active box and sphere colliders it crosses, each box taken as world-aligned (rotation ignored).
using System.Collections.Generic;

namespace UnityEngine
{
	public class Collider : Component
	{
		public bool enabled = true;
	}

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;
	}

	public class SphereCollider : Collider
	{
		public float radius = 0.5f;
	}

	public static class Physics
	{
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
		{
			hitInfo = new RaycastHit();
			foreach (RaycastHit hit in RaycastAll(ray))
				if (((1 << hit.collider.gameObject.layer) & layerMask) != 0 && Vector3.Distance(ray.origin, hit.point) <= maxDistance)
				{
					hitInfo = hit;
					return true;
				}
			return false;
		}

		/// <summary>The colliders the ray crosses, nearest first.</summary>
		public static RaycastHit[] RaycastAll(Ray ray)
		{
			List<KeyValuePair<float, RaycastHit>> hits = new List<KeyValuePair<float, RaycastHit>>();
			foreach (Collider c in (Collider[])Object.FindObjectsOfType(typeof(Collider)))
			{
				float d;
				if (c.enabled && Cross(ray, c, out d))
					hits.Add(new KeyValuePair<float, RaycastHit>(d, new RaycastHit { collider = c, point = ray.GetPoint(d) }));
			}
			hits.Sort((a, b) => a.Key.CompareTo(b.Key));
			return hits.ConvertAll(h => h.Value).ToArray();
		}

		static bool Cross(Ray ray, Collider c, out float distance)
		{
			Vector3 scale = c.transform.lossyScale;
			BoxCollider box = c as BoxCollider;
			if (box == null)
			{
				// a sphere: the distance of its centre from the ray
				float r = ((SphereCollider)c).radius * Mathf.Max(Mathf.Abs(scale.x), Mathf.Max(Mathf.Abs(scale.y), Mathf.Abs(scale.z)));
				Vector3 to = c.transform.position - ray.origin;
				distance = Vector3.Dot(to, ray.direction);
				return distance >= 0 && (to - ray.direction * distance).magnitude <= r;
			}
			Vector3 centre = c.transform.position + Vector3.Scale(box.center, scale);
			Vector3 half = Vector3.Scale(box.size, scale) * 0.5f;
			float[] os = { ray.origin.x - centre.x, ray.origin.y - centre.y, ray.origin.z - centre.z };
			float[] ds = { ray.direction.x, ray.direction.y, ray.direction.z }, hs = { half.x, half.y, half.z };
			float near = float.NegativeInfinity, far = float.PositiveInfinity;
			for (int i = 0; i < 3; i++)
			{
				float o = os[i], dir = ds[i], h = Mathf.Abs(hs[i]);
				if (Mathf.Abs(dir) < 1e-6f)
				{
					if (Mathf.Abs(o) > h) { distance = 0; return false; }
					continue;
				}
				float t1 = (-h - o) / dir, t2 = (h - o) / dir;
				near = Mathf.Max(near, Mathf.Min(t1, t2));
				far = Mathf.Min(far, Mathf.Max(t1, t2));
			}
			distance = Mathf.Max(near, 0);
			return near <= far && far >= 0;
		}
		public static Collider[] OverlapSphere(Vector3 position, float radius) { return new Collider[0]; }
		public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask) { return new Collider[0]; }
	}
}
