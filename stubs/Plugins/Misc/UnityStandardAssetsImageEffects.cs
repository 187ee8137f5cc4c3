// Stand-in for the namespace UnityStandardAssets.ImageEffects (asset-store / third-party library, not on NuGet): the game only imports it, so one
// internal placeholder type makes the using resolve.
namespace UnityStandardAssets.ImageEffects
{
	internal static class NamespacePlaceholder
	{
	}
}
