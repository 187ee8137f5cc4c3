// Stand-in for NGUI's UITexture (asset-store GUI library, not on NuGet): a widget that shows a texture; it keeps the
// texture and hands out its draw call, whose material carries the tint.
using UnityEngine;

public class UITexture : UIWidget
{
	public Texture mainTexture;

	UIDrawCall drawCallValue;

	// One draw call per widget; a copy made by Instantiate gets its own.
	public UIDrawCall drawCall
	{
		get
		{
			if (drawCallValue == null || drawCallValue.owner != this) drawCallValue = new UIDrawCall(this);
			return drawCallValue;
		}
	}
}
