/*
 * Edits the current adventure's name, description, level range and up to 20 named integer
 * variables, in a window that ModesWin opens together with CampaignParamsWin. init builds the
 * controls once. Each frame CheckMouseClick copies the text of every input into GD.adventure.
 * Whenever a stored value changes, it calls Update, which writes all values back into the inputs
 * and shows one name/value input pair per variable.
 */
using System.Linq;
using UnityEngine;

namespace ZaldaLio
{
	public static class AdventureParamsWin
	{
		public static GuiWindow Win;
		public static GuiButton butclose, butAddVar;
		public static GuiInput inpName, inpDescription, inpLevelMin, inpLevelMax;
		/// <summary>
		/// A fixed pool of 20 input pairs: entry n of GD.adventure.VarList is edited through
		/// inpVarName[n] and inpVarValue[n], so the list must not grow past 20.
		/// </summary>
		public static GuiInput[] inpVarName = new GuiInput[20], inpVarValue = new GuiInput[20];

		public static void init()
		{
			Win = new GuiWindow("Window4", new Vector3(410, 60, 100), new Size(530, 850), false, false);

			butclose = new GuiButton(Win, gui.CloseButton, new Vector3(496, 5, 5), string.Empty, true);
			new GuiText(Win, "Adventure Parameters", new Vector3(20, 20, 30), col.yellow, 300, 30, 30);
			// The controls created after this call take no explicit position and follow a running
			// layout cursor, so their creation order here is their order on screen.
			gui.SetCurrentPos(40, 60, 5, 5, 5, false);
			new GuiText(Win, "Adventure Name : ", col.orange, false, 120, 23, 23);
			inpName = new GuiInput(Win, col.lightgrey, 250, 23, true, false, 26);
			new GuiText(Win, "Adventure Description : ", col.lightgrey, true, 150, 23, 23);
			inpDescription = new GuiInput(Win, col.lightgrey, 450, 23, true, true, 200);
			new GuiText(Win, "Level Min - Max : ", col.orange, false, 180, 23, 23);
			inpLevelMin = new GuiInput(Win, col.lightgrey, 50, 23, false, false, 26);
			inpLevelMax = new GuiInput(Win, col.lightgrey, 50, 23, true, false, 26);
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

			// The local string named gui hides the gui class, which is why the class is reached
			// through global::ZaldaLio.gui.
			string gui = global::ZaldaLio.gui.ButtonOver;
			// Closing this window also hides the campaign window, because ModesWin opens the two
			// as a pair.
			if (input.mc1 && gui == butclose.ID) { MakeVisible(false); CampaignParamsWin.MakeVisible(false); }

			string s = GD.adventure.Name;
			GD.adventure.Name = inpName.GetText();
			if (s != GD.adventure.Name) { Update(); }

			s = GD.adventure.Description;
			GD.adventure.Description = inpDescription.GetText();
			if (s != GD.adventure.Description) { Update(); }

			// Levels are compared as the text of the parsed int, so Update runs only when the
			// number itself changes. Update then rewrites the box from the stored int.
			s = GD.adventure.ForLevelMin.ToString();
			GD.adventure.ForLevelMin = mt.GetInt(inpLevelMin.GetText());
			if (s != GD.adventure.ForLevelMin.ToString()) { Update(); }

			s = GD.adventure.ForLevelMax.ToString();
			GD.adventure.ForLevelMax = mt.GetInt(inpLevelMax.GetText());
			if (s != GD.adventure.ForLevelMax.ToString()) { Update(); }

			// The cap compares against the 20 input slots, which keeps the loop below inside the
			// input arrays.
			if (input.mc1 && gui == butAddVar.ID && GD.adventure.VarList.Count() < inpVarName.Length) { GD.adventure.VarList.Add(new Var()); }
			for (int n = 0; n < GD.adventure.VarList.Count(); n++)
			{
				s = GD.adventure.VarList[n].name;
				GD.adventure.VarList[n].name = inpVarName[n].GetText();
				if (s != GD.adventure.VarList[n].name) { Update(); }
				

				s = GD.adventure.VarList[n].value.ToString();
				GD.adventure.VarList[n].value = mt.GetInt(inpVarValue[n].GetText());
				if (s != GD.adventure.VarList[n].value.ToString()) { Update(); }
			}
		}

		public static void Update()
		{
			inpName.SetText(GD.adventure.Name);
			inpDescription.SetText(GD.adventure.Description);
			inpLevelMin.SetText(mt.GetString(GD.adventure.ForLevelMin));
			inpLevelMax.SetText(mt.GetString(GD.adventure.ForLevelMax));
			// Example: with 3 variables, pairs 0 to 2 are filled and shown here, and the next loop
			// hides pairs 3 to 19.
			for (int n = 0; n < GD.adventure.VarList.Count(); n++)
			{
				inpVarName[n].SetText(GD.adventure.VarList[n].name);
				inpVarValue[n].SetText(GD.adventure.VarList[n].value.ToString());
				inpVarName[n].ForceInvisible = false;
				inpVarValue[n].ForceInvisible = false;
			}
			for (int n = GD.adventure.VarList.Count(); n < 20; n++)
			{
				inpVarName[n].ForceInvisible = true;
				inpVarValue[n].ForceInvisible = true;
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
