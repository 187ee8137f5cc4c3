/*
 * Edits the campaign's description, party script and up to 20 named integer variables in the
 * window placed beside AdventureParamsWin, following the same pattern. init builds the controls,
 * and CheckMouseClick copies input text into GD.campaign each frame and calls Update on any
 * change. Update writes the stored values back and shows one input pair per variable.
 */
using System.Linq;
using UnityEngine;

namespace ZaldaLio
{
	public static class CampaignParamsWin
	{
		public static GuiWindow Win;
		public static GuiButton butclose, butAddVar;
		public static GuiInput inpName, inpDescription, inpPartyDesc, inpPartyScript;
		public static GuiInput[] inpVarName = new GuiInput[20], inpVarValue = new GuiInput[20];

		public static void init()
		{
			// At x 970 this window sits to the right of the adventure window, which spans x 410 to
			// 940 with its width of 530.
			Win = new GuiWindow("Window4", new Vector3(970, 60, 100), new Size(530, 850), false, false);

			butclose = new GuiButton(Win, gui.CloseButton, new Vector3(496, 5, 5), string.Empty, true);
			new GuiText(Win, "Campaign Parameters", new Vector3(20, 20, 30), col.yellow, 300, 30, 30);
			gui.SetCurrentPos(40, 60, 5, 5, 5, false);
			new GuiText(Win, "Campaign Description : ", col.lightgrey, true, 150, 23, 23);
			inpDescription = new GuiInput(Win, col.lightgrey, 450, 23, true, true, 300);
			new GuiText(Win, "Party desc. : ", col.orange, false, 80, 23, 23);
			inpPartyDesc = new GuiInput(Win, col.lightgrey, 350, 23, true, false, 26);
			new GuiText(Win, "Party script : ", col.orange, false, 80, 23, 23);
			inpPartyScript = new GuiInput(Win, col.lightgrey, 350, 23, true, true, 200);
			butAddVar = new GuiButton(Win, gui.BasicButton, "Add Var.", true, true);
			for (int n = 0; n < 20; n++)
			{
				inpVarName[n] = new GuiInput(Win, col.yellow, 150, 23, false, false, 26);
				inpVarValue[n] = new GuiInput(Win, col.yellow, 100, 23, true, false, 26);
			}
		}

		public static void CheckMouseClick()
		{
			if (!Visible()) { return; }

			string gui = global::ZaldaLio.gui.ButtonOver;
			// Closing hides both parameter windows. guied checks the adventure window first, so
			// that window has already handled this frame before this close hides it.
			if (input.mc1 && gui == butclose.ID) { AdventureParamsWin.MakeVisible(false); MakeVisible(false); }

			string s = GD.campaign.Description;
			GD.campaign.Description = inpDescription.GetText();
			if (s != GD.campaign.Description) { Update(); }

			s = GD.campaign.PartyScript;
			GD.campaign.PartyScript = inpPartyScript.GetText();
			if (s != GD.campaign.PartyScript) { Update(); }

			// The new Var's inputs appear on the next Update, triggered by a later change. Adding
			// stops at 20 entries, one per input pair.
			if (input.mc1 && gui == butAddVar.ID && GD.campaign.VarList.Count() < inpVarName.Length) { GD.campaign.VarList.Add(new Var()); }
			for (int n = 0; n < GD.campaign.VarList.Count(); n++)
			{
				s = GD.campaign.VarList[n].name;
				GD.campaign.VarList[n].name = inpVarName[n].GetText();
				if (s != GD.campaign.VarList[n].name) { Update(); }
				

				// The value is parsed with mt.GetInt and compared as text with the previous int,
				// so only a change in the number triggers Update.
				s = GD.campaign.VarList[n].value.ToString();
				GD.campaign.VarList[n].value = mt.GetInt(inpVarValue[n].GetText());
				if (s != GD.campaign.VarList[n].value.ToString()) { Update(); }
			}
		}

		public static void Update()
		{
			// Unlike CheckMouseClick, this skips all work while no campaign is loaded, so
			// guied.UpdateAll can call it before one exists.
			if(GD.campaign!=null)
			{
				inpDescription.SetText(GD.campaign.Description);
				inpPartyScript.SetText(GD.campaign.PartyScript);
				for (int n = 0; n < (GD.campaign.VarList.Count()); n++)
				{
					inpVarName[n].SetText(GD.campaign.VarList[n].name);
					inpVarValue[n].SetText(GD.campaign.VarList[n].value.ToString());
					inpVarName[n].ForceInvisible = false;
					inpVarValue[n].ForceInvisible = false;
				}
				// Hides the pairs from the variable count up to the 20th, so an empty list hides
				// all 20 pairs.
				for (int n = GD.campaign.VarList.Count(); n < 20; n++)
				{
					inpVarName[n].ForceInvisible = true;
					inpVarValue[n].ForceInvisible = true;
				}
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
