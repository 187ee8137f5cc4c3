/*
 * Builds a rock mesh by subdividing the six faces of a unit cube into quads, then moves every
 * vertex that shares a lattice corner to one spherified, skewed, noise-displaced position, so the
 * faces stay joined while each keeps its own vertices. LateUpdate clamps the inputs, compares them
 * with a snapshot of the last build, gathers ProcMod components and calls GenerateRock.
 * GenerateRock writes positions, triangles and UVs face by face, with UVs taken from the
 * undeformed cube, then displaces the grouped points, recomputes normals and hands the arrays to
 * the Mesh. The work arrays are kept between builds and reallocated only when their size changes.
 */
using System.Collections.Generic;

using UnityEngine;

namespace Procedural
{
	[RequireComponent( typeof( MeshFilter ), typeof( MeshRenderer ) )]
	[ExecuteInEditMode]
	[AddComponentMenu( "ProceduralRocks/Procedural Rock" )]
	public partial class ProcRock : MonoBehaviour
	{
		public enum UVMapping { Box, Unwrap }
		public enum TileMode { None, Regular, Scalable }


		/// <summary>
		/// Copy of the settings used by the last build; it starts zeroed, so the first Changed call
		/// always reports a change because the segment counts are clamped to at least 1 before it
		/// runs.
		/// </summary>
		private LastSettings lastSettings;


		/// <summary>
		/// Mirrors the public build settings field for field, so that a change to any of them can
		/// be spotted without keeping the previous values elsewhere.
		/// </summary>
		private struct LastSettings
		{
			public bool bRealtimeUpdate;
			public bool bOptimizeVertices;

			public int widthSegments;
			public int lengthSegments;
			public int heightSegments;
			public Vector3 size;
			public Vector3 skew;

			public float normalSmooth;
			public float spherify;


			public bool noiseEnable0;
			public bool noiseEnable1;
			public bool noiseEnable2;

			public int noiseSeed0;
			public int noiseSeed1;
			public int noiseSeed2;

			public float noiseScale0;
			public float noiseScale1;
			public float noiseScale2;

			public Vector3 noiseAmp0;
			public Vector3 noiseAmp1;
			public Vector3 noiseAmp2;


			public UVMapping uvMapping;
			public float uvSpacing;
			public TileMode uvTiling;


			/// <summary>
			/// Compares every tracked field with the component and copies each differing value into
			/// this snapshot, returning true if any differed. It checks all fields without stopping
			/// early so the snapshot is fully synced, which means a second call with no edits in
			/// between returns false.
			/// </summary>
			public bool Changed( ProcRock obj )
			{
				bool returnBool = false;

				if ( bRealtimeUpdate != obj.bRealtimeUpdate ) { bRealtimeUpdate = obj.bRealtimeUpdate; returnBool = true; }
				if ( bOptimizeVertices != obj.bOptimizeVertices ) { bOptimizeVertices = obj.bOptimizeVertices; returnBool = true; }

				if ( widthSegments != obj.widthSegments ) { widthSegments = obj.widthSegments; returnBool = true; }
				if ( lengthSegments != obj.lengthSegments ) { lengthSegments = obj.lengthSegments; returnBool = true; }
				if ( heightSegments != obj.heightSegments ) { heightSegments = obj.heightSegments; returnBool = true; }
				if ( size != obj.size ) { size = obj.size; returnBool = true; }
				if ( skew != obj.skew ) { skew = obj.skew; returnBool = true; }

				if ( normalSmooth != obj.normalSmooth ) { normalSmooth = obj.normalSmooth; returnBool = true; }
				if ( spherify != obj.spherify ) { spherify = obj.spherify; returnBool = true; }

				if ( noiseEnable0 != obj.noiseEnable0 ) { noiseEnable0 = obj.noiseEnable0; returnBool = true; }
				if ( noiseSeed0 != obj.noiseSeed0 ) { noiseSeed0 = obj.noiseSeed0; returnBool = true; }
				if ( noiseScale0 != obj.noiseScale0 ) { noiseScale0 = obj.noiseScale0; returnBool = true; }
				if ( noiseAmp0 != obj.noiseAmp0 ) { noiseAmp0 = obj.noiseAmp0; returnBool = true; }
				if ( noiseEnable1 != obj.noiseEnable1 ) { noiseEnable1 = obj.noiseEnable1; returnBool = true; }
				if ( noiseSeed1 != obj.noiseSeed1 ) { noiseSeed1 = obj.noiseSeed1; returnBool = true; }
				if ( noiseScale1 != obj.noiseScale1 ) { noiseScale1 = obj.noiseScale1; returnBool = true; }
				if ( noiseAmp1 != obj.noiseAmp1 ) { noiseAmp1 = obj.noiseAmp1; returnBool = true; }
				if ( noiseEnable2 != obj.noiseEnable2 ) { noiseEnable2 = obj.noiseEnable2; returnBool = true; }
				if ( noiseSeed2 != obj.noiseSeed2 ) { noiseSeed2 = obj.noiseSeed2; returnBool = true; }
				if ( noiseScale2 != obj.noiseScale2 ) { noiseScale2 = obj.noiseScale2; returnBool = true; }
				if ( noiseAmp2 != obj.noiseAmp2 ) { noiseAmp2 = obj.noiseAmp2; returnBool = true; }

				if ( uvMapping != obj.uvMapping ) { uvMapping = obj.uvMapping; returnBool = true; }
				if ( uvSpacing != obj.uvSpacing ) { uvSpacing = obj.uvSpacing; returnBool = true; }
				if ( uvTiling != obj.uvTiling ) { uvTiling = obj.uvTiling; returnBool = true; }

				return returnBool;
			}
		}


