/*
 * Drives the script editor window: tag buttons filter the adventure's scripts into TagScripts, the
 * list buttons show that filtered list, and the form edits EA.CurScript. CheckMouseClick handles
 * clicks, then copies the inputs into the current script, calling Update only when a value
 * changed. ListScriptsFromTag rebuilds TagScripts and then calls Update. Update refills the
 * controls while EA.m equals EA.xSCRIPT.
 */
using UnityEngine;
using System.Collections.Generic;

namespace ZaldaLio
{
public static class ScriptsWin
{
	public static GuiWindow Win;
	
	public static GuiInput inpName;
	
	public static GuiInput inpIcon;
	
	public static GuiInput inpButtonText;
	
	public static GuiInput inpConditions;
	
	public static GuiInput inpActions;
	
	public static GuiInput inpID;

	public static GuiText txtDisabled;
	
	public static GuiText txtShowDisabled;
	
	public static GuiText txtobjID;
	
	public static GuiText txtmapID;

	public static GuiText txtScriptID;
	
	public static GuiButton butNewScript;

	public static GuiButton butIcon;
	
	public static GuiButton butPickObj;
	
	public static GuiButton butPickID;
	
	public static GuiButton chkDisabled;
	
	public static GuiButton butclose;
	
	public static GuiButton chkShowDisabled;
	
	
	public static GuiButton[] butTags = new GuiButton[80];
	
	public static GuiButton[] butScript = new GuiButton[80];
	
	public static Script[] scr = new Script[80];
	
	/// <summary>
	/// Starts true, so disabled scripts are listed until the checkbox is toggled.
	/// </summary>
	public static bool ShowDisabled = true;
	
	/// <summary>
	/// Stays null until a tag is clicked; afterwards the Show Disabled toggle re-runs the filter
	/// with it.
	/// </summary>
	public static string CurrentTag = null;
	
	/// <summary>
	/// "ALL" matches every script, the empty string yields an empty list, "In Map" adds the current
	/// map's scripts, and any other entry matches as text inside a script's Actions.
	/// </summary>
	public static List<string> tags = new List<string>{"ALL", string.Empty, "In Map", "merchant", "quest", "Orb", "disable", "Key"};
	
	/// <summary>
	/// The list that script button a indexes; it is empty until a tag is clicked or a script is
	/// created.
	/// </summary>
	public static List<Script> TagScripts = new List<Script>();
	
