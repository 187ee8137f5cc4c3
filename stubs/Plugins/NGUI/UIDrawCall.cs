// Stand-in for NGUI's UIDrawCall (asset-store GUI library, not on NuGet): the batch a widget is drawn with; only its
// material is kept, so that a colour set on it reads back.
using UnityEngine;

public class UIDrawCall
{
	public Material dynamicMaterial = new Material((Shader)null);

	internal readonly UIWidget owner;

	internal UIDrawCall(UIWidget owner)
	{
		this.owner = owner;
	}
}
