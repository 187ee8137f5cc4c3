// Stand-in for Unity's Camera, RenderTexture and Gizmos (headless engine replacement): nothing is rendered; the
// camera projects points as a pinhole or orthographic camera of its transform, onto the screen or its target texture.
namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public float fieldOfView = 60f;
		public float nearClipPlane = 0.3f;
		public float farClipPlane = 1000f;
		public bool orthographic;
		public float orthographicSize = 5f;
		// The texture the camera draws into (set in the scene); its pixels replace the screen's for projections.
		public RenderTexture targetTexture;

		float PixelWidth
		{
			get { return targetTexture != null ? targetTexture.width : Screen.width; }
		}

		float PixelHeight
		{
			get { return targetTexture != null ? targetTexture.height : Screen.height; }
		}

		// Nothing is drawn: the target keeps its pixels; the camera's scripts get OnPostRender as after a render.
		public void Render()
		{
			EngineLoop.SendToObject(gameObject, "OnPostRender");
		}

		public float aspect
		{
			get { return PixelWidth / PixelHeight; }
		}

		public static Camera main
		{
			get
			{
				foreach (GameObject go in EngineLoop.Scene)
					if (go.tag == "MainCamera" && go.activeInHierarchy)
					{
						Camera c = go.GetComponent<Camera>();
						if (c != null && c.enabled) return c;
					}
				return null;
			}
		}

		// x and y from 0 to 1 across the view, z the distance in front of the camera.
		public Vector3 WorldToViewportPoint(Vector3 position)
		{
			Vector3 p = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			float halfH = orthographic ? orthographicSize : Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad) * p.z;
			if (halfH == 0f) return new Vector3(0.5f, 0.5f, p.z);
			return new Vector3(p.x / (halfH * aspect) * 0.5f + 0.5f, p.y / halfH * 0.5f + 0.5f, p.z);
		}

		// A ray from the near plane through the screen point (pixels, origin bottom left).
		public Ray ScreenPointToRay(Vector3 pos)
		{
			float x = pos.x / PixelWidth * 2f - 1f, y = pos.y / PixelHeight * 2f - 1f;
			Quaternion r = transform.rotation;
			if (orthographic)
				return new Ray(transform.position + r * new Vector3(x * orthographicSize * aspect, y * orthographicSize, nearClipPlane), r * Vector3.forward);
			float h = Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
			Vector3 d = r * new Vector3(x * h * aspect, y * h, 1f);
			return new Ray(transform.position + d * nearClipPlane, d);
		}

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 v = WorldToViewportPoint(position);
			return new Vector3(v.x * PixelWidth, v.y * PixelHeight, v.z);
		}
	}

	public class RenderTexture : Texture
	{
		public int width, height;

		public RenderTexture(int width, int height, int depth)
		{
			this.width = width;
			this.height = height;
		}
	}

	public static class Gizmos
	{
		public static Color color;
		public static Matrix4x4 matrix = Matrix4x4.identity;

		public static void DrawLine(Vector3 from, Vector3 to)
		{
		}
	}
}
