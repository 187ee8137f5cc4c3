/*
 * When the accumulated timer exceeds DestroyTime*1000 (40000 by default), zeroes emission on every
 * child particle system, disables any DamageArea, and destroys the object directly or, if
 * particles exist, adds it to GD.DestroyList.
 */
using UnityEngine;
using System.Linq;
using UnityEngine.AI;

namespace ZaldaLio
{
class DestroyTimer : MonoBehaviour 
{
	public float DestroyTime=40;
	public float Timer=0;
	
	void Update(){
	Timer+=time.AppSpeed*16.666f;
	if (Timer>DestroyTime*1000)
	{
	ParticleSystem[] PS=GetComponentsInChildren<ParticleSystem>();
	foreach (ParticleSystem P in PS){
	ParticleSystem.EmissionModule EMP=P.emission;
	EMP.rate=0;
	}
	
	if (PS.Count()==0)
	Destroy(gameObject);
	else
	GD.DestroyList.Add(gameObject);
	
	DamageArea D=GetComponent<DamageArea>();
	if (D!=null) D.enabled=false;
	}
	}
}
}
