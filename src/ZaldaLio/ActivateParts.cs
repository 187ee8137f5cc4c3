/*
 * Hides a model by disabling the SkinnedMeshRenderer and MeshRenderer on each direct child of this
 * object; the children themselves stay active.
 */
using UnityEngine;
using col = ZaldaLio.col;

namespace ZaldaLio
{
public class ActivateParts : MonoBehaviour 
{
	public int headnum;
	public int hairnum;
	
	public void Show(Actor a)
	{
	}
	
	public void Hide(Actor a)
	{
	// Only immediate children are visited; grandchildren keep their renderers.
	for (int i=0;i<this.transform.childCount;i++){
	GameObject child=transform.GetChild(i).gameObject;
	if (child.GetComponent<SkinnedMeshRenderer>()!=null)
	child.GetComponent<SkinnedMeshRenderer>().enabled=false;
	if (child.GetComponent<MeshRenderer>()!=null)
	child.GetComponent<MeshRenderer>().enabled=false;
	}
	}
}
}
