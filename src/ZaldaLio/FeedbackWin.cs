/*
 * Shows a form for sending feedback or a bug report, and uploads what the player wrote. init
 * builds the window once. CheckMouseClick handles left clicks on the two mode buttons, Send and
 * close. The shared mode field sets both the wording that Update shows and the file names that
 * SendReport picks. SendReport writes the text to a local file, uploads it and the output log to
 * "Reports", deletes the local copy, saves the user and closes the window.
 */
using UnityEngine;
using System.IO;


namespace ZaldaLio
{
	public static class FeedbackWin
	{

		public static GuiWindow Win;

		
		public static GuiButton butClose;
		
		
		// fields for report
		public static GuiButton butFeedback;
		public static GuiButton butBugReport;
		public static GuiButton butSend;
		public static GuiText Instructions;
		public static GuiInput InputArea;
		public static GuiInput inpName; public static GuiInput inpEmail;
		public static GuiText labName; public static GuiText labEmail;
		
		
		
		
		/// <summary>
		/// Report kind: 1 is feedback and 2 is a bug report. Any other value matches no branch in
		/// Update or SendReport.
		/// </summary>
		public static int mode;
		
		public static void init()
		{
			// Shared vertical offset for the name, email and Send rows, so changing h moves that
			// whole bottom block together.
			int h = 650;
			
			mode = 1; // start with feedback (1=Feedback, 2=BugReport)
			
			
			Win = new GuiWindow("Window4", new Vector3(525,130,1000), new Size(800,800), false, false);
			
			butFeedback = new GuiButton(Win, gui.BasicButton, new Vector3(20,20), "Feedback", true);
			
			butBugReport = new GuiButton(Win, gui.BasicButton, new Vector3(200,20), "Bug Report", true);
		
			Instructions = new GuiText(Win, "Write the report in this text box :", new Vector3(30,60), col.lightgrey, 700, 70,23); Instructions.Multiline();
			
			InputArea = new GuiInput(Win, new Vector3(20,140), col.lightgrey, 700, 23, true, 485);
			
			labName = new GuiText(Win, "Name (optional) :", new Vector3(30,h), col.yellow, 140,23,23);
			inpName = new GuiInput(Win, new Vector3(180,h), col.lightgrey, 300, 23, false, 26);
			
			labEmail = new GuiText(Win, "Email (optional) :", new Vector3(30,h + 40), col.yellow, 140,23,23);
			inpEmail = new GuiInput(Win, new Vector3(180,h + 40), col.lightgrey, 300, 23, false, 26);
			
			butSend = new GuiButton(Win, gui.BasicButton, new Vector3(30,h+100), "Send", true);
			
			
			
			
			
			
			
			
			butClose = new GuiButton(Win, gui.CloseButton, new Vector3(765,3,5), "", true);
			
			
			
			// Runs here so the highlighted button and the instruction text already match the
			// starting mode when the window first opens.
			Update();
			
		}
		
		/// <summary>
		/// Colours the active mode's button yellow and the other light grey, then swaps the
		/// instruction text to suit mode.
		/// </summary>
		public static void Update()
		{
			if(mode == 1)
			{
				butFeedback.TextColor = col.yellow;
				butBugReport.TextColor = col.lightgrey;
				Instructions.text = "Please send feedback on what you think on the game, what could be improved, suggestions, or anything else! Feedback is really important to improve the game and can be anonymous if you don't fill name and email entries.";
			}
			if(mode == 2)
			{
				butFeedback.TextColor = col.lightgrey;
				butBugReport.TextColor = col.yellow;
				Instructions.text = "If you encounter a bug in the game, please make a bug report with a brief description of what happened. You don't need to be too specific."; Instructions.Update();
			}
			
			
			
		}
		
		public static void CheckMouseClick()
		{
			if(!Visible()) return;
			
			string B = gui.ButtonOver;
			
			if(input.mc1)
			{
				
				if(B == butFeedback.ID)
				{
					mode = 1; Update();
				}
				if(B == butBugReport.ID)
				{
					mode = 2; Update();
				}
				
				if(B == butSend.ID)
				{
					SendReport();
				}

				if(B == butClose.ID)
				{
					MakeVisible(false);
				}
			}
			
			
		}
		
		public static bool Visible()
		{
			return Win.visible;
		}
		
		public static void MakeVisible(bool vis)
		{
			// Returns early when nothing would change, so Update runs only on a real toggle.
			// Opening also hides the menu window.
			if(Visible() == vis) return;
			
			Win.visible = vis;
			
			if(vis)
			MenuWin.MakeVisible(false);
			
			Update();
		}
		
		
		
		public static void SendReport()
		{
			string file = "";
			string newfile = "";
			
			
			GD.user.Name = inpName.GetText(); GD.user.Email = inpEmail.GetText();
			
			if(mode == 1)
			{
				// The counter is raised before the name is built, so the first feedback uses
				// number 1, the second number 2, and so on.
				GD.user.Feedbacks++;
				file = "Feedback.txt";
				newfile = "Feedback_" + mt.GetNum0000(GD.user.Feedbacks) + ".txt";
			}
			if(mode == 2)
			{
				GD.user.BugReports++;
				file = "BugReport.txt";
				newfile = "BugReport_" + mt.GetNum0000(GD.user.BugReports) + ".txt";
			}
			
			// Taken from the party's game time cast to int. It follows the save name on the
			// report's first line.
			string NameRepTime = "_" + mt.GetNum0000((int) party.GameTime);
			
			// Writes to a relative path, uploads the file under the numbered name, then deletes
			// it.
			StreamWriter W = new StreamWriter(file);
			W.WriteLine(party.SaveName + NameRepTime);
			W.Write(InputArea.GetText());
			W.Close();
			
			FileTransfer.Instance.SendFile(file, "Reports", false, newfile, false);
			File.Delete(file);
			
			// send log out
			if(mode == 1)
			{
			// Reuses the counter that was just raised, so a third feedback's report and its log
			// both carry the number 3.
			FileTransfer.Instance.SendFile(Dir.DOCS + "output_log.txt", "Reports", false, "Feedback_" + mt.GetNum0000(GD.user.Feedbacks) + "_log.txt", true);
			}
			if(mode == 2)
			{
			FileTransfer.Instance.SendFile(Dir.DOCS + "output_log.txt", "Reports", false, "BugReport_" + mt.GetNum0000(GD.user.BugReports) + "_log.txt", true);
			}
			
			
			// Saves the raised counter along with name and email, so the next report gets a new
			// upload name.
			GD.user.Save();
			
			MakeVisible(false);
			
			
			
			
		}
		
		

		
	
	
	}
}
