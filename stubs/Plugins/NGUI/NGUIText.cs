// Stand-in for NGUI's NGUIText (asset-store GUI library, not on NuGet): only its Alignment enum is used.
public static class NGUIText
{
	public enum Alignment
	{
		Automatic,
		Left,
		Center,
		Right,
		Justified
	}
}
