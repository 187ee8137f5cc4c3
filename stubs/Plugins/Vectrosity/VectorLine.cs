// Stand-in for Vectrosity's VectorLine (asset-store line-drawing library, not on NuGet): a set of line segments
// (each pair of points is one segment); nothing is drawn.
using System.Collections.Generic;
using UnityEngine;

namespace Vectrosity
{
	public class VectorLine
	{
		public VectorLine(string name, List<Vector3> points, Texture texture, float width)
		{
		}

		public void Draw3DAuto()
		{
		}
	}
}
