// Stand-in for the namespace FullSerializer (asset-store / third-party library, not on NuGet): the game only imports it, so one
// internal placeholder type makes the using resolve.
namespace FullSerializer
{
	internal static class NamespacePlaceholder
	{
	}
}
