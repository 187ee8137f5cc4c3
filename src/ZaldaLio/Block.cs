/*
 * Block copies the hand-placed units inside a rectangle of a map and stores them relative to its
 * lower corner. PlaceBlock stamps them back at an offset, adds the links between GPs listed in
 * LinksLines, and redraws the editor.
 */
using System.Collections.Generic;
using UnityEngine;

namespace ZaldaLio {
	public class Block {
		public List<Unit> Units = new List<Unit>();
		public List<GP> BPList = new List<GP>();
		public List<Operation> OperationsList = new List<Operation>();
		public List<string> ActionScripts = new List<string>();
		public List<string> LinksLines = new List<string>();

		public Block(string Name, Map map, float x1, float z1, float x2, float z2) {
			// The corners are normalised so either diagonal can be passed.
			if (x1 > x2) {
				float tmp = x1;
				x1 = x2;
				x2 = tmp;
			}
			if (z1 > z2) {
				float tmp = z1;
				z1 = z2;
				z2 = tmp;
			}

			foreach(Unit u in map.Units) {
				if (!u.mapgen) {
					// A unit's pos.y holds its z coordinate.
					if (u.pos.x >= x1 && u.pos.x <= x2 && u.pos.y >= z1 && u.pos.y <= z2) {
						// A unit at (12, 7) in a block starting at (10, 5) is stored at (2, 2).
						Unit nu = new Unit(new Vector2(u.pos.x - x1, u.pos.y - z1), u.r, u.type, u.seed, true);
						nu.ModelName = u.ModelName;
						nu.ID = u.ID;
						Units.Add(nu);
					}
				}
			}

			foreach (GP gp in map.GPList) {
			}
		}

		public Block(string Name) {
		}

		public void PlaceBlock(Map map, Vector2 p) {
			foreach(Unit u in Units) {
				// A unit with a model name is placed by that name; any other is rebuilt from its
				// type and seed.
				if (u.ModelName != null) {
					map.PlaceUnit(u.ModelName, u.pos + p, u.r, false);
				} else {
					map.PlaceUnit(u.type, u.seed, u.pos + p, u.r, false);
				}
			}
			foreach (GP gp in BPList) {
			}
			// The first two words of each line name two GPs, and they are linked only when both
			// exist on the map.
			foreach (string s in LinksLines) {
				List<string> ss = sr.WordsFromLine(s);
				string na = ss[0];
				string nb = ss[1];
				GP gpa = GD.GetGP(map, na);
				if (gpa != null) {
					GP gpb = GD.GetGP(map, nb);
					if (gpb != null) {
						gpa.AddLink(gpb);
					}
				}
			}
			ED.EditorDrawAll();
		}
	}
}
