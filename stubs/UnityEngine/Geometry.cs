// Stands in for the Unity engine: Rect, Bounds, Ray, RaycastHit.
namespace UnityEngine
{
	public struct Rect
	{
		public float x, y, width, height;
		public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }

		public static Rect MinMaxRect(float xmin, float ymin, float xmax, float ymax) { return new Rect(xmin, ymin, xmax - xmin, ymax - ymin); }

		/// <summary>
		/// These four are read-only in this stub, while in Unity xMin, yMin, xMax and yMax can also
		/// be set, moving that edge and keeping the opposite one.
		/// </summary>
		public float xMin { get { return x; } }
		public float yMin { get { return y; } }
		public float xMax { get { return x + width; } }
		public float yMax { get { return y + height; } }

		public bool Contains(Vector2 p) { return p.x >= xMin && p.x < xMax && p.y >= yMin && p.y < yMax; }
		// allowInverse: a negative width or height counts as the same rect turned the right way round.
		public bool Overlaps(Rect o, bool allowInverse)
		{
			Rect a = this;
			if (allowInverse) { a = Positive(a); o = Positive(o); }
			return o.xMax > a.xMin && o.xMin < a.xMax && o.yMax > a.yMin && o.yMin < a.yMax;
		}
		static Rect Positive(Rect r) { return MinMaxRect(Mathf.Min(r.xMin, r.xMax), Mathf.Min(r.yMin, r.yMax), Mathf.Max(r.xMin, r.xMax), Mathf.Max(r.yMin, r.yMax)); }

		public override string ToString() { return string.Format("(x:{0:F2}, y:{1:F2}, width:{2:F2}, height:{3:F2})", x, y, width, height); }
	}

	public struct Bounds
	{
		public Vector3 center;
		public Vector3 extents;
		public Bounds(Vector3 center, Vector3 size) { this.center = center; extents = size * 0.5f; }

		public Vector3 size { get { return extents * 2f; } }
		public Vector3 min { get { return center - extents; } set { SetMinMax(value, max); } }
		public Vector3 max { get { return center + extents; } set { SetMinMax(min, value); } }

		void SetMinMax(Vector3 min, Vector3 max)
		{
			extents = (max - min) * 0.5f;
			center = min + extents;
		}

		public override string ToString() { return string.Format("Center: {0}, Extents: {1}", center, extents); }
	}

	public struct Ray
	{
		Vector3 o, d;
		public Ray(Vector3 origin, Vector3 direction) { o = origin; d = direction.normalized; }
		/// <summary>
		/// Origin and direction are read-only in this stub, while Unity's Ray lets both be set.
		/// </summary>
		public Vector3 origin { get { return o; } }
		public Vector3 direction { get { return d; } }
		public Vector3 GetPoint(float distance) { return o + d * distance; }
		public override string ToString() { return string.Format("Origin: {0}, Dir: {1}", o, d); }
	}

	// What Physics.Raycast(All) found: the collider and the point where the ray enters it.
	public struct RaycastHit
	{
		public Vector3 point;
		public Collider collider;
		/// <summary>
		/// This stub always gives the collider's own Transform, while Unity gives the Transform of
		/// the attached Rigidbody when there is one.
		/// </summary>
		public Transform transform { get { return collider != null ? collider.transform : null; } }
	}
}
