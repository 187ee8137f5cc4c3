// Stand-in for NGUI's UILabel (asset-store GUI library, not on NuGet): a text widget; it keeps the text and the
// text settings the game writes (GuiInput reads the typed text back from it).
public class UILabel : UIWidget
{
	public string text = "";
	public int fontSize = 16;
	public NGUIText.Alignment alignment = NGUIText.Alignment.Automatic;
	public bool multiLine = true;
	public int maxLineCount;
}