		/// <summary>
		/// One lattice corner of the cube surface: its position in the 0..1 cube space used by
		/// GenerateIndex, and every vertex slot that sits on it.
		/// </summary>
		private struct PointIndices
		{
			public List<int> indices;
			public Vector3 point;
		}


		/// <summary>
		/// One-shot rebuild request; LateUpdate clears it at the end of the build block.
		/// </summary>
		public bool bUpdate;
		/// <summary>
		/// One-shot request handled and cleared in LateUpdate, independent of the build block.
		/// </summary>
		public bool bUpdateBounds;
		public bool bRealtimeUpdate = true;
		public bool bOptimizeVertices = true;

		/// <summary>
		/// Segment counts per axis; LateUpdate clamps each to 1..32 before building.
		/// </summary>
		public int widthSegments = 8;
		public int lengthSegments = 8;
		public int heightSegments = 8;
		public Vector3 size = Vector3.one;
		public Vector3 skew = Vector3.zero;

		/// <summary>
		/// Angle in degrees within which normals of coincident vertices are averaged; 180 merges
		/// nearly all of them, 0 merges none and keeps the faces flat.
		/// </summary>
		public float normalSmooth = 180f;
		/// <summary>
		/// Blend from cube (0) to sphere of radius 0.5 (1) before scaling by size.
		/// </summary>
		public float spherify = 1f;


		public bool noiseEnable0 = true;
		public bool noiseEnable1;
		public bool noiseEnable2;

		public int noiseSeed0;
		public int noiseSeed1;
		public int noiseSeed2;


		/// <summary>
		/// Noise sample coordinates are divided by these scales, so a smaller scale gives finer
		/// detail.
		/// </summary>
		public float noiseScale0 = 1f;
		public float noiseScale1 = 0.3f;
		public float noiseScale2 = 0.3f;

		/// <summary>
		/// Per-axis strength of each noise layer, applied along the point's direction from the
		/// centre.
		/// </summary>
		public Vector3 noiseAmp0 = Vector3.one * 0.4f;
		public Vector3 noiseAmp1 = Vector3.one * 0.05f;
		public Vector3 noiseAmp2 = Vector3.one * 0.025f;


		public UVMapping uvMapping;
		/// <summary>
		/// In Box mapping, half of this is inset from each UV edge, so 0.1 maps a face into
		/// 0.05..0.95.
		/// </summary>
		public float uvSpacing;
		public TileMode uvTiling = TileMode.Regular;


		public bool bBakeToOBJ;
		/// <summary>
		/// Set only in play mode after the first LateUpdate; while false the build block runs every
		/// frame.
		/// </summary>
		public bool Generated;


		private int verticeCount;
		private int indiceCount;

		Vector3[] vertices;
		Vector3[] normals;
		Vector2[] uvs;
		int[] indices;
		/// <summary>
		/// Groups of vertex slots indexed by GenerateIndex; rebuilt only when the array is
		/// reallocated, that is when verticeCount changes.
		/// </summary>
		PointIndices[] pointIndices;

		MeshRenderer meshRenderer;
		MeshFilter filter;
		Mesh mesh;

		/// <summary>
		/// Filled from GetComponents in LateUpdate just before GenerateRock runs; GenerateRock
		/// reads it without refreshing it.
		/// </summary>
		ProcMod[] procMods;

		/// <summary>
		/// Reseeded from the seed fields at the start of each noise pass, so equal seeds give the
		/// same displacement on every build.
		/// </summary>
		SimplexNoise simplexNoise0 = new SimplexNoise();
		SimplexNoise simplexNoise1 = new SimplexNoise();
		SimplexNoise simplexNoise2 = new SimplexNoise();


		/// <summary>
		/// Returns the mesh created by the first build, or null before LateUpdate has created one.
		/// </summary>
		public Mesh GetMesh()
		{
			return mesh;
		}


		void Start()
		{
			// Clears any bake request left set when the component was saved or loaded.
			bBakeToOBJ = false;

			// Check the mesh renderer
			if ( meshRenderer == null )
				meshRenderer = GetComponent<MeshRenderer>();

			// Check the mesh renderer material
			if ( meshRenderer != null && meshRenderer.sharedMaterial == null )
				meshRenderer.sharedMaterial = Resources.Load<Material>( "Procedural/Materials/Rock Default" );

			// if we have a mesh, mark it dynamic
			if ( mesh )
				mesh.MarkDynamic();
		}


