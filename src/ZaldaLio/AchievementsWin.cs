/*
 * Drives two editor windows for achievements: a side list of the adventure's achievements and a
 * form for the one held in EA.CurAchievement. init builds every control once, and CheckMouseClick
 * turns clicks into changes on the model, then copies the form's inputs back into the current
 * achievement. Update pushes the model back into the controls, filling the list buttons and ID
 * rows in list order. The controls and the selected achievement are static state shared by all
 * four methods.
 */
using UnityEngine;

namespace ZaldaLio
{
public static class AchievementsWin
{
	/// <summary>
	/// Form for the current achievement; WinSide holds the list and New button, and Visible reports
	/// only WinSide.
	/// </summary>
	public static GuiWindow Win;

	public static GuiWindow WinSide;

	public static GuiButton butclose;

	public static GuiButton butNewAchievement;

	public static GuiButton butPickBand;

	public static GuiButton butPickLocation;

	public static GuiButton butPickCharacter;

	public static GuiButton butPickCreature;

	public static GuiButton butPickAny;

	public static GuiButton butPickMap;

	public static GuiButton chkKillAll;

	public static GuiButton chkKill;

	public static GuiButton chkKillCreature;

	public static GuiButton chkReach;

	public static GuiButton chkTalkTo;

	public static GuiButton chkOneTime;

	public static GuiButton chkDontShow;

	public static GuiButton chkAllForSuccess;

	public static GuiText txtKillAll;

	public static GuiText txtKill;

	public static GuiText txtKillCreature;

	public static GuiText txtReach;

	public static GuiText txtTalkTo;

	public static GuiText txtOneTime;

	public static GuiText txtDontShow;

	public static GuiText txtAllForSuccess;

	public static GuiInput inpName;

	public static GuiInput inpNameShown;

	public static GuiInput inpSuccess;

	public static GuiInput inpXP;


	/// <summary>
	/// Holds 40 slots, but init fills only indexes 0 to 24, and both Update and CheckMouseClick
	/// stop at 25.
	/// </summary>
	public static GuiButton[] butAchievements = new GuiButton[40];

	/// <summary>
	/// Only 18 of the 20 slots are built; row b shows the achievement's b-th ID next to the button
	/// that removes it.
	/// </summary>
	public static GuiButton[] butRemID = new GuiButton[20];

	public static GuiInput[] inpID = new GuiInput[20];


	public static void init()
	{
		Win = new GuiWindow("Window4", new Vector3(340, 10, 300), new Size(1200, 320), false, false);
		butclose = new GuiButton(Win, gui.CloseButton, new Vector3(1166, 5, 5), string.Empty, true);
		
		
		// Controls created after this call take no position of their own, so the order of the
		// constructor calls below sets the form's layout.
		gui.SetCurrentPos(20, 15, 10, 10, 10, false);
		
		new GuiText(Win, "Name :", col.lightgrey, false, 80, 23, 23);
		inpName = new GuiInput(Win, col.lightgrey, 250, 23, false, false, 26);
		gui.SpaceX(15);
		
		new GuiText(Win, "Name Shown :", col.lightgrey, false, 150, 23, 23);
		inpNameShown = new GuiInput(Win, col.lightgrey, 400, 23, true, false, 26);
		gui.Space(5);
		
		new GuiText(Win, "Success :", col.lightgrey, false, 80, 23, 23);
		inpSuccess = new GuiInput(Win, col.lightgrey, 450, 23, false, false, 26);
		gui.SpaceX(15);
		
		new GuiText(Win, "XP :", col.lightgrey, false, 50, 23, 23);
		inpXP = new GuiInput(Win, col.lightgrey, 100, 23, true, false, 26);
		gui.Space(10);
		
		chkKillAll = new GuiButton(Win, gui.LittleSquareButton, string.Empty, false, true);
		txtKillAll = new GuiText(Win, "Kill All", col.lightgrey, false, 120, 23, 23);
		
		chkKill = new GuiButton(Win, gui.LittleSquareButton, string.Empty, false, true);
		txtKill = new GuiText(Win, "Kill", col.lightgrey, false, 120, 23, 23);
		
		chkKillCreature = new GuiButton(Win, gui.LittleSquareButton, string.Empty, false, true);
		txtKillCreature = new GuiText(Win, "Kill Creature", col.lightgrey, false, 120, 23, 23);
		
		chkReach = new GuiButton(Win, gui.LittleSquareButton, string.Empty, false, true);
		txtReach = new GuiText(Win, "Reach", col.lightgrey, false, 120, 23, 23);
		
		chkTalkTo = new GuiButton(Win, gui.LittleSquareButton, string.Empty, false, true);
		txtTalkTo = new GuiText(Win, "Talk To", col.lightgrey, true, 120, 23, 23);
		
		chkOneTime = new GuiButton(Win, gui.LittleSquareButton, string.Empty, false, true);
		txtOneTime = new GuiText(Win, "Only One", col.lightgrey, false, 120, 23, 23);
		
		chkDontShow = new GuiButton(Win, gui.LittleSquareButton, string.Empty, false, true);
		txtDontShow = new GuiText(Win, "Don't show success", col.lightgrey, true, 200, 23, 23);
		
		
		butPickBand = new GuiButton(Win, gui.BasicButton, "Pick Band", false, true);
		butPickCreature = new GuiButton(Win, gui.BasicButton, "Pick Creature", false, true);
		butPickLocation = new GuiButton(Win, gui.BasicButton, "Pick Location", false, true);
		butPickCharacter = new GuiButton(Win, gui.BasicButton, "Pick Character", false, true);
		butPickAny = new GuiButton(Win, gui.BasicButton, "Pick Any", false, true);
		butPickMap = new GuiButton(Win, gui.BasicButton, "Pick Map", true, true);
		
		// The flag argument is true for a = 5, 11 and 17, the value the last control of each form
		// line also takes, which places the 18 rows in groups of six.
		for(int a = 0; a < 18; a++)
		{
			inpID[a] = new GuiInput(Win, col.lightgrey, 150, 23, false, false, 26);
			butRemID[a] = new GuiButton(Win, gui.MinusButton, string.Empty, (a % 6 == 5), true);
		}
		
		
		WinSide = new GuiWindow("Window4", new Vector3(390, 320, 50), new Size(400, 1060), true, false);
		
		gui.SetCurrentPos(20, 15, 10, 5, 5, false);
		
		butNewAchievement = new GuiButton(WinSide, gui.VeryLongButton, "New Achievement", true, true);
		
		for(int a = 0; a < 25; a++)
		{
			butAchievements[a] = new GuiButton(WinSide, gui.VeryLongButton, string.Empty, true, true);
		}
		
	}
	

