/*
 * A circular map location stored as one space-separated line. It can collect the current map's
 * characters and bands within its radius and show itself as a scaled marker object.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml.Serialization;
using ZaldaLio;

namespace ZaldaLio
{
	public class Location
	{
		public string Name;
		public string ID;
		public string type;
		public string mapID;
		public Vector2 pos;
		public int level;
		
		public float size;
		
		public GameObject GO;
		

		
		public BetterList<Char>				 CharsInside = new BetterList<Char>();
		public BetterList<Band>				 BandsInside = new BetterList<Band>();
		
		//////////////////////////////////////
		
		public Location () { }
		/// <summary>
		/// This constructor registers the location with the adventure and gives it a fresh "LOC"
		/// id.
		/// </summary>
		public Location (Vector2 p, Map m) {
			pos = p;
			mapID = m.ID;
			ID = GD.GenerateID("LOC");
			
			GD.adventure.Locations.Add(this);
			
			type = "x";
			Name = "x";
		}
		/// <summary>
		/// Format 0 expects eight fields in the order Write produces: name, x, y, ID, map ID, type,
		/// size, level.
		/// </summary>
		public Location (string line, int Format = 0) {
			
			List<string> pr = sr.WordsFromLine(line);
			
			if (Format == 0) {
				Name = pr[0];
				pos = new Vector2(mt.GetNum(pr[1]), mt.GetNum(pr[2]));
				ID = pr[3];
				mapID = pr[4];
				type = pr[5];
				size = mt.GetNum(pr[6]);
				level = mt.GetInt(pr[7]);
				
			}
		}
		
		/// <summary>
		/// pos.y holds the ground z coordinate, so it is compared with the selection's Z bounds.
		/// Points exactly on an edge, and locations on other maps, count as outside.
		/// </summary>
		public bool InsideSelection() {
			if (pos.x > EA.Selection.LowX() && pos.y > EA.Selection.LowZ()
			    && pos.x < EA.Selection.HighX() && pos.y < EA.Selection.HighZ()
			    && mapID == GD.map.ID)
				return true;
			else
				return false;
		}

		public string Write() {
			
			return Name + " " + mt.GetString(pos.x) + " " + mt.GetString(pos.y) + " " + ID + " " + mapID + " " + type + " " + mt.GetString(size) + " " + level.ToString();
			
		}

		public BetterList<Char> GetChars () {
			
			BetterList<Char> ch = new BetterList<Char>();
			
			foreach(Char c in GD.map.Chars) {
				
				// Strict test: with size 5, a character at distance exactly 5 is left out. The
				// result replaces the cached CharsInside.
				if (mt.Distance(pos, c.pos) < size) {
					ch.Add(c);
				}
				
			}
			
			CharsInside = ch;
			return ch;
			
		}

		public BetterList<Band> GetBands () {
			
			BetterList<Band> ch = new BetterList<Band>();
			
			foreach(Band c in GD.map.Bands) {
				
				// Same radius test as GetChars, applied to bands; the result replaces BandsInside.
				if (mt.Distance(pos, c.pos) < size) {
					ch.Add(c);
				}
				
			}
			
			BandsInside = ch;
			return ch;
			
		}
		
/////////////////////////////////////	

		
		public void Draw() {
			// The marker is created once and reused; later calls only move and rescale it.
			if (GO == null) {
				GO = (GameObject) Object.Instantiate(Resources.Load("Location"));
			}
			
			GO.transform.position = mt.V2toV3(pos,true) + new Vector3(0,2,0);
			// size acts as a radius, so the marker is scaled to its diameter.
			GO.transform.localScale = new Vector3(size*2,size*2,size*2);

			GO.transform.parent = GD.LocationsGO.transform;
		}
		
		public void Remove() {
			if (GO != null) {
				Object.DestroyImmediate(GO);
			}
		}
		
		
	}
	
	
	
}
