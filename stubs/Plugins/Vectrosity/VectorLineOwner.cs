// Stand-in helper for Vectrosity (asset-store line-drawing library, not on NuGet): the component VectorManager puts
// on an object to keep its line; the line ends with the object.
using UnityEngine;

namespace Vectrosity
{
	public class VectorLineOwner : MonoBehaviour
	{
		public VectorLine line;

		void OnDestroy()
		{
			if (line != null) line.drawn3DAuto = false;
		}
	}
}