		/// <summary>
		/// The build block runs while Generated is false, which play mode sets after the first build,
		/// and after that on bUpdate, or on every frame while bRealtimeUpdate is on; in edit mode it
		/// runs every frame. Bounds can be refreshed on request either way.
		/// </summary>
		void LateUpdate()
		{
			if ( !Generated || bUpdate || bRealtimeUpdate )
			{
				// The filter and mesh are created lazily here, so GenerateRock relies on this
				// block having run at least once.
				if ( !filter ) filter = GetComponent<MeshFilter>();

				if ( !mesh )
				{
					mesh = new Mesh();
					filter.mesh = mesh;
					mesh.MarkDynamic();
				}
				if ( mesh.name.Length <= 0 ) mesh.name = "Rock Mesh";


				// Clamping happens before the settings comparison, so an out-of-range entry is
				// stored back clamped and compared as such.
				widthSegments = Mathf.Clamp( widthSegments, 1, 32 );
				lengthSegments = Mathf.Clamp( lengthSegments, 1, 32 );
				heightSegments = Mathf.Clamp( heightSegments, 1, 32 );
				// Keeps each size component at least 0.01 in magnitude while keeping its sign;
				// Mathf.Sign returns 1 for zero, so 0 becomes 0.01. The skew step divides by
				// size.y and size.z.
				size.x = Mathf.Abs( size.x ) < 0.01f ? 0.01f * Mathf.Sign( size.x ) : size.x;
				size.y = Mathf.Abs( size.y ) < 0.01f ? 0.01f * Mathf.Sign( size.y ) : size.y;
				size.z = Mathf.Abs( size.z ) < 0.01f ? 0.01f * Mathf.Sign( size.z ) : size.z;

				// With bUpdate set the comparison is skipped and the snapshot is not refreshed, so
				// any pending edits are detected and rebuilt again on the next frame.
				if ( bUpdate || lastSettings.Changed( this ) )
				{
					procMods = GetComponents<ProcMod>();
					GenerateRock();
				}

				if ( bBakeToOBJ ) bBakeToOBJ = false;

				bUpdate = false;
			}

			if ( bUpdateBounds )
			{
				mesh.RecalculateBounds();
				bUpdateBounds = false;
			}

			if ( Application.isPlaying ) Generated = true;
		}


		/// <summary>
		/// Maps a surface point in 0..1 cube space to a slot: bottom grid first, then one ring of
		/// 2*(width+1+length+1) slots per interior layer, then the top grid. For 2x2x2 segments the
		/// bottom uses 0..8, layer 1 starts at 9 (z=0 gives 9..11, z=2 gives 12..14, x=0,z=1 gives
		/// 16, x=2,z=1 gives 19) and the top uses 21..29.
		/// </summary>
		int GenerateIndex( Vector3 v, Vector3 oneOverStepVec )
		{
			// Multiplying by the segment counts and rounding turns the float coordinate back into
			// an integer lattice step, absorbing float drift from the accumulated positions.
			int x = Mathf.RoundToInt( v.x * oneOverStepVec.x );
			int y = Mathf.RoundToInt( v.y * oneOverStepVec.y );
			int z = Mathf.RoundToInt( v.z * oneOverStepVec.z );
			int index = 0;

			if ( y == 0 )
			{
				index = z * (widthSegments + 1) + x;
			}
			else if ( y < heightSegments )
			{
				index = (widthSegments + 1) * (lengthSegments + 1);

				if ( y >= 1 )
					index += (y - 1) * (widthSegments + 1 + (lengthSegments + 1)) * 2;

				if ( z == 0 )
					index += x;
				else if ( z == lengthSegments )
					index += widthSegments + 1 + x;
				else if ( z > 0 && z < lengthSegments && x == 0 )
					index += (widthSegments + 1) * 2 + z;
				else if ( z > 0 && z < lengthSegments && x == widthSegments )
					index += (widthSegments + 1) * 2 + (lengthSegments + 1) + z;
			}
			else
			{
				index = (widthSegments + 1) * (lengthSegments + 1);

				if ( y >= 1 )
					index += (y - 1) * (widthSegments + 1 + (lengthSegments + 1)) * 2;

				index += z * (widthSegments + 1) + x;
			}

			return index;
		}


