// Stand-in for Unity's 3D physics (headless engine replacement): gravity for rigidbodies and the contact messages
// OnCollisionEnter and OnTriggerEnter when collider bounds start to overlap and one side moves.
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
		}

		// Mouse picking: the ray meets the ground (terrain height hook or the plane y = 0); the mask is not applied.
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
		{
			return GroundRay.Cast(ray, out hitInfo, maxDistance);
		}

		// No scene geometry headless: nothing is hit.
		public static bool BoxCast(Vector3 center, Vector3 halfExtents, Vector3 direction, Quaternion orientation, float maxDistance, int layerMask)
		{
			return false;
		}

		static List<Collider> Colliders()
		{
			List<Collider> all = new List<Collider>();
			foreach (GameObject go in EngineLoop.Scene)
				if (go.activeInHierarchy)
					foreach (Collider c in go.GetComponents<Collider>())
						if (c.enabled) all.Add(c);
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
			foreach (GameObject go in EngineLoop.Scene)
			{
				Rigidbody body = go.GetComponent<Rigidbody>();
				if (body == null || body.isKinematic || !go.activeInHierarchy) continue;
				if (body.useGravity) body.velocity += gravity * dt;
				go.transform.position += body.velocity * dt;
				Collider own = go.GetComponent<Collider>();
				if (own != null && !own.isTrigger && body.velocity.y <= 0f && StandOnGround(own)) body.velocity = Vector3.zero;
			}
			List<Collider> all = Colliders();
			HashSet<long> now = new HashSet<long>();
			for (int i = 0; i < all.Count; i++)
				for (int j = i + 1; j < all.Count; j++)
				{
					Collider a = all[i], b = all[j];
					if (a.gameObject == b.gameObject || !Overlap(a.bounds, b.bounds)) continue;
					long key = PairKey(a, b);
					now.Add(key);
					// As in Unity, contacts need a moving side: a rigidbody or a character controller.
					if (touching.Contains(key) || !Moves(a) && !Moves(b)) continue;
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
