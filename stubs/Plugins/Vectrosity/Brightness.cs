// Stand-in for Vectrosity's Brightness (asset-store line-drawing library, not on NuGet): whether a line tied to an
// object fades with distance.
namespace Vectrosity
{
	public enum Brightness
	{
		Fog,
		None
	}
}
