// Stand-in for Unity's Terrain (headless engine replacement): nothing is drawn; the data keeps what the game pushes
// to it (heights, paint and detail layers, prototypes).
namespace UnityEngine
{
	public enum DetailRenderMode
	{
		GrassBillboard,
		VertexLit,
		Grass
	}

	public class Terrain : Behaviour
	{
		public TerrainData terrainData = new TerrainData();
	}

	public class TerrainData : Object
	{
		public int heightmapResolution = 257;
		public Vector3 size = new Vector3(256f, 600f, 256f);
		public SplatPrototype[] splatPrototypes = new SplatPrototype[0];
		public DetailPrototype[] detailPrototypes = new DetailPrototype[0];
		public float[,] heights;
		public float[,,] alphamaps;
		public readonly System.Collections.Generic.Dictionary<int, int[,]> detailLayers = new System.Collections.Generic.Dictionary<int, int[,]>();

		// Size of one heightmap cell; y is the height that a stored 1 stands for.
		public Vector3 heightmapScale
		{
			get { return new Vector3(size.x / (heightmapResolution - 1), size.y, size.z / (heightmapResolution - 1)); }
		}

		public void SetHeights(int xBase, int yBase, float[,] h)
		{
			heights = (float[,])h.Clone();
		}

		public void SetHeightsDelayLOD(int xBase, int yBase, float[,] h)
		{
			SetHeights(xBase, yBase, h);
		}

		public void SetAlphamaps(int x, int y, float[,,] map)
		{
			alphamaps = (float[,,])map.Clone();
		}

		public void SetDetailLayer(int xBase, int yBase, int layer, int[,] details)
		{
			detailLayers[layer] = (int[,])details.Clone();
		}
	}

	public class SplatPrototype
	{
		public Texture2D texture;
		public Vector2 tileSize = new Vector2(15f, 15f);
		public float metallic;
		public float smoothness;
	}

	public class DetailPrototype
	{
		public Texture2D prototypeTexture;
		public DetailRenderMode renderMode;
		public Color healthyColor = Color.white;
		public Color dryColor = Color.white;
		public float minWidth = 1f, maxWidth = 2f, minHeight = 1f, maxHeight = 2f;
	}
}
