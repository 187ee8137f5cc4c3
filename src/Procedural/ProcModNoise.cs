/*
 * Displaces each vertex along its direction from the origin by simplex noise sampled at the vertex
 * position times scale, with amp setting the strength per axis. The seed is passed to the noise
 * generator before each sample, and LastSettings reports edits to seed, scale and amp.
 */
using UnityEngine;

namespace Procedural
{
	[ExecuteInEditMode]
	[AddComponentMenu("Procedural/Rocks/Modifiers/Modifier - Noise")]
	public class ProcModNoise : ProcMod
	{
		private LastSettings lastSettings;

		public int seed;
		public float scale = 1f;
		public Vector3 amp = new Vector3(0.2f, 0.2f, 0.2f);

		private SimplexNoise simplexNoise = new SimplexNoise();

		public override Vector3 ModifyVertice(Vector3 vertex)
		{
			Vector3 noise = ApplyNoise(vertex * scale) * amp;
			// Vector3.Scale applies each axis's noise to that axis of the direction, and a vertex
			// at the origin has a zero direction, so it stays put.
			return (vertex + Vector3.Scale(vertex.normalized, noise));
		}

		private float ApplyNoise(Vector3 v)
		{
			if (simplexNoise.seed != seed)
			{
				simplexNoise.seed = seed;
			}
			return simplexNoise.Noise(v.x, v.y, v.z);
		}

		public override bool ValueChanged()
		{
			return lastSettings.Changed(this);
		}

		struct LastSettings
		{
			public int seed;
			public float scale;
			public Vector3 amp;

			public bool Changed(ProcModNoise obj)
			{
				bool changed = false;

				if(seed != obj.seed)
				{
					this.seed = obj.seed;
					changed = true;
				}

				if(scale != obj.scale)
				{
					this.scale = obj.scale;
					changed = true;
				}

				if(amp != obj.amp)
				{
					this.amp = obj.amp;
					changed = true;
				}

				return changed;
			}
		}	
	}
}
