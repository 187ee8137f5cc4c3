// Stand-in for the namespace JsonSpace (asset-store / third-party library, not on NuGet): the game only imports it, so one
// internal placeholder type makes the using resolve.
namespace JsonSpace
{
	internal static class NamespacePlaceholder
	{
	}
}
