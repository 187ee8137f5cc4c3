// Stand-in for NGUI's UISprite (asset-store GUI library, not on NuGet): a widget that shows a named sprite of an
// atlas; nothing is drawn, the name is kept.
public class UISprite : UIWidget
{
	public string spriteName = "";
}
