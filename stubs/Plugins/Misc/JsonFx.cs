// Stand-in for the namespace JsonFx.Json (asset-store / third-party library, not on NuGet): the game only imports it, so one
// internal placeholder type makes the using resolve.
namespace JsonFx.Json
{
	internal static class NamespacePlaceholder
	{
	}
}
