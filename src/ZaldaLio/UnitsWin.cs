/*
 * Object-placement panel made of two windows that are shown and hidden together. WinMode holds
 * grid and rotation options. WinChooseUnit holds a Back button and 54 shared buttons, which list
 * either the unit groups in GD.Gunitslist or, once a group is picked into EA.CurUnitsList, the
 * objects in that group. CheckMouseClick changes EA settings when a checkbox or its label is
 * clicked, and Update redraws the checkboxes and list buttons from EA. Picking an object stores
 * its name in EA.GameObjectToPlace and zeroes EA.NextSeed.
 */
using System;
using UnityEngine;

namespace ZaldaLio
{
	public static class UnitsWin
	{
		public static GuiWindow WinChooseUnit;
		public static GuiWindow WinMode;

		/// <summary>
		/// Copied into txtID and txtName at the start of each CheckMouseClick while the panel is
		/// visible.
		/// </summary>
		public static string LastUnitID = string.Empty;
		public static string LastUnitName = string.Empty;

		public static GuiButton butBack;
		/// <summary>
		/// There are 70 slots, but init creates only the first 54, three to a row, and Update shows
		/// or hides only those.
		/// </summary>
		public static GuiButton[] butX = new GuiButton[70];

		public static GuiButton chkGrid;
		public static GuiButton chk05;
		public static GuiButton chk1;
		public static GuiButton chk2;
		public static GuiButton chk3;
		public static GuiButton chk4;
		public static GuiButton chkRot90;
		public static GuiButton chkRndRot;

		public static GuiText txt05;
		public static GuiText txtGrid;
		public static GuiText txt1;
		public static GuiText txt2;
		public static GuiText txt3;
		public static GuiText txt4;
		public static GuiText txtRot90;
		public static GuiText txtRndRot;

		public static GuiText txtID;
		public static GuiText txtName;

		public static void init()
		{
			WinMode = new GuiWindow("Window4", new Vector3(10f, 460f, 50f), new Size(380, 630), false, false);
			gui.SetCurrentPos(20, 20, 10, 5, 5, false);

			chkGrid = new GuiButton(WinMode, gui.LittleSquareButton, string.Empty, false, true);
			txtGrid = new GuiText(WinMode, "Grid", col.yellow, true, 150, 23, 23);

			chk05 = new GuiButton(WinMode, gui.LittleSquareButton, string.Empty, false, true);
			txt05 = new GuiText(WinMode, "0.5", col.lightgrey, false, 40, 23, 23);
			chk1 = new GuiButton(WinMode, gui.LittleSquareButton, string.Empty, false, true);
			txt1 = new GuiText(WinMode, "1", col.lightgrey, false, 40, 23, 23);
			chk2 = new GuiButton(WinMode, gui.LittleSquareButton, string.Empty, false, true);
			txt2 = new GuiText(WinMode, "2", col.lightgrey, false, 40, 23, 23);
			chk3 = new GuiButton(WinMode, gui.LittleSquareButton, string.Empty, false, true);
			txt3 = new GuiText(WinMode, "3", col.lightgrey, false, 40, 23, 23);
			chk4 = new GuiButton(WinMode, gui.LittleSquareButton, string.Empty, false, true);
			txt4 = new GuiText(WinMode, "4", col.lightgrey, true, 40, 23, 23);

			chkRot90 = new GuiButton(WinMode, gui.LittleSquareButton, string.Empty, false, true);
			txtRot90 = new GuiText(WinMode, "Rotation 90", col.yellow, true, 150, 23, 23);

			chkRndRot = new GuiButton(WinMode, gui.LittleSquareButton, string.Empty, false, true);
			txtRndRot = new GuiText(WinMode, "Random Rotation", col.yellow, true, 150, 23, 23);

			gui.Space(10);
			txtID = new GuiText(WinMode, string.Empty, col.orange, true, 150, 23, 23);
			txtName = new GuiText(WinMode, string.Empty, col.lightblue, true, 150, 23, 23);

			WinChooseUnit = new GuiWindow("Window4", new Vector3(510, 300, 50f), new Size(500, 750), true, false);
			gui.SetCurrentPos(20, 20, 10, 5, 5, false);

			new GuiText(WinChooseUnit, "Objects", col.yellow, true, 150, 23, 23);

			butBack = new GuiButton(WinChooseUnit, gui.BasicButton, "Back", true, true);

			gui.Space(10);
			for (int i=0; i<54; i++)
			{
				// The fourth argument is true for every third button: i = 2, 5, 8 and so on.
				butX[i] = new GuiButton(WinChooseUnit, gui.BasicButton, string.Empty, (i%3) == 2, true);
			}
		}

