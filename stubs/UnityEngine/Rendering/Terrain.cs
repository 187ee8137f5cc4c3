// Stand-in for Unity's Terrain (headless engine replacement): nothing is drawn; the data keeps what the game pushes
// to it (heights, paint and detail layers, prototypes), and mouse picking meets the ground at those heights.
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

		// While enabled, mouse picking meets this terrain at the heights the game pushed to it.
		void OnEnable()
		{
			GroundRay.Height = (x, z) => transform.position.y + terrainData.HeightAt(x - transform.position.x, z - transform.position.z);
			GroundRay.Owner = transform;
		}

		void OnDisable()
		{
			GroundRay.Height = null;
			GroundRay.Owner = null;
		}
	}

	public class TerrainData : Object
	{
		public int heightmapResolution = 257;
		public Vector3 size = new Vector3(256f, 600f, 256f);
		public SplatPrototype[] splatPrototypes = new SplatPrototype[0];
		public DetailPrototype[] detailPrototypes = new DetailPrototype[0];
		public float[,] heights;
		public readonly System.Collections.Generic.Dictionary<int, int[,]> detailLayers = new System.Collections.Generic.Dictionary<int, int[,]>();

		// Size of one heightmap cell; y is the height that a stored 1 stands for.
		public Vector3 heightmapScale
		{
			get { return new Vector3(size.x / (heightmapResolution - 1), size.y, size.z / (heightmapResolution - 1)); }
		}

		// Height above the terrain's origin at local (x, z), bilinear between the samples [z, x]; 0 before any heights.
		internal float HeightAt(float x, float z)
		{
			if (heights == null) return 0f;
			Vector3 s = heightmapScale;
			int last = heights.GetLength(0) - 1;
			float fx = Mathf.Clamp(x / s.x, 0f, last), fz = Mathf.Clamp(z / s.z, 0f, last);
			int x0 = Mathf.Min((int)fx, last - 1), z0 = Mathf.Min((int)fz, last - 1);
			float tx = fx - x0, tz = fz - z0;
			float a = Mathf.Lerp(heights[z0, x0], heights[z0, x0 + 1], tx), b = Mathf.Lerp(heights[z0 + 1, x0], heights[z0 + 1, x0 + 1], tx);
			return Mathf.Lerp(a, b, tz) * s.y;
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
