// Stand-in for Unity's 3D physics (headless engine replacement): gravity for rigidbodies, the contact messages
// OnCollisionEnter and OnTriggerEnter when collider bounds start to overlap and one side moves, and ray casts
// against the ground and collider boxes.
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Physics
	{
		public static Vector3 gravity = new Vector3(0f, -9.81f, 0f);
		static readonly HashSet<long> touching = new HashSet<long>();
		const float Touch = 0.001f;

		internal static void Reset()
		{
			touching.Clear();
			GroundRay.Height = null;
			GroundRay.Owner = null;
		}

		// Mouse picking: the ray meets the ground (terrain height hook or the plane y = 0, whatever the mask) and the
		// boxes of the colliders on the mask's layers; the nearest hit wins.
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
		{
			bool hit = GroundRay.Cast(ray, out hitInfo, maxDistance);
			foreach (Collider c in Colliders())
			{
				float t;
				if ((layerMask & (1 << c.gameObject.layer)) == 0 || !Enters(ray, c.bounds, out t) || t > maxDistance || hit && t >= hitInfo.distance) continue;
				hitInfo = new RaycastHit { point = ray.GetPoint(t), distance = t, collider = c };
				hit = true;
			}
			return hit;
		}

		// Where the ray enters the box (slab test), at t >= 0 along it.
		static bool Enters(Ray ray, Bounds b, out float t)
		{
			float lo = 0f, hi = float.MaxValue;
			t = 0f;
			for (int i = 0; i < 3; i++)
			{
				float o = ray.origin[i], d = ray.direction[i], min = b.min[i], max = b.max[i];
				if (Mathf.Abs(d) < 1e-8f)
				{
					if (o < min || o > max) return false;
					continue;
				}
				float t1 = (min - o) / d, t2 = (max - o) / d;
				if (t1 > t2) { float x = t1; t1 = t2; t2 = x; }
				lo = Mathf.Max(lo, t1);
				hi = Mathf.Min(hi, t2);
				if (lo > hi) return false;
			}
			t = lo;
			return true;
		}

		// No scene geometry headless: nothing is hit.
		public static bool BoxCast(Vector3 center, Vector3 halfExtents, Vector3 direction, Quaternion orientation, float maxDistance, int layerMask)
		{
			return false;
		}

		// The active colliders of the scene, and in the same pass its active rigidbodies when asked.
		static List<Collider> Colliders(List<Rigidbody> bodies = null)
		{
			List<Collider> all = new List<Collider>();
			foreach (GameObject go in EngineLoop.Scene)
				foreach (Component c in go.components)
				{
					if (c.destroyed) continue;
					if (c is Collider col && col.enabled && go.activeInHierarchy) all.Add(col);
					else if (bodies != null && c is Rigidbody body && go.activeInHierarchy) bodies.Add(body);
				}
			return all;
		}

		static bool Overlap(Bounds a, Bounds b)
		{
			Vector3 amin = a.min, amax = a.max, bmin = b.min, bmax = b.max;
			return amin.x <= bmax.x + Touch && bmin.x <= amax.x + Touch && amin.y <= bmax.y + Touch && bmin.y <= amax.y + Touch
				&& amin.z <= bmax.z + Touch && bmin.z <= amax.z + Touch;
		}

		// Lifts the collider onto the highest solid collider it sinks into; true when it stands on one.
		internal static bool StandOnGround(Collider self)
		{
			bool grounded = false;
			foreach (Collider c in Colliders())
			{
				if (c == self || c.isTrigger || c.gameObject == self.gameObject) continue;
				Bounds mine = self.bounds, other = c.bounds;
				if (!Overlap(mine, other) || mine.center.y < other.center.y) continue;
				float lift = other.max.y - mine.min.y;
				if (lift > 0f) self.transform.position += new Vector3(0f, lift, 0f);
				grounded = true;
			}
			return grounded;
		}

		internal static void Step()
		{
			float dt = Time.deltaTime;
			List<Rigidbody> bodies = new List<Rigidbody>();
			List<Collider> all = Colliders(bodies);
			foreach (Rigidbody body in bodies)
			{
				if (body.isKinematic) continue;
				GameObject go = body.gameObject;
				if (body.useGravity) body.velocity += gravity * dt;
				go.transform.position += body.velocity * dt;
				Collider own = go.GetComponent<Collider>();
				if (own != null && !own.isTrigger && body.velocity.y <= 0f && StandOnGround(own)) body.velocity = Vector3.zero;
			}
			// As in Unity, contacts need a moving side (a rigidbody or a character controller): pairs of still
			// colliders are not tested at all.
			bool[] moves = new bool[all.Count];
			Bounds[] bounds = new Bounds[all.Count];
			for (int i = 0; i < all.Count; i++)
			{
				moves[i] = Moves(all[i]);
				bounds[i] = all[i].bounds;
			}
			HashSet<long> now = new HashSet<long>();
			for (int i = 0; i < all.Count; i++)
				for (int j = i + 1; j < all.Count; j++)
				{
					if (!moves[i] && !moves[j]) continue;
					Collider a = all[i], b = all[j];
					if (a.gameObject == b.gameObject || !Overlap(bounds[i], bounds[j])) continue;
					long key = PairKey(a, b);
					now.Add(key);
					if (touching.Contains(key)) continue;
					if (a.isTrigger || b.isTrigger)
					{
						EngineLoop.SendToObject(a.gameObject, "OnTriggerEnter", b);
						EngineLoop.SendToObject(b.gameObject, "OnTriggerEnter", a);
					}
					else
					{
						EngineLoop.SendToObject(a.gameObject, "OnCollisionEnter", new Collision(b));
						EngineLoop.SendToObject(b.gameObject, "OnCollisionEnter", new Collision(a));
					}
				}
			touching.Clear();
			touching.UnionWith(now);
		}

		static bool Moves(Collider c)
		{
			return c is CharacterController || c.GetComponent<Rigidbody>() != null;
		}

		static long PairKey(Collider a, Collider b)
		{
			long x = a.GetHashCode(), y = b.GetHashCode();
			return x < y ? (x << 32) ^ (uint)y : (y << 32) ^ (uint)x;
		}
	}
}
