/*
 * Keeps a grid terrain model of heights, per-layer paint weights and vegetation-spot densities,
 * and moves it between these arrays, PNG files and Unity's TerrainData. Sizes, layer counts, the
 * style list and the pair CurTer/CurMem are static and shared by every instance, so
 * PrepareArraysWithTS must run before any array is touched. ApplyToTerrain builds splat and detail
 * prototypes, reloads heights, cover and detail maps from files, normalises paint with RepairMap
 * and pushes everything to TerrainData. The circle tools edit one instance and, when remake is
 * set, push the change and repeat it on CurMem. SaveMaps writes the arrays back as PNGs named by
 * map ID and style name.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;

namespace ZaldaLio
{
	//----------------------------------------------------------------
	// Terrain/Map and functions
	public class ter
	{
		/// <summary>
		/// Set to 256*HeightMulti+1, and Height is allocated hmax+2 per side so loops that run to
		/// hmax inclusive stay in range; with HeightMulti 1 this gives hmax 257 and a 259x259
		/// array.
		/// </summary>
		public static int		hmax;			// Actual size of arrays will be + 1
		/// <summary>
		/// Set to 256*PaintMulti; Paint and Veg get pmax+1 per side, while TerrainData receives
		/// pmax x pmax grids.
		/// </summary>
		public static int		pmax;
		/// <summary>
		/// Total TerLayers over all styles; Paint's third index is the flattened layer number that
		/// GetLayerNum produces.
		/// </summary>
		public static int		NumTextures;
		/// <summary>
		/// VegLayers over all styles; they fill detail slots 0 to NumDetail-1.
		/// </summary>
		public static int		NumDetail;
		/// <summary>
		/// VegSpots over all styles; they fill detail slots from NumDetail on and size Veg's third
		/// dimension.
		/// </summary>
		public static int		NumVeg;
		public static ter		CurTer;
		public static ter		CurMem;
		/// <summary>
		/// Style list order defines the flattened numbering used by every Get... lookup below.
		/// </summary>
		public static List<TerrainStyle>	TerStyles;		// List of all TerrainStyle files
		public static string	Filename;
		public static string	FilenameMem;

		/// <summary>
		/// Indexed [x,z]; stored values are offset by +60 whenever they are exported.
		/// </summary>
		public float[,]		Height;						// Make sure array size is + 1
		/// <summary>
		/// Weights on a 0-255 scale; RepairPoint keeps the sum over layers at 255 for each point.
		/// </summary>
		public float[,,]	Paint;						// Make sure array size is + 1
		/// <summary>
		/// Spot densities, clamped to 0-255 by VegPointValue.
		/// </summary>
		public float[,,]	Veg;						// Make sure array size is + 1
		/// <summary>
		/// Set by LoadCoverMaps; ApplyToTerrain saves only once it is true.
		/// </summary>
		public bool 		hasloaded;
		
		// Constructor
		public ter() {}
		/// <summary>
		/// Allocates from the styles and gives layer 0 a full 255 weight at every point, so a new
		/// map starts fully covered by the first layer.
		/// </summary>
		public ter(List<TerrainStyle> terstyles)
		{
			PrepareArraysWithTS(terstyles);

			//---------------------------------------
			// Default settings, so you can see the map before you make anything
			for(int x=0;x<=pmax;x++)
			{
				for(int z=0;z<=pmax;z++)
				{
					Paint[ x, z, 0 ] = 255;
					Paint[ x, z, 0 ] = 255;
				}
			}
			//---------------------------------------
		}
		
		//----------------------------------------------------------------
		// Prepare Terrain
		
		public static float HeightMulti = 1;
		/// <summary>
		/// Scales pmax; HeightMulti scales hmax and also converts coordinates in GetHeight and
		/// SetHeightCircle.
		/// </summary>
		public static float PaintMulti = 1;
		
		public static void ChangeCurrentTerrain()
		{
			// CurTer and CurMem are only references to GD.map objects, so this must run before
			// static methods use them.
			CurTer = GD.map.terrain;
			CurMem = GD.map.MemoryTer;
		}
		
		/// <summary>
		/// Recomputes the static counts and reallocates this instance's arrays, discarding their
		/// contents; since the counts are shared, calling it changes the sizes assumed for the
		/// other instance too.
		/// </summary>
		public void PrepareArraysWithTS(List<TerrainStyle> terstyles)
		{
			NumTextures=0;
			foreach(TerrainStyle ts in terstyles) { NumTextures += ts.TerLayers.Count;}
			
			NumDetail = 0;
			NumVeg = 0;
			foreach(TerrainStyle ts in terstyles)
			{
				NumDetail += ts.VegLayers.Count;
				NumVeg += ts.VegSpots.Count;
			}
			
			hmax = (int)(256 * HeightMulti) + 1;
			pmax = (int)(256 * PaintMulti);
			
			// The spare cells cover loops to hmax inclusive and GetHeight's x2/z2 neighbours.
			Height = new float[hmax+2,hmax+2];
			Paint  = new float[pmax+1,pmax+1,NumTextures];
			Veg    = new float[pmax+1,pmax+1,NumVeg];
			
			TerStyles = terstyles;
		}
		
		// Arrays are prepared for the first TerrainStyle only
		public static void PrepareArrays()
		{
			// Current terrain and beginning memory
			if (CurTer != null)
			{
				// Both instances are reallocated and cleared, so callers must reload data from
				// files afterwards.
				CurTer.PrepareArraysWithTS( GD.map.MP.TerStyles );
				CurMem.PrepareArraysWithTS( GD.map.MP.TerStyles );
			}
		}
		
		public static void ApplyToTerrain(List<TerrainStyle> terstyles, bool save=false)
		{
			// Zero means sizes were never computed; preparing first gives SaveMaps valid sizes.
			if (NumTextures == 0) PrepareArrays();
			
			ChangeCurrentTerrain();

			// Saving must come before the PrepareArrays call below, because that reallocation
			// wipes the arrays.
			if (  GD.GameMode == 2 && CurTer.hasloaded == true && save == true) SaveMaps() ;
			
			PrepareArrays();
			
			//----------------------------------------------------------------
			// Prepare
			
			int z = 0;
			int z2 = 0;
			
			// Slot z follows the flattened terrain-layer order, matching Paint's third index.
			SplatPrototype[] sp = new SplatPrototype[NumTextures];
			
			// Veg layers come first and spots after them, matching the slot numbers that
			// ToTerrainDataAlpha and VegCircle pass to SetDetailLayer.
			DetailPrototype[] dp = new DetailPrototype[NumDetail + NumVeg];
			
			foreach(TerrainStyle ts in terstyles)
			{
				foreach(TerrainLayer tl in ts.TerLayers)
				{
					sp[z] = tl.GetSplatPrototype();
					z++;
				}
				
				foreach(VegLayer vl in ts.VegLayers)
				{
					dp[z2] = vl.GetDetailPrototype();
					z2++;
				}
			}
			
			// For Vegspot
			foreach(TerrainStyle ts in terstyles)
			{
				foreach(VegLayer vl in ts.VegSpots)
				{
					dp[z2] = vl.GetDetailPrototype();
					z2++;
				}
			}
			
			GD.TerData.splatPrototypes = sp;
			GD.TerData.detailPrototypes = dp;
			
			// Heights first, then cover maps (which recount NumTextures and set hasloaded), then
			// detail maps; RepairMap normalises paint before the push.
			LoadHeightMapFromImage();
			LoadCoverMaps();
			LoadDetailMaps();
			
			RepairMap();

			ToTerrainData();
		}
		
		public static void ToTerrainData()
		{
			ToTerrainDataHeight();
			ToTerrainDataAlpha();
		}
		
		public static void ToTerrainDataHeight()
		{
			// TerrainData's array is [row, column] = [z, x], hence the swapped index; the +60
			// shift and the division by heightmapScale.y give SetHeights its 0-1 values, so Height
			// 0 with a scale of 600 becomes 0.1.
			float[,] ph = new float[hmax,hmax];
			
			for(int z=0;z<hmax;z++)
			{
				for(int x=0;x<hmax;x++)
				{
					ph[z,x] = ( CurTer.Height[x,z] + 60 ) / GD.TerData.heightmapScale.y ;
				}
			}
			
			GD.TerData.SetHeights(0,0,ph);
		}
		
		/// <summary>
		/// Same conversion, but SetHeightsDelayLOD defers the LOD rebuild, which suits the repeated
		/// pushes made while editing.
		/// </summary>
		public static void ToTerrainDataHeightFast()
		{
			float[,] ph = new float[hmax,hmax];
			
			for(int z=0;z<hmax;z++)
			{
				for(int x=0;x<hmax;x++)
				{
					ph[z,x] = ( CurTer.Height[x,z] + 60 ) / GD.TerData.heightmapScale.y ;
				}
			}
			
			GD.TerData.SetHeightsDelayLOD(0,0,ph);
		}
		
		// To get layer num 
		public static int GetLayerNum(string stylename, int num)
		{
			int n =0;
			foreach(TerrainStyle ts in TerStyles) 
			{
				if ( stylename == ts.Name) 
				{ 
					n+=num; 
					return n; 
				}
				
				n += ts.TerLayers.Count;
			}
			
			return -1;
		}
		
		/// <summary>
		/// Inverse of GetLayerNum: with A (3) and B (2), layer 4 falls in B's range 3-4. Returns
		/// null past the total.
		/// </summary>
		public static TerrainStyle GetStyleFromTer(int layernum)
		{
			int n =0;
			
			foreach(TerrainStyle ts in TerStyles) 
			{
				if ( layernum < ts.TerLayers.Count + n)
				{
					return ts;
				}

				n += ts.TerLayers.Count;
			}
			
			return null;
		}
		
		/// <summary>
		/// Same range walk over VegLayers counts.
		/// </summary>
		public static TerrainStyle GetStyleFromVeg(int layernum)
		{
			int n =0;
			
			foreach(TerrainStyle ts in TerStyles) 
			{
				if ( layernum < ts.VegLayers.Count + n)
				{
					return ts;
				}
				
				n += ts.VegLayers.Count;
			}
			
			return null;
		}

		/// <summary>
		/// Same range walk over VegSpots counts.
		/// </summary>
		public static TerrainStyle GetStyleFromVegSpot(int layernum)
		{
			int n =0;
			
			foreach(TerrainStyle ts in TerStyles) 
			{
				if ( layernum < ts.VegSpots.Count + n)
				{
					return ts;
				}
				
				n += ts.VegSpots.Count;
			}
			
			return null;
		}

		/// <summary>
		/// Local index within the owning style: with A (3) and B (2), 4 gives 4-3=1; -1 past the
		/// total.
		/// </summary>
		public static int GetStyleNumForTer(int layernum)
		{
			int n =0;
			
			foreach(TerrainStyle ts in TerStyles) 
			{
				if ( layernum < ts.TerLayers.Count + n)
				{
					return layernum - n;
				}
				
				n += ts.TerLayers.Count;
			}
			
			return -1;
		}

		public static int GetStyleNumForVeg(int layernum)
		{
			int n =0;
			
			foreach(TerrainStyle ts in TerStyles) 
			{
				if ( layernum < ts.VegLayers.Count + n)
				{
					return layernum - n;
				}
				
				n += ts.VegLayers.Count;
			}
			
			return -1;
		}

		public static int GetStyleNumForVegSpot(int layernum)
		{
			int n =0;
			
			foreach(TerrainStyle ts in TerStyles) 
			{
				if ( layernum < ts.VegSpots.Count + n)
				{
					return layernum - n;
				}
				
				n += ts.VegSpots.Count;
			}
			
			return -1;
		}

		// To get layer num 
		public static int GetVegSpotLayerNum(string stylename, int num)
		{
			int n =0;
			foreach(TerrainStyle ts in TerStyles) 
			{
				if ( stylename == ts.Name) 
				{ 
					n+=num; 
					return n; 
				}
				
				n += ts.VegSpots.Count;
			}
			
			return -1;
		}

		public static void ToTerrainDataAlpha(bool veg=true)
		{
			// The VegGO object is found or taken from GD, destroyed and then recreated on each
			// call.
			if (GD.VegGO == null) GD.VegGO = GameObject.Find("VegGO");
			if (GD.VegGO != null)
			{
				MonoBehaviour.DestroyImmediate(GD.VegGO);
				GD.VegGO = null;
			}
			GD.VegGO = new GameObject("VegGO");
			
			float minH=0;
			float maxH=0;
			
			// Only pmax x pmax cells are sent, so row and column pmax of Paint are left out;
			// weights go from 0-255 down to 0-1.
			float[,,] pal = new float[pmax,pmax,NumTextures];
			
			// Invert the x-z (not x-y) axis for the terrain and opacity
			for(int z = 0; z<pmax; z++ )
			{
				for(int x = 0; x<pmax; x++ )
				{
					for(int n = 0; n<NumTextures; n++)
					{
						pal[z,x,n] = CurTer.Paint[x,z,n]/255f;
					}
				}
			}
			
			// Layers/Colormaps
			GD.TerData.SetAlphamaps(0,0,pal);

			//-------------------------------------
			// Detail layers/Grass Maps

			int[,] p;
			// PaintCircle passes false to skip regenerating grass layers; the spot layers further
			// down are pushed either way.
			if (veg == true)
			{
				p = new int[pmax,pmax];
				
				for (int n = 0; n < NumDetail; n++)
				{
					// Each global VegLayer slot n is resolved to its style and local index.
					TerrainStyle ts = GetStyleFromVeg(n);
					int nn = GetStyleNumForVeg(n);
					
					for(int z = 0; z<pmax; z++ )
					{
						for(int x = 0; x<pmax; x++ )
						{
							// The density base is the summed paint of all that style's layers at
							// the point, so a style fully covering a point gives 255.
							p[z,x] = (int)CurTer.GetTerrainStyleValueAt(x,z, ts);
							
							if (p[z,x] < ts.VegLayers[nn].MinimumPaint)
							{
								p[z,x] = 0;
							}
							else
							{
								// With paint 255, a first mt.rndf value of 2.5, Strength 10, 2
								// VegLayers, VegDensity 4 and a second mt.rndf value of 0.5:
								// 255*0.0001*2.5*10/2*4 = 1.275, plus 0.5, truncates to 1.
								p[z,x] = (int)( (float)p[z,x]* 0.0001f * mt.rndf(0,5) * ts.VegLayers[nn].Strength / ts.VegLayers.Count * ts.VegDensity + mt.rndf(0,1) );
							}
						}
					}
					
					GD.TerData.SetDetailLayer(0,0,n,p);
				}
			}
			
			//-------------------------------------
			// Detail layers/Grass Maps
			for (int n = 0; n < NumVeg; n++)
			{
				p = new int[pmax,pmax];
				
				// Invert the x-z (not x-y) axis for the terrain and opacity
				for(int z = 0; z<pmax; z++ )
				{
					for(int x = 0; x<pmax; x++ )
					{
						// The swapped indices put Veg's z on the row axis TerrainData expects; the
						// 0.03 factor turns 255 into 7.
						p[x,z] = (int)( ( (CurTer.Veg[z,x,n] ) * 0.03f ) );
					}
				}
				
				// Offset by NumDetail to reach the spot prototypes placed after the veg layers.
				GD.TerData.SetDetailLayer(0,0,n+NumDetail,p);
			}
		}

		
		public static bool Cavern()
		{
			if(GD.map.MP.Cavern == true) return true;
			return false;
		}		
		
		/// <summary>
		/// Flattens CurTer and CurMem over 0 to hmax inclusive, then pushes heights and alphamaps.
		/// </summary>
		public static void ResetTerrainHeight()
		{
			// Set flat terrain
			for( int x=0; x<=hmax; x++ )
			{
				for( int z=0; z<=hmax; z++ )
				{
					CurTer.Height[x,z] = 0;
					CurMem.Height[x,z] = 0;
				}
			}

			ToTerrainData();
		}
	
		// Restore memory
		public void ResetTerrainToMemory()
		{
			// Array.Copy copies in row-major element order and needs CurMem's arrays to hold at
			// least as many elements; Veg is not restored.
			System.Array.Copy(CurMem.Paint, Paint, Paint.Length);
			System.Array.Copy(CurMem.Height, Height, Height.Length);
		}
		
//===========================================
		
		// Get slope - average height difference to the surrounding points
		public float GetSlope(Vector2 pnt, float dist=1, float steps=1)
		{
			// Averages |h(centre) - h(sample)| over a square of samples dist either side, steps
			// apart; samples returning GetHeight's -1000 are skipped. With the defaults, 9 samples
			// including the centre: centre 10 with eight neighbours at 12 gives 16/9, about 1.78.
			int n=0;
			float h1=0;
			float h2=0;
			float px = GetHeight(pnt);
			
			for ( float x = pnt.x - dist; x <= pnt.x + dist; x+=steps)
			{
				for ( float z = pnt.y - dist; z <= pnt.y + dist; z+=steps)
				{
					h1 = GetHeight( new Vector2(x,z) );
					if (h1 > -100)
					{
						n++;
						h2 += mt.Abs(px - h1);
					}
				}
			}
			
			return h2/n;
		}
		
		//----------------------------------------
		//----------------------------------------
		// Values based on 0 - 255
		
		//Repairs percentages
		public void RepairPoint(int x, int z)
		{
			// Returns multiplier
			int a;
			// The base layer is local layer 0 of the map's BaseTerStyle.
			a = GetLayerNum ( GD.map.MP.BaseTerStyle, 0 );
			
			float total=0;
			
			for (int n=0;n<NumTextures;n++)
			{
				total += Paint[x,z,n];
			}
			
			// Boost base layer to meet 255
			if (total < 255)
			{
				// A total of 200 gives the base layer another 55.
				Paint[x,z,a] += (255-total);
			}
			
			// Shave off excess from 255 - starting at full layers on top
			if (total > 255)
			{
				// Excess comes off the lowest-index layers first: with layers [30,100,100] (extra
				// 45), layer 0 is zeroed, 15 is left over and layer 1 drops to 85.
				float extra = total - 255;
				for (int n=0;n<NumTextures;n++)
				{
					if (Paint[x,z,n] > 0)
					{
						if (Paint[x,z,n] <= extra)
						{
							extra -= Paint[x,z,n];
							Paint[x,z,n] = 0;
						}
						else
						{
							Paint[x,z,n] -= extra;
							return;
						}
					}
				}
			}
		}
		
		//----------------------------------------
		
		// Get height with interpolation
		public float GetHeight(Vector2 p)
		{
			// -1000 is the out-of-range sentinel; callers reject it with checks such as > -100 or
			// > -99.
			if ( float.IsNaN(p.x) || float.IsNaN(p.y) ) return -1000;
			if ( p.x < 0 || p.y < 0 || p.x > hmax/HeightMulti || p.y > hmax/HeightMulti ) return -1000;
			
			// The point is shifted back one cell and scaled to grid indices; with HeightMulti 1,
			// (10.5, 20.25) becomes cell (9,19) with fractions tx 0.5, tz 0.25.
			Vector2 p2 = new Vector2( (p.x-1)*HeightMulti, (p.y-1)*HeightMulti );
			
			int x1 = (int)p2.x;
			int z1 = (int)p2.y;
			int x2 = (int)p2.x + 1;
			int z2 = (int)p2.y + 1;

			float tx = p2.x - x1;
			float tz = p2.y - z1;

			if (x1 < 1 || z1 < 1 || x1 >= hmax/HeightMulti || z1 > hmax/HeightMulti) return -1000;

			// Bilinear blend along x on both rows, then along z: corners 0,2 and 4,6 with tx 0.5,
			// tz 0.25 give h1 1, h2 5, h 2.
			float h1 = (1-tx) * Height[x1, z1] + tx * Height[x2, z1];
			float h2 = (1-tx) * Height[x1, z2] + tx * Height[x2, z2];
			float h = (1-tz) * h1 + tz * h2;
			
			return h;
		}

		//----------------------------------------
		
		public void RaiseZone(Vector2 p, int num, float spotdist, float strength, int szmin, int szmax)
		{
			Vector2 np;
			int sz;

			// Each of the num circles gets its centre from mt.srndV2 (spread scaled by
			// HeightMulti) and its radius from mt.srnd; remake stays false, so TerrainData is not
			// updated here.
			for(int n=1;n<=num;n++)
			{
				np = mt.srndV2(p, spotdist*HeightMulti, 0);
				sz = mt.srnd(szmin, szmax);
				RaiseCircle(np, sz, strength);
			}
		}

		public void PaintZone(string layer, Vector2 p, int num, float dist, float strength, int szmin, int szmax)
		{
			Vector2 np;
			int sz;

			// The spread is not scaled here because paint coordinates are already in paint-grid
			// cells.
			for(int n=1;n<=num;n++)
			{
				np = mt.srndV2(p, dist, 0);
				sz = mt.srnd(szmin, szmax);
				PaintCircleBasic( layer, np, sz, strength);
			}
		}

		//------------------------------------------------------------
		
		// RAISE
		public void RaiseCircle(Vector2 pnt, int dist, float str, bool remake = false)
		{
			// remake both pushes the heights and repeats the same edit on CurMem.
			SetHeightCircle(1, pnt, dist, str, 0, remake);
			if (remake) CurMem.SetHeightCircle(1, pnt, dist, str, 0, true);
		}
		
		// EQUALIZE
		public void EqualizeCircle(Vector2 pnt, int dist, float str, float level, bool remake = false)
		{
			// The flatten pass always pushes heights; the second pass softens a ring three cells
			// wider with double strength.
			SetHeightCircle(2, pnt, dist, str, level, true); // Set Height
			SetHeightCircle(3, pnt, dist+3, str*2, 0, remake); // Softn a bit outside
			
			if (remake) CurMem.SetHeightCircle(2, pnt, dist, str, level, true);
			if (remake) CurMem.SetHeightCircle(3, pnt, dist+3, str*2, 0, true); // Softn a bit outside
		}
		
		// SOFTEN
		public void SoftenCircle(Vector2 pnt, int dist, float str, bool remake = false)
		{
			SetHeightCircle(3, pnt, dist, str, 0, remake);
			if (remake) CurMem.SetHeightCircle(3, pnt, dist, str, 0, true);
		}
		
		// PAINT BASIC
		public void PaintCircleBasic(string layer, Vector2 pnt, int dist, float str, bool remake = false)
		{
			// Relative paint with a linear falloff toward the edge.
			PaintCircle(1, layer, pnt, dist, str, remake:remake);
			if (remake) CurMem.PaintCircle(1, layer, pnt, dist, str);
		}
		
		// PAINT BASED ON SLOPE
		public void PaintCircleSlope(string layer, Vector2 pnt, int dist, float min, float max=200, bool remake = false)
		{
			// zeroA is left at 0, so there is no fade band around min and max.
			PaintCircle(3, layer, pnt, dist, 255, min, max, remake:remake);
			if (remake) CurMem.PaintCircle(3, layer, pnt, dist, 255, min, max);
		}
		
		// PAINT BASED ON ALTITUDE
		public void PaintCircleAltitude(string layer, Vector2 pnt, int dist, float min, float max=200, bool remake = false)
		{
			PaintCircle(2, layer, pnt, dist, 255, min, max, remake:remake);
			if (remake) CurMem.PaintCircle(2, layer, pnt, dist, 255, min, max);
		}
		
		// ERASE
		public void EraseCircle(string layer, Vector2 pnt, int dist, bool remake = false)
		{
			// Absolute 0 across the whole circle; PaintPointValue's subtraction branch hands the
			// removed weight to layer 0.
			PaintCircle(1, layer, pnt, dist, 0, 0, 0, 0, true, false, remake:remake);
			if (remake) CurMem.PaintCircle(1, layer, pnt, dist, 0, 0, 0, 0, true, false);
		}
		
		// BASIC MAP
		public void PaintMapBasic(string layer, float value, bool remake=false)
		{
			// Sets the layer absolutely at every point; remake pushes alphamaps and grass.
			PaintMap(1, layer, value, remake:remake);
		}
		// SLOPE MAP
		public void PaintMapSlope(string layer, float min, float max, float zeroA, bool remake=false)
		{
			PaintMap(3, layer, min, max, zeroA, remake);
		}
		public void PaintMapAltitude(string layer, float min, float max, float zeroA, bool remake=false)
		{
			PaintMap(2, layer, min, max, zeroA, remake);
		}	
		
		public void PaintMapSimple(string layr, float value)
		{
		}
		
		//-------------
		
		public float GetTerrainStyleValueAt(int x, int y, TerrainStyle ts)
		{
			// Sums every flattened layer owned by ts; GetStyleFromTer walks the style list for
			// each layer.
			float val=0;
			
			for(int n = 0; n < NumTextures; n++)
			{ 
				if( GetStyleFromTer(n) == ts )
				{
					val += Paint[x,y,n] ; 
				}
			}
			
			return val;
		}
		
		//=============================================================================================
		
		void SetHeightCircle(int method, Vector2 pnt, int dist, float str, float var1, bool remake=true)
		{
			// Converts to height-grid cells: HeightMulti 2 turns centre (10,10) with radius 5 into
			// (20,20) with radius 10.
			pnt *= HeightMulti;
			dist = (int)(dist * HeightMulti);
		
			float d;
			float px;
			
			for( int x=(int)pnt.x-dist; x<=(int)pnt.x+dist; x++ )
			{
				for( int z=(int)pnt.y-dist; z<=(int)pnt.y+dist; z++ )
				{
					// Bounds run to hmax inclusive, which stays inside the hmax+2 arrays.
					if (x >= 0 && z >= 0 && x <= hmax && z <= hmax )
					{
						d = mt.Distance( new Vector2(x,z), pnt );
						if ( d < dist )
						{
							// Linear falloff: full str at the centre, half at half the radius.
							// Method 4 sets the height to var1 outright.
							if (method == 1) { px = 1 - d / dist; Height[x,z] += str * px; }
							if (method == 2) { EqualizePoint(x,z,dist,str,var1); }
							if (method == 3) { SoftenPoint(x,z,2,2,str); }
							if (method == 4) { Height[x,z] = var1; }
						}
					}
				}
			}

			//---------------------------------------
			if (remake == true)
			{
				ToTerrainDataHeightFast();
			}
		}		

		void EqualizePoint(int x, int z,int dist,float percentchange,float level)
		{
			float h;
			float h2;
			
			h = Height[x,z];
				
			// percentchange 25 blends h 10 toward level 50: 0.75*10 + 0.25*50 = 20.
			h2 = ( (100-percentchange) * 0.01f * h + percentchange * 0.01f * level);
					
			Height[x,z] = h2;
		}
		

		// Method=3
		void SoftenPoint(int x, int z, int dist, int distX, float percentchange)
		{
			float ht;
			float h2;
			
			float h = Height[x,z];
			
			// Get average all surrounding
			ht = 0;
			float hm;
			int num = 0;
			// Averages a (2*distX+1) by (2*dist+1) box, the point included, kept strictly inside
			// 0..hmax and skipping values at or below -99. Edits are in place, so cells already
			// softened in this pass feed later averages.
			for( int x2=x-distX; x2<=x+distX; x2++ )
			{
				for( int z2=z-dist; z2<=z+dist; z2++ )
				{
					if (x2 > 0 && z2 > 0 && x2 < hmax && z2 < hmax)
					{
						hm = Height[x2,z2];
						if (hm > - 99) {ht += hm; num++;}
					}
				}
			}
			
			h2 = ht/num;
			// percentchange 50 with h 10 and an average of 20 gives 15.
			float px = ( (100-percentchange) * 0.01f * h + percentchange * 0.01f * h2);
			
			Height[x,z] = px;		
		}
		
		//-------------------------------
		
		void PaintMap(int method, string layer, float var1=0, float var2=0, float var3=0, bool remake=false)
		{
			// Runs to pmax inclusive, which PaintPointValue accepts.
			for( int x=0; x<=pmax; x++ )
			{
				for( int z=0; z<=pmax; z++ )
				{
					// Writes at (x,z) itself, unlike PaintCircle's method 1, which writes one cell
					// lower.
					if(method == 1) { PaintPointValue(layer,x,z, var1, false); }
					if(method == 2) { PaintAltitudePoint(layer,x,z, var1, var2, var3); }
					if(method == 3) { PaintSlopePoint(layer,x,z, var1, var2, var3); }
				}
			}
			
			if (remake == true) ToTerrainDataAlpha(true) ;
		}
		
		public static void RepairMap()
		{
			// Stops short of pmax, so the last row and column are not normalised; both instances
			// are repaired.
			for( int x=0; x<pmax; x++ )
			{
				for( int z=0; z<pmax; z++ )
				{
					CurTer.RepairPoint(x,z);
					CurMem.RepairPoint(x,z);
				}
			}
		}
		
		public void VegCircle(string layer, Vector2 pnt, int dist, float str, bool rel, bool remake = false)
		{
			if ( layer == null ) return;
			if ( layer == string.Empty ) return;
			
			// Names have the form "Style_index"; only the first two parts are used, so the style
			// name is taken up to its first underscore.
			string[] layerArray = layer.Split('_');
			int a;
			a = GetVegSpotLayerNum ( layerArray[0], mt.GetInt(layerArray[1]) );			// ts name, veg layer #
			
			float d;
			float px;
			
			for( int x=(int)pnt.x-dist; x<=(int)pnt.x+dist; x++ )
			{
				for( int z=(int)pnt.y-dist; z<=(int)pnt.y+dist; z++ )
				{
					if (x >= 0 && z >= 0 && x <= pmax && z <= pmax)
					{
					// New edge forgiveness
						d = mt.Distance( new Vector2(x,z), pnt );
						if ( d < dist )
						{
							// rel false gives a tapered absolute value; rel true adds the full str
							// at every cell inside the circle.
							if (rel==false) px = 1 - d / dist; else px = 1;
							// Writing to (x-1,z-1) shifts the brush one cell toward the origin, as
							// PaintCircle's method 1 does.
							VegPointValue(a, x-1,z-1, str * px, rel );
						}
					}
				}
			}
			
			// From veg terrain data
			int[,] p;
			// Only spot layer a is rebuilt and pushed, offset by NumDetail as in
			// ToTerrainDataAlpha.
			p = new int[pmax,pmax];
				
			// Invert the x-z (not x-y) axis for the terrain and opacity
			for(int z = 0; z<pmax; z++ )
			{
				for(int x = 0; x<pmax; x++ )
				{
					p[x,z] = (int)( ( (CurTer.Veg[z,x,a] ) * 0.03f ) );
				}
			}
			
			GD.TerData.SetDetailLayer(0,0,a+NumDetail,p);
		}
		
		// Veg
		void VegPointValue(int layer, int px, int py, float str, bool rel=true)
		{
			// Accepts 0 to pmax inclusive, matching the pmax+1 allocation, and clamps the result
			// to 0-255.
			if ( px < 0 || py < 0 || px > pmax || py > pmax ) return;
			
			if (rel == true) Veg[px,py,layer] += str ;
			else Veg[px,py,layer] = str;
			
			if ( Veg[px,py,layer] < 0 ) Veg[px,py,layer] = 0;
			if ( Veg[px,py,layer] > 255 ) Veg[px,py,layer] = 255;
		}

		
		// Quick change of a point's layers - percentages
		void PaintPointValue(string layr, int px, int py, float str, bool rel=true)
		{
			if (layr == null) return;
			if (layr == string.Empty) return;
			string[] layerArray = layr.Split('_');
			int layer;
			// -1 (unknown style) or an index past NumTextures is ignored below, and layer 0 cannot
			// be lowered directly.
			layer = GetLayerNum ( layerArray[0], mt.GetInt(layerArray[1]) );			// ts name, veg layer #
			
			// If layr not found
			if ( layer == -1) return;
			if (layer >= NumTextures) return;
			
			if ( px < 0 || py < 0 || px > pmax || py > pmax || ( layer == 0 && str < 0 ) ) return;

			// Absolute values cap at 255; relative deltas are clamped so the layer stays within
			// 0-255.
			if ( str > 255 && rel == false ) str = 255;

			float a = Paint[px,py,layer];

			// Keep paint within bounds
			if (rel ==true) 
			{
				if ( str < 0 && str < -Paint[px,py,layer] ) str = -Paint[px,py,layer] ;
				if ( str > 0 && str > 255-Paint[px,py,layer] ) str = 255-Paint[px,py,layer] ;
				Paint[px,py,layer] += str;
			}
			else Paint[px,py,layer] = str ;
			
			// After an absolute set, str becomes the actual change, so both modes continue with a
			// delta: a set from 100 to 180 gives 80.
			if ( rel == false ) str = Paint[px,py,layer] - a;
			
			int num;
			
			// A positive delta is taken from the other painted layers in equal shares; layers too
			// small for their share are zeroed and the rest is passed on until under 1 remains.
			// Delta 80 with others at 10 and 100: share 40, the 10 is zeroed (70 left), then the
			// 100 drops to 30.
			if ( str >= 0 )
			{
				float w = str;	// leftover paint
				
				do
				{
					// see how many layers have paint in them
					num=0;
					for( int n = 0; n < NumTextures; n++)
					{
						if (Paint[px,py,n] > 0 && layer != n) { num++; }
					}
					
					// Apply to other layers
					for( int n = 0; n < NumTextures; n++)
					{
						if (num == 0) continue;
						if (Paint[px,py,n] == 0) continue;
						if (n == layer) continue;

						if ( Paint[px,py,n] < w / num ) // Full sub
						{
							w -= Paint[px,py,n];					// New width
							Paint[px,py,n] = 0;						// Applied
							num--;
						}
						else
						{
							Paint[px,py,n] -= w/num;						// Apply width
							w -= w/num;							// New width
							num--;
						}
					}
				}
				while (w > 1f && num > 0);
			}
			else // if subtracting
			{
				// Removed weight goes to layer 0 rather than being spread over the other layers.
				float w = -str;	// leftover paint
				num=0;

				// If it can be put in bottom layer
				if ( a >= w )
				{
					Paint[px,py,0] += w;
				}
				else
				{
					Paint[px,py,0] += Paint[px,py,layer];
					Paint[px,py,layer] = 0;
				}	
			}

			// Restores the 255 total after any rounding or leftover from the redistribution.
			RepairPoint(px,py);
		}		
		
		// PAINT REGULAR because of all the additional tools
		public void PaintCircle(int method, string layer, Vector2 pnt, int dist, float str, float var1 = 0, float var2 = 0, 
			float var3 = 0, bool full = false, bool relative = true, bool remake = false)
		{
			float d;
			float px;

			// Visits the bounding square and keeps cells inside 0..pmax and strictly within the
			// radius.
			for( int x=(int)pnt.x-dist; x<=(int)pnt.x+dist; x++ )
			{
				for( int z=(int)pnt.y-dist; z<=(int)pnt.y+dist; z++ )
				{
					if (x >= 0 && z >= 0 && x <= pmax && z <= pmax )
					{
					// New edge forgiveness
						d = mt.Distance( new Vector2(x,z), pnt );
						if ( d < dist )
						{
							if (method == 1) 
							{
								// full false gives a linear falloff; the value lands at (x-1,z-1).
								if (full == false) px = 1-d/dist; else px = 1; 
								PaintPointValue(layer,x-1,z-1,str*px, relative);
							}
							
							// Altitude and slope tests use the cell itself without the offset and
							// ignore str.
							if(method == 2) PaintAltitudePoint(layer, x, z, var1, var2, var3);
							if(method == 3) PaintSlopePoint(layer, x, z, var1, var2, var3);
						}
					}
				}
			}
			
			// From veg terrain data
			if( remake ) ToTerrainDataAlpha(false);
		}
		
		// Altitude
		void PaintAltitudePoint(string layer, int x, int z, float min, float max, float zeroA)
		{
			// Gives 255 inside (min,max) and fades linearly over a band zeroA wide outside it: min
			// 10, zeroA 5, height 8 gives 1 - 2/5 = 0.6, so 153. Paint-grid x,z are passed
			// straight to GetHeight.
			float a=0;	
			float ht = GetHeight( new Vector2 (x,z) );
			
			if ( ht > min - zeroA && ht <= min ) { a = 1 - ( (min-ht) / zeroA ); }
			if ( ht < max + zeroA && ht >= max ) { a = 1 + ( (max-ht) / zeroA ); }
			a *= 255;

			if (ht > min && ht < max) a = 255;
			
			if (a > 0)
			{
				// An absolute set truncated to an integer; points outside every band keep their
				// existing paint.
				PaintPointValue(layer, x, z, (int)a, false);
			}
		}
		
		void PaintSlopePoint(string layer, int x, int z, float min, float max, float zeroA)
		{
			float a=0;	
			// Uses GetSlope's default one-cell neighbourhood.
			float slp = GetSlope( new Vector2(x,z) );
			
			if ( slp > min - zeroA && slp <= min ) { a = 1 - ( (min-slp) / zeroA ); }
			if ( slp < max + zeroA &&  slp >= max ) { a = 1 + ( (max-slp) / zeroA ); }
			a *= 255;

			if (slp > min && slp < max) a = 255;
			
			if (a > 0)
			{
				PaintPointValue(layer, x, z, a, false);
			}
		}
		
		
		//------------------------------------------
		public static void SaveMaps()
		{
			// Cover maps and heights are written for both instances, detail maps for CurTer only.
			SaveCoverMaps();
			SaveHeightMapImage();
			SaveDetailMaps();
		}
		
		//-------------------
		// Detail layers
		public static void SaveDetailMaps()
		{
			ter CT = CurTer;
			
			Texture2D tx;
			// One texture is reused for each spot layer; red holds Veg/255 and alpha is 1, and row
			// and column pmax are not written.
			tx = new Texture2D(pmax,pmax, TextureFormat.RGBA32, false);
						
			float p;
			
			for (int n = 0; n < NumVeg; n++)
			{
				for(int x = 0; x<pmax; x++ )
				{
					for(int z = 0; z<pmax; z++ )
					{
						p = CT.Veg[x,z,n] / 255f ;

						tx.SetPixel(x ,z ,new Color (p,0,0, 1));
					}
				}

				byte[] bytes = tx.EncodeToPNG();

				TerrainStyle ts = GetStyleFromVegSpot(n);
				int nn = GetStyleNumForVegSpot(n);
				
				// Named by map ID, style name, "_VEG" and the spot's local index, so a reordered
				// style list still finds its files.
				File.WriteAllBytes(Dir.SCENARIO  + GD.map.ID + "_" + ts.Name + "_VEG" + nn + ".png", bytes);
			}
		}
		
		/// <summary>
		/// Spot files that are missing leave the current Veg values unchanged; 8-bit PNG channels
		/// bring back whole-number densities.
		/// </summary>
		public static void LoadDetailMaps(bool init=false)
		{
			int n=0;
			foreach(TerrainStyle ts in TerStyles)
			{
				n += ts.VegSpots.Count;
			}
			
			Texture2D tx;
			tx = new Texture2D(pmax,pmax, TextureFormat.RGBA32, false);

			for (int num = 0; num < n; num++)
			{
				TerrainStyle ts = GetStyleFromVegSpot(num);
				int nn = GetStyleNumForVegSpot(num);

				string fil = Dir.SCENARIO  + GD.map.ID + "_" + ts.Name + "_VEG" + nn + ".png";
				if (File.Exists(fil))
				{
					byte[] bytes = File.ReadAllBytes(fil);
					tx.LoadImage(bytes);

					for(int x = 0; x<pmax; x++ )
					{
						for(int z = 0; z<pmax; z++ )
						{
							Color p = tx.GetPixel(x ,z );
							CurTer.Veg[x,z,num] = p.r*255;
						}
					}
				}
			}		
		}
		
		//------------------------------------
		// Cover files
		//------------------------------------
		public static void SaveCoverMaps()
		{
			mt.d("Save cover maps");
			ter CT = CurTer;
			
			Texture2D tx;
			tx = new Texture2D(pmax,pmax, TextureFormat.RGBA32, false);
			
			float p;
			
			// Each flattened layer gets its own PNG; the null check skips indices beyond the style
			// list.
			for (int n = 0; n < NumTextures; n++)
			{
				for(int x = 0; x<pmax; x++ )
				{
					for(int z = 0; z<pmax; z++ )
					{
						p = CT.Paint[x,z,n] / 255f;
						tx.SetPixel(x, z,new Color (p,0,0, 1));
					}
				}

				byte[] bytes = tx.EncodeToPNG();
				TerrainStyle ts = GetStyleFromTer(n);
				int nn = GetStyleNumForTer(n);
				if (ts != null)
				{
					File.WriteAllBytes(Dir.SCENARIO  + GD.map.ID + "_" + ts.Name + "_" + nn + ".png", bytes);
				}
			}
			
			// Memory
			CT = CurMem;
			
			// The same texture is reused and the files get a _MEM suffix.
			for (int n = 0; n < NumTextures; n++)
			{
				for(int x = 0; x<pmax; x++ )
				{
					for(int z = 0; z<pmax; z++ )
					{
						p = CT.Paint[x,z,n]/255f;
						tx.SetPixel(x, z,new Color (p,0,0, 1));
					}
				}

				byte[] bytes = tx.EncodeToPNG();
				TerrainStyle ts = GetStyleFromTer(n);
				int nn = GetStyleNumForTer(n);
				if (ts != null)
				{
					File.WriteAllBytes(Dir.SCENARIO  + GD.map.ID + "_" + ts.Name + "_" + nn + "_MEM.png", bytes);
				}
			}	
		}

		public static bool CoverMapFileExists(TerrainStyle ts)
		{
			// Only the style's local layer 0 file is tested as a sign that its cover maps exist.
			string fil = Dir.SCENARIO  + GD.map.ID + "_" + ts.Name + "_" + 0 + ".png";
			if (File.Exists(fil)) return true;
			return false;
		}

		public static void LoadCoverMaps(bool init = false)
		{
			// Recounted from TerStyles so the loop matches the current style list.
			NumTextures=0;
			foreach(TerrainStyle ts in TerStyles) { NumTextures += ts.TerLayers.Count;}
			
			Texture2D tx;
			tx = new Texture2D(pmax,pmax, TextureFormat.RGBA32, false);

			for (int num = 0; num < NumTextures; num++)
			{
				TerrainStyle ts = GetStyleFromTer(num);
				int nn = GetStyleNumForTer(num);
				
				string fil = Dir.SCENARIO  + GD.map.ID + "_" + ts.Name + "_" + nn + ".png";
				if (File.Exists(fil))
				{
					byte[] bytes = File.ReadAllBytes(fil);
					tx.LoadImage(bytes);

					for(int x = 0; x<pmax; x++ )
					{
						for(int z = 0; z<pmax; z++ )
						{
							Color p = tx.GetPixel(x ,z );
							CurTer.Paint[x,z,num] = p.r*255;
						}
					}
				}
			}
			
			// Memory
			ter CT = CurMem;
			
			// This only gets done only 1 time
			if ( init == true ) 
			{
				// With init, CurMem.Paint is replaced by an array with one extra layer slot.
				CT.Paint = new float[pmax+1,pmax+1,NumTextures+1];
			}
			
			for (int num = 0; num < NumTextures; num++)
			{
				TerrainStyle ts = GetStyleFromTer(num);
				int nn = GetStyleNumForTer(num);
				
				string fil = Dir.SCENARIO  + GD.map.ID + "_" + ts.Name + "_" + nn + "_MEM.png";
				
				if (File.Exists(fil))
				{
					byte[] bytes = File.ReadAllBytes(fil);
					tx.LoadImage(bytes);

					for(int x = 0; x<pmax; x++ )
					{
						for(int z = 0; z<pmax; z++ )
						{
							Color p = tx.GetPixel(x ,z );
							CT.Paint[x,z,num] = p.r*255;
						}
					}
				}
			}

			// Set even if no file was found.
			CurTer.hasloaded = true;
		}
		
		//-----------------------------------
		// Height with 1.xx
		public static void SaveHeightMapImage()
		{
			// Heights go into an RGB24 image of hmax x hmax through HeightColorPixel, with a _MEM
			// copy for CurMem.
			string fil = Dir.SCENARIO  + GD.map.ID + "_H";
			
			Texture2D tx;
			tx = new Texture2D(hmax,hmax, TextureFormat.RGB24, false);

			for(int x = 0; x< hmax; x++ )
			{
				for(int z = 0; z<hmax; z++ )
				{
					Color col = CurTer.HeightColorPixel(x,z);
					tx.SetPixel(x, z,col);
				}
			}

			byte[] bytes = tx.EncodeToPNG();
			File.WriteAllBytes(fil + ".png", bytes);

			tx = new Texture2D(hmax,hmax, TextureFormat.RGB24, false);

			for(int x = 0; x< hmax; x++ )
			{
				for(int z = 0; z<hmax; z++ )
				{
					Color col = CurMem.HeightColorPixel(x,z);
					tx.SetPixel(x, z,col);
				}
			}

			bytes = tx.EncodeToPNG();
			File.WriteAllBytes(fil + "_MEM.png", bytes);

		}

		/// <summary>
		/// Stores Height+60 as its whole part in red and two decimal digits in green: 12.345
		/// becomes 72.345, so red 72/255 and green 34/255, which loads back as 12.34. Only heights
		/// from -60 to just under 196 fit the 8-bit channels.
		/// </summary>
		public Color HeightColorPixel(int x, int z)
		{
			int hh, hl;
			float hd = Height[x,z] + 60;

			hh = (int)hd;
			hl = (int)((hd-(int)hd)*100) ;
			return new Color (hh/(float)255, hl/(float)255,0);
		}
		
		public static void LoadHeightMapFromImage()
		{
			string fil = Dir.SCENARIO  + GD.map.ID + "_H";
			
			// Current Terrain
			if (File.Exists(fil + ".png"))
			{
				Texture2D tx;
				tx = new Texture2D(pmax,pmax, TextureFormat.RGBA32, false);
				byte[] bytes = File.ReadAllBytes(fil + ".png");
				tx.LoadImage(bytes);

				for(int x = 0; x<hmax; x++ )
				{
					for(int z = 0; z<hmax; z++ )
					{
						Color p = tx.GetPixel(x ,z );
						
						// Decodes the red whole part plus green hundredths, then removes the +60
						// offset.
						float hei = p.r * 255;
						hei += p.g * 255*0.01f;
						CurTer.Height[x,z] = hei-60;
					}
				}
			}
			
			// Mem Map
			if (File.Exists(fil + "_MEM.png"))
			{
				Texture2D txm;
				txm = new Texture2D(pmax,pmax, TextureFormat.RGBA32, false);
				byte[] bytes = File.ReadAllBytes(fil + "_MEM.png");
				txm.LoadImage(bytes);

				for(int x = 0; x<hmax; x++ )
				{
					for(int z = 0; z<hmax; z++ )
					{
						Color p = txm.GetPixel(x ,z );
						
						float hei = p.r * 255;
						hei += p.g * 255*0.01f;
						CurMem.Height[x,z] = hei-60;
					}
				}
			}		
		}
		
		/// <summary>
		/// Returns the lowest-index layer above 130; once weights sum to 255, at most one layer can
		/// pass. Returns -1 if none does.
		/// </summary>
		public int SelectLayerAtPoint(int x, int z)
		{
			int layr=-1;	// If nothing chosen
			
			for( int n = 0; n < NumTextures; n++)
			{
				if ( Paint[x,z,n] > 130 )
				{
					layr = n;
					break;
				}
			}
			
			return layr;
		}
	}
}
