/*
 * Runs an editor for lists of generation-point types, plus a second window that edits one type.
 * init builds both windows once, with 15 label buttons in each of two columns. CheckMouseClick
 * does nothing unless the main window is visible. It turns clicks into changes on EA.CurGPlist,
 * EA.CurGPtype and GD.GPLists, and copies the text inputs and color sliders back into the selected
 * items. After each change it calls Update, so button labels and inputs match the model again.
 */
using System.Collections.Generic;

using UnityEngine;

namespace ZaldaLio
{
	public static class GenPtsWin
	{
		public static GuiWindow Win;

		public static GuiWindow WinModifyGP;
		
		public static GuiButton butNewList;
		
		public static GuiButton butNewGP;
		
		public static GuiButton butModifyGP;
		
		public static GuiButton butGenerate;

		public static GuiButton butCloseModify;
		
		public static GuiInput inpListName;
		
		public static GuiInput inpGPName;
		
		public static GuiInput inpScript1;
		
		public static GuiInput inpScript2;
		
		/// <summary>
		/// This array and butGP each hold twenty slots, but init fills only indices 0 to 14, and
		/// every loop in this class stops there.
		/// </summary>
		public static GuiButton[] butList = new GuiButton[20];
		
		public static GuiButton[] butGP = new GuiButton[20];
		
		public static GuiSlidebar sldColR1;
		
		public static GuiSlidebar sldColG1;
		
		public static GuiSlidebar sldColB1;

		/// <summary>
		/// Read only by MakeVisible, so setting it here changes the modify window on the next
		/// MakeVisible(true) call.
		/// </summary>
		public static bool ModifyingGP = false;

		
		public static void init()
		{
			Win = new GuiWindow("Window4", new Vector3(370,280,50), new Size(360,740), true, false);

			gui.SetCurrentPos(20, 20, 10, 5, 5);
			new GuiText(Win, "Gen. Pts", col.red, true, 150, 23);

			gui.Space(5);
			
			new GuiText(Win, "List Name : ", col.lightgrey, false, 120, 23);
			inpListName = new GuiInput(Win, col.lightgrey, 160, 23, true, false);

			butModifyGP = new GuiButton(Win, gui.BasicButton, "Modify GP", true, true);
			
			butGenerate = new GuiButton(Win, gui.BasicButton, "Generate pts.", true, true);

			gui.SetCurrentPos(185, 170, 10, 5, 5);
			butNewList = new GuiButton(Win, gui.BasicButton, "New List", true, true);

			for (int i = 0; i < 15; i++)
				butList[i] = new GuiButton(Win, gui.BasicButton, string.Empty, true, true);

			gui.SetCurrentPos(20, 170, 10, 5, 5);
			butNewGP = new GuiButton(Win, gui.BasicButton, "New GP", true, true);

			for (int i = 0; i < 15; i++)
				butGP[i] = new GuiButton(Win, gui.BasicButton, string.Empty, true, true);

			//MODIFY GP Win

			WinModifyGP = new GuiWindow ("Window4", new Vector3(1000, 130, 50), new Size(540, 890), false, false);
			butCloseModify = new GuiButton (WinModifyGP, gui.CloseButton, new Vector3(506,5,5), string.Empty, true);

			gui.SetCurrentPos(20, 20, 10, 5, 5);
			new GuiText(WinModifyGP, "Modify GP ", col.red, true, 150, 23);

			gui.Space(10);
			
			new GuiText(WinModifyGP, "Name : ", col.lightgrey, false, 120, 23);
			inpGPName = new GuiInput(WinModifyGP, col.lightgrey, 160, 23, true, false);

			new GuiText(WinModifyGP, "Scripts 1 :", col.orange, true, 150, 23);
			inpScript1 = new GuiInput(WinModifyGP, col.lightgrey, 500, 23, true, true, 300);

			new GuiText(WinModifyGP, "Scripts 2 :", col.orange, true, 150, 23);
			inpScript2 = new GuiInput(WinModifyGP, col.lightgrey, 500, 23, true, true, 300);

			new GuiText(WinModifyGP, "Color :", col.yellow, true, 150, 23);
			sldColR1 = new GuiSlidebar(WinModifyGP, new Size(160, 20), 0.7f, 0, 1, false, true);
			sldColG1 = new GuiSlidebar(WinModifyGP, new Size(160, 20), 0.7f, 0, 1, false, true);
			sldColB1 = new GuiSlidebar(WinModifyGP, new Size(160, 20), 0.7f, 0, 1, false, true);
		}

