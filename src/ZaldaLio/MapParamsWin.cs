/*
 * Edits the loaded map's global-map flag, its x/y/z coordinates and its choice of map parameters,
 * in a window that ModesWin opens only while GD.map is set. Each frame CheckMouseClick applies
 * clicks and typed coordinates straight to GD.map and calls Update after any change. Update
 * refills the parameter buttons from GD.MapParams and writes the map's values back into the
 * controls.
 */
using UnityEngine;

namespace ZaldaLio
{
	public static class MapParamsWin
	{
		public static GuiWindow Win;
		public static GuiButton chkGlobalMap;
		public static GuiText txtGlobalMap;
		public static GuiInput inpCoordX, inpCoordY, inpCoordZ;
		public static GuiButton butclose;

		/// <summary>
		/// Up to 12 parameter sets can be offered. Each button's text is the name of its set, which
		/// is also how a click finds that set.
		/// </summary>
		public static GuiButton[] butMapParams = new GuiButton[12];

		public static void init()
		{
			Win = new GuiWindow("Window4", new Vector3(400, 60, 100), new Size(1160, 900), false, false);
			new GuiText(Win, "Map Parameters", new Vector3(20, 20, 30), col.yellow, 300, 30, 30);
			butclose = new GuiButton(Win, gui.CloseButton, new Vector3(1126, 5, 5), string.Empty, true);

			gui.SetCurrentPos(40, 60, 5, 5, 5, false);
			gui.Space(15);
			chkGlobalMap = new GuiButton(Win, gui.LittleSquareButton, string.Empty, false, true);
			txtGlobalMap = new GuiText(Win, "Global Map", col.lightgrey, true, 150, 23, 23);
			new GuiText(Win, "Coordinates x / y / z :", col.orange, true, 200, 23, 23);
			inpCoordX = new GuiInput(Win, col.lightblue, 40, 23, false, false, 26);
			inpCoordY = new GuiInput(Win, col.lightblue, 40, 23, false, false, 26);
			inpCoordZ = new GuiInput(Win, col.lightblue, 40, 23, true, false, 26);
			gui.Space(10);
			new GuiText(Win, "Map Parameters :", col.yellow, true, 150, 23, 23);
			for (int i = 0; i < 12; i++)
			{
				butMapParams[i] = new GuiButton(Win, gui.BasicButton, string.Empty, true, true);
			}
			gui.SetCurrentPos(240, 60, 5, 5, 5, false);
		}

		public static void CheckMouseClick()
		{
			if (!Visible()) { return; }

			string gui = global::ZaldaLio.gui.ButtonOver;
			string txt = global::ZaldaLio.gui.TextOver;
			if (input.mc1 && gui == butclose.ID) { MakeVisible(false); }

			if (input.mc1)
			{
				// The toggle responds to a click on either the square button or its label text.
				if (gui == chkGlobalMap.ID || txt == txtGlobalMap.ID)
				{
					GD.map.GlobalMap = !GD.map.GlobalMap;
					Update();
				}
			}
			// Each coordinate is reread every frame, and Update runs only when the text of the
			// integer differs from before.
			string s = GD.map.Coord.x.ToString();
			GD.map.Coord.x = inpCoordX.GetInt();
			if (s != GD.map.Coord.x.ToString()) { Update(); }

			s = GD.map.Coord.y.ToString();
			GD.map.Coord.y = inpCoordY.GetInt();
			if (s != GD.map.Coord.y.ToString()) { Update(); }

			s = GD.map.Coord.z.ToString();
			GD.map.Coord.z = inpCoordZ.GetInt();
			if (s != GD.map.Coord.z.ToString()) { Update(); }

			for (int n = 0; n < 12; n++)
			{
				if (input.mc1 && gui == butMapParams[n].ID)
				{
					// Picking a set looks it up by the button's text, saves the map, and reapplies
					// the set's terrain styles to the terrain at once.
					GD.map.MP = GD.GetMapParameters(butMapParams[n].text);
					GD.map.Save();
					ter.ApplyToTerrain(GD.map.MP.TerStyles, false);
					Update();
				}
			}
		}

		public static void Update()
		{
			int n = 0;
			if (GD.map != null)
			{
				n = 0;
				foreach (MapParameters p in GD.MapParams)
				{
					// Stops at 12, so any further entries in GD.MapParams get no button. For
					// example, 5 sets fill buttons 0 to 4 and hide buttons 5 to 11.
					if (n >= butMapParams.Length) { break; }
					butMapParams[n].text = p.Name;
					butMapParams[n].ForceInvisible = false;
					n++;
				}
				for (int i = n; i < 12; i++)
				{
					butMapParams[i].ForceInvisible = true;
					butMapParams[i].ForceInvisible = true;
				}

				inpCoordX.SetNum(GD.map.Coord.x);
				inpCoordY.SetNum(GD.map.Coord.y);
				inpCoordZ.SetNum(GD.map.Coord.z);

				chkGlobalMap.CheckBox(GD.map.GlobalMap);
			}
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
