using UnityEngine;

namespace ZaldaLio
{
	/// <summary>
	/// A sound heard around pos, kept in GD.NoiseList. time is its remaining life in frames:
	/// GD.UpdateNoises takes time.AppSpeed off each call and drops it below 0.
	/// </summary>
	public class Noise
	{
		public Vector2 pos;
		public float radius;
		public float time;
		public Actor source;

		public Noise(Vector2 pos, float radius, float time, Actor source = null)
		{
			this.pos = pos;
			this.radius = radius;
			this.time = time;
			this.source = source;
		}
	}
}
