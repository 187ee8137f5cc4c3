/*
 * Tree-size picker. init makes one small button per entry of sz, three to a row, and a click sets
 * EA.TreeSize to that entry and zeroes EA.NextSeed.
 */
using System;
using UnityEngine;
using System.Linq;

namespace ZaldaLio
{
	public static class TreesWin
	{
		public static GuiWindow Win;

		public static float[] sz = { 1.5f, 2.5f, 4f, 6f, 8f, 10f, 12f, 14f, 16f, 18f, 20f };

		public static GuiButton[] butSize = new GuiButton[20];

		public static void init()
		{ 
			Win = new GuiWindow("Window4", new Vector3(10f, 440f, 50f), new Size(360, 630), false, false);
			gui.SetCurrentPos(20, 20, 10, 5, 5, false);

			new GuiText(Win, "Trees", col.yellow, true, 150, 23, 23);

			for (int i = 0; i < 5; i++)
			{
				for (int j = 0; j < 3; j++)
				{
					// The 5×3 grid has 15 slots, but sz holds only 11 values, so slots 11 to 14
					// stay null.
					if(sz.Count() > i * 3 + j)
					{
						if (j == 2)
						{
							butSize[i * 3 + j] = new GuiButton(Win, gui.SmallButton, sz[i * 3 + j].ToString(), true, true);
						}
						else
						{
							butSize[i * 3 + j] = new GuiButton(Win, gui.SmallButton, sz[i * 3 + j].ToString(), false, true); 
						}

					}
				}
			}
		}

		public static void CheckMouseClick()
		{
			if (!Visible())
				return;

			var butOver = gui.ButtonOver;

			for (int j = 0; j < 15; j++)
			{
				// Null slots are skipped. Button j maps to sz[j], so the fourth button sets size
				// 6.
				if (butSize[j] != null && input.mc1)
				{
					if (butOver == butSize[j].ID)
					{
						EA.TreeSize = sz[j];
						EA.NextSeed = 0;
					}
				}
			}
		}

		public static void Update()
		{
			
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
