// Stand-in for Vectrosity's VectorManager (asset-store line-drawing library, not on NuGet): ties a line to a
// GameObject, so that it lasts as long as the object does.
using UnityEngine;

namespace Vectrosity
{
	public static class VectorManager
	{
		public static void ObjectSetup(GameObject go, VectorLine line, Visibility visibility = Visibility.Dynamic, Brightness brightness = Brightness.None)
		{
			line.gameObject = go;
			line.visibility = visibility;
			line.brightness = brightness;
			VectorLineOwner owner = go.GetComponent<VectorLineOwner>();
			if (owner == null) owner = go.AddComponent<VectorLineOwner>();
			owner.line = line;
		}
	}
}
