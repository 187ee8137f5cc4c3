// Stand-in for Unity's 3D colliders, Rigidbody and CharacterController (headless engine replacement): world bounds
// as axis-aligned boxes, gravity for rigidbodies, ground for the character controller.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;

		public Bounds bounds
		{
			get
			{
				// Unlike Unity, rotation is ignored: the local size is only scaled by lossyScale,
				// so a rotated collider keeps the axis-aligned box of its unrotated size.
				Vector3 s = LocalSize();
				Vector3 l = transform.lossyScale;
				Vector3 size = new Vector3(Mathf.Abs(s.x * l.x), Mathf.Abs(s.y * l.y), Mathf.Abs(s.z * l.z));
				return new Bounds(transform.TransformPoint(LocalCenter()), size);
			}
		}

		internal virtual Vector3 LocalCenter()
		{
			return Vector3.zero;
		}

		internal virtual Vector3 LocalSize()
		{
			return Vector3.one;
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public Vector3 size = Vector3.one;

		internal override Vector3 LocalCenter() { return center; }
		internal override Vector3 LocalSize() { return size; }
	}

	public class CapsuleCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public float radius = 0.5f;
		public float height = 2f;

		internal override Vector3 LocalCenter() { return center; }
		internal override Vector3 LocalSize() { return new Vector3(radius * 2f, height, radius * 2f); }
	}

	public class MeshCollider : Collider
	{
		public Mesh sharedMesh;
		public bool convex;

		internal override Vector3 LocalCenter() { return sharedMesh != null ? sharedMesh.bounds.center : Vector3.zero; }
		internal override Vector3 LocalSize() { return sharedMesh != null ? sharedMesh.bounds.size : Vector3.one; }
	}

	public enum CollisionFlags
	{
		None = 0,
		Sides = 1,
		Above = 2,
		Below = 4
	}

	public class CharacterController : Collider
	{
		public Vector3 center = Vector3.zero;
		public float radius = 0.5f;
		public float height = 2f;
		public bool isGrounded { get; private set; }

		internal override Vector3 LocalCenter() { return center; }
		internal override Vector3 LocalSize() { return new Vector3(radius * 2f, height, radius * 2f); }

		// Moves by the motion, standing on what it would sink into.
		public CollisionFlags Move(Vector3 motion)
		{
			// Unlike Unity's CharacterController, side and ceiling contacts are not resolved, so
			// Below is the only flag ever returned.
			transform.position += motion;
			isGrounded = motion.y <= 0f && Physics.StandOnGround(this);
			return isGrounded ? CollisionFlags.Below : CollisionFlags.None;
		}
	}

	public class Rigidbody : Component
	{
		public bool useGravity = true;
		public bool isKinematic;
		public Vector3 velocity = Vector3.zero;
	}

	public class Collision
	{
		public readonly Collider collider;

		public Collision(Collider other)
		{
			collider = other;
		}

		public GameObject gameObject
		{
			get { return collider.gameObject; }
		}
	}
}
