using UnityEngine;
using System.Collections.Generic;
using ZaldaLio;

namespace ZaldaLio {
	public static class MG {
		
		public static void ClearMapPoints() {
			
			// Copies the list first, since gp.Remove presumably alters GPList while it is
			// iterated.
			List<GP> removeList = new List<GP>();
			
			foreach(GP gp in GD.map.GPList) {
				removeList.Add(gp);
			}
			
			foreach (GP gp in removeList) {
				gp.Remove(GD.map);
			}
		}
		

		
		/// <summary>
		/// Generates the map.
		/// </summary>
		public static void GenerateMap() {
			
			// reset tile to memory and remove all units
			ResetMapLevel(false);

			// apply empty level style
			ter.ApplyToTerrain(GD.map.MP.TerStyles, true);
			
			// execute phase one of map point operations
			foreach(GP p in GD.map.GPList) {
				// All phase-one operations run before the combined heightmap is written, and phase
				// two sees the final heights.
				p.ExecuteOperations1();
			}

			// apply total heightmap here
			ter.ToTerrainDataHeightFast();
		
			// execute phase two of map point operations
			foreach(GP p in GD.map.GPList) {
				p.ExecuteOperations2();
			}			
						
			// finalize the map level
			FinalizeMap();
		}
		
		/// <summary>
		/// Finalizes the map.
		/// </summary>
		public static void FinalizeMap() {

			GD.map.VerifyInsideMap();

			// Units are drawn after VerifyInsideMap has run.
			for(int n = 0; n < GD.map.Units.Count; n++){
				GD.map.Units[n].Draw();
			}
			
			ter.ToTerrainDataHeight();
			
			// Paint passes run in this order, and later passes paint over earlier ones.
			ter.CurTer.PaintMapSlope("Rocky_0", 0.35f, 0.4f, 0.07f, false);
			ter.CurTer.PaintMapAltitude("Rocky_0", -4.7f, -0.4f, 0.2f, false);
			ter.CurTer.PaintMapSlope("Rock_0", 0.45f, 50f, 0.05f, false);
			
			ter.ToTerrainDataAlpha(true);
			
			ED.EditorDrawAll();
			
			foreach(GP gp in GD.map.GPList) {
				gp.Draw();
			}
		}
		
		
		//////////////////////////////////
		
		/// <summary>
		/// Resets the map level.
		/// </summary>
		/// <param name='RemoveAll'>
		/// Remove all.
		/// </param>
		public static void ResetMapLevel(bool RemoveAll = false) {
			
			ter.CurTer.ResetTerrainToMemory();
			
			List<Unit> removeUnit = new List<Unit>();
			
			foreach(Unit u in GD.map.Units) {
				// With RemoveAll false, only generated units are removed. Hand-placed ones stay.
				if (u.mapgen || RemoveAll)
					u.Remove(null);
			}
			
			// Removal from the units list is deferred and done here, after the loop.
			Unit.RemoveUnitsFromList();
			
						
			List<Tree> removeTree = new List<Tree>();			
			foreach(Tree e in GD.map.Trees) {
				if (e.mapgen) {
					removeTree.Add(e);
					Object.Destroy(e.GO);
				}
			}
			
			
			// Removal is done outside the loop so the list is not changed while it is enumerated.
			foreach(Tree e2 in removeTree) {
				GD.map.Trees.Remove(e2);
			}
			
			
			
			List<Rock> removeRock = new List<Rock>();			
			foreach(Rock e in GD.map.Rocks) {
				if (e.mapgen) {
					removeRock.Add(e);
					Object.Destroy(e.GO);
				}
			}
			
			
			foreach(Rock e2 in removeRock) {
				GD.map.Rocks.Remove(e2);
			}			
			
			
			
			
			List<PaintInst> removePaintInst = new List<PaintInst>();			
			foreach(PaintInst e in GD.map.PaintInstances) {
				if (e.gen) {
					removePaintInst.Add(e);
					Object.Destroy(e.GO);
				}
			}
			
			
			foreach(PaintInst e2 in removePaintInst) {
				GD.map.PaintInstances.Remove(e2);
			}						
			
						
			
		}
		
		
	}
}