		public void GenerateRock()
		{
			// Quads total 2*(LW+WH+LH); each takes 4 vertices when corners are shared or 6 when
			// each triangle has its own. For 8x8x8 segments that sum is 192, giving 1536 vertices
			// optimized or 2304 otherwise.
			verticeCount = ((lengthSegments * widthSegments) + (widthSegments * heightSegments) + (lengthSegments * heightSegments)) * (bOptimizeVertices ? 8 : 12);
			// Six indices per quad: 1536 shared-corner vertices are 384 quads and 2304 indices;
			// without sharing the index count equals the vertex count.
			indiceCount = bOptimizeVertices ? Mathf.RoundToInt( verticeCount * 1.5f ) : verticeCount;

			// Marks that the point groups must be rebuilt, since the fresh array has no vertex
			// lists yet.
			bool bNewArrays = false;

			// (Re)Size verts/indices if needed
			if ( pointIndices == null || pointIndices.Length != verticeCount )
			{
				pointIndices = new PointIndices[verticeCount];
				bNewArrays = true;
			}
			if ( vertices == null || vertices.Length != verticeCount )
				vertices = new Vector3[verticeCount];
			if ( normals == null || normals.Length != verticeCount )
				normals = new Vector3[verticeCount];
			if ( uvs == null || uvs.Length != verticeCount )
				uvs = new Vector2[verticeCount];
			if ( indices == null || indices.Length != indiceCount )
				indices = new int[indiceCount];


			int i, j, k, l;


			float widthStep = 1f / widthSegments;
			float heightStep = 1f / heightSegments;
			float lengthStep = 1f / lengthSegments;

			Vector3 stepVec = new Vector3( widthStep, heightStep, lengthStep );
			// Equals the segment counts, (width, height, length), and is used to turn 0..1
			// positions into lattice steps.
			Vector3 oneOverStepVec = new Vector3( 1f / widthStep, 1f / heightStep, 1f / lengthStep );


			// The cube spans -0.5..0.5; adding halfSize shifts a vertex to 0..1 for GenerateIndex.
			Vector3 halfSize = Vector3.one * 0.5f;
			Vector3 pos0 = -halfSize;
			Vector3 pos1 = pos0 + stepVec;
			Vector3 result;

			float height = 0;


			int index = 0, c0 = 0, c1 = 0, c2 = 0;


			// Top and bottom faces: k walks z and i walks x, with y fixed at -0.5 or +0.5.
			for ( k = 0; k < lengthSegments; k++ )
			{
				for ( i = 0; i < widthSegments; i++ )
				{
					// Top & Bottom
					for ( j = 0; j < 2; j++ )
					{
						// Generate points
						height = pos0.y * ( j == 0 ? 1 : -1 );
						// pos0.y is -0.5 throughout this loop, so j == 0 places the bottom face
						// and j == 1 the top.
						vertices[index++] = new Vector3( pos0.x, height, pos0.z );
						vertices[index++] = new Vector3( pos1.x, height, pos0.z );
						vertices[index++] = new Vector3( pos0.x, height, pos1.z );

						// With shared corners a quad has 4 vertices; otherwise the second triangle
						// gets its own three copies of the corners.
						if ( bOptimizeVertices )
						{
							vertices[index++] = new Vector3( pos1.x, height, pos1.z );
						}
						else
						{
							vertices[index++] = new Vector3( pos1.x, height, pos0.z );
							vertices[index++] = new Vector3( pos1.x, height, pos1.z );

							vertices[index++] = new Vector3( pos0.x, height, pos1.z );
						}


						// Setup point indices
						if ( bNewArrays )
						{
							// Walks back over the 4 or 6 vertices just written and files each
							// under its lattice slot; the first vertex to reach a slot sets the
							// stored point.
							for ( l = 1; l < ( bOptimizeVertices ? 5 : 7 ); l++ )
							{
								result = vertices[index - l] + halfSize;

								c2 = GenerateIndex( result, oneOverStepVec );

								if ( pointIndices[c2].indices == null )
								{
									pointIndices[c2].indices = new List<int>();
									pointIndices[c2].point = result;
								}

								pointIndices[c2].indices.Add( index - l );
							}
						}


						// Generate triangles
						if ( bOptimizeVertices )
						{
							// Two triangles per quad; on the second face of the pair the ternaries
							// swap the second and third corners, reversing the winding so the
							// computed normal faces outward there too.
							indices[c0] = index - 4; indices[c0 + (j == 0 ? 1 : 2)] = index - 3; indices[c0 + (j == 0 ? 2 : 1)] = index - 2;
							indices[c0 + 3] = index - 3; indices[c0 + (j == 0 ? 4 : 5)] = index - 1; indices[c0 + (j == 0 ? 5 : 4)] = index - 2;
						}
						else
						{
							indices[c0] = index - 6; indices[c0 + (j == 0 ? 1 : 2)] = index - 5; indices[c0 + (j == 0 ? 2 : 1)] = index - 4;
							indices[c0 + 3] = index - 3; indices[c0 + (j == 0 ? 4 : 5)] = index - 2; indices[c0 + (j == 0 ? 5 : 4)] = index - 1;
						}
						// c0 advances 6 per quad, so after all faces it equals indiceCount, just
						// as index ends at verticeCount.
						c0 += 6;


						// Generate UVs
						if ( j == 0 )
						{
							// The last argument names the face (0 bottom, 1 top, 2 and 3 the x
							// faces, 4 and 5 the z faces); only Unwrap mapping uses it.
							if ( bOptimizeVertices )
							{
								GenerateUVs( index - 4, index - 3, index - 2, 0 );
								GenerateUVs( index - 3, index - 1, index - 2, 0 );
							}
							else
							{
								GenerateUVs( index - 6, index - 5, index - 4, 0 );
								GenerateUVs( index - 3, index - 2, index - 1, 0 );
							}
						}
						else
						{
							if ( bOptimizeVertices )
							{
								GenerateUVs( index - 4, index - 2, index - 3, 1 );
								GenerateUVs( index - 3, index - 2, index - 1, 1 );
							}
							else
							{
								GenerateUVs( index - 6, index - 4, index - 5, 1 );
								GenerateUVs( index - 3, index - 1, index - 2, 1 );
							}
						}
					}


					// Advance one cell along x; the z advance below resets x for the next row.
					pos0.x += widthStep;
					pos1.x += widthStep;
				}

				pos0.z += lengthStep;
				pos1.z += lengthStep;

				pos0.x = -halfSize.x;
				pos1.x = -halfSize.x + widthStep;
			}


			// Left and right faces: i walks y and k walks z, with x fixed at -0.5 or +0.5.
			pos0 = -halfSize;
			pos1 = -halfSize + stepVec;

			for ( i = 0; i < heightSegments; i++ )
			{
				for ( k = 0; k < lengthSegments; k++ )
				{
					// Left & Right
					for ( j = 0; j < 2; j++ )
					{
						// Generate points
						height = pos0.x * ( j == 0 ? 1 : -1 );
						// Here height is the fixed x coordinate: -0.5 for j == 0 and +0.5 for j ==
						// 1.
						vertices[index++] = new Vector3( height, pos0.y, pos0.z );
						vertices[index++] = new Vector3( height, pos0.y, pos1.z );
						vertices[index++] = new Vector3( height, pos1.y, pos0.z );

						if ( bOptimizeVertices )
						{
							vertices[index++] = new Vector3( height, pos1.y, pos1.z );
						}
						else
						{
							vertices[index++] = new Vector3( height, pos0.y, pos1.z );
							vertices[index++] = new Vector3( height, pos1.y, pos1.z );
							vertices[index++] = new Vector3( height, pos1.y, pos0.z );
						}


						// Setup point indices
						if ( bNewArrays )
						{
							for ( l = 1; l < ( bOptimizeVertices ? 5 : 7 ); l++ )
							{
								result = vertices[index - l] + halfSize;

								c2 = GenerateIndex( result, oneOverStepVec );

								if ( pointIndices[c2].indices == null )
								{
									pointIndices[c2].indices = new List<int>();
									pointIndices[c2].point = result;
								}

								pointIndices[c2].indices.Add( index - l );
							}
						}


						// Generate triangles
						if ( bOptimizeVertices )
						{
							indices[c0] = index - 4; indices[c0 + (j == 0 ? 1 : 2)] = index - 3; indices[c0 + (j == 0 ? 2 : 1)] = index - 2;
							indices[c0 + 3] = index - 3; indices[c0 + (j == 0 ? 4 : 5)] = index - 1; indices[c0 + (j == 0 ? 5 : 4)] = index - 2;
						}
						else
						{
							indices[c0] = index - 6; indices[c0 + (j == 0 ? 1 : 2)] = index - 5; indices[c0 + (j == 0 ? 2 : 1)] = index - 4;
							indices[c0 + 3] = index - 3; indices[c0 + (j == 0 ? 4 : 5)] = index - 2; indices[c0 + (j == 0 ? 5 : 4)] = index - 1;
						}
						c0 += 6;


						// Generate UVs
						if ( j == 0 )
						{
							if ( bOptimizeVertices )
							{
								GenerateUVs( index - 4, index - 2, index - 3, 3 );
								GenerateUVs( index - 3, index - 2, index - 1, 3 );
							}
							else
							{
								GenerateUVs( index - 6, index - 4, index - 5, 3 );
								GenerateUVs( index - 3, index - 1, index - 2, 3 );
							}
						}
						else
						{
							if ( bOptimizeVertices )
							{
								GenerateUVs( index - 4, index - 3, index - 2, 2 );
								GenerateUVs( index - 3, index - 1, index - 2, 2 );
							}
							else
							{
								GenerateUVs( index - 6, index - 5, index - 4, 2 );
								GenerateUVs( index - 3, index - 2, index - 1, 2 );
							}
						}
					}


					pos0.z += lengthStep;
					pos1.z += lengthStep;
				}

				pos0.y += heightStep;
				pos1.y += heightStep;

				pos0.z = -halfSize.z;
				pos1.z = -halfSize.z + lengthStep;
			}


			pos0 = -halfSize;
			pos1 = -halfSize + stepVec;

			// Front and back faces: i walks y and k walks x, with z fixed at -0.5 or +0.5.
			for ( i = 0; i < heightSegments; i++ )
			{
				for ( k = 0; k < widthSegments; k++ )
				{
					// Front & Back
					for ( j = 0; j < 2; j++ )
					{
						// Generate points
						height = pos0.z * ( j == 0 ? 1 : -1 );
						vertices[index++] = new Vector3( pos0.x, pos0.y, height );
						vertices[index++] = new Vector3( pos1.x, pos0.y, height );
						vertices[index++] = new Vector3( pos0.x, pos1.y, height );

						if ( bOptimizeVertices )
						{
							vertices[index++] = new Vector3( pos1.x, pos1.y, height );
						}
						else
						{
							vertices[index++] = new Vector3( pos1.x, pos0.y, height );
							vertices[index++] = new Vector3( pos1.x, pos1.y, height );
							vertices[index++] = new Vector3( pos0.x, pos1.y, height );
						}


						// Setup point indices
						if ( bNewArrays )
						{
							for ( l = 1; l < ( bOptimizeVertices ? 5 : 7 ); l++ )
							{
								result = vertices[index - l] + halfSize;

								c2 = GenerateIndex( result, oneOverStepVec );

								if ( pointIndices[c2].indices == null )
								{
									pointIndices[c2].indices = new List<int>();
									pointIndices[c2].point = result;
								}

								pointIndices[c2].indices.Add( index - l );
							}
						}


						// Generate triangles
						if ( bOptimizeVertices )
						{
							// The first three corners step along x and then y, whose cross product
							// points to +z, so unlike the other faces the near face (j == 0, z =
							// -0.5) is the one whose corners are swapped.
							indices[c0] = index - 4; indices[c0 + (j == 0 ? 2 : 1)] = index - 3; indices[c0 + (j == 0 ? 1 : 2)] = index - 2;
							indices[c0 + 3] = index - 3; indices[c0 + (j == 0 ? 5 : 4)] = index - 1; indices[c0 + (j == 0 ? 4 : 5)] = index - 2;
						}
						else
						{
							indices[c0] = index - 6; indices[c0 + (j == 0 ? 2 : 1)] = index - 5; indices[c0 + (j == 0 ? 1 : 2)] = index - 4;
							indices[c0 + 3] = index - 3; indices[c0 + (j == 0 ? 5 : 4)] = index - 2; indices[c0 + (j == 0 ? 4 : 5)] = index - 1;
						}
						c0 += 6;


						// Generate UVs
						if ( j == 0 )
						{
							if ( bOptimizeVertices )
							{
								GenerateUVs( index - 4, index - 3, index - 2, 4 );
								GenerateUVs( index - 3, index - 1, index - 2, 4 );
							}
							else
							{
								GenerateUVs( index - 6, index - 5, index - 4, 4 );
								GenerateUVs( index - 3, index - 2, index - 1, 4 );
							}
						}
						else
						{
							if ( bOptimizeVertices )
							{
								GenerateUVs( index - 4, index - 2, index - 3, 5 );
								GenerateUVs( index - 3, index - 2, index - 1, 5 );
							}
							else
							{
								GenerateUVs( index - 6, index - 4, index - 5, 5 );
								GenerateUVs( index - 3, index - 1, index - 2, 5 );
							}
						}
					}


					pos0.x += widthStep;
					pos1.x += widthStep;
				}

				pos0.y += heightStep;
				pos1.y += heightStep;

				pos0.x = -halfSize.x;
				pos1.x = -halfSize.x + widthStep;
			}


			// Generate Noise
			float noiseMod0 = 1f / noiseScale0;
			float noiseMod1 = 1f / noiseScale1;
			float noiseMod2 = 1f / noiseScale2;

			Vector3 vertDir; // displacement for single index (shared)
			Vector3 noise; // noise
			// Half the skew is added at one end of the driving axis and subtracted at the other,
			// so the full offset between the ends equals skew.
			Vector3 skewVec = skew * 0.5f;

			simplexNoise0.seed = noiseSeed0;
			simplexNoise1.seed = noiseSeed1;
			simplexNoise2.seed = noiseSeed2;

			// Each lattice point is transformed once, in this order: spherify and scale, skew,
			// noise push, then every enabled ProcMod in component order, and the result is copied
			// to all its vertices so the split faces stay welded.
			for ( i = 0; i < pointIndices.Length; i++ )
			{
				if ( pointIndices[i].indices == null || pointIndices[i].indices.Count <= 0 ) continue;

				// Remove the halfsize to center again on 0,0,0
				result = pointIndices[i].point - halfSize;

				// Spherify
				vertDir = result;
				vertDir.Normalize();
				vertDir *= 0.5f;
				// A corner (0.5, 0.5, 0.5) with spherify 1 moves to about (0.289, 0.289, 0.289),
				// on the radius-0.5 sphere, before multiplying by size.
				result = Vector3.Scale( Vector3.Lerp( (pointIndices[i].point - halfSize), vertDir, spherify ), size );

				// Apply skew
				result.x += Mathf.Lerp( skewVec.x, -skewVec.x, (result.y / size.y) + 0.5f );
				// With skew.x = 1 and size.y = 1, a point at y = -0.5 moves +0.5 in x and one at y
				// = +0.5 moves -0.5; the z line after this reads the y value already skewed here.
				result.y += Mathf.Lerp( skewVec.y, -skewVec.y, (result.z / size.z) + 0.5f );
				result.z += Mathf.Lerp( skewVec.z, -skewVec.z, (result.y / size.y) + 0.5f );


				// Generate noise
				noise = result;
				vertDir = Vector3.zero;

				if ( noiseEnable0 )
				{
					// Each enabled layer samples at its own scale and adds its scalar sample times
					// its per-axis amplitude; the sum is then applied along the normalized
					// direction from the centre, scaled per axis.
					noise = result * noiseMod0;
					vertDir += (simplexNoise0.Noise( noise.x, noise.y, noise.z ) * noiseAmp0);
				}
				if ( noiseEnable1 )
				{
					noise = result * noiseMod1;
					vertDir += (simplexNoise1.Noise( noise.x, noise.y, noise.z ) * noiseAmp1);
				}
				if ( noiseEnable2 )
				{
					noise = result * noiseMod2;
					vertDir += (simplexNoise2.Noise( noise.x, noise.y, noise.z ) * noiseAmp2);
				}

				// Push point along normal of noise to make it grainy
				// Add our noise result to the point and we're done
				result += Vector3.Scale( result.normalized, vertDir );
				
				// Modify vertices at the end of our vertice generation if we have any ProcMods.
				foreach( ProcMod pMod in procMods )
					if( pMod.enabled ) result = pMod.ModifyVertice( result );

				// (Re)assign all the vertices for this point
				foreach( int ind in pointIndices[i].indices )
					vertices[ind] = result;
			}


			// Recalculate our normals
			RecalculateNormals();


			// When the sizes changed, clearing first keeps the old triangle list from referencing
			// vertices the new array lacks.
			if ( bNewArrays )
			{
				mesh.Clear();
			}

			// Vertices are assigned before triangles so the indices always refer to existing
			// vertices.
			mesh.vertices = vertices;
			mesh.triangles = indices;
			mesh.normals = normals;
			mesh.uv = uvs;
		}


