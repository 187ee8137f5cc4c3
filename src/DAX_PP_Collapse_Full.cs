/*
 * Each frame, pulls every live particle of the attached ParticleSystem toward the emitter by a
 * fraction of its current offset, so the cloud collapses inward.
 */
using UnityEngine;

public class DAX_PP_Collapse_Full : MonoBehaviour 
{	
	
	private Transform TRANSF;
	private ParticleSystem PS;
	public bool IsWorldSpace;
	public float MagnitifyFactor = 0.5f;
	
	void Start () 
	{
		PS = gameObject.GetComponent<ParticleSystem>();
		TRANSF = transform;
		
		if ( PS.simulationSpace == ParticleSystemSimulationSpace.World )
			IsWorldSpace = true;
		else
			IsWorldSpace = false;
	}
	
	
	void Update () 
	{
 		

		ParticleSystem.Particle[] particles = new ParticleSystem.Particle[ PS.particleCount ];

		int numParticlesAlive = PS.GetParticles(particles);
		
		for (int i = 0; i < numParticlesAlive; i++)
		{
			Vector3 DIR;
			
			// In local simulation space the emitter is the origin, so the offset toward it is just
			// the negated position.
			if (IsWorldSpace)
				DIR = TRANSF.position - particles[i].position;
			else
				DIR = -particles[i].position;
			
			// With MagnitifyFactor 0.5 and deltaTime 0.02, each particle covers 1% of its
			// remaining distance this frame.
			particles[i].position += DIR * Time.deltaTime * MagnitifyFactor;
		}
		
		PS.SetParticles(particles, numParticlesAlive);

        particles = null;
 		
	}		
}
