/*
 * Edits the current map's interior pieces from mouse input, using the style and type held in
 * CurStyle and CurType. The left button adds a floor, pillar or wall snapped to the type's grid,
 * and the right button removes a matching piece near the cursor. Hit tests search GD.map.Interior
 * by each piece's position and scale.
 */
using UnityEngine;
using System.Xml.Serialization;
using System.Collections.Generic;
using System.Xml.Linq;
using JsonFx.Json; 
using ZaldaLio;

namespace ZaldaLio
{
	public static class str
	{
		public static GameObject StrBaseY;

		public static InteriorStyle CurStyle;
		public static InteriorType CurType;
		
		/// <summary>
		/// grid 0 falls back to BaseScale. Example, with grid 4 and cell (2,·,3): dir 0 gives (8,
		/// base, 14); other dirs give (10, base, 12). FloorPos gives (10, base, 14) and PillarPos
		/// gives (8, base, 12).
		/// </summary>
		public static Vector3 WallPos(Vector3 p, int dir, int grid = 0) {
			
			if (grid == 0)
				grid = CurStyle.BaseScale;
			
			if (dir == 0)
				return new Vector3(p.x * grid, GD.map.baseYstr, p.z * grid + (grid * 0.5f));
			else
				return new Vector3(p.x * grid + (grid * 0.5f), GD.map.baseYstr, p.z * grid);
			
		}
		public static Vector3 FloorPos(Vector3 p, int grid = 0) {
			
			if (grid == 0)
				grid = CurStyle.BaseScale;
			
			return new Vector3(p.x * grid + (grid * 0.5f), GD.map.baseYstr, p.z * grid + (grid * 0.5f));	
			
		}	
		public static Vector3 PillarPos(Vector3 p, int grid = 0) {
			
			if (grid == 0)
				grid = CurStyle.BaseScale;
			
			return new Vector3(p.x * grid, GD.map.baseYstr, p.z * grid);	
			
		}
		
		public static int LowX (Vector3 c1, Vector3 c2) {
			if (c1.x < c2.x) { return (int)c1.x; } 
			else { return (int)c2.x; }
		}
		/// <summary>
		/// Called with Vector2 corners, whose y carries the ground z coordinate; the lower value is
		/// truncated to int.
		/// </summary>
		public static int LowY (Vector3 c1, Vector3 c2) {
			if (c1.y < c2.y) { return (int)c1.y; } 
			else { return (int)c2.y; }
		}

