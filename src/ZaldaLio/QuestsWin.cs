/*
 * Drives one editor window for quests: a list of the adventure's quests, fields of the quest in
 * EA.CurQuest, and fields of the script in EA.CurQuestScript, which is either that quest's giver
 * or success script. CheckMouseClick handles clicks and then copies the inputs back into the
 * current quest and script. Update refills the controls, but only while EA.m equals EA.xQUEST.
 * init must run before either, since both use the controls it creates.
 */
using UnityEngine;

namespace ZaldaLio
{
public static class QuestsWin
{
	public static GuiWindow Win;
	
	public static GuiInput inpName;
	
	public static GuiInput inpQuestID;
	
	public static GuiInput inpIcon;
	
	public static GuiInput inpButtonText;
	
	public static GuiInput inpConditions;
	
	public static GuiInput inpJournalText;
	
	public static GuiInput inpActions;
	
	public static GuiInput inpID;
	
	public static GuiText txtobjID;
	
	public static GuiText txtSuccessEnd;
	
	public static GuiText txtDisabled;
	
	public static GuiText txtSmall;
	
	public static GuiButton butNewQuest;
	
	public static GuiButton butGiverScript;
	
	public static GuiButton butSuccessScript;
	
	public static GuiButton butPickObj;

	public static GuiButton butPickID;
	
	public static GuiButton butClose;
	
	public static GuiButton chkSuccessEnd;

	public static GuiButton chkDisabled;
	
	public static GuiButton chkSmall;
	
	
	/// <summary>
	/// 40 slots, of which init creates 23; the click and refresh loops also stop at 23.
	/// </summary>
	public static GuiButton[] butQuest = new GuiButton[40];
	