		public static void CheckMouseClick()
		{
			if (!Visible())
				return;

			var butOver = gui.ButtonOver;
			var textOver = gui.TextOver;

			// Shared by both list loops below; only one of them runs per call, since picking a
			// list returns at once.
			int i = 0;

			// Refreshed before any click handling, so the labels follow LastUnitID and
			// LastUnitName on every call.
			txtID.text = LastUnitID;
			txtName.text = LastUnitName;

			if (input.mc1)
			{
				// Each option reacts to a click on either its checkbox or its text label.
				if (butOver == chkGrid.ID || textOver == txtGrid.ID)
				{
					EA.UnitGrid = !EA.UnitGrid;
					Update();
				}
			}

			if (input.mc1)
			{
				if (butOver == chkRot90.ID || textOver == txtRot90.ID)
				{
					EA.UnitRot90 = !EA.UnitRot90;

					// Rotation 90 and random rotation exclude each other: turning one on clears
					// the other, while turning one off leaves the other unchanged.
					if (EA.UnitRot90)
						EA.UnitRndRot = false;

					Update();
				}
			}
			if (input.mc1)
			{
				if (butOver == chkRndRot.ID || textOver == txtRndRot.ID)
				{
					EA.UnitRndRot = !EA.UnitRndRot;

					if (EA.UnitRndRot)
						EA.UnitRot90 = false;

					Update();
				}
			}

			if (input.mc1)
			{
				// The five size options act as a radio group on EA.UnitGridNum. Update ticks the
				// one whose value equals it, so a value other than 0.5, 1, 2, 3 or 4 ticks none.
				if (butOver == chk05.ID || textOver == txt05.ID)
				{
					EA.UnitGridNum = 0.5f;
					Update();
				}
			}
			if (input.mc1)
			{
				if (butOver == chk1.ID || textOver == txt1.ID)
				{
					EA.UnitGridNum = 1f;
					Update();
				}
			}
			if (input.mc1)
			{
				if (butOver == chk2.ID || textOver == txt2.ID)
				{
					EA.UnitGridNum = 2f;
					Update();
				}
			}
			if (input.mc1)
			{
				if (butOver == chk3.ID || textOver == txt3.ID)
				{
					EA.UnitGridNum = 3f;
					Update();
				}
			}
			if (input.mc1)
			{
				if (butOver == chk4.ID || textOver == txt4.ID)
				{
					EA.UnitGridNum = 4f;
					Update();
				}
			}

			if (EA.CurUnitsList == null)
			{
				// In group view, the n-th group in GD.Gunitslist.lists sits on button n, the same
				// order Update uses; picking a group switches the panel to object view.
				foreach (var list in GD.Gunitslist.lists)
				{
					if (butX[i] != null && input.mc1)
					{
						if (butOver == butX[i].ID)
						{
							EA.CurUnitsList = list;
							Update();
							return;
						}
					}
					i ++;
				}
			}
			// Checked after the block above; picking a list there returns before this block runs.
			if (EA.CurUnitsList != null)
			{
				if (input.mc1)
				{
					if (butOver == butBack.ID)
					{
						// Back clears the chosen group, which returns the panel to the group view.
						EA.CurUnitsList = null;
						Update();
						return;
					}
				}

				foreach (var go in EA.CurUnitsList.listGO)
				{
					if (butX[i] != null && input.mc1)
					{
						if (butOver == butX[i].ID)
						{
							EA.GameObjectToPlace = go.name;
							EA.NextSeed = 0;
							Update();
						}
					}
					i ++;
				}
			}
		}

		public static void Update()
		{
			int i = 0;

			chkGrid.CheckBox(EA.UnitGrid);
			chkRot90.CheckBox(EA.UnitRot90);
			chkRndRot.CheckBox(EA.UnitRndRot);

			// CheckMouseClick assigns exactly these literals, so the float equality tests match
			// the values it sets.
			if (EA.UnitGridNum == 0.5f)
			{chk05.CheckBox(true);}
			else
			{chk05.CheckBox(false);}

			if (EA.UnitGridNum == 1f)
			{chk1.CheckBox(true);}
			else
			{chk1.CheckBox(false);}

			if (EA.UnitGridNum == 2f)
			{chk2.CheckBox(true);}
			else
			{chk2.CheckBox(false);}

			if (EA.UnitGridNum == 3f)
			{chk3.CheckBox(true);}
			else
			{chk3.CheckBox(false);}
			if (EA.UnitGridNum == 4f)
			{chk4.CheckBox(true);}
			else
			{chk4.CheckBox(false);}

			// Group view hides Back, and object view shows it. In both views, buttons past the
			// last entry are hidden up to index 53.
			if (EA.CurUnitsList == null)
			{
				butBack.ForceInvisible = true;

				foreach (var list in GD.Gunitslist.lists)
				{
					butX[i].text = list.name;
					butX[i].ForceInvisible = false;

					i ++;
				}

				for (int j=i; j<54; j++)
				{
					butX[j].ForceInvisible = true;
				}
			}

			if (EA.CurUnitsList != null)
			{
				butBack.ForceInvisible = false;

				foreach (var go in EA.CurUnitsList.listGO)
				{
					butX[i].text = go.name;
					butX[i].ForceInvisible = false;

					i ++;
				}

				for (int j=i; j<54; j++)
				{
					butX[j].ForceInvisible = true;
				}
			}
		}

		/// <summary>
		/// Visibility is read from WinChooseUnit alone, and MakeVisible keeps both windows in step.
		/// </summary>
		public static bool Visible()
		{
			return WinChooseUnit.visible;
		}

		public static void MakeVisible(bool vis)
		{
			WinChooseUnit.visible = vis;
			WinMode.visible = vis;
		}
	}
}