		public static void PlaceInterior_FromInput() {
		
			if (CurType == null)
				return;
			
			int pTyp = CurType.PosType;
			int pScale = CurType.Scale;
			
			// pos type 0 floor
			if (pTyp == 0 && input.mb1) {
				// A floor is placed only if no existing floor's square already covers the cursor.
				if (GetObj(input.v3, 0) == null) {
					Vector2 aa = mt.GetSquareCenter(input.v2, CurType.Scale);
					obj floor = new obj(aa.x, 0, aa.y);
					floor.typeID = CurType.ID;
					
					GD.map.Interior.Add(floor);
					floor.Draw();						
				}
			}
			// pos type 2 pillar
			if (pTyp == 2 && input.mb1) {										
				Vector2 aa = mt.GetSquareCorner(input.v2, CurType.Scale);
				if (GetObj(mt.V2toV3(aa),2) == null) {
					obj pillar = new obj(aa.x, 0, aa.y);
					pillar.typeID = CurType.ID;
	
					GD.map.Interior.Add(pillar);
					pillar.Draw();					
				}
			}
			// pos type 1 wall
			if (pTyp == 1 && input.mb1) {												
				
				// convert selected corner to world units
				
				Vector2 uu1 = mt.GetSquareCorner(input.v2, CurType.Scale);
				// A wall needs two corners, from input.v2 and input.exv2, that share an x or a z
				// line.
				Vector2 uu2 = mt.GetSquareCorner(input.exv2, CurType.Scale);
				
				// the two corners are too close
				if (uu1.x == uu2.x && uu1.y == uu2.y)
					return;
				
				obj wall = null;

				
				// wall faces x
				if (uu1.x == uu2.x) {
				
					float ll = str.LowY(uu1, uu2);
					
					if (uu1.y < uu2.y) {
						// The wall always spans one cell from the lower corner, whatever the drag
						// length. Example: corners (8,0) and (8,12) with Scale 4 give a wall at
						// (8,0,2) with facing 1; dragging the other way gives facing 3.
						wall = new obj(uu1.x, 0, ll + (pScale * 0.5f), 1, CurType.ID);
					}
					else {
						wall = new obj(uu1.x, 0, ll + (pScale * 0.5f), 3, CurType.ID);
					}
					
					
					// random
					if (CurType.RandomSide) {
						// RandomSide replaces the drag direction with a random pick between the
						// two opposite facings.
						if (mt.rnd(1) == 0)
							wall.d = 1;
						else
							wall.d = 3;
					}
					
				}

				// wall faces z
				if (uu1.y == uu2.y) {

					float ll = str.LowX(uu1, uu2);
					
					if (uu1.x < uu2.x) {
						wall = new obj(ll + (pScale * 0.5f), 0, uu1.y, 0, CurType.ID);
					}
					else {
						wall = new obj(ll + (pScale * 0.5f), 0, uu1.y, 2, CurType.ID);
					}
					
					// random
					if (CurType.RandomSide) {
						if (mt.rnd(1) == 0)
							wall.d = 0;
						else
							wall.d = 2;
					}					
				}
				
				// the two corners are not on one line
				if (wall == null)
					return;
				
				wall.Draw();
				GD.map.Interior.Add(wall);
				
			}			
			
			// delete
			
			if (input.mb2) {									

				if (pTyp == 0) {
					obj obj1 = str.GetObj(input.v3, 0);
					if (obj1 != null) {
						obj1.DeleteGO();
						GD.map.Interior.Remove(obj1);
					}
				}
				if (pTyp == 1) {
					// Walls and pillars are removed by nearest centre within a fraction of
					// BaseScale; floors are removed by square containment.
					obj obj1 = str.GetNearestObj(input.v2, CurStyle.BaseScale*0.8f, 1);
					if (obj1 != null) {
						obj1.DeleteGO();
						GD.map.Interior.Remove(obj1);
					}
				}
				if (pTyp == 2) {
					obj obj1 = str.GetNearestObj(input.v2, CurStyle.BaseScale*0.4f, 2);
					if (obj1 != null) {
						obj1.DeleteGO();
						GD.map.Interior.Remove(obj1);
					}				
				}
				// Shift also removes the nearest piece of any type within 10 units, on top of any
				// removal above.
				if (input.shift) {
					obj obj1 = str.GetNearestObj(input.v2, 10f);
					if (obj1 != null) {
						obj1.DeleteGO();
						GD.map.Interior.Remove(obj1);
					}	
				}
			}
			

		}
		
	
		/// <summary>
		/// Returns the first piece, in list order, whose square of side GetScale around its
		/// position strictly contains p in x and z; typ -1 accepts any position kind.
		/// </summary>
		public static obj GetObj(Vector3 p, int typ = -1) {
			
			float xx = p.x;
			float zz = p.z;
			
			foreach(obj ob in GD.map.Interior) {
				if (typ == -1 || typ == ob.GetPosType()) {

					float ox, oz, os;
					Vector3 v3 = ob.GetPos(); ox = v3.x;
					v3 = ob.GetPos(); oz = v3.z;
					os = ob.GetScale() * 0.5f;
					
					if (xx > ox - os && xx < ox + os && zz > oz - os && zz < oz + os)
						return ob;
				}
			}
			return null;
		}
		
		public static obj GetNearestObj(Vector2 v, float max, int typ = -1) {
			
			obj closest = null;
		
			foreach(obj ob in GD.map.Interior) {
				float dist = mt.Distance(mt.V3toV2(ob.GetPos()), v);
				if (typ == -1) {										
					if (dist < max) {
						// max shrinks to each accepted distance, so the result is the closest
						// piece nearer than the original max, or null if there is none.
						max = mt.Distance(v, mt.V3toV2(ob.GetPos()));
						closest = ob;
					}
				}
				else {
					if (dist < max && ob.GetPosType() == typ) {
						max = mt.Distance(v, mt.V3toV2(ob.GetPos()));
						closest = ob;
					}
				}
				
			}
			
			return closest;
		}

		


	}	
}
