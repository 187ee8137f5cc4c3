/*
 * Two tests: one checks that each triangle of the unwrapped rock mesh keeps its UVs inside one
 * cell of a 3-by-2 grid, away from the cell edges; the other checks Camera.InFrustum at points
 * just inside, just outside and behind the view.
 */
using System.Collections.Generic;
using ProGrids;
using UnityEngine;
using Xunit;

namespace Tests
{
	public class ProceduralTests
	{
		[Fact]
		public void UnwrappedSidesKeepToSixSeparateCells()
		{
			Scene s = new Scene("rock").Do("set Rock uvMapping Unwrap", "set Rock uvSpacing 0.1", "frames 1");
			Mesh mesh = s.Get<MeshFilter>("Rock").mesh;
			HashSet<int> cells = new HashSet<int>();
			int[] t = mesh.triangles;
			for (int i = 0; i < t.Length; i += 3)
			{
				int cell = -1;
				for (int k = 0; k < 3; k++)
				{
					Vector2 uv = mesh.uv[t[i + k]];
					// A UV of (0.5, 0.3) gives col 1, row 0, cell 1.
					int col = Mathf.FloorToInt(uv.x * 3f), row = Mathf.FloorToInt(uv.y * 2f);
					// Half the spacing stays free on each side of every cell edge.
					Assert.InRange(uv.x * 3f - col, 0.15f - 1e-4f, 0.85f + 1e-4f);
					// Cells are 0.5 high, so the same 0.05 gap is 0.1 of a cell here.
					Assert.InRange(uv.y * 2f - row, 0.1f - 1e-4f, 0.9f + 1e-4f);
					// All three corners of a triangle must land in the same cell.
					Assert.True(cell == -1 || cell == row * 3 + col);
					cell = row * 3 + col;
				}
				cells.Add(cell);
			}
			Assert.Equal(6, cells.Count);
		}

		[Fact]
		public void InFrustumCountsTheViewportEdgesAndNothingBehind()
		{
			Camera cam = new GameObject("Camera").AddComponent<Camera>();
			// At depth 10 with a 60-degree vertical view, halfH is about 5.77, and halfW is about
			// 10.26 at a 1920 by 1080 aspect.
			float halfH = Mathf.Tan(30f * Mathf.Deg2Rad) * 10f, halfW = halfH * 1920f / 1080f;
			Assert.True(cam.InFrustum(new Vector3(halfW * 0.999f, -halfH * 0.999f, 10f)));
			Assert.False(cam.InFrustum(new Vector3(halfW * 1.01f, 0f, 10f)));
			Assert.False(cam.InFrustum(new Vector3(0f, halfH * 1.01f, 10f)));
			Assert.False(cam.InFrustum(new Vector3(0f, 0f, -1f)));
		}
	}
}
