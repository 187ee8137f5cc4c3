// Stand-in for the namespace GridExtensions (asset-store / third-party library, not on NuGet): the game only imports it, so one
// internal placeholder type makes the using resolve.
namespace GridExtensions
{
	internal static class NamespacePlaceholder
	{
	}
}
