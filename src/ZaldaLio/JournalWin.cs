/*
 * Runs the journal: a two-button mode bar, a 40-row entry list on the left, and a detail panel on
 * the right. Mode picks which lister fills the rows, and Update reruns it whenever the journal is
 * visible. A click on a row looks up its displayed text and shows the match in the detail panel.
 * The entry list window's visibility stands for all three windows.
 */
using UnityEngine;


namespace ZaldaLio
{
	public static class JournalWin
	{

		public static GuiWindow WinEntryList;
		public static GuiWindow WinEntryText;
		public static GuiWindow WinButtons;
		
		public static GuiButton butClose;
		
		public static GuiButton butTutorials;
		public static GuiButton butAdventure;
		
		
		
	
		public static GuiText EntryTitle;
		public static GuiText EntryText;
		public static GuiText[] EntryList = new GuiText[40];
		
		/// <summary>
		/// 0 lists quests and 2 lists tutorials. Any other value leaves the rows untouched.
		/// </summary>
		public static int Mode = 2;
		
		public static void init()
		{
			
			WinButtons = new GuiWindow("Window4", new Vector3(400,20,300), new Size(370,50), false, false);
			
			
			gui.SetCurrentPos(20,10,10,30,0, false);
			
			butTutorials = new GuiButton(WinButtons, gui.BasicButton, "Tutorials", false, true);
			butAdventure = new GuiButton(WinButtons, gui.BasicButton, "Quests", false, true);
			
			
			
			WinEntryList = new GuiWindow("Window4", new Vector3(390,70,300), new Size(480,1020), false, false);
			
			WinEntryText = new GuiWindow("Window4", new Vector3(885, 70,300), new Size(600,1020), false, false);
			
			butClose = new GuiButton(WinEntryList, gui.CloseButton, new Vector3(445,3,5), "", true);
			
			
			
			// Rows are 27 pixels apart from y = 20. Setting button lets gui.TextOver report a row
			// under the mouse, which makes the click handler work.
			for(int i=0; i<40; i++)
			{
				EntryList[i] = new GuiText(WinEntryList, "", new Vector2(20,27*i+20), col.orange, 430,23,23);
				EntryList[i].button = true;
			}
			
			
			EntryTitle = new GuiText(WinEntryText, "", new Vector2(40,40), col.red, 430,27,27);
			EntryText = new GuiText(WinEntryText, "", new Vector2(25,100), col.lightgrey, 540,660,27); EntryText.Update();
			
			
			MakeVisible(false);
		
		}
		
		/// <summary>
		/// Rebuilds the whole list from party or tutorial data on every call, so the list stays
		/// current after any mode change or selection.
		/// </summary>
		public static void Update()
		{
			if(Visible())
			{
				if(Mode == 0)
				{
					ListQuests();
				}
				if(Mode == 2)
				{
					ListTutorials();
				}

				EntryTitle.Update(); EntryText.Update();
				
				
			}
			
		}
		
		public static void CheckMouseClick()
		{
			if(!Visible()) return;
			
			string B = gui.ButtonOver;
			string T = gui.TextOver;
			
			if(input.mc1 && B == butAdventure.ID)
			{
				Mode = 0;
				Update();
			}
			if(input.mc1 && B == butTutorials.ID)
			{
				Mode = 2;
				Update();
			}
			
			// A click counts for a row only when its displayed text resolves to a quest or
			// tutorial, because lookup is by the text shown and not by the row's index.
			if(input.mc1 && T != null)
			{
				if(Mode == 0) // quests
				{
				
					for(int i=0; i<40; i++)
					{
					
					
						if(T == EntryList[i].ID && GD.GetQuest(EntryList[i].text) != null)
						{
							ShowQuest(GD.GetQuest(EntryList[i].text));
							Update();
						}
					}
				}
				if(Mode == 2) // tutorials
				{
				
					for(int i=0; i<40; i++)
					{
					
					
						if(T == EntryList[i].ID && Tutorial.GetTutorial(EntryList[i].text) != null)
						{
							ShowTutorial(EntryList[i].text);
							Update();
						}
					}
				}
				
			}
			
			// Closes every window, not just the journal.
			if(input.mc1 && B == butClose.ID)
			{
				gui.CloseAllWindows();
				Update();
			}
			
			
			
			
		}
		
		public static bool Visible()
		{
			return WinEntryList.visible;
		}
		
		public static void MakeVisible(bool vis)
		{
			if(Visible() == vis) return;
			
			// Opening shows the journal help text before the windows appear.
			if(vis) Help();
			
			WinButtons.visible = vis;
			WinEntryList.visible = vis;
			WinEntryText.visible = vis;
			Update();
		}
		
		/// <summary>
		/// All three lists share the 40 entry slots; quests beyond the last slot are not
		/// listed.
		/// </summary>
		public static void ListQuests()
		{
			for(int i=0; i<40; i++)
			{
				EntryList[i].text = "";
			}
			
			
			int count = 0;
			foreach(string Q in party.QuestsList)
			{
				if(count >= EntryList.Length) break;
				
				Quest quest = GD.GetQuest(Q);
				EntryList[count].text = quest.Name;
				EntryList[count].color = col.lightblue;
				
				count++;
				
			}
			
			foreach(string Q in party.QuestsCompletedList)
			{
				if(count >= EntryList.Length) break;
				Quest quest = GD.GetQuest(Q);
				EntryList[count].text = quest.Name;
				EntryList[count].color = col.orange;
				count++;
				
			}
			
			// The extra increment leaves one blank row between completed and finished quests. With
			// 2 active and 1 completed, rows 0 to 1 are active, row 2 is completed, row 3 is
			// blank, and finished quests start at row 4.
			count++;
			
			foreach(string Q in party.QuestsOverList)
			{
				if(count >= EntryList.Length) break;
				Quest quest = GD.GetQuest(Q);
				EntryList[count].text = quest.Name;
				EntryList[count].color = col.alphagrey;
				count++;
			}
		}
		
		/// <summary>
		/// Seen tutorials, those whose Name is in the user's TutoList, show in light grey. Unseen
		/// ones are greyed as disabled but still clickable.
		/// </summary>
		public static void ListTutorials()
		{
			for(int i=0; i<40; i++)
			{
				EntryList[i].text = "";
			}
			
			
			int count = 0;
			foreach(Tutorial T in Tutorial.JournalTutorials)
			{
				
				EntryList[count].text = T.Title;
				
				if(GD.user.TutoList.Contains(T.Name))
				{
					EntryList[count].color = col.lightgrey;
				}
				else
				{
					EntryList[count].color = col.disabled;
				}
				count++;
				
				
			}
			
			
		}
		
		/// <summary>
		/// Fills the detail panel and refreshes. Show and Update both run Update, which also
		/// rebuilds the list.
		/// </summary>
		public static void ShowQuest(Quest q)
		{
			EntryTitle.text = q.Name;
			EntryText.text = q.JournalText;
			Update();
		}
		
		public static void ShowTutorial(string name)
		{
			Tutorial T = Tutorial.GetTutorial(name);
			
			
			
			EntryTitle.text =  T.Title;
			EntryText.text = T.Text;
			Update();
		}
		
		
		public static void Help()
		{
			HelpWin.DisplayWin(false, "These windows show the quests and details of these quests, or you can reread the tutorial texts."+
			"||Click the buttons on the top to toggle between checking Tutorials and Quests."+
			"||The window on the left show the list of quests or tutorials : click on the ones you want to see the details of and it will appear on the right window."+
			"||Press J or spacebar to close the journal."
			);
		}
			
	
	}
}
