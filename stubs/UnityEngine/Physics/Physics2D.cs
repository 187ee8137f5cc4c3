// Stand-in for Unity's 2D physics queries (headless engine replacement): point and segment tests against box and circle colliders.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Physics2D
	{
		public const int IgnoreRaycastLayer = 1 << 2;
		public const int DefaultRaycastLayers = ~IgnoreRaycastLayer;
		// As in Unity: a segment that starts inside a collider hits it at distance 0.
		public static bool queriesStartInColliders = true;

		// World shapes are taken at the first query of a frame and again after a 2D collider is made or resized (Unity
		// without autoSyncTransforms behaves alike), then binned in squares of Cell units so a query tests only its
		// neighbours. Active, enabled, layer and destroyed are read at query time.
		const float Cell = 8f;
		static readonly Dictionary<long, List<Shape>> grid = new Dictionary<long, List<Shape>>();
		static readonly List<Shape> wide = new List<Shape>();
		static bool dirty = true;
		static int builtFrame = -1, stamp;

		internal static void Changed()
		{
			dirty = true;
		}

		public static Collider2D OverlapPoint(Vector2 point, int layerMask)
		{
			Build();
			List<Shape> cell;
			if (grid.TryGetValue(Key(Index(point.x), Index(point.y)), out cell))
				foreach (Shape s in cell)
					if (Live(s.col, layerMask) && s.Contains(point.x, point.y)) return s.col;
			foreach (Shape s in wide)
				if (Live(s.col, layerMask) && s.Contains(point.x, point.y)) return s.col;
			return null;
		}

		public static RaycastHit2D Linecast(Vector2 start, Vector2 end)
		{
			return Linecast(start, end, DefaultRaycastLayers);
		}

		// The nearest collider along the segment; collider is null when nothing is hit.
		public static RaycastHit2D Linecast(Vector2 start, Vector2 end, int layerMask)
		{
			Build();
			stamp++;
			float dx = end.x - start.x, dy = end.y - start.y, len = Mathf.Sqrt(dx * dx + dy * dy);
			Shape best = null;
			float bestT = 2f;
			Scan(wide, start, dx, dy, layerMask, ref best, ref bestT);
			int x0 = Index(Mathf.Min(start.x, end.x)), x1 = Index(Mathf.Max(start.x, end.x));
			int y0 = Index(Mathf.Min(start.y, end.y)), y1 = Index(Mathf.Max(start.y, end.y));
			if ((long)(x1 - x0 + 1) * (y1 - y0 + 1) > 4096)
				foreach (List<Shape> l in grid.Values) Scan(l, start, dx, dy, layerMask, ref best, ref bestT);
			else
				for (int x = x0; x <= x1; x++)
					for (int y = y0; y <= y1; y++)
					{
						// Skips squares whose centre is farther from the line than half their diagonal.
						float px = (x + 0.5f) * Cell - start.x, py = (y + 0.5f) * Cell - start.y;
						if (Mathf.Abs(dx * py - dy * px) > Cell * 0.71f * len) continue;
						List<Shape> l;
						if (grid.TryGetValue(Key(x, y), out l)) Scan(l, start, dx, dy, layerMask, ref best, ref bestT);
					}
			RaycastHit2D hit = new RaycastHit2D();
			if (best == null) return hit;
			hit.collider = best.col;
			return hit;
		}

		static void Scan(List<Shape> list, Vector2 a, float dx, float dy, int mask, ref Shape best, ref float bestT)
		{
			foreach (Shape s in list)
			{
				if (s.seen == stamp) continue;
				s.seen = stamp;
				if (!Live(s.col, mask) || (!queriesStartInColliders && s.Contains(a.x, a.y))) continue;
				float t = s.Enter(a.x, a.y, dx, dy);
				if (t >= 0f && t < bestT)
				{
					bestT = t;
					best = s;
				}
			}
		}

		static bool Live(Collider2D c, int mask)
		{
			GameObject go = c.gameObject;
			return !c.destroyed && c.enabledValue && ((mask >> go.layer) & 1) != 0 && !go.destroyed && go.activeInHierarchy;
		}

		static void Build()
		{
			if (!dirty && builtFrame == Time.frameCount) return;
			dirty = false;
			builtFrame = Time.frameCount;
			grid.Clear();
			wide.Clear();
			foreach (GameObject go in EngineLoop.Scene)
				foreach (Component c in go.components)
					if (!c.destroyed && (c is BoxCollider2D || c is CircleCollider2D)) Add(new Shape((Collider2D)c));
		}

		static void Add(Shape s)
		{
			if (!(s.ex <= 16f * Cell && s.ey <= 16f * Cell))
			{
				wide.Add(s);
				return;
			}
			for (int x = Index(s.cx - s.ex); x <= Index(s.cx + s.ex); x++)
				for (int y = Index(s.cy - s.ey); y <= Index(s.cy + s.ey); y++)
				{
					List<Shape> l;
					if (!grid.TryGetValue(Key(x, y), out l)) grid[Key(x, y)] = l = new List<Shape>();
					l.Add(s);
				}
		}

		static int Index(float v)
		{
			return (int)Math.Floor(v / Cell);
		}

		static long Key(int x, int y)
		{
			return ((long)x << 32) ^ (uint)y;
		}

		// A collider in world XY: a circle (centre, r) or a parallelogram (centre, half axes u and v).
		sealed class Shape
		{
			public readonly Collider2D col;
			public readonly bool circle;
			public readonly float cx, cy, ux, uy, vx, vy, r, det, ex, ey;
			public int seen;

			public Shape(Collider2D c)
			{
				col = c;
				Matrix4x4 m = c.transform.localToWorldMatrix;
				Vector3 o = m.MultiplyPoint3x4(c.offset);
				cx = o.x;
				cy = o.y;
				CircleCollider2D round = c as CircleCollider2D;
				if (round != null)
				{
					Vector3 s = c.transform.lossyScale;
					circle = true;
					r = Mathf.Abs(round.radius) * Mathf.Max(Mathf.Abs(s.x), Mathf.Abs(s.y));
					ex = ey = r;
					return;
				}
				Vector2 h = ((BoxCollider2D)c).size * 0.5f;
				Vector3 u = m.MultiplyVector(new Vector3(h.x, 0f, 0f)), v = m.MultiplyVector(new Vector3(0f, h.y, 0f));
				ux = u.x; uy = u.y; vx = v.x; vy = v.y;
				det = ux * vy - uy * vx;
				ex = Mathf.Abs(ux) + Mathf.Abs(vx);
				ey = Mathf.Abs(uy) + Mathf.Abs(vy);
			}

			public bool Contains(float px, float py)
			{
				float dx = px - cx, dy = py - cy;
				if (circle) return dx * dx + dy * dy <= r * r;
				if (det == 0f) return false;
				return Mathf.Abs((dx * vy - dy * vx) / det) <= 1f && Mathf.Abs((ux * dy - uy * dx) / det) <= 1f;
			}

			// The fraction of the segment a + t d (t in 0..1) where it enters the shape, or -1.
			public float Enter(float ax, float ay, float dx, float dy)
			{
				float fx = ax - cx, fy = ay - cy;
				if (circle)
				{
					float c = fx * fx + fy * fy - r * r;
					if (c <= 0f) return 0f;
					float a = dx * dx + dy * dy, b = fx * dx + fy * dy, disc = b * b - a * c;
					if (a == 0f || b >= 0f || disc < 0f) return -1f;
					float t = (-b - Mathf.Sqrt(disc)) / a;
					return t <= 1f ? t : -1f;
				}
				if (det == 0f) return -1f;
				// In the box's own coordinates (each axis -1..1) the segment is clipped against the square.
				float lo = 0f, hi = 1f;
				if (!Clip((fx * vy - fy * vx) / det, (dx * vy - dy * vx) / det, ref lo, ref hi)) return -1f;
				if (!Clip((ux * fy - uy * fx) / det, (ux * dy - uy * dx) / det, ref lo, ref hi)) return -1f;
				return lo;
			}

			static bool Clip(float p, float d, ref float lo, ref float hi)
			{
				if (d == 0f) return Mathf.Abs(p) <= 1f;
				float t1 = (-1f - p) / d, t2 = (1f - p) / d;
				lo = Mathf.Max(lo, Mathf.Min(t1, t2));
				hi = Mathf.Min(hi, Mathf.Max(t1, t2));
				return lo <= hi;
			}
		}
	}

	public class Collider2D : Behaviour
	{
		Vector2 offsetValue = Vector2.zero;

		internal Collider2D()
		{
			Physics2D.Changed();
		}

		public Vector2 offset
		{
			get { return offsetValue; }
			set { offsetValue = value; Physics2D.Changed(); }
		}
	}

	public class BoxCollider2D : Collider2D
	{
		Vector2 sizeValue = Vector2.one;

		public Vector2 size
		{
			get { return sizeValue; }
			set { sizeValue = value; Physics2D.Changed(); }
		}
	}

	public class CircleCollider2D : Collider2D
	{
		float radiusValue = 0.5f;

		public float radius
		{
			get { return radiusValue; }
			set { radiusValue = value; Physics2D.Changed(); }
		}
	}

	public struct RaycastHit2D
	{
		public Collider2D collider { get; internal set; }
	}
}
