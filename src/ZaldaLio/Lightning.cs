using UnityEngine;

namespace ZaldaLio
{
	/// <summary>
	/// One lightning bolt drawn with the LineRenderer of this object (added when missing).
	/// Create(from, to) shapes a jagged line between the two points; it flickers to a new shape
	/// every Flicker seconds and is hidden after LifeTime seconds.
	/// </summary>
	public class Lightning : MonoBehaviour
	{
		public int Segments = 12;
		// Largest sideways offset of a joint, as a share of the bolt length.
		public float Jaggedness = 0.08f;
		public float LifeTime = 0.3f;
		public float Flicker = 0.05f;

		LineRenderer line;
		Vector3 from;
		Vector3 to;
		float life;
		float flickTime;

		public void Create(Vector3 from, Vector3 to)
		{
			this.from = from;
			this.to = to;
			life = LifeTime;
			flickTime = Flicker;
			if (line == null)
				line = GetComponent<LineRenderer>();
			if (line == null)
				line = gameObject.AddComponent<LineRenderer>();
			Shape();
			line.enabled = true;
		}

		void Shape()
		{
			int n = Mathf.Max(1, Segments);
			float off = Vector3.Distance(from, to) * Jaggedness;
			Vector3[] points = new Vector3[n + 1];
			for (int i = 0; i <= n; i++)
			{
				points[i] = Vector3.Lerp(from, to, (float)i / n);
				// Both ends stay on the given points.
				if (i > 0 && i < n)
					points[i] += new Vector3(Random.Range(-off, off), Random.Range(-off, off), Random.Range(-off, off));
			}
			line.SetPositions(points);
		}

		void Update()
		{
			if (line == null || life <= 0)
				return;
			life -= Time.deltaTime;
			if (life <= 0)
			{
				line.enabled = false;
				return;
			}
			flickTime -= Time.deltaTime;
			if (flickTime <= 0)
			{
				flickTime = Flicker;
				Shape();
			}
		}
	}
}
