/*
 * A toolbar with save, the map and adventure parameter windows, quit, and one button per editor
 * mode. Picking a mode sets EA.m, which guied.ShowModeWindows reads to choose the visible panels.
 */
using UnityEngine;

namespace ZaldaLio
{
	public static class ModesWin
	{
		public static GuiWindow Win;
		public static GuiButton butSave, butMapParams, butAdvParams, butQuit;

		public static GuiButton[] butModes = new GuiButton[40];

		public static void init()
		{
			Win = new GuiWindow("Window4", new Vector3(10, 5, 250), new Size(400, 380), false, false);
			gui.SetCurrentPos(15, 15, 5, 10, 5, false);

			butSave = new GuiButton(Win, gui.BasicButton, "Save", false, true);
			butMapParams = new GuiButton(Win, gui.BasicButton, "Map Params", true, true);
			butAdvParams = new GuiButton(Win, gui.BasicButton, "Advent. Params.", false, true);
			butQuit = new GuiButton(Win, gui.BasicButton, "Return to Menu", true, true);

			gui.SetCurrentPos(20, 90, 5, 1, 1, true);
			// Button i gets ModeName[i], and MakeModeNames stores each name's index in its EA
			// constant, so button i selects the mode whose constant is i. Slots without a name are
			// null and get no button.
			for (int i = 0; i <= 30; i++)
			{
				if (guied.ModeName[i] != null)
				{
					butModes[i] = new GuiButton(Win, gui.ShortSmallButton, guied.ModeName[i], !(i % 10 == 9), true);
				}
			}
		}

		public static void CheckMouseClick()
		{
			if (!Visible()) { return; }

			string gui = global::ZaldaLio.gui.ButtonOver;
			if (input.mc1 && gui == butSave.ID) { GD.EditorSaveAll(); }
			// MapParamsWin reads GD.map without checks, so that window is only opened while a map
			// is loaded.
			if (input.mc1 && gui == butMapParams.ID && GD.map != null)
			{
				MapParamsWin.MakeVisible(true);
				MapParamsWin.Update();
			}

			if (input.mc1 && gui == butAdvParams.ID)
			{
				AdventureParamsWin.MakeVisible(true);
				CampaignParamsWin.MakeVisible(true);
				AdventureParamsWin.Update();
				CampaignParamsWin.Update();
			}
			if (input.mc1 && gui == butQuit.ID) { GD.QuitAdventure(false); }

			for (int i = 0; i < 30; i++)
			{
				if (input.mc1 && butModes[i] != null && gui == butModes[i].ID)
				{
					EA.m = i;
					guied.UpdateAll();
					EA.NextSeed = 0;
				}
			}
		}

		public static void Update()
		{
			if (!Visible()) { return; }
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
