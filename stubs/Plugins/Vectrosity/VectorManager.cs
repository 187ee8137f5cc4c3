// Stand-in for Vectrosity's VectorManager (asset-store line-drawing library, not on NuGet): ties a line to a
// GameObject; nothing is drawn.
using UnityEngine;

namespace Vectrosity
{
	public static class VectorManager
	{
		public static void ObjectSetup(GameObject go, VectorLine line, Visibility visibility = Visibility.Dynamic, Brightness brightness = Brightness.None)
		{
		}
	}
}
