/*
 * Lists the adventure's maps, other than global maps, as a grid of up to 40 buttons. It also
 * creates new maps, renames the current map, and queues, previews or deletes a listed map. Update
 * refreshes the XP total and the name field and rebuilds the list. CheckMouseClick calls Update
 * after each change, so the buttons keep matching the list they are indexed against.
 */
using System.Collections.Generic;
using UnityEngine;

namespace ZaldaLio
{
	public static class MapsWin
	{
		public static GuiWindow Win;
		public static GuiText XP, Name;
		public static GuiInput inpName;
		public static GuiButton butNewExterior, butNewCavern, butNewInterior;

		public static GuiButton[] butMaps = new GuiButton[41];
		public static List<Map> maps = new List<Map>();

		public static void init()
		{
			Win = new GuiWindow("Window4", new Vector3(370, 10, 250), new Size(390, 320), true, false);
			gui.SetCurrentPos(15, 10, 5, 5, 5, false);
			XP = new GuiText(Win, "Total XP : ", col.lightgrey, true, 390, 23, 23);
			Name = new GuiText(Win, "Map Name :", col.lightgrey, false, 90, 23, 23);
			inpName = new GuiInput(Win, col.lightblue, 180, 23, true, false, 26);
			butNewExterior = new GuiButton(Win, gui.SmallButton, "New Ext.", false, true);
			butNewCavern = new GuiButton(Win, gui.SmallButton, "New Cave", false, true);
			butNewInterior = new GuiButton(Win, gui.SmallButton, "New Int.", true, true);
			for (int i = 0; i < 40; i++)
			{
				butMaps[i] = new GuiButton(Win, gui.VerySmallButton, string.Empty, (i % 5 == 4), true);
			}
		}

		public static void MakeMapsList()
		{
			maps.Clear();
			// Global maps are left out, so button n stands for maps[n] of this filtered list, not
			// for GD.adventure.maps.
			foreach (Map m in GD.adventure.maps) { if (!m.GlobalMap) maps.Add(m); }

			for (int n = 0; n < 40; n++)
			{
				if (maps.Count > n)
				{
					butMaps[n].text = maps[n].Name;
					butMaps[n].ForceInvisible = false;
				}
				else
					butMaps[n].ForceInvisible = true;
			}
		}

		public static void CheckMouseClick()
		{
			if (!Visible()) { return; }

			string gui = global::ZaldaLio.gui.ButtonOver;

			if (input.mc1 && gui == butNewExterior.ID) { GD.adventure.AddNewMap(0); Update(); }
			if (input.mc1 && gui == butNewCavern.ID) { GD.adventure.AddNewMap(1); Update(); }
			if (input.mc1 && gui == butNewInterior.ID) { GD.adventure.AddNewMap(2); Update(); }

			if (GD.map != null)
			{
				string s = GD.map.Name;
				GD.map.Name = inpName.GetText();
				if (s != GD.map.Name) { Update(); TravelPointsWin.Update(); }
			}

			for (int n = 0; n < 40; n++)
			{
				// A left click only records GD.MapToLoad, and only for a map that is not already
				// loaded; this method does not load it.
				if (input.mc1 && gui == butMaps[n].ID && GD.map != maps[n]) { GD.MapToLoad = maps[n]; }
				// A right click shows the map in MapWin instead of queuing it for loading.
				if (input.mc2 && gui == butMaps[n].ID)
				{
					MapWin.curmap = maps[n];
					MapWin.PlaceSingleMapQuad();
					MapWin.MakeVisible(true);
				}
				// Shift+R while hovering deletes the map, and Update then rebuilds the list so
				// that no button points at the deleted map.
				if (gui == butMaps[n].ID && Input.GetKeyDown(KeyCode.R) && input.shift)
				{
					Map.DeleteMap(maps[n]);
					Update();
				}
			}
		}

		public static void Update()
		{
			if (GD.adventure != null)
			{
				XP.text = "Total XP : " + GD.adventure.GetXP();
			}
			if (GD.map != null)
			{
				inpName.SetText(GD.map.Name);
			}
			MakeMapsList();
		}

		public static bool Visible()
		{
			return Win.visible;
		}
		public static void MakeVisible(bool vis)
		{
			Win.visible = vis;
		}
	}
}
