// Stand-in for Unity's RaycastHit and ray picking (headless engine replacement): where a ray meets the ground (the
// enabled Terrain's heights, else the plane y = 0); Physics.Raycast adds the collider boxes.
using System;

namespace UnityEngine
{
	public struct RaycastHit
	{
		Transform transformValue;

		public Vector3 point { get; set; }
		public float distance { get; set; }
		public Collider collider { get; internal set; }

		public Transform transform
		{
			get { return collider != null ? collider.transform : transformValue; }
			internal set { transformValue = value; }
		}
	}

	// Mouse picking against the ground: the height hook when an enabled Terrain sets one, else the plane y = 0.
	internal static class GroundRay
	{
		// World height at (x, z); a Terrain stand-in may set it along with Owner, its transform.
		internal static Func<float, float, float> Height;
		internal static Transform Owner;
		static GameObject plane;

		internal static bool Cast(Ray ray, out RaycastHit hit, float maxDistance)
		{
			hit = new RaycastHit();
			Vector3 o = ray.origin, d = ray.direction;
			// A ray from a camera with no position (NaN) hits nothing, as in Unity.
			if (float.IsNaN(o.x + o.y + o.z + d.x + d.y + d.z)) return false;
			float t = -1f;
			if (Height == null)
			{
				if (d.y != 0f) t = -o.y / d.y;
			}
			else if (o.y >= Height(o.x, o.z))
			{
				// Walks the ray in one-unit steps until it is below the ground, then halves the last step.
				float step = 1f, lo = 0f;
				for (float s = step; s <= maxDistance + step && t < 0f; lo = s, s += step)
				{
					Vector3 p = ray.GetPoint(s);
					if (p.y > Height(p.x, p.z)) continue;
					float hi = s;
					for (int i = 0; i < 24; i++)
					{
						float mid = (lo + hi) * 0.5f;
						Vector3 q = ray.GetPoint(mid);
						if (q.y > Height(q.x, q.z)) lo = mid; else hi = mid;
					}
					t = hi;
				}
			}
			if (t < 0f || t > maxDistance) return false;
			if (Owner == null && plane == null) plane = new GameObject("Ground", true);
			hit.point = ray.GetPoint(t);
			hit.distance = t;
			hit.transform = Owner != null ? Owner : plane.transform;
			return true;
		}
	}
}