	public static void init()
	{
		Win = new GuiWindow("Window4", new Vector3(450, 10, 600), new Size(1050, 1050), false, false);
		butclose = new GuiButton(Win, gui.CloseButton, new Vector3(1016, 5, 5), string.Empty, true);

		gui.SetCurrentPos(20, 20, 5, 5, 5, false);

		for(int a = 0; a < 16; a++)
		{
			// The flag is true at a = 7 and 15, splitting the 16 tag buttons into two groups of
			// eight.
			butTags[a] = new GuiButton(Win, gui.BasicButtonSmall, string.Empty, (a % 8 == 7), true);
		}
		int b = 0;
		// The 8 tags label buttons 0 to 7, and the loop below hides buttons 8 to 15.
		foreach (string tag in tags)
		{
			butTags[b].text = tag;
			b++;
		}
		for (int a = b; a < 16; a++)
		{
			butTags[a].ForceInvisible = true;
		}

		gui.SetCurrentPos(20, 120, 5, 5, 5, true);

		for(int a = 0; a < 70; a++)
		{
			// The flag is false only at a = 24 and 49, splitting the 70 buttons into runs of 25,
			// 25 and 20.
			butScript[a] = new GuiButton(Win, gui.LongButton, string.Empty, ((a % 25) != 24), true);
		}


		gui.SetCurrentPos(20, 1000, 5, 5, 5, true);

		chkShowDisabled = new GuiButton(Win, gui.LittleSquareButton, string.Empty, false, true);
		txtShowDisabled = new GuiText(Win, "Show Disabled", col.lightgrey, false, 180, 23, 23);



		gui.SetCurrentPos(520, 120, 5, 5, 5, false);

		butNewScript = new GuiButton(Win, gui.BasicButton, "New Script", false, true);
		butNewScript.TextColor = col.orange;
		gui.SpaceX(10);
		
		txtScriptID = new GuiText(Win, string.Empty, col.lightgrey, true, 120, 23, 23);
		gui.Space(15);


		new GuiText(Win, "Script Name : ", col.lightgrey, false, 120, 23, 23);
		inpName = new GuiInput(Win, col.lightgrey, 260, 23, true, false, 26);
		gui.Space(15);
		
		butPickObj = new GuiButton(Win, gui.BasicButton, "Pick object", false, true);
		txtobjID = new GuiText(Win, "Object ID : ", col.lightgrey, true, 250, 23, 23);
		txtmapID = new GuiText(Win, "Map ID : ", col.lightgrey, true, 250, 23, 23);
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
		inpActions = new GuiInput(Win, col.lightgrey, 450, 23, true, true, 420);
		gui.Space(15);
		
		chkDisabled = new GuiButton(Win, gui.LittleSquareButton, string.Empty, false, true);
		txtDisabled = new GuiText(Win, "Disabled", col.lightgrey, false, 100, 23, 23);
		
		butPickID = new GuiButton(Win, gui.BasicButton, "Pick ID", false, true);
		inpID = new GuiInput(Win, col.lightgrey, 200, 23, true, false, 26);
	}
	
	
	public static void CheckMouseClick()
	{
		if (!Visible ())
			return;
		
		// Button and Text mouse over
		string mo = gui.ButtonOver;
		string to = gui.TextOver;
		
		if (input.mc1)
		{
			if (mo == chkShowDisabled.ID || to == txtShowDisabled.ID)
			{
				// The filter runs again so scripts affected by the disabled rule appear or vanish
				// at once; before any tag is chosen, only Update runs.
				ShowDisabled = !ShowDisabled;
				if (CurrentTag != null)
					ListScriptsFromTag(CurrentTag);
				else
					ScriptsWin.Update();
			}
		}
		
		// Close Button
		if (input.mc1 && mo == butclose.ID)
		{
			// Only sets the editor mode value to -1; the window is not hidden here.
			EA.m = -1;
		}
		
		// New Script
		if (input.mc1 && mo == butNewScript.ID)
		{
			Script s = new Script();
			s.Name = "Script " + (GD.adventure.Scripts.Count+1);
			
			GD.adventure.Scripts.Add(s);
			EA.CurScript = s;
			// Added straight to the filtered list, so the new script gets a button even if it does
			// not match the current tag, until the list is rebuilt.
			TagScripts.Add(s);

			ScriptsWin.Update();
		}
		
		for(int a = 0; a < 70; a++)
		{
			if (input.mc1 && mo == butScript[a].ID)
			{
				// Button a maps to TagScripts[a] because Update labels the buttons in that order.
				EA.CurScript = TagScripts[a];
				ScriptsWin.Update();
			}
		}

		for(int a = 0; a < 16; a++)
		{
			if (input.mc1 && mo == butTags[a].ID)
			{
				// Tag button a uses tags[a], matching the labels set in init.
				ScriptsWin.ListScriptsFromTag(tags[a]);
			}
		}
		
		if (EA.CurScript != null)
		{
			// PICK Local Object
			if (input.mc1 && mo == butPickObj.ID)
			{
				// ScriptPick 1 makes Update hide the window; ScriptPick 2 below leaves it shown.
				EA.ScriptPick = 1;
				ScriptsWin.Update();
			}
			
			// PICK Adventure ID
			if (input.mc1 && mo == butPickID.ID)
			{
				EA.ScriptPick = 2;
				ScriptsWin.Update();
			}
			
			// PUSH Local Object
			if (input.mc2 && mo == butPickObj.ID)
			{
				// A right click on Pick object clears both the object and map IDs of the current
				// script.
				EA.CurScript.ObjectID = string.Empty;
				EA.CurScript.MapID = string.Empty;
				ScriptsWin.Update();
			}
			
			
			// As with the click handlers, Update runs before this copy-back whenever a new script
			// is chosen, so its own values are read back.
			string prev;

			// Name
			prev = EA.CurScript.Name;
			EA.CurScript.Name = inpName.GetText();
			if (prev != EA.CurScript.Name)
			{
				ScriptsWin.Update();
			}


			// ButtonText
			prev = EA.CurScript.ButtonText;
			EA.CurScript.ButtonText = inpButtonText.GetText();
			if (prev != EA.CurScript.ButtonText)
			{
				ScriptsWin.Update();
			}

			// Conditions
			prev = EA.CurScript.Conditions;
			EA.CurScript.Conditions = inpConditions.GetText();
			if (prev != EA.CurScript.Conditions)
			{
				ScriptsWin.Update();
			}

			// Actions
			prev = EA.CurScript.Actions;
			EA.CurScript.Actions = inpActions.GetText();
			if (prev != EA.CurScript.Actions)
			{
				ScriptsWin.Update();
			}

			// Icon
			prev = EA.CurScript.IconName;
			EA.CurScript.IconName = inpIcon.GetText();
			if (prev != EA.CurScript.IconName)
			{
				ScriptsWin.Update();
			}
			
			// CHECKBOXES
			if (input.mc1)
			{
				// chkDisabled
				if (mo == chkDisabled.ID || to == txtDisabled.ID)
				{
					EA.CurScript.Disabled = !EA.CurScript.Disabled;
					ScriptsWin.Update();
				}
			}
		}	
	}


	

