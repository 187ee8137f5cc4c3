/*
 * In-adventure menu with four buttons. Return and Help close the menu, Options opens the options
 * window over it, and Save & Quit saves the party and leaves the adventure; after the tutorial, it
 * also restores the user's last party. init hides the window, so it appears only when
 * MakeVisible(true) is called.
 */
using UnityEngine;

namespace ZaldaLio
{
	public static class MenuWin
	{
		public static GuiWindow Win;

		public static GuiButton butReturn;
		public static GuiButton butHelp;
		public static GuiButton butLeaveAdventure;
		public static GuiButton butOptions;
		public static GuiButton butSaveQuit;

		public static void init()
		{
			Win = new GuiWindow("Window4", new Vector3(760f, 240f, 250f), new Size(360, 470), false, false);

			butReturn = new GuiButton(Win, gui.LargeButton, new Vector3(55f, 30f, 10f), "Return", true);
			butHelp = new GuiButton(Win, gui.LargeButton, new Vector3(55f, 135f, 10f), "Help", true);
			butOptions = new GuiButton(Win, gui.LargeButton, new Vector3(55f, 245f, 10f), "Options", true);
			butSaveQuit = new GuiButton(Win, gui.LargeButton, new Vector3(55f, 380f, 10f), "Save & Quit", true);

			MakeVisible(false);
		}

		public static void CheckMouseClick()
		{
			if (!Visible())
				return;

			var butOver = gui.ButtonOver;

			if (input.mc1)
			{
				if (butOver == butSaveQuit.ID)
				{
					party.Save(string.Empty);
					GD.QuitAdventure(true);
					MakeVisible(false);
					// A SaveName of "." marks the tutorial party set up by MainWin. If the user
					// has a last party, it is reloaded after a reset to zero characters, and the
					// user data is saved in every case.
					if(party.SaveName == "." && GD.user.LastParty != null && GD.user.LastParty != string.Empty)
					{
						party.ResetParty(0, 1500, 10); 
						party.Load(GD.user.LastParty);
					}
					GD.user.Save();
				}

				if (butOver == butReturn.ID)
				{
					MakeVisible(false);
					// Clearing mc1 means any code that reads it after this call sees no click.
					input.mc1 = false;
				}

				if (butOver == butHelp.ID)
				{
					HelpWin.MakeVisible(true);
					MakeVisible(false);
				}

				if (butOver == butOptions.ID)
				{
					OptionsWin.MakeVisible(true);
					OptionsWin.Update();
				}
			}
		}

		public static void Update()
		{
			if (butLeaveAdventure == null)
				return;
			var x = GD.campaign.ExitAdventures;
			butLeaveAdventure.clickable = x;
			if (x)
			{butLeaveAdventure.TextColor = col.yellow;}
			else
			{butLeaveAdventure.TextColor = col.disabled;}
		}

		public static bool Visible()
		{
			return Win.visible;
		}

		public static void MakeVisible(bool vis)
		{
			if (Visible() == vis)
				return;
			
			Win.visible = vis;
		}
	}
}
