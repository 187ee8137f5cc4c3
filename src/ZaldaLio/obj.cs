/*
 * A single placed interior piece: a position, a facing d from 0 to 3, a type ID resolved through
 * the loaded interior styles, and a seed that fixes which prefab it shows. It reads from and
 * writes to a text line, becomes a path obstacle according to its type's position kind, and is
 * drawn as a game object under the interiors root.
 */
using UnityEngine;
using System.Text;
using System.Collections.Generic;
using System.Linq;
using ZaldaLio;

namespace ZaldaLio {
	public class obj {
		
		public string typeID;
		
		public float x;
		public float y;
		public float z;
		
		public int d;
		
		public int seed;


		public Vector3 GetPos () {
			
			// y is stored as an offset above a base height: the map's structure baseline, or on
			// terrain maps the terrain height at x,z.
			float yy = GD.map.baseYstr;
			
			if (GD.map.MP.UseTerrain)
				yy = mt.HeightTerC(new Vector2(x, z));
						
			// Styles with AdjustRnd add up to 0.01 of random jitter on each axis, and the jitter
			// differs on every call.
			if (InteriorType.GetInteriorStyle(typeID).AdjustRnd)
				return new Vector3(x,y + yy,z) + new Vector3(mt.rndf(-0.01f,0.01f), mt.rndf(-0.01f,0.01f), mt.rndf(-0.01f,0.01f));
			else
				return new Vector3(x,y + yy,z);
		}		
		

		public obj(float xx, float yy, float zz, int dd = 0, string typID = "") {
			x = xx;
			y = yy;
			z = zz;
			d = dd;
			typeID = typID;
			seed = mt.rnd(100000);
		}
		
		/// <summary>
		/// Format 0 reads whole-number coordinates and draws a new seed; Format 1, the layout Write
		/// emits, reads floats and keeps the stored seed.
		/// </summary>
		public obj(string line, int Format = 0) {
			
			List<string> pr = sr.WordsFromLine(line);
			
			if (Format == 0) {
				
				x = mt.GetInt(pr[0]);
				y = mt.GetInt(pr[1]);
				z = mt.GetInt(pr[2]);
				d = mt.GetInt(pr[3]);
				typeID = pr[4];
				
				seed = mt.rnd(100000);				
			}
			if (Format == 1) {
				
				x = mt.GetNum(pr[0]);
				y = mt.GetNum(pr[1]);
				z = mt.GetNum(pr[2]);
				d = mt.GetInt(pr[3]);
				typeID = pr[4];
				
				seed = mt.GetInt(pr[5]);				
			}
		}
		
		public string Write() {
			return mt.GetString(x) + " " + mt.GetString(y) + " " + mt.GetString(z) + " " + mt.GetString(d) + " " + typeID + " " + mt.GetString(seed);		
			
		}
		
		//////////////////////////////////
		
		public int GetPosType() {
			return InteriorType.GetInteriorType(typeID).PosType;
					
		}

		/// <summary>
		/// Falls back from the type's Scale to the style's BaseScale, then to 4; for example, type
		/// Scale 0 and BaseScale 0 give 4.
		/// </summary>
		public float GetScale() {
			float ss = InteriorType.GetInteriorType(typeID).Scale;

			// if interior type has no scale, get it from the style
			if (ss == 0)
				ss = InteriorType.GetInteriorStyle(typeID).BaseScale;
			
			// if still no scale, set it to 4f
			if (ss == 0)
				ss = 4;
						
			return ss;
		}
		
		//////////////////////////////////
		public Obstacle MakeObstacle() {

			int ptyp = GetPosType();

			// wall obstacle
			if (ptyp == 1 || ptyp == 3) {
				// d 0 or 2 gives a 0.5 by 2 footprint; d 1 or 3 swaps it to 2 by 0.5 and sets the
				// obstacle's flag.
				if (d == 0 || d == 2)
					return new Obstacle(mt.V3toV2(GetPos()), new Vector2(0.5f,2) ,0,false);
				else if (d == 1 || d == 3)
					return new Obstacle(mt.V3toV2(GetPos()),new Vector2(2,0.5f),0, true);
			}
			
			// pillar obstacle
			if (ptyp == 2) {
				return new Obstacle(mt.V3toV2(GetPos()), new Vector2(0.5f,0.65f), 0, false);
			}
			
			return null;
		}

		///////////////////////////////////
		///////////////////////////////////
		 
		public GameObject GO;

		public void Draw() {

			if (GO == null) {
				
				// Seeding before the pick makes the same seed choose the same prefab from
				// GameObjects on every redraw.
				mt.SetSeed(seed);																
				
				InteriorType it = InteriorType.GetInteriorType(typeID);
				
				int rnd = it.GameObjects.Count-1;
				
				GO = (GameObject) Object.Instantiate(Resources.Load(it.GameObjects[mt.srnd(rnd)]));					
				
				Vector3 p = new Vector3(x,y,z);
				
				int pTyp = it.PosType;
				
				GO.transform.position = GetPos();

				// adjust for world directions 
				if (pTyp == 1 || pTyp == 3) {					
					// Facing maps to yaw: d 0 is 90, 1 is 0, 2 is 270 and 3 is 180 degrees.
					if (d == 0)
						GO.transform.eulerAngles = new Vector3(0,90,0);
					 
					if (d == 1) 
						GO.transform.eulerAngles = new Vector3(0,0,0);

					if (d == 2) 
						GO.transform.eulerAngles = new Vector3(0,270,0);

					if (d == 3) 
						GO.transform.eulerAngles = new Vector3(0,180,0);						
				}
				
				GO.transform.parent = GD.InteriorsGO.transform;

			}


		}

		public void Redraw() {
			// Draw does nothing while GO exists, so the old object must be removed first.
			DeleteGO();
			Draw();
		}

		public void DeleteGO() {
			Object.Destroy(GO);
			GO = null;
		}

	}
	

}
