// Stand-in for the namespace mattmc3.Common.Collections.Generic (asset-store / third-party library, not on NuGet): the game only imports it, so one
// internal placeholder type makes the using resolve.
namespace mattmc3.Common.Collections.Generic
{
	internal static class NamespacePlaceholder
	{
	}
}