		/// <summary>
		/// Projects a triangle's three unit-cube positions onto the plane of its dominant normal
		/// axis. It runs during face generation, before displacement, so UVs follow the undeformed
		/// cube.
		/// </summary>
		void GenerateUVs( int i0, int i1, int i2, int side )
		{
			Vector3 stepVec, halfStepVec, b, c, d, e;
			Vector2 offset = Vector2.zero, uvSize = Vector2.one;

			// Setup Unwrap UVs
			if ( uvMapping == UVMapping.Unwrap )
			{
				// Unwrap takes the face's UV rectangle from GenerateUVBounds and maps the full
				// cube extent onto it.
				GenerateUVBounds( side, ref offset, ref uvSize );

				stepVec = new Vector3( 1f, 1f, 1f );
				halfStepVec = new Vector3( stepVec.x, stepVec.y, stepVec.z ) * 0.5f;
			}
			else
			{
				// Box mapping insets both corners by half the spacing, so the UV range is
				// offset..uvSize.
				Vector2 uvOffset = Vector2.one * uvSpacing * 0.5f;

				offset += uvOffset;
				uvSize -= uvOffset;

				if ( uvTiling != TileMode.None )
				{
					// Regular uses the smallest size component as the tile length; Scalable uses
					// 1, so repeats follow the absolute size.
					float tile = uvTiling == TileMode.Regular ? Mathf.Min( Mathf.Min( size.x, size.y ), size.z ) : 1;

					stepVec = size / tile;
					// Rounds each axis to an odd number of tiles: with size (2,1,1) and Regular,
					// 2/1 floors to 2, even, giving 3, while y and z stay 1.
					stepVec = new Vector3(
						Mathf.Max( tile, Mathf.FloorToInt( stepVec.x ) % 2 == 0 ? Mathf.Floor( stepVec.x ) * tile + tile : Mathf.Floor( stepVec.x ) * tile ),
						Mathf.Max( tile, Mathf.FloorToInt( stepVec.y ) % 2 == 0 ? Mathf.Floor( stepVec.y ) * tile + tile : Mathf.Floor( stepVec.y ) * tile ),
						Mathf.Max( tile, Mathf.FloorToInt( stepVec.z ) % 2 == 0 ? Mathf.Floor( stepVec.z ) * tile + tile : Mathf.Floor( stepVec.z ) * tile ) );
					
					// The step becomes the fraction of the cube one tile covers, e.g. 1/3 along x,
					// so u = 3x + 0.5 runs -1..2 and a tile is centred on the face, where u is
					// 0.5.
					stepVec = new Vector3( tile / stepVec.x, tile / stepVec.y, tile / stepVec.z );
					halfStepVec = new Vector3( stepVec.x, stepVec.y, stepVec.z ) * 0.5f;
				}
				else
				{
					stepVec = new Vector3( 1f, 1f, 1f );
					halfStepVec = new Vector3( stepVec.x, stepVec.y, stepVec.z ) * 0.5f;
				}
			}

			// Span between the inset edges; for uvSpacing 0.1 this is 0.9 per axis.
			Vector2 uvModifier = uvSize - offset;

			// Get our cross product to find up/right/left/down/front/back
			b = vertices[i1] - vertices[i0];
			// The cross product of the two edges gives the triangle's normal; its sign depends on
			// the order of the corners passed in.
			c = vertices[i2] - vertices[i0];
			
			Vector3 cross = e = Vector3.Cross( b, c ).normalized;
			// The largest absolute component picks the projection plane; if no component strictly
			// dominates, none of the branches runs and the UVs are left as they were.
			e = new Vector3( Mathf.Abs( e.x ), Mathf.Abs( e.y ), Mathf.Abs( e.z ) );

			if ( e.x > e.y && e.x > e.z )
			{
				// On a positive-facing side U is mirrored as uvSize.x minus the scaled value,
				// which covers the same offset..uvSize range reversed, so the texture is not
				// flipped across opposite faces.
				if ( cross.x > 0 )
				{
					uvs[i0] = new Vector2( uvSize.x - ( ( vertices[i0].z + halfStepVec.z ) / stepVec.z ) * uvModifier.x, ( ( vertices[i0].y + halfStepVec.y ) / stepVec.y ) * uvModifier.y + offset.y );
					uvs[i1] = new Vector2( uvSize.x - ( ( vertices[i1].z + halfStepVec.z ) / stepVec.z ) * uvModifier.x, ( ( vertices[i1].y + halfStepVec.y ) / stepVec.y ) * uvModifier.y + offset.y );
					uvs[i2] = new Vector2( uvSize.x - ( ( vertices[i2].z + halfStepVec.z ) / stepVec.z ) * uvModifier.x, ( ( vertices[i2].y + halfStepVec.y ) / stepVec.y ) * uvModifier.y + offset.y );
				}
				else
				{
					uvs[i0] = Vector2.Scale( new Vector2( ( vertices[i0].z + halfStepVec.z ) / stepVec.z, ( vertices[i0].y + halfStepVec.y ) / stepVec.y ), uvModifier ) + offset;
					uvs[i1] = Vector2.Scale( new Vector2( ( vertices[i1].z + halfStepVec.z ) / stepVec.z, ( vertices[i1].y + halfStepVec.y ) / stepVec.y ), uvModifier ) + offset;
					uvs[i2] = Vector2.Scale( new Vector2( ( vertices[i2].z + halfStepVec.z ) / stepVec.z, ( vertices[i2].y + halfStepVec.y ) / stepVec.y ), uvModifier ) + offset;
				}
			}
			else if ( e.y > e.x && e.y > e.z )
			{
				if ( cross.y > 0 )
				{
					uvs[i0] = Vector2.Scale( new Vector2( ( vertices[i0].x + halfStepVec.x ) / stepVec.x, ( vertices[i0].z + halfStepVec.z ) / stepVec.z ), uvModifier ) + offset;
					uvs[i1] = Vector2.Scale( new Vector2( ( vertices[i1].x + halfStepVec.x ) / stepVec.x, ( vertices[i1].z + halfStepVec.z ) / stepVec.z ), uvModifier ) + offset;
					uvs[i2] = Vector2.Scale( new Vector2( ( vertices[i2].x + halfStepVec.x ) / stepVec.x, ( vertices[i2].z + halfStepVec.z ) / stepVec.z ), uvModifier ) + offset;
				}
				else
				{
					uvs[i0] = new Vector2( uvSize.x - ( ( vertices[i0].x + halfStepVec.x ) / stepVec.x ) * uvModifier.x, ( ( vertices[i0].z + halfStepVec.z ) / stepVec.z ) * uvModifier.y + offset.y );
					uvs[i1] = new Vector2( uvSize.x - ( ( vertices[i1].x + halfStepVec.x ) / stepVec.x ) * uvModifier.x, ( ( vertices[i1].z + halfStepVec.z ) / stepVec.z ) * uvModifier.y + offset.y );
					uvs[i2] = new Vector2( uvSize.x - ( ( vertices[i2].x + halfStepVec.x ) / stepVec.x ) * uvModifier.x, ( ( vertices[i2].z + halfStepVec.z ) / stepVec.z ) * uvModifier.y + offset.y );
				}
			}
			else if ( e.z > e.x && e.z > e.y )
			{
				if ( cross.z > 0 )
				{
					uvs[i0] = Vector2.Scale( new Vector2( ( vertices[i0].x + halfStepVec.x ) / stepVec.x, ( vertices[i0].y + halfStepVec.y ) / stepVec.y ), uvModifier ) + offset;
					uvs[i1] = Vector2.Scale( new Vector2( ( vertices[i1].x + halfStepVec.x ) / stepVec.x, ( vertices[i1].y + halfStepVec.y ) / stepVec.y ), uvModifier ) + offset;
					uvs[i2] = Vector2.Scale( new Vector2( ( vertices[i2].x + halfStepVec.x ) / stepVec.x, ( vertices[i2].y + halfStepVec.y ) / stepVec.y ), uvModifier ) + offset;
				}
				else
				{
					uvs[i0] = new Vector2( uvSize.x - ( ( vertices[i0].x + halfStepVec.x ) / stepVec.x ) * uvModifier.x, ( ( vertices[i0].y + halfStepVec.y ) / stepVec.y ) * uvModifier.y + offset.y );
					uvs[i1] = new Vector2( uvSize.x - ( ( vertices[i1].x + halfStepVec.x ) / stepVec.x ) * uvModifier.x, ( ( vertices[i1].y + halfStepVec.y ) / stepVec.y ) * uvModifier.y + offset.y );
					uvs[i2] = new Vector2( uvSize.x - ( ( vertices[i2].x + halfStepVec.x ) / stepVec.x ) * uvModifier.x, ( ( vertices[i2].y + halfStepVec.y ) / stepVec.y ) * uvModifier.y + offset.y );
				}
			}
		}