	/// <summary>
	/// Leaves at once unless the list window is shown. Clicks are handled first, then the text
	/// inputs are written into the current achievement on every call, with Update run only when a
	/// value differs.
	/// </summary>
	public static void CheckMouseClick()
	{
		if (!Visible ())
			return;

		// Button and Text mouse over
		string mo = gui.ButtonOver;
		string to = gui.TextOver;

		// Close Button
		if (input.mc1 && mo == butclose.ID)
		{
			// Only sets the editor mode value to -1; no window is hidden in this class.
			EA.m = -1;
		}

		// New Achievement
		if (input.mc1 && mo == butNewAchievement.ID)
		{
			// The new achievement is appended and made current, so MakeVisible(true) now also
			// shows the form, which is hidden while no achievement is current.
			Achievement a = new Achievement();
			
			GD.adventure.Achievements.Add(a);
			EA.CurAchievement = a;
			
			AchievementsWin.MakeVisible(true);

			AchievementsWin.Update();
		}

		for(int a = 0; a < 25; a++)
		{
			// Button a maps to Achievements[a] because Update fills the buttons in list order.
			if (input.mc1 && mo == butAchievements[a].ID)
			{
				EA.CurAchievement = GD.adventure.Achievements[a];
				AchievementsWin.Update();
			}
		}

		for(int a = 0; a < 18; a++)
		{
			if (input.mc1 && mo == butRemID[a].ID)
			{
				// Later IDs shift up and Update refills the rows. For example, IDs [x, y, z] with
				// row 0 clicked become [y, z], so rows 0 and 1 are shown and row 2 is hidden.
				EA.CurAchievement.IDs.RemoveAt(a);
				
				AchievementsWin.Update();
			}
		}
		
		// The selection handlers above run Update first, which loads the chosen achievement into
		// the inputs, so the copy-back below reads that achievement's own values rather than the
		// previous form contents.
		if (EA.CurAchievement != null)
		{
			Achievement a = EA.CurAchievement;
			
			// PICK Location
			if (input.mc1 && mo == butPickLocation.ID)
			{
				// Codes 1 to 5 are stored in EA.AchievementPick for code outside this class;
				// unlike Pick Map, these buttons add no ID here.
				EA.AchievementPick = 1;
			}
			
			// PICK Character
			if (input.mc1 && mo == butPickCharacter.ID)
			{
				EA.AchievementPick = 2;
			}
			
			// PICK Creature
			if (input.mc1 && mo == butPickCreature.ID)
			{
				EA.AchievementPick = 3;
			}
			
			// PICK Any
			if (input.mc1 && mo == butPickAny.ID)
			{
				EA.AchievementPick = 4;
			}
			
			// PICK Band
			if (input.mc1 && mo == butPickBand.ID)
			{
				EA.AchievementPick = 5;
			}
			
			// PICK Local Map
			if (input.mc1 && mo == butPickMap.ID)
			{
				// The current map's ID is added at once with no check for an existing entry, so
				// two clicks add it twice.
				EA.CurAchievement.IDs.Add(GD.map.ID);
				AchievementsWin.Update ();
			}
			
			string prev;
			
			// Name
			prev = EA.CurAchievement.Name;
			// Comparing with the previous value keeps Update, which rewrites every input, from
			// running on calls where nothing changed.
			EA.CurAchievement.Name = inpName.GetText();
			if (prev != EA.CurAchievement.Name)
			{
				AchievementsWin.Update ();
			}

			// NameShown
			prev = EA.CurAchievement.NameShown;
			EA.CurAchievement.NameShown = inpNameShown.GetText();
			if (prev != EA.CurAchievement.NameShown)
			{
				AchievementsWin.Update ();
			}

			// SuccessMessage
			prev = EA.CurAchievement.SuccessMessage;
			EA.CurAchievement.SuccessMessage = inpSuccess.GetText();
			if (prev != EA.CurAchievement.SuccessMessage)
			{
				AchievementsWin.Update ();
			}

			// XP
			int prevxp = EA.CurAchievement.XP;
			// Compared as integers, so only a change in the parsed number triggers Update.
			EA.CurAchievement.XP = inpXP.GetInt();
			if (prevxp != EA.CurAchievement.XP)
			{
				AchievementsWin.Update ();
			}


			// CHECKBOXES
			if (input.mc1)
			{
				// Kill All
				if (mo == chkKillAll.ID || to == txtKillAll.ID)
				{
					// A click on either the box or its label toggles the flag; Update then redraws
					// the check mark.
					a.KillAll = !a.KillAll;
					AchievementsWin.Update();
				}
			}
			
			if (input.mc1)
			{
				// Kill
				if (mo == chkKill.ID || to == txtKill.ID)
				{
					a.Kill = !a.Kill;
					AchievementsWin.Update();
				}
			}
			
			if (input.mc1)
			{
				// KillCreature
				if (mo == chkKillCreature.ID || to == txtKillCreature.ID)
				{
					a.KillCreature = !a.KillCreature;
					AchievementsWin.Update();
				}
			}
			
			if (input.mc1)
			{
				// Reach
				if (mo == chkReach.ID || to == txtReach.ID)
				{
					a.Reach = !a.Reach;
					AchievementsWin.Update();
				}
			}
			
			if (input.mc1)
			{
				// Talk To
				if (mo == chkTalkTo.ID || to == txtTalkTo.ID)
				{
					a.TalkTo = !a.TalkTo;
					AchievementsWin.Update();
				}
			}
			
			if (input.mc1)
			{
				// Only One
				if (mo == chkOneTime.ID || to == txtOneTime.ID)
				{
					a.OneTime = !a.OneTime;
					AchievementsWin.Update();
				}
			}
			
			if (input.mc1)
			{
				// Dont Show Success
				if (mo == chkDontShow.ID || to == txtDontShow.ID)
				{
					a.DontShow = !a.DontShow;
					AchievementsWin.Update();
				}
			}
			
			
		}
	}


	


	
	/// <summary>
	/// Fills the form only when an achievement is current, but always refreshes the list, so it is
	/// safe to call before any achievement is chosen.
	/// </summary>
	public static void Update()
	{
		int b = 0;
		
		if (EA.CurAchievement != null)
		{
			Achievement a = EA.CurAchievement;

			inpName.SetText(a.Name);
			inpNameShown.SetText(a.NameShown);
			inpSuccess.SetText(a.SuccessMessage);
			inpXP.SetInt(a.XP);
			
			chkKillAll.CheckBox(EA.CurAchievement.KillAll);
			chkKill.CheckBox(EA.CurAchievement.Kill);
			chkKillCreature.CheckBox(EA.CurAchievement.KillCreature);
			chkReach.CheckBox(EA.CurAchievement.Reach);
			chkTalkTo.CheckBox(EA.CurAchievement.TalkTo);
			chkOneTime.CheckBox(EA.CurAchievement.OneTime);
			chkDontShow.CheckBox(EA.CurAchievement.DontShow);
			
			
			// Only the first 18 IDs are shown, since the built rows end at 18.
			foreach (string id in EA.CurAchievement.IDs)
			{
				// Stops at 18 because init builds no more rows.
				if (b >= 18)
					break;
				inpID[b].ForceInvisible = false;
				butRemID[b].ForceInvisible = false;
				inpID[b].SetText(id);
				b++;
			}
			// Hides the rows past the last ID; with 5 IDs, rows 5 to 17 are hidden.
			for(int a2 = b; a2 < 18; a2++)
			{
				inpID[a2].ForceInvisible = true;
				butRemID[a2].ForceInvisible = true;
			}
		}
		
		b = 0;
		// Achievements take buttons in order. Only the first 25 are listed, since init creates
		// no more slots.
		foreach (Achievement a in GD.adventure.Achievements)
		{
			if (b >= 25)
				break;
			butAchievements[b].text = a.Name;
			butAchievements[b].ForceInvisible = false;
			b++;
		}
		// With 3 achievements, slots 3 to 24 are emptied and hidden.
		for(int a2 = b; a2 < 25; a2++)
		{
			butAchievements[a2].text = string.Empty;
			butAchievements[a2].ForceInvisible = true;
		}
	}
	

	public static bool Visible()
	{
		return WinSide.visible;
	}

	/// <summary>
	/// The form is shown only when an achievement is current, whatever vis is; the list window
	/// always follows vis.
	/// </summary>
	public static void MakeVisible(bool vis)
	{
		if (EA.CurAchievement != null)
		{
			Win.visible = vis;
		}
		else
		{
			Win.visible = false;
		}
		WinSide.visible = vis;
	}

}
}
