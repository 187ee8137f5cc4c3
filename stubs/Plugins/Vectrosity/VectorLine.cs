// Stand-in for Vectrosity's VectorLine (asset-store line-drawing library, not on NuGet): a set of line segments
// (each pair of points is one segment); nothing is drawn, the points and settings are kept.
using System.Collections.Generic;
using UnityEngine;

namespace Vectrosity
{
	public class VectorLine
	{
		public string name;
		public List<Vector3> points;
		public Texture texture;
		public float width;
		// Draw3DAuto was called: the line is redrawn in 3D every frame, until its object is destroyed.
		public bool drawn3DAuto;
		// The object the line lives with (VectorManager.ObjectSetup); the line is gone once that object is destroyed.
		public GameObject gameObject;
		public Visibility visibility = Visibility.Dynamic;
		public Brightness brightness = Brightness.None;

		public VectorLine(string name, List<Vector3> points, Texture texture, float width)
		{
			this.name = name;
			this.points = points;
			this.texture = texture;
			this.width = width;
		}

		public void Draw3DAuto()
		{
			drawn3DAuto = true;
		}
	}
}