		/// <summary>
		/// Sets each vertex to a flat face normal, then per lattice point averages the normals of
		/// the copies that lie within normalSmooth of their mean.
		/// </summary>
		public void RecalculateNormals()
		{
			Vector3 b, c;
			int i, j, k = 0;

			// Do each point individually
			for ( i = 0; i < indices.Length; i += 3 )
			{
				// Face normal from two edges of the triangle, following the winding written in
				// GenerateRock.
				b = vertices[indices[i + 1]] - vertices[indices[i]];
				c = vertices[indices[i + 2]] - vertices[indices[i]];

				// A shared corner belongs to both triangles of its quad, so the triangle processed
				// last sets its normal.
				normals[indices[i]] = normals[indices[i + 1]] = normals[indices[i + 2]] = Vector3.Cross( b, c ).normalized;
			}


			// Smooth all the points with the same position (within our smoothAngle)
			float smoothAngle = normalSmooth * Mathf.Deg2Rad;
			// n holds the mean normal of a point's copies, and m the sum then mean of the copies
			// that pass the angle test.
			Vector3 n, m;
			// Scratch list reused across points; only its first k entries are valid for the
			// current point.
			List<int> ind = new List<int>();

			for ( i = 0; i < pointIndices.Length; i++ )
			{
				// Slots that no lattice point maps to stay empty and are skipped.
				if ( pointIndices[i].indices == null || pointIndices[i].indices.Count <= 0 ) continue;

				n = Vector3.zero;

				foreach ( int ind0 in pointIndices[i].indices ) n += normals[ind0];

				// Mean of all copies' normals, used as the reference direction for the angle test.
				n /= pointIndices[i].indices.Count;

				// Find closest normals
				m = Vector3.zero;
				k = 0;

				foreach ( int ind0 in pointIndices[i].indices )
				{
					// A copy joins the smoothed group when the angle between its normal and the
					// mean is below the threshold.
					if ( Mathf.Acos( Vector3.Dot( n, normals[ind0] ) ) < smoothAngle )
					{
						m += normals[ind0];
						k++;

						// Grows the list only when k exceeds its length, otherwise overwrites, so
						// nothing is allocated per point once it is large enough.
						if ( ind.Count < k ) ind.Add( ind0 );
						else ind[k - 1] = ind0;
					}
				}

				// (Re)assign all the normals for those close points
				if ( k > 0 )
				{
					// All passing copies receive the same averaged normal, which joins them
					// smoothly; copies that failed keep their flat face normal, which leaves a
					// hard edge.
					m /= k;

					for ( j = 0; j < k; j++ )
						normals[ind[j]] = m;
				}
			}
		}


		#region IO
		void SaveAsOBJ( string objName, string path ) { }


		void SaveRockOBJ( string objName, string path ) { }
		#endregion
	}
}