	/// <summary>
	/// Records the tag, builds a new list from GD.adventure.Scripts, replaces TagScripts and
	/// refreshes the window.
	/// </summary>
	public static void ListScriptsFromTag(string tag)
	{
		CurrentTag = tag;
		List<Script> tss = new List<Script>();

		if (tag == string.Empty)
		{
			// An empty tag clears the list.
			TagScripts = tss;
			ScriptsWin.Update();
			return;
		}

		// Scripts on the current map are added here without the disabled check. The general pass
		// below still runs with "In Map" as the tag, so a script on this map whose Actions also
		// contain that text is listed twice.
		if (tag == "In Map")
		{
			foreach (Script script in GD.adventure.Scripts)
			{
				if (script.MapID == GD.map.ID)
				{
					tss.Add(script);
				}
			}
		}

		foreach (Script script in GD.adventure.Scripts)
		{
			// string.Contains compares by ordinal, so it is case-sensitive: tag "quest" does not
			// match "Quest" in Actions.
			if (tag == "ALL" || script.Actions.Contains(tag))
			{
				// A disabled script is kept only while ShowDisabled is true.
				if ((!script.Disabled) || ShowDisabled)
				{
					tss.Add(script);
				}
			}
		}
		
		TagScripts = tss;
		ScriptsWin.Update();
	}
	

	/// <summary>
	/// Does nothing unless the editor mode is EA.xSCRIPT; ScriptPick 1 hides the window without
	/// refreshing.
	/// </summary>
	public static void Update()
	{		
		int b = 0;

		if (EA.m == EA.xSCRIPT)
		{
			if (EA.ScriptPick == 1)
			{
				MakeVisible(false);
				return;
			}

			MakeVisible(true);
			
			b = 0;
			// Only the first 70 filtered scripts get buttons, as init creates no more.
			foreach (Script script in TagScripts)
			{
				if (b >= 70)
					break;
				butScript[b].text = script.Name;
				butScript[b].ForceInvisible = false;
				b++;
			}
			// Hides the buttons past the end of the filtered list; with 3 scripts, buttons 3 to 69
			// are hidden.
			for(int a = b; a < 70; a++)
			{
				butScript[a].ForceInvisible = true;
			}


			if (EA.CurScript != null)
			{
				Script s = EA.CurScript;

				inpName.SetText(s.Name);
				txtScriptID.text = s.ID;

				inpButtonText.SetText(s.ButtonText);
				txtobjID.text = "Object ID : "+s.ObjectID;
				txtmapID.text = "Map ID : "+s.MapID;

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
				
				chkDisabled.CheckBox(s.Disabled);
				// The Show Disabled box is redrawn inside this block, so it updates only while a
				// script is current.
				chkShowDisabled.CheckBox(ShowDisabled);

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
