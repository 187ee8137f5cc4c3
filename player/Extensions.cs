// The host's example for the two helper libraries: each public method on data it makes, with its result.
using System.Globalization;
using System.IO;
using ProGrids;
using ProGroups;
using UnityEngine;

namespace Player
{
	public static class Extensions
	{
		/// <summary>
		/// Wraps the elements' own text, joined by ", ", in brackets: { 1, 2, 3 } prints as "[1, 2,
		/// 3]".
		/// </summary>
		static string List<T>(T[] a)
		{
			return "[" + string.Join(", ", a) + "]";
		}

		/// <summary>
		/// Prints each call with its result, one line per call. The ArrayExt calls all act on the
		/// one array n in turn, so each line shows the array after every step before it.
		/// </summary>
		public static void Run(TextWriter o)
		{
			GameObject cam = new GameObject("Camera");
			cam.tag = "MainCamera";
			Camera camera = cam.AddComponent<Camera>();
			Transform a = new GameObject("A").transform, b = new GameObject("B").transform, c = new GameObject("C").transform;
			Transform[] ab = { a, b };
			o.WriteLine("PGExtensions.Contains([A, B], B) = " + ab.Contains(b));
			o.WriteLine("PGExtensions.Contains([A, B], C) = " + ab.Contains(c));
			// The invariant culture keeps the decimal point a dot whatever the machine's locale.
			o.WriteLine("PGExtensions.Sum((1, 2, 3.5)) = " + new Vector3(1f, 2f, 3.5f).Sum().ToString(CultureInfo.InvariantCulture));
			o.WriteLine("PGExtensions.InFrustum(camera, (0, 0, 10)) = " + camera.InFrustum(new Vector3(0f, 0f, 10f)));
			o.WriteLine("PGExtensions.InFrustum(camera, (0, 0, -10)) = " + camera.InFrustum(new Vector3(0f, 0f, -10f)));
			o.WriteLine("PGExtensions.InFrustum(camera, (50, 0, 10)) = " + camera.InFrustum(new Vector3(50f, 0f, 10f)));

			int[] n = { 1, 2, 3 };
			// The calls take the array by ref so they can put a resized array in n. After this
			// step the value 2 is in the array twice, so the Remove line below shows how many
			// copies go.
			ArrayExt.Add(ref n, 2);
			o.WriteLine("ArrayExt.Add([1, 2, 3], 2) = " + List(n));
			ArrayExt.AddRange(ref n, new[] { 5, 6 });
			o.WriteLine("ArrayExt.AddRange(.., [5, 6]) = " + List(n));
			ArrayExt.Remove(ref n, 2);
			o.WriteLine("ArrayExt.Remove(.., 2) = " + List(n));
			ArrayExt.Remove(ref n, new[] { 1, 6 });
			o.WriteLine("ArrayExt.Remove(.., [1, 6]) = " + List(n));
			ArrayExt.RemoveAt(ref n, 0);
			o.WriteLine("ArrayExt.RemoveAt(.., 0) = " + List(n));
		}
	}
}
