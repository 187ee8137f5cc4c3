// Stand-in for Unity's renderers, materials, shaders and textures (headless engine replacement): nothing is drawn;
// materials keep the colours and values set on them.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Shader : Object
	{
		public static Shader Find(string name)
		{
			return new Shader { name = name };
		}
	}

	public class Texture : Object
	{
	}

	public class Material : Object
	{
		Dictionary<string, object> values = new Dictionary<string, object>();
		public Shader shader;
		public Texture mainTexture;
		public Vector2 mainTextureScale = Vector2.one;

		public Material(Shader shader)
		{
			this.shader = shader;
		}

		public Material(Material source)
		{
			shader = source.shader;
			mainTexture = source.mainTexture;
			mainTextureScale = source.mainTextureScale;
			values = new Dictionary<string, object>(source.values);
		}

		internal Material() : this((Shader)null)
		{
		}

		public Color color
		{
			get { return GetColor("_Color"); }
			set { SetColor("_Color", value); }
		}

		public void SetColor(string name, Color value) { values[name] = value; }
		public Color GetColor(string name) { return values.TryGetValue(name, out object v) && v is Color c ? c : Color.white; }
		public void SetFloat(string name, float value) { values[name] = value; }

		internal override Object CloneAsset()
		{
			return new Material(this);
		}
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material sharedMaterial;

		// Unity hands out the renderer's own copy of its material.
		public Material material
		{
			get
			{
				if (sharedMaterial == null) sharedMaterial = new Material((Shader)null);
				else if (!ownMaterial) sharedMaterial = new Material(sharedMaterial);
				ownMaterial = true;
				return sharedMaterial;
			}
			set
			{
				sharedMaterial = value;
				ownMaterial = false;
			}
		}

		bool ownMaterial;

		public Material[] materials
		{
			get { return new[] { material }; }
		}

		public Bounds bounds
		{
			get { return new Bounds(transform.position, Vector3.Scale(Vector3.one, transform.lossyScale)); }
		}
	}

	public class MeshRenderer : Renderer
	{
	}

	public class SkinnedMeshRenderer : Renderer
	{
	}
}

namespace UnityEngine
{
	public class Font : Object
	{
	}

	public class LineRenderer : Renderer
	{
		public void SetPositions(Vector3[] points)
		{
		}
	}

	public enum LightShadows
	{
		None,
		Hard,
		Soft
	}

	public class Light : Behaviour
	{
		public Color color = Color.white;
		public float intensity = 1f;
		public LightShadows shadows;
	}

	public static class RenderSettings
	{
		public static Color ambientLight = new Color(0.2f, 0.2f, 0.2f, 1f);
		public static float ambientIntensity = 1f;
	}
}
