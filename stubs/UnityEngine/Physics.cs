// Stands in for the Unity engine: colliders keep their settings; there is no physics world. A ray hits the
// active box and sphere colliders it crosses, each box taken as world-aligned (rotation ignored). After each
// fixed step, trigger spheres send OnTriggerEnter / OnTriggerExit as Unity's do; OverlapSphere finds colliders.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;

		public Collider() { Physics.colliders.Add(this); }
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
		internal static readonly List<Collider> colliders = new List<Collider>();
		// The (trigger, collider) pairs in touch after the last fixed step.
		static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

		// After a fixed step: each enabled trigger sphere and each enabled solid collider of another body that
		// comes within (leaves) its reach send each other OnTriggerEnter (OnTriggerExit). A pair lost to a
		// destroyed or disabled object ends without a message. A body is a collider's object with the
		// collider-carrying objects above it.
		internal static void Simulate()
		{
			colliders.RemoveAll(c => c.destroyed);
			List<Collider> solids = new List<Collider>(), triggers = new List<Collider>();
			foreach (Collider c in colliders)
				if (c.enabled && c.go.Live && !c.isTrigger) solids.Add(c);
				else if (c.enabled && c.go.Live && c is SphereCollider) triggers.Add(c);
			if (triggers.Count == 0 && touching.Count == 0) return;
			Vector3[] centres = new Vector3[solids.Count], halves = new Vector3[solids.Count];
			float[] radii = new float[solids.Count];
			for (int i = 0; i < solids.Count; i++) Shape(solids[i], out centres[i], out halves[i], out radii[i]);
			HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
			List<(Collider, Collider)> entered = new List<(Collider, Collider)>();
			foreach (Collider t in triggers)
			{
				Vector3 centre, half;
				float r;
				Shape(t, out centre, out half, out r);
				Transform body = Body(t);
				for (int i = 0; i < solids.Count; i++)
					if (Reaches(centres[i], halves[i], radii[i], centre, r) && Body(solids[i]) != body && now.Add((t, solids[i])) && !touching.Contains((t, solids[i])))
						entered.Add((t, solids[i]));
			}
			List<(Collider, Collider)> left = new List<(Collider, Collider)>();
			foreach ((Collider, Collider) p in touching)
				if (!now.Contains(p) && !p.Item1.destroyed && !p.Item2.destroyed && p.Item1.enabled && p.Item2.enabled && p.Item1.go.Live && p.Item2.go.Live) left.Add(p);
			touching = now;
			foreach ((Collider t, Collider s) in left) Send("OnTriggerExit", t, s);
			foreach ((Collider t, Collider s) in entered) Send("OnTriggerEnter", t, s);
		}

		static void Send(string message, Collider t, Collider s)
		{
			t.go.SendMessage(message, s, SendMessageOptions.DontRequireReceiver);
			s.go.SendMessage(message, t, SendMessageOptions.DontRequireReceiver);
		}

		static Transform Body(Collider c)
		{
			Transform t = c.transform;
			while (t.parentT != null && t.parentT.go.GetComponent<Collider>() != null) t = t.parentT;
			return t;
		}

		// A collider's world centre with a box's half size (world-aligned) or a sphere's radius (times the largest scale).
		static void Shape(Collider c, out Vector3 centre, out Vector3 half, out float radius)
		{
			Vector3 scale = c.transform.lossyScale;
			BoxCollider box = c as BoxCollider;
			centre = c.transform.position;
			half = Vector3.zero;
			radius = 0f;
			if (box == null)
				radius = ((SphereCollider)c).radius * Mathf.Max(Mathf.Abs(scale.x), Mathf.Max(Mathf.Abs(scale.y), Mathf.Abs(scale.z)));
			else
			{
				centre += Vector3.Scale(box.center, scale);
				half = Vector3.Scale(box.size, scale) * 0.5f;
			}
		}

		// Whether a box (half) or sphere (radius) at centre reaches into the sphere at point p of radius r.
		static bool Reaches(Vector3 centre, Vector3 half, float radius, Vector3 p, float r)
		{
			Vector3 d = p - centre;
			Vector3 outside = new Vector3(Mathf.Max(Mathf.Abs(d.x) - Mathf.Abs(half.x), 0f), Mathf.Max(Mathf.Abs(d.y) - Mathf.Abs(half.y), 0f), Mathf.Max(Mathf.Abs(d.z) - Mathf.Abs(half.z), 0f));
			return outside.magnitude <= r + radius;
		}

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
		// Unity's default mask: every layer but Ignore Raycast.
		public static Collider[] OverlapSphere(Vector3 position, float radius) { return OverlapSphere(position, radius, ~(1 << 2)); }

		/// <summary>The enabled colliders on the mask's layers that reach into the sphere.</summary>
		public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask)
		{
			List<Collider> hits = new List<Collider>();
			foreach (Collider c in colliders)
			{
				Vector3 centre, half;
				float r;
				if (c.destroyed || !c.enabled || ((1 << c.go.layer) & layerMask) == 0 || !c.go.Live) continue;
				Shape(c, out centre, out half, out r);
				if (Reaches(centre, half, r, position, radius)) hits.Add(c);
			}
			return hits.ToArray();
		}
	}
}
