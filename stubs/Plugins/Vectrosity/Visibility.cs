// Stand-in for Vectrosity's Visibility (asset-store line-drawing library, not on NuGet): when a line tied to an object
// is drawn.
namespace Vectrosity
{
	public enum Visibility
	{
		Dynamic,
		Static,
		Always,
		None
	}
}
