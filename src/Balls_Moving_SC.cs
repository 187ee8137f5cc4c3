/*
 * Moves the object back and forth along its local Z axis around the position it had at Start.
 */
using UnityEngine;

public class Balls_Moving_SC : MonoBehaviour {
	
	private Vector3 stPos;
	public float minMaxDistance = 3.5f;
	public float distPerSec = 2.5f;
	private float mult = 1;
	
	void Start () 
	{
		stPos = gameObject.transform.position;
	}
	
	void Update () 
	{
		float d = (gameObject.transform.position - stPos).magnitude;
		// Once the object is farther than minMaxDistance from stPos, mult flips sign so that the
		// next Translate heads the other way.
		if ( d > minMaxDistance ) 
		{
			if ( mult > 0 )
			{
				mult = -1;
			}
			else
			{
				mult = 1;
			}
		}
		gameObject.transform.Translate(0, 0, mult*Time.deltaTime*distPerSec);
	}
}
