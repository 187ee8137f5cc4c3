// Stand-in for Unity's ParticleSystem (headless engine replacement): it holds its particles and their positions;
// nothing is simulated or drawn. Emit places new particles around the emitter.
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace UnityEngine
{
	public enum ParticleSystemSimulationSpace
	{
		Local = 0,
		World = 1
	}

	public enum ParticleSystemShapeType
	{
		Sphere = 0,
		MeshRenderer = 13
	}

	public class ParticleSystem : Component
	{
		public struct Particle
		{
			public Vector3 position { get; set; }
		}

		public struct MinMaxCurve
		{
			public float constant { get; set; }

			public MinMaxCurve(float constant)
			{
				this.constant = constant;
			}

			public static implicit operator MinMaxCurve(float constant)
			{
				return new MinMaxCurve(constant);
			}
		}

		public struct EmissionModule
		{
			internal ParticleSystem system;

			public MinMaxCurve rate
			{
				get { return system.rate; }
				set { system.rate = value; }
			}
		}

		public struct ShapeModule
		{
			internal ParticleSystem system;

			public ParticleSystemShapeType shapeType
			{
				get { return system.shapeType; }
				set { system.shapeType = value; }
			}

			public MeshRenderer meshRenderer
			{
				get { return system.shapeRenderer; }
				set { system.shapeRenderer = value; }
			}
		}

		readonly List<Particle> particles = new List<Particle>();
		internal MinMaxCurve rate = new MinMaxCurve(10f);
		internal ParticleSystemShapeType shapeType;
		internal MeshRenderer shapeRenderer;

		public ParticleSystemSimulationSpace simulationSpace { get; set; }
		public float startSpeed { get; set; } = 5f;

		public EmissionModule emission
		{
			get { return new EmissionModule { system = this }; }
		}

		public ShapeModule shape
		{
			get { return new ShapeModule { system = this }; }
		}

		public int particleCount
		{
			get { return particles.Count; }
		}

		// New particles within a unit sphere of the emitter: around the origin in local space, around its position in
		// world space.
		public void Emit(int count)
		{
			// Unlike Unity, the shape module, emission rate and startSpeed are ignored. Each new
			// particle lands at a random point in the cube from -1 to 1 on each axis around this
			// centre, and it has no velocity.
			Vector3 centre = simulationSpace == ParticleSystemSimulationSpace.World ? transform.position : Vector3.zero;
			for (int i = 0; i < count; i++)
			{
				Vector3 d = new Vector3(Random.Range(-1f, 1f), Random.Range(-1f, 1f), Random.Range(-1f, 1f));
				particles.Add(new Particle { position = centre + d });
			}
		}

		public int GetParticles(Particle[] into)
		{
			int n = Mathf.Min(into.Length, particles.Count);
			for (int i = 0; i < n; i++) into[i] = particles[i];
			return n;
		}

		public void SetParticles(Particle[] from, int size)
		{
			particles.Clear();
			for (int i = 0; i < size && i < from.Length; i++) particles.Add(from[i]);
		}

		public string Describe()
		{
			StringBuilder sb = new StringBuilder("particles=" + particles.Count + " space=" + simulationSpace);
			foreach (Particle p in particles)
				sb.Append(string.Format(CultureInfo.InvariantCulture, " ({0:0.###},{1:0.###},{2:0.###})", p.position.x, p.position.y, p.position.z));
			return sb.ToString();
		}
	}
}