		public static void CheckMouseClick()
		{
			if (!Visible()) return;
			string BOver = gui.ButtonOver;
			string SOver = gui.SlidebarOver;

			// Each handler calls Update at once, so later steps in the same call see refreshed
			// labels and inputs.
			if (input.mc1 && BOver == butCloseModify.ID)
			{
				ModifyingGP = false;
				Update();
			}

			if (input.mc1 && BOver == butModifyGP.ID)
			{
				ModifyingGP = true;
				Update();
			}

			if (input.mc1 && BOver == butGenerate.ID)
			{
				MG.GenerateMap();
				Update();
			}

			if (input.mc1 && BOver == butNewGP.ID)
			{
				EA.CurGPlist.GPTypes.Add(new GPType());
				Update();
			}
			
			if (input.mc1 && BOver == butNewList.ID)
			{
				GD.GPLists.Add(new GPList());
				Update();
			}
			
			//GP
			for (int i = 0; i < 15; i++)
				if (input.mc1 && BOver == butGP[i].ID)
				{
					// Update labeled button i from GPTypes[i], so the index picks the same entry.
					// Types past index 14 cannot be picked here.
					EA.CurGPtype = EA.CurGPlist.GPTypes[i];
					Update();
				}
			
			//GPLists
			for (int i = 0; i < 15; i++)
				if (input.mc1 && BOver == butList[i].ID)
				{
					// EA.CurGPtype is left unchanged. Update then writes the new list's name into
					// inpListName.
					EA.CurGPlist = GD.GPLists[i];
					Update();
				}
			
			//Modify GP
			if (EA.CurGPlist != null)
			{
				// These copy steps run after the selection handlers have called Update, so the
				// inputs already hold the newly selected item's text. For example, clicking
				// butGP[2] makes Update write that type's Name into inpGPName, and the read below
				// finds OldName equal and skips Update.
				string OldName = EA.CurGPlist.Name;
				EA.CurGPlist.Name = inpListName.GetText();
				// Update runs only on a real change, because it rewrites the inputs.
				if (OldName != EA.CurGPlist.Name) Update();
			}
		
			if (EA.CurGPtype != null)
			{
				string OldName = EA.CurGPtype.Name;
				EA.CurGPtype.Name = inpGPName.GetText();
				if (OldName != EA.CurGPtype.Name) Update();

				OldName = EA.CurGPtype.script1;
				EA.CurGPtype.script1 = inpScript1.GetText();
				if (OldName != EA.CurGPtype.script1) Update();

				OldName = EA.CurGPtype.script2;
				EA.CurGPtype.script2 = inpScript2.GetText();
				if (OldName != EA.CurGPtype.script2) Update();
			}
			
			//color
			if (input.mb1 && EA.CurGPtype != null)
			{
				if (SOver == sldColR1.ID) 
				{
					EA.CurGPtype.color.r = sldColR1.GetValueFromClick();
					GP.RecolorAll();
					Update();
				}
				if (SOver == sldColG1.ID) 
				{
					EA.CurGPtype.color.g = sldColG1.GetValueFromClick();
					GP.RecolorAll();
					Update();
				}
				if (SOver == sldColB1.ID) 
				{
					EA.CurGPtype.color.b = sldColB1.GetValueFromClick();
					GP.RecolorAll();
					Update();
				}
			}
		}

		/// <summary>
		/// Rebuilds button labels and visibility from the model. Slots past the item count are
		/// hidden; items past the 15 created buttons are not listed.
		/// </summary>
		public static void Update()
		{
			int qty = 0;

			//Disable new GP button
			if (EA.CurGPlist != null)
			{
				// butNewGP is hidden without a list because its handler adds to
				// EA.CurGPlist.GPTypes.
				butNewGP.ForceInvisible = false;
				inpListName.SetText(EA.CurGPlist.Name);
			}
			else
				butNewGP.ForceInvisible = true;

			//Gen points list
			if (EA.CurGPlist != null)
			{
				qty = 0;
				foreach (GPType gp in EA.CurGPlist.GPTypes)
				{
					// Example: 18 types fill butGP[0] to butGP[14], the break stops at qty 15, and
					// the hiding loop runs zero times.
					if (qty >= 15) break;
					butGP[qty].text = gp.Name;
					butGP[qty].ForceInvisible = false;
					qty++;
				}
				for (int i = qty; i < 15; i++)
					butGP[i].ForceInvisible = true;
			}
			else
				for (int i = 0; i < 15; i++)
					butGP[i].ForceInvisible = true;

			//Gen point lists
			qty = 0;
			foreach (GPList list in GD.GPLists)
			{
				if (qty >= 15) break;
				butList[qty].text = list.Name;
				butList[qty].ForceInvisible = false;
				qty++;
			}
			for (int i = qty; i < 15; i++)
				butList[i].ForceInvisible = true;

			//Modify stuff
			if (EA.CurGPtype != null)
			{
				// With no type selected, the inputs and sliders keep whatever they last showed.
				inpGPName.SetText(EA.CurGPtype.Name);
				inpScript1.SetText(EA.CurGPtype.script1);
				inpScript2.SetText(EA.CurGPtype.script2);
				sldColR1.value = EA.CurGPtype.color.r;
				sldColG1.value = EA.CurGPtype.color.g;
				sldColB1.value = EA.CurGPtype.color.b;
			}
		}

		public static bool Visible()
		{
			return Win.visible;
		}
		
		public static void MakeVisible(bool vis)
		{
			// The modify window is hidden along with the main one, and on showing it follows
			// ModifyingGP.
			Win.visible = vis;
			if (vis)
				WinModifyGP.visible = ModifyingGP;
			else
				WinModifyGP.visible = false;
		}
	}

}
