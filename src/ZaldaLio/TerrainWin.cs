/*
 * Terrain-editor panel. Buttons choose a mode in EA.TerrainMode (1 Raise, 2 Soften, 3 Equalize, 4
 * Paint, 10 Vegetation), and ten image slots pick the texture or vegetation to paint. Two sliders
 * set brush distance and strength, and up to ten saved brushes per mode can be applied, promoted
 * or removed. CheckMouseClick writes the EA settings and GD.BrushList, and Update rebuilds the
 * labels, images and brush rows from them, so each change is followed by an Update call.
 */
using UnityEngine;

namespace ZaldaLio
{
	public static class TerrainWin
	{
		public static GuiWindow Win;

		public static GuiButton butPaint;
		public static GuiButton butRaise;
		public static GuiButton butVegetation;
		public static GuiButton butSoften;
		public static GuiButton butEqualize;
		public static GuiButton butRemake;
		public static GuiButton butAutoPaint;
		public static GuiButton butGenerate;
		public static GuiButton butNewBrush;

		public static GuiText txtDist;
		public static GuiText txtStr;

		public static GuiSlidebar slidDist;
		public static GuiSlidebar slidStr;

		/// <summary>
		/// init creates only the first ten entries, two rows of five, and only those are read or
		/// shown here.
		/// </summary>
		public static GuiImage[] imgTexture = new GuiImage[30];

		/// <summary>
		/// Ten slots of each array are used; slot k shows the k-th brush in GD.BrushList whose Mode
		/// matches the current terrain mode.
		/// </summary>
		public static GuiButton[] butBrush = new GuiButton[15];
		public static GuiButton[] butRemBrush = new GuiButton[15];
		public static GuiButton[] butMainBrush = new GuiButton[15];

		public static void init()
		{
			Win = new GuiWindow("Window4", new Vector3(10f, 380f, 50f), new Size(360, 690), false, false);
			gui.SetCurrentPos(20, 20, 10, 5, 5, false);

			new GuiText(Win, "Terrain", col.yellow, true, 150, 23, 23);

			butPaint = new GuiButton(Win, gui.BasicButton, "Paint", false, true);
			butRaise = new GuiButton(Win, gui.BasicButton, "Raise", true, true);
			butSoften = new GuiButton(Win, gui.BasicButton, "Soften", false, true);
			butEqualize = new GuiButton(Win, gui.BasicButton, "Equalize", true, true);
			butVegetation = new GuiButton(Win, gui.BasicButton, "Vegetation", false, true);
			butRemake = new GuiButton(Win, gui.BasicButton, "Remake terr.", true, true);
			butAutoPaint = new GuiButton(Win, gui.BasicButton, "Autopaint", false, true);
			butGenerate = new GuiButton(Win, gui.BasicButton, "Generate pts.", true, true);

			for (var i = 0; i < 2; i++)
			{
				for (var j = 0; j < 5; j++)
				{
					// Index i * 5 + j fills slots 0 to 9 in row order; only the fifth image of
					// each row gets true as its last argument.
					if (j != 4)
					{imgTexture[i * 5 + j] = new GuiImage(Win, new Size(60, 60), false);}
					else
					{imgTexture[i * 5 + j] = new GuiImage(Win, new Size(60, 60), true);} 
				}
			}

			gui.cury += 20;

			gui.SetStartX(20);

			slidDist = new GuiSlidebar(Win, new Size(160, 20), 5f, 1f, 16f, true, false);
			txtDist = new GuiText(Win, "Distance : ", col.lightgrey, true, 150, 23, 23);

			gui.cury += 10;

			slidStr = new GuiSlidebar(Win, new Size(160, 20), 25f, 1f, 100f, false, false);
			txtStr = new GuiText(Win, "Strength : ", col.lightgrey, true, 150, 23, 23);

			butNewBrush = new GuiButton(Win, gui.BasicButton, "New Brush", true, true);

			for (int i = 0; i < 10; i++)
			{
				butBrush[i] = new GuiButton(Win, gui.BasicButton, string.Empty, false, true);
				butMainBrush[i] = new GuiButton(Win, gui.LittleSquareButton, "M", false, true);
				butRemBrush[i] = new GuiButton(Win, gui.LittleSquareButton, "X", true, true);
			}
		}

