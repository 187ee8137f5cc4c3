/*
 * Each frame, activates the sibling Activator while party.CheckIfCharNear finds a character within
 * dist (20) of this object, and deactivates it otherwise.
 */
using UnityEngine;
using mt=ZaldaLio.mt;
using col=ZaldaLio.col;
using UnityEngine.AI;

namespace ZaldaLio
{
public class DistanceActivator : MonoBehaviour 
{
	Activator activator;
	float dist=20;

	public void Start()
	{
		activator=GetComponent<Activator>();
	}

	public void Update()
	{
		if (party.CheckIfCharNear(mt.V3toV2(transform.position),dist))
		activator.Activate();
		else
		activator.Deactivate();
	}
}
}
