/*
 * Extension helpers for a membership test on a Transform array, summing a vector's three
 * components, and checking whether a world point lies in a camera's view.
 */
using UnityEngine;

namespace ProGrids
{
	public static class PGExtensions
	{
		public static bool Contains(this Transform[] t_arr, Transform t)
		{
			for(int i = 0; i < t_arr.Length; i++)
				if(t_arr[i] == t)
					return true;
			return false;
		}

		public static float Sum(this Vector3 v)
		{
			return v[0] + v[1] + v[2];
		}

		public static bool InFrustum(this Camera cam, Vector3 point)
		{
			Vector3 sp = cam.WorldToViewportPoint(point);
			// Viewport x and y in 0..1 mean the point is on screen, and z >= 0 rules out points
			// behind the camera.
			return (sp.x >= 0f) && (sp.x <= 1f) && (sp.y >= 0f) && (sp.y <= 1f) && (sp.z >= 0f);
		}
	}
}