		public static void CheckMouseClick()
		{
			if (!Visible())
				return;

			var slidOver = gui.SlidebarOver;
			var butOver = gui.ButtonOver;
			var imgOver = gui.ImageOver;

			if (input.mc1)
				if (butOver == butPaint.ID)
				{
					EA.TerrainMode = 4;
					// Switching modes applies the brush that Brush.GetFirst returns for the new
					// mode, then refreshes the panel.
					Brush.GetFirst(EA.TerrainMode).SetEABrush();
					Update();
				}
			if (input.mc1)
				if (butOver == butRaise.ID)
				{
					EA.TerrainMode = 1;
					Brush.GetFirst(EA.TerrainMode).SetEABrush();
					Update();
				}
			if (input.mc1)
				if (butOver == butSoften.ID)
				{
					EA.TerrainMode = 2;
					Brush.GetFirst(EA.TerrainMode).SetEABrush();
					Update();
				}
			if (input.mc1)
				if (butOver == butEqualize.ID)
				{
					EA.TerrainMode = 3;
					Brush.GetFirst(EA.TerrainMode).SetEABrush();
					Update();
				}
			if (input.mc1)
				if (butOver == butVegetation.ID)
				{
					EA.TerrainMode = 10;
					Brush.GetFirst(EA.TerrainMode).SetEABrush();
					Update();
				}

			if (input.mc1)
				if (butOver == butRemake.ID)
				{ter.ToTerrainData(); ED.EditorDrawAll();}

			if (input.mc1)
				if (butOver == butAutoPaint.ID)
				{MG.FinalizeMap(); ter.ToTerrainData(); ED.EditorDrawAll();}

			if (input.mc1)
				if (butOver == butGenerate.ID)
				{
					MG.GenerateMap();
					Update();
				}

			// Texture slots are clickable only in modes 4 to 9, where Update shows terrain
			// textures. Slot i becomes a PaintLayer made of the style name, an underscore and a
			// style number; for example, style "Rock" with number 2 gives "Rock_2".
			if (EA.TerrainMode > 3 && EA.TerrainMode < 10)
			{
				for (int i = 0; i < ter.NumTextures; i++)
				{
					if (input.mc1)
						if (imgOver == imgTexture[i].ID)
						{
							EA.PaintLayer = ter.GetStyleFromTer(i).Name + "_" + ter.GetStyleNumForTer(i);
						}
				}
			}

			// In vegetation mode, the same slots map to vegetation entries and their style numbers
			// instead.
			if (EA.TerrainMode == 10)
			{
				for (int i = 0; i < ter.NumVeg; i++)
				{
					if (input.mc1)
						if (imgOver == imgTexture[i].ID)
						{
							EA.PaintLayer = ter.GetStyleFromVeg(i).Name + "_" + ter.GetStyleNumForVeg(i);
						}
				}
			}

			// The sliders react to mb1 rather than the mc1 click used elsewhere. Distance is cast
			// to int, so a click value of 7.8 stores 7.
			if (input.mb1)
			{
				if (slidOver == slidDist.ID)
				{
					EA.PaintDist = (int)slidDist.GetValueFromClick();
					Update();
				}
				if (slidOver == slidStr.ID)
				{
					EA.PaintStr = slidStr.GetValueFromClick();
					Update();
				}
			}

			if (input.mc1)
			{
				if (butOver == butNewBrush.ID)
				{
					// The name records the settings: distance 5 and strength 25 give "D 5 S 25.0".
					// The brush is stored under the current mode.
					GD.BrushList.Add(new Brush("D " + EA.PaintDist + " S " + EA.PaintStr.ToString("0.0"), 
						EA.TerrainMode, EA.PaintDist, EA.PaintStr));

					Update();
				}
			}

			// Removal and promotion wait until after the loop, so GD.BrushList is not changed
			// while it is being enumerated.
			Brush maindel = null;
			Brush maindelmain = null;
			int k = 0;
			foreach(var b in GD.BrushList)
			{
				// k counts only brushes of the current mode and stops at ten, matching how Update
				// numbers the rows.
				if (b.Mode == EA.TerrainMode && k < 10)
				{
					if (input.mc1)
					{
						if (butOver == butBrush[k].ID)
						{b.SetEABrush(); Update();}
					}

					if (input.mc1)
					{
						// Main sets both variables, so the brush is removed and then reinserted at
						// index 0, becoming the first row of its mode. X sets only maindel, which
						// just removes it.
						if (butOver == butMainBrush[k].ID)
						{maindel = b; maindelmain = maindel;}
					}

					if (input.mc1)
					{
						if (butOver == butRemBrush[k].ID)
						{maindel = b;}
					}
					k += 1;
				}
			}

			if (maindel != null)
			{
				GD.BrushList.Remove(maindel);
				Update();
			}

			if (maindelmain != null)
			{
				GD.BrushList.Insert(0, maindelmain);
				Update();
			}
		}

		public static void Update()
		{
			txtDist.text = "Distance : " + EA.PaintDist.ToString();
			txtDist.Update();
			txtStr.text = "Strength : " + EA.PaintStr.ToString("0.0");
			txtStr.Update();

			int i = 0;

			// Modes 4 to 9 show each layer of every terrain style in order. For example, styles
			// with 3 and 2 layers fill slots 0 to 4, and slots 5 to 9 end up hidden.
			if (EA.TerrainMode > 3 && EA.TerrainMode < 10)
			{
				foreach (var s in GD.map.MP.TerStyles)
				{
					foreach (var l in s.TerLayers)
					{
						imgTexture[i].texture = l.texture;
						imgTexture[i].ForceInvisible = false;
						i++;
					}

					for (int j = i; j < 10; j++)
					{
						imgTexture[j].ForceInvisible = true;
					}
				}
			}

			// Modes 1 to 3 use no texture, so all ten slots are hidden.
			if (EA.TerrainMode <= 3)
			{
				for (int j = 0; j < 10; j++)
				{
					imgTexture[j].ForceInvisible = true;
				}
			}

			if (EA.TerrainMode == 10)
			{
				foreach (var s in GD.map.MP.TerStyles)
				{
					foreach (var l in s.VegSpots)
					{
						imgTexture[i].texture = l.texture;
						imgTexture[i].ForceInvisible = false;
						i++;
					}

					for (int j = i; j < 10; j++)
					{
						imgTexture[j].ForceInvisible = true;
					}
				}
			}

			// Brush rows are rebuilt in list order for the current mode, and rows past the last
			// match are hidden.
			i = 0;
			foreach(var b in GD.BrushList)
			{
				if (b.Mode == EA.TerrainMode && i < 10)
				{
					butBrush[i].text = b.Name;
					butBrush[i].ForceInvisible = false;
					butRemBrush[i].ForceInvisible = false;
					butMainBrush[i].ForceInvisible = false;
					i++;
				}
			}

			for (int j = i; j < 10; j++)
			{
				butBrush[j].ForceInvisible = true;
				butRemBrush[j].ForceInvisible = true;
				butMainBrush[j].ForceInvisible = true;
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
