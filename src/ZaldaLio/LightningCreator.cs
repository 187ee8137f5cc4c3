/*
 * On Awake, creates the child Lightning from mt.rndV3(start, distmax) to the zero vector and plays
 * sound at volume.
 */
using UnityEngine;
using mt=ZaldaLio.mt;

namespace ZaldaLio
{
public class LightningCreator : MonoBehaviour {
	public Vector3 start=new Vector3(0,10,0);
	public float distmax;
	public string sound="LightningThunder";
	public float volume;

	void Awake()
	{
	GetComponentInChildren<Lightning>().Create(mt.rndV3(start,distmax),new Vector3());

	snd.Play(sound,volume);
	}
}
}