	public static void init()
	{
		Win = new GuiWindow("Window4", new Vector3(340, 10, 600), new Size(1200, 1050), false, false);
		butClose = new GuiButton(Win, gui.CloseButton, new Vector3(1166, 5, 5), string.Empty, true);
		
		// The three SetCurrentPos calls start the list, script and quest columns at x = 30, 280
		// and 780, and controls follow in creation order.
		gui.SetCurrentPos(30, 30, 5, 5, 5, false);
		
		butNewQuest = new GuiButton(Win, gui.BasicButton, "New Quest", true, true);
		butNewQuest.TextColor = col.orange;
		gui.Space(15);
		
		for(int a = 0; a < 23; a++)
		{
			butQuest[a] = new GuiButton(Win, gui.LongButton, string.Empty, true, true);
		}
		
		gui.SetCurrentPos(280, 30, 5, 5, 5, false);
		
		butGiverScript = new GuiButton(Win, gui.BasicButton, "Giver Script", false, true);
		
		butSuccessScript = new GuiButton(Win, gui.BasicButton, "Success Script", true, true);
		gui.Space(15);
		
		butPickObj = new GuiButton(Win, gui.BasicButton, "Pick object", false, true);
		txtobjID = new GuiText(Win, "Object ID : ", col.lightgrey, true, 250, 23, 23);
		gui.Space(15);
		
		new GuiText(Win, "Icon Name : ", col.lightgrey, false, 120, 23, 23);
		inpIcon = new GuiInput(Win, col.lightgrey, 200, 23, true, false, 26);
		gui.Space(15);
		
		new GuiText(Win, "Button text :", col.lightgrey, false, 120, 23, 23);
		inpButtonText = new GuiInput(Win, col.lightgrey, 260, 23, true, false, 26);
		gui.Space(15);
		
		new GuiText(Win, "Conditions :", col.lightgrey, true, 150, 23, 23);
		inpConditions = new GuiInput(Win, col.lightgrey, 450, 23, true, true, 120);
		gui.Space(15);
		
		new GuiText(Win, "Actions :", col.lightgrey, true, 150, 23, 23);
		inpActions = new GuiInput(Win, col.lightgrey, 450, 23, true, true, 520);
		gui.Space(15);
		
		butPickID = new GuiButton(Win, gui.BasicButton, "Pick ID", false, true);
		inpID = new GuiInput(Win, col.lightgrey, 200, 23, true, false, 26);

		gui.SetCurrentPos(780, 30, 5, 5, 5, false);
		
		new GuiText(Win, "Quest Name :", col.lightgrey, true, 150, 23, 23);
		inpName = new GuiInput(Win, col.lightgrey, 350, 23, true, false, 26);
		gui.Space(15);
		
		new GuiText(Win, "ID :", col.lightgrey, false, 60, 23, 23);
		inpQuestID = new GuiInput(Win, col.lightgrey, 250, 23, true, false, 26);
		gui.Space(15);
		
		new GuiText(Win, "Journal Text :", col.lightgrey, true, 150, 23, 23);
		inpJournalText = new GuiInput(Win, col.lightgrey, 350, 23, true, true, 320);
		gui.Space(15);

		chkSuccessEnd = new GuiButton(Win, gui.LittleSquareButton, string.Empty, false, true);
		txtSuccessEnd = new GuiText(Win, "Success Ends Quest", col.lightgrey, true, 180, 23, 23);
		
		chkDisabled = new GuiButton(Win, gui.LittleSquareButton, string.Empty, false, true);
		txtDisabled = new GuiText(Win, "Disabled", col.lightgrey, false, 180, 23, 23);
	}
	
	
	/// <summary>
	/// Click handlers run before the copy-back, so a quest or script chosen on this call is loaded
	/// by Update before its inputs are read back.
	/// </summary>
	public static void CheckMouseClick()
	{
		if (!Visible ())
			return;
		
		// Button and Text mouse over
		string mo = gui.ButtonOver;
		string to = gui.TextOver;

		// Close Button
		if (input.mc1 && mo == butClose.ID)
		{
			// Only sets the editor mode value to -1; the window is not hidden here.
			EA.m = -1;
		}
		
		// New Quest
		if (input.mc1 && mo == butNewQuest.ID)
		{
			Quest q = new Quest();
			// The number comes from the count before adding: with 4 quests the new one is "Quest
			// 5".
			q.Name = "Quest " + (GD.adventure.Quests.Count+1);
			
			GD.adventure.Quests.Add(q);
			// EA.CurQuestScript is left unchanged, so the script fields keep editing the script
			// selected before.
			EA.CurQuest = q;
			
			QuestsWin.Update();
		}
		
		for(int a = 0; a < 23; a++)
		{
			if (input.mc1 && mo == butQuest[a].ID)
			{
				EA.CurQuest = GD.adventure.Quests[a];
				// Choosing a quest also makes its giver script the one the script fields edit.
				EA.CurQuestScript = GD.adventure.Quests[a].GiverScript;
				QuestsWin.Update();
			}
		}

		if (EA.CurQuest != null)
		{
			string prev;
			
			// Name
			prev = EA.CurQuest.Name;
			EA.CurQuest.Name = inpName.GetText();
			if (prev != EA.CurQuest.Name)
			{
				QuestsWin.Update ();
			}
			
			
			// PICK Local Object
			if (input.mc1 && mo == butPickObj.ID)
			{
				// Sets 2, and Update hides the window only when QuestPick is 1, so the window
				// stays open.
				EA.QuestPick = 2;
				QuestsWin.Update();
			}
			
			// ID
			prev = EA.CurQuest.ID;
			EA.CurQuest.ID = inpQuestID.GetText();
			if (prev != EA.CurQuest.ID)
			{
				QuestsWin.Update ();
			}
			
			// JournalText
			prev = EA.CurQuest.JournalText;
			EA.CurQuest.JournalText = inpJournalText.GetText();
			if (prev != EA.CurQuest.JournalText)
			{
				QuestsWin.Update ();
			}

			
			// CHECKBOXES
			if (input.mc1)
			{
				// chkSuccessEnd
				if (mo == chkSuccessEnd.ID || to == txtSuccessEnd.ID)
				{
					EA.CurQuest.SuccessEnd = !EA.CurQuest.SuccessEnd;
					QuestsWin.Update();
				}
			}
			
			if (input.mc1)
			{
				// chkDisabled
				if (mo == chkDisabled.ID || to == txtDisabled.ID)
				{
					EA.CurQuest.Disabled = !EA.CurQuest.Disabled;
					QuestsWin.Update();
				}
			}
			
			
			// Giver Script
			if (input.mc1 && mo == butGiverScript.ID)
			{
				// The giver and success buttons only choose which script the shared script inputs
				// read and write.
				EA.CurQuestScript = EA.CurQuest.GiverScript;
				QuestsWin.Update();
			}
			
			// Success Script
			if (input.mc1 && mo == butSuccessScript.ID)
			{
				EA.CurQuestScript = EA.CurQuest.SuccessScript;
				QuestsWin.Update();
			}


			// Whatever script is selected receives these inputs, and the same comparison against
			// the previous value limits Update calls to real changes.
			if (EA.CurQuestScript != null)
			{
				// ButtonText
				prev = EA.CurQuestScript.ButtonText;
				EA.CurQuestScript.ButtonText = inpButtonText.GetText();
				if (prev != EA.CurQuestScript.ButtonText)
				{
					QuestsWin.Update();
				}
				
				// Conditions
				prev = EA.CurQuestScript.Conditions;
				EA.CurQuestScript.Conditions = inpConditions.GetText();
				if (prev != EA.CurQuestScript.Conditions)
				{
					QuestsWin.Update();
				}
				
				// Actions
				prev = EA.CurQuestScript.Actions;
				EA.CurQuestScript.Actions = inpActions.GetText();
				if (prev != EA.CurQuestScript.Actions)
				{
					QuestsWin.Update();
				}
				
				// Icon
				prev = EA.CurQuestScript.IconName;
				EA.CurQuestScript.IconName = inpIcon.GetText();
				if (prev != EA.CurQuestScript.IconName)
				{
					QuestsWin.Update();
				}

			}

			
		}	
	}


	
	/// <summary>
	/// Does nothing unless the editor mode is EA.xQUEST. In that mode, QuestPick 1 hides the window
	/// and skips the refresh; otherwise the window is shown and refilled.
	/// </summary>
	public static void Update()
	{		
		int b = 0;
		
		if (EA.m == EA.xQUEST)
		{
			if (EA.QuestPick == 1)
			{
				MakeVisible(false);
				return;
			}

			MakeVisible(true);
			
			b = 0;
			// Only the first 23 quests have list buttons created by init.
			foreach (Quest q in GD.adventure.Quests)
			{
				if (b >= 23)
					break;
				butQuest[b].text = q.Name;
				butQuest[b].ForceInvisible = false;
				b++;
			}
			// Hides the buttons past the last quest; with 5 quests, buttons 5 to 22 are hidden.
			for(int a = b; a < 23; a++)
			{
				butQuest[a].ForceInvisible = true;
			}
			
			if (EA.CurQuest != null)
			{
				Quest q = EA.CurQuest;
				
				inpName.SetText(q.Name);
				inpQuestID.SetText(q.ID);
				inpJournalText.SetText(q.JournalText);
				
				// The checkboxes are refreshed inside this block, so they update only while a
				// script is selected as well as a quest.
				if (EA.CurQuestScript != null)
				{
					Script s = EA.CurQuestScript;
					
					inpButtonText.SetText(s.ButtonText);
					txtobjID.text = "Object ID : "+s.ObjectID;
					
					// A null IconName clears the input.
					if (s.IconName != null)
					{
						inpIcon.SetText(s.IconName);
					}
					else
					{
						inpIcon.SetText(string.Empty);
					}
					
					inpConditions.SetText(s.Conditions);
					inpActions.SetText(s.Actions);
					
					
					chkSuccessEnd.CheckBox(EA.CurQuest.SuccessEnd);
					chkDisabled.CheckBox(EA.CurQuest.Disabled);

				}
			}
		}
		

	}


	public static bool Visible()
	{
		return Win.visible;
	}
	
	/// <summary>
	/// Only shows or hides the window; the refresh depends on Update and EA.m.
	/// </summary>
	public static void MakeVisible(bool vis)
	{
		Win.visible = vis;
	}
	
}
}
