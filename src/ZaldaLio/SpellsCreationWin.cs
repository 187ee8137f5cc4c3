/*
 * Edits spells for every class, and the colour presets they use, inside one large window. init
 * lays out all controls once. CheckMouseClick runs on each input pass: it matches hovered control
 * IDs and input flags, changes the shared static state (CurSpell, CurLineNum, CurCaract, ViewTier,
 * CurColorSpell, WorkingColorNum), and calls Update. Update writes that state back into the
 * controls. The spell grid depends on both methods walking each class's spells in the same order
 * with the same tier filter, because Update records which spell sits in each slot in
 * SpellForButton and CheckMouseClick reads it back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace ZaldaLio
{
public static class SpellsCreationWin
{
	public static GuiWindow Win;

	public static GuiInput inpName  = null;
	public static GuiInput inpDisplayName  = null;
	public static GuiInput inpLine  = null;
	public static GuiInput inpDescription  = null;

	public static GuiButton butclose  = null;
	
	public static GuiButton butSpellButtonBig  = null;
	public static GuiButton butSpellButton = null;
	public static GuiButton butSpellButtonSmall = null;
	public static GuiButton butSpellButtonVerySmall = null;
	
	public static GuiButton butChangeName = null;
	public static GuiButton butUpdateDisplayName  = null;
	public static GuiButton butDuplicate = null;

	public static GuiButton butSaveAll = null;
	
	public static GuiButton butAssignColor = null;
	public static GuiButton butAddColor = null;
	public static GuiButton butRevertColor = null;
	public static GuiButton butColorToSpell = null;
	public static GuiButton butSpellColor = null;
	public static GuiButton butSaveColorsList = null;
	
	public static GuiSlidebar sldColR1 = null;
	public static GuiSlidebar sldColG1 = null;
	public static GuiSlidebar sldColB1 = null;

	public static GuiSlidebar sldColR2 = null;
	public static GuiSlidebar sldColG2 = null;
	public static GuiSlidebar sldColB2 = null;

	/// <summary>
	/// init creates only the first 40 entries; the ones above stay null, so every loop over this
	/// array stops at 40.
	/// </summary>
	public static GuiButton[] butColors = new GuiButton[200];
	/// <summary>
	/// Only 35 entries are created, and Update hides those beyond CarList's count.
	/// </summary>
	public static GuiButton[] butCaract = new GuiButton[50];
	/// <summary>
	/// init creates entries 0 to 69 in two columns of 35; the rest stay null.
	/// </summary>
	public static GuiButton[] butChoice = new GuiButton[122];
	/// <summary>
	/// Only the first 12 entries, one per editable spell line, are created.
	/// </summary>
	public static GuiButton[] butSelectLine = new GuiButton[30];
	
	/// <summary>
	/// Indexed by tier 1 to 4; entry 0 is never created.
	/// </summary>
	public static GuiButton[] butTier = new GuiButton[5];
	public static GuiButton[] butViewTier = new GuiButton[5];
	
	/// <summary>
	/// Each entry of GD.charclass gets one title and one row of 30 slots, so these arrays hold at
	/// most 10 classes.
	/// </summary>
	public static GuiText[] txtClassName = new GuiText[10];
	public static GuiText[] txtLine = new GuiText[20];

	public static GuiButton[,] butSpell = new GuiButton[10,30];
	
	public static List<string> ChoicesList = null;
	public static Spell[,] SpellForButton = new Spell[10,30];

	public static Spell CurSpell = null;
	public static string CurType = null;
	public static string CurLine = null;
	public static string ListName = null;
	public static string CurCaract = null;
	/// <summary>
	/// -1 means no line of CurSpell.Caract is selected; otherwise it indexes that list.
	/// </summary>
	public static int CurLineNum = -1;
	public static string CurrentPreview;
	
	/// <summary>
	/// Index into ColorSpell.list of the preset being edited, or -1 before any swatch is clicked.
	/// </summary>
	public static int WorkingColorNum = -1;
	
	public static bool[] ViewTier = new bool[5];
	
	/// <summary>
	/// Line prefixes, each shown on a butCaract button. MakeList gives the choices for a prefix,
	/// and picking one stores prefix plus choice in the line: "Damagetype_" with "Fire" becomes
	/// "Damagetype_Fire".
	/// </summary>
	public static List<string> CarList = new List<string>{"Type_","Effect_","EPcost_","EffectPower+","EffectPower-","Trait_","Stat_","Damagetype_","Damage+","Damage-","Attack+","Attack-","Summon_","Area_","ResetTime_","EffectTime_","SoundLaunch_","SoundImpact_","Proj_","Impact_","LPart_","EffectGO_","MakeGO_","Range_","Special_","Category_"};
	
	/// <summary>
	/// Working copy of a preset that the sliders change. Assign copies values between it and
	/// ColorSpell.list entries, so edits reach the list only through Add or Assign.
	/// </summary>
	public static ColorSpell CurColorSpell;
	
	public static void init()
	{
		Win = new GuiWindow("Window4",new Vector3(10,10,500),new Size(1900,1070),false,false);
		butclose = new GuiButton(Win,gui.CloseButton,new Vector3(1866,5,5),"",true);
		
		gui.SetCurrentPos(20,20,5,2,2);
		new GuiText(Win,"Tier :",col.yellow,false,90,23,23);
		// Tier filter buttons 1 to 4; every tier starts out shown.
		for (int i=1;i<=4;i++)
		{
			butViewTier[i] = new GuiButton(Win,gui.ButtonSmallSquare,""+i,i == 4,true);
			ViewTier[i] = true;
		}
		
		int j=0;
		foreach(Class charclass in GD.charclass)
		{
			gui.SpaceX(15);
			txtClassName[j] = new GuiText(Win,"Class", col.red,true,350,23,23);
			gui.Space(10);
			for (int i=0;i<30;i++)
			{
				// Thirty slots per class, with the row flag set at slots 9, 19 and 29.
				butSpell[j,i] = new GuiButton(Win,gui.SpellButtonSmall,"",i%10 == 9,true);
				butSpell[j,i].text = "New";
			}
			gui.ToStart();
			gui.Space(10);
			j++;
		}
		
		gui.SetCurrentPos(650,40,10,2,2);
		butSaveAll = new GuiButton(Win,gui.BasicButtonSmall,"SaveAll");
		butDuplicate = new GuiButton(Win,gui.BasicButtonSmall,"Duplicate");

		gui.SpaceX(100);
		//TIER
		new GuiText(Win,"Tier :",col.yellow,false,90,23,23);
		for (int i=1;i<=4;i++)
		{
			butTier[i] = new GuiButton(Win,gui.ButtonSmallSquare,""+i,i == 4,true);
		}
		gui.Space(10);

		//CARACT
		gui.SpaceX(10);
		new GuiText(Win,"Power name :", col.yellow,false,230,23,23);
		gui.SpaceX(10);
		new GuiText(Win,"Shown name :", col.yellow,true,150,23,23);
		gui.Space(10);
		inpName = new GuiInput(Win,col.lightblue,210,23,false,false,26);
		butChangeName = new GuiButton(Win,gui.ButtonSmallSquare,"X",false,true);
		inpDisplayName = new GuiInput(Win,col.lightblue,210,23,false,false,26);
		butUpdateDisplayName = new GuiButton(Win,gui.ButtonSmallSquare,"A",true,true);

		gui.Space(20);
		new GuiText(Win,"Line : ",col.yellow,false,90,27,27);
		inpLine = new GuiInput(Win,col.lightblue,310,26,true,false,29);
		
		//BUTTONS
		gui.Space(30);
		// Lines come in pairs: the flag is set on odd indexes, and extra space follows each pair.
		for (int i =0;i<12;i++)
		{
			butSelectLine[i] = new GuiButton(Win,gui.ButtonSmallSquare,"X");
			txtLine[i] = new GuiText(Win,"",col.lightgrey,i%2 == 1,320,27,27);
			if (i%2 == 1)
				gui.Space(15);
		} 
		
		//DESCRIPTION
		gui.Space(20);
		new GuiText(Win,"Description :",col.yellow,true,230,23,23);
		inpDescription = new GuiInput(Win,col.lightblue,500,20,true,true,100);
		
		gui.Space(10);
		// Four previews of CurSpell at different sizes, refreshed by Update.
		butSpellButtonBig = new GuiButton(Win,gui.SpellButtonBig,"");
		gui.SpaceX(20);
		butSpellButton = new GuiButton(Win,gui.SpellButton,"");
		gui.SpaceX(20);
		butSpellButtonSmall = new GuiButton(Win,gui.SpellButtonSmall,"");
		gui.SpaceX(20);
		butSpellButtonVerySmall = new GuiButton(Win,gui.SpellButtonVerySmall,"",true);
		gui.Space(45);
		butSpellColor =  new GuiButton(Win,gui.SpellButton,"Text");

		butAssignColor = new GuiButton(Win,gui.BasicButtonSmall,"Assign");
		butRevertColor = new GuiButton(Win,gui.BasicButtonSmall,"Revert");
		butAddColor = new GuiButton(Win,gui.BasicButtonSmall,"Add");
		butColorToSpell = new GuiButton(Win,gui.BasicButtonSmall,"To Spell");
		butSaveColorsList = new GuiButton(Win,gui.BasicButtonSmall,"Save List",true);
		
		gui.Space(15);
		gui.SpaceX(30);
		new GuiText(Win,"Color Button : ",col.yellow,false,220,23,23);
		gui.SpaceX(20);
		new GuiText(Win,"Color Text : ",col.yellow,true,160,23,23);
		
		gui.Space(10);
		// Each row pairs a back colour slider (suffix 1) with a text colour slider (suffix 2); all
		// range from 0 to 1 and start at 0.7.
		sldColR1 = new GuiSlidebar(Win,new Size(220,20),0.7f,0,1,false,false);
		gui.SpaceX(20);
		sldColR2 = new GuiSlidebar(Win,new Size(220,20),0.7f,0,1,false,true);
		sldColG1 = new GuiSlidebar(Win,new Size(220,20),0.7f,0,1,false,false);
		gui.SpaceX(20);
		sldColG2 = new GuiSlidebar(Win,new Size(220,20),0.7f,0,1,false,true);
		sldColB1 = new GuiSlidebar(Win,new Size(220,20),0.7f,0,1,false,false);
		gui.SpaceX(20);
		sldColB2 = new GuiSlidebar(Win,new Size(220,20),0.7f,0,1,false,true);

		gui.Space(10);
		gui.SpaceX(15);
		new GuiText(Win,"Button Colors :", col.red,true,350,23,23);
		
		gui.Space(10);
		for (int i=0;i<40;i++)
			butColors[i] = new GuiButton(Win,gui.SpellButtonSmall,"Text",i%11 == 10,true);

		//CARACT
		gui.SetCurrentPos(1360,40,10);
		for (int i=0;i<35;i++)
			butCaract[i] = new GuiButton(Win,gui.LongSmallButton,"",true,true);

		gui.SetCurrentPos(1540,40,10);
		for (int i=0;i<35;i++)
			butChoice[i] = new GuiButton(Win,gui.LongSmallButton,"",true,true);

		gui.SetCurrentPos(1700,40,10);
		for (int i=35;i<70;i++)
			butChoice[i] = new GuiButton(Win,gui.LongSmallButton,"",true,true);
	}
	
	public static void CheckMouseClick()
	{
		if (!Visible())
			return;

		string buttonOver = gui.ButtonOver;
		string textOver = gui.TextOver;
		string slideOver = gui.SlidebarOver;
		int j = 0;
		
		if (input.mc1 && buttonOver == butclose.ID)
		{
			EA.m = -1;
		}
		
		if (input.mc1 && buttonOver == butSaveAll.ID)
		{
			Spell.SaveList();
			ColorSpell.SaveList();
		}

		for (int i=1;i<=4;i++)
		{
			if (input.mc2 && buttonOver == butViewTier[i].ID)
			{
				ViewTier[i] = !ViewTier[i];
				Update();
			}
			if (input.mc1 && buttonOver == butViewTier[i].ID)
			{
				for (int j2=1;j2<=4;j2++)
				{
					ViewTier[j2] = false;
				}
				ViewTier[i] = true;
				Update();
			}
		}
		
		// j is the class row and must follow the same order as k in Update.
		foreach(Class charclass in GD.charclass)
        {
			int i = 0;
			// i counts only spells in visible tiers, matching the slots Update assigns in
			// SpellForButton.
			foreach (Spell spell in charclass.spells)
            {
				// Spells past the thirtieth visible one are still walked but get no slot.
				if (spell == null || !ViewTier[spell.Tier] || i >= 30)
					continue;
				if (input.mc1 && buttonOver == butSpell[j,i].ID)
				{
					// A plain click selects the spell and clears the line selection; shift with
					// alt also empties its Description; ctrl or alt alone does nothing.
					if (!input.ctrl && !input.alt)
					{
						CurSpell = SpellForButton[j,i];
						CurLineNum = -1;
						CurLine = null;
						Update();
					}
					if (input.shift && input.alt)
					{
						CurSpell = SpellForButton[j,i];
						CurSpell.Description = "";
						CurLineNum = -1;
						CurLine = null;
						Update();
					}
				}
				if (!input.mc1 && buttonOver == butSpell[j,i].ID)
				{
					// The hover text turns yellow when the spell has its own description and grey
					// otherwise.
					HelpWin1.Display(SpellForButton[j,i].GetDescription(input.shift),1,butSpell[j,i].ID,15f);
					if (SpellForButton[j,i].Description != null && SpellForButton[j,i].Description != "")
						HelpWin1.Text1.color = col.yellow;
					else
						HelpWin1.Text1.color = col.lightgrey;
				}
				i++;
            }
			// Slot i, just after the last visible spell, is the "New" button set by Update. The
			// new spell takes the working preset, or preset 0, so ColorSpell.list must not be
			// empty here.
			if (i < 30 && input.mc1 && buttonOver == butSpell[j,i].ID)
			{
				CurSpell = new Spell();
				CurSpell.Class = charclass.Name;
				CurSpell.Name = "Power";
				if (WorkingColorNum >= 0)
					CurSpell.colorspell = ColorSpell.list[WorkingColorNum];
				else
					CurSpell.colorspell = ColorSpell.list[0];
				
				charclass.spells.Add(CurSpell);
				Spell.SpellsList.Add(CurSpell);
				Update();
			}
			j++;
        }
		
		// The input fields are read back on every pass, and Update runs only when a value changed.
		// Update then rewrites the fields from the spell, so typing "Fire Bolt" in inpName shows
		// up as "Fire_Bolt".
		if (CurSpell != null)
		{
			if (input.mc1 && buttonOver == butUpdateDisplayName.ID)
			{
				// Derives the shown name from Name by turning underscores back into spaces.
				CurSpell.ShownName = CurSpell.Name.Replace("_"," ");
				Update();
			}
			string s = CurSpell.Name;
			CurSpell.Name = inpName.GetText().Replace(" ","_");
			if (s != CurSpell.Name)
				Update();

			s = CurSpell.ShownName;
			CurSpell.ShownName = inpDisplayName.GetText();
			if (s != CurSpell.ShownName)
				Update();
			
			s = CurSpell.Description;
			CurSpell.Description = inpDescription.GetText();
			if (s != CurSpell.Description)
				Update();
			
			
			j = 0;
			string toRemove = null;
			// Left click selects line j and clears CurCaract, so that Update picks the matching
			// prefix again. Right click marks the line for removal, but only when more than one
			// line exists. The removal waits until after the loop, because changing Caract inside
			// its foreach would throw InvalidOperationException.
			foreach (string line in CurSpell.Caract)
			{
				if (j >= 12)
					break;
				if (input.mc1 && buttonOver == butSelectLine[j].ID)
				{
					CurCaract = null;
					CurLineNum = j;
					Update();
				}
				if (input.mc2 && buttonOver == butSelectLine[j].ID && CurSpell.Caract.Count > 1)
				{
					toRemove = CurSpell.Caract[j];
					CurLineNum = 0;
					CurLine = CurSpell.Caract[CurLineNum];
				}
				j++;
			}
			if (toRemove != null)
			{
				// List.Remove drops the first line equal to this text, which is not always line j
				// when two lines match.
				CurSpell.Caract.Remove(toRemove);
				Update();
			}
			
			// Syncs the selected line with inpLine on every pass. Any other change to that line
			// must be followed by Update, which refreshes inpLine; without it, the next pass would
			// copy the old field text back. If the index is past the end, an empty line is added
			// first.
			if (CurLineNum >= 0)
			{
				if (CurLineNum >= CurSpell.Caract.Count)
				{
					CurSpell.Caract.Add("");
				}
				s = CurSpell.Caract[CurLineNum];
				CurSpell.Caract[CurLineNum] = inpLine.GetText();
				if (s != CurSpell.Caract[CurLineNum])
					Update();
			}
			
			j = 0;
			foreach (string caract in CarList)
			{
					// Shift+click replaces the selected line with the bare prefix, adding a new
					// last line first when none is selected; a plain click appends a new line and
					// selects it.
					if (input.shift && input.mc1 && buttonOver == butCaract[j].ID)
					{
						if (CurLineNum < 0)
						{
							CurSpell.Caract.Add("");
							CurLineNum = CurSpell.Caract.Count - 1;
						}
						CurCaract = butCaract[j].text;
						DisplayList(MakeList(CurCaract));
						CurSpell.Caract[CurLineNum] = CurCaract;
						Update();
					}
					if (!input.shift && input.mc1 && buttonOver == butCaract[j].ID)
					{
						CurCaract = butCaract[j].text;
						DisplayList(MakeList(CurCaract));
						CurSpell.Caract.Add(CurCaract);
						CurLineNum = CurSpell.Caract.Count - 1;
						Update();
					}
					j++;
			}
			
			// Sets the tier of the current spell from buttons 1 to 4.
			for (int i=1;i<=4;i++)
			{
				if (input.mc1 && buttonOver == butTier[i].ID)
				{
					CurSpell.Tier = i;
					Update();
				}
			}
			
			for (int i=0;i<70;i++)
			{
				if (CurLineNum >= 0 && input.mc1 && buttonOver == butChoice[i].ID)
				{
					// C# concatenation treats a null CurCaract as empty, so with no prefix chosen
					// the line becomes just the choice text. With "Stat_" and "Speed" the line
					// becomes "Stat_Speed".
					CurSpell.Caract[CurLineNum] = CurCaract + butChoice[i].text;
					Update();
				}
			}
			
			// Copies the stored list entry, not the unsaved slider values in CurColorSpell.
			// CurColorSpell becomes non-null only together with a valid WorkingColorNum.
			if (CurColorSpell != null)
			if (input.mc1 && buttonOver == butColorToSpell.ID)
			{
				CurSpell.colorspell = ColorSpell.list[WorkingColorNum];
				Update();
			}
			
		}
		
		// Every colour action below, buttons included, needs input.mb1 and a chosen preset.
		// Holding shift calls AutoTextColor on each pass.
		if (input.mb1 && CurColorSpell != null)
		{
			if (input.shift)
				CurColorSpell.AutoTextColor();
			if (slideOver == sldColR1.ID)
			{
				CurColorSpell.BackColor.r = sldColR1.GetValueFromClick();
				Update();
			}
			if (slideOver == sldColG1.ID)
			{
				CurColorSpell.BackColor.g = sldColG1.GetValueFromClick();
				Update();
			}
			if (slideOver == sldColB1.ID)
			{
				CurColorSpell.BackColor.b = sldColB1.GetValueFromClick();
				Update();
			}

			if (slideOver == sldColR2.ID)
			{
				CurColorSpell.TextColor.r = sldColR2.GetValueFromClick();
				Update();
			}
			if (slideOver == sldColG2.ID)
			{
				CurColorSpell.TextColor.g = sldColG2.GetValueFromClick();
				Update();
			}
			if (slideOver == sldColB2.ID)
			{
				CurColorSpell.TextColor.b = sldColB2.GetValueFromClick();
				Update();
			}
			
			if (input.mc1 && buttonOver == butAddColor.ID)
			{
				// The stored object goes into the list and editing continues on a copy, so later
				// slider changes leave the new entry untouched. WorkingColorNum then points at
				// that entry.
				ColorSpell.list.Add(CurColorSpell);
				CurColorSpell = CurColorSpell.Copy();
				WorkingColorNum = ColorSpell.list.Count - 1;
				Update();
			}
		
			if (input.mc1 && buttonOver == butSaveColorsList.ID)
			{
				ColorSpell.SaveList();
				Update();
			}
			
			if (input.mc1 && buttonOver == butAssignColor.ID)
			{
				ColorSpell.list[WorkingColorNum].Assign(CurColorSpell);
				Update();
			}
			if (input.mc1 && buttonOver == butRevertColor.ID)
			{
				CurColorSpell.Assign(ColorSpell.list[WorkingColorNum]);
				Update();
			}
		}
		
		
		j = 0;
		// The first swatch click creates the working copy; Assign loads it from the clicked
		// preset, so the list entry itself is not edited.
		foreach (ColorSpell colorspell in ColorSpell.list)
		{
			if (j >= 40)
				break;
			if (input.mc1 && buttonOver == butColors[j].ID)
			{
				if (CurColorSpell == null)
					CurColorSpell = new ColorSpell();
				WorkingColorNum = j;
				CurColorSpell.Assign(ColorSpell.list[j]);
				Update();
			}
			j++;
		}

	}
	
	public static void Update()
	{
		//TIERS
		for (int i=1;i<=4;i++)
		{
			// Red marks a shown tier and brown a hidden one.
			if (ViewTier[i])
				butViewTier[i].SetColor(col.red);
			else
				butViewTier[i].SetColor(col.brown);
		}

		//CURRENT SPELL
		if (CurSpell != null)
		{
			Spell spl = CurSpell;
			int j = 0;
			inpName.SetText(CurSpell.Name);
			inpDisplayName.SetText(CurSpell.ShownName);
			inpDescription.SetText(CurSpell.Description);
			butSelectLine[j].ForceInvisible = false;
			foreach (string line in spl.Caract)
			{
				if (j >= 12)
					break;
				txtLine[j].text = line;
				txtLine[j].ForceInvisible = false;
				butSelectLine[j].ForceInvisible = false;
				j++;
			}
			// Hides the line slots past the spell's line count, or past 12.
			for (int i=j;i<12;i++)
			{
				txtLine[i].ForceInvisible = true;
				butSelectLine[i].ForceInvisible = true;
			}
			butSpellButtonBig.SpellButtonBig(spl,true);
			butSpellButton.SpellButton(spl,true);
			butSpellButtonSmall.SpellButtonSmall(spl,true);
			butSpellButtonVerySmall.SpellButtonVerySmall(spl,true);
			
			// CheckMouseClick reads inpLine back into the selected line, so it must hold that
			// line's text here.
			if (CurLineNum >= 0)
			{
				inpLine.SetText(CurSpell.Caract[CurLineNum]);
			}
			
			for (int i=1;i<=4;i++)
			{
				if (CurSpell.Tier == i)
					butTier[i].SetColor(col.red);
				else
					butTier[i].SetColor(col.brown);
			}
		}
		
		//EXISTING SPELLS
		int k = 0;
		// Same filter and order as CheckMouseClick, so that SpellForButton[k,i] matches slot i.
		foreach(Class charclass in GD.charclass)
        {
			int i = 0;
			txtClassName[k].text = GD.charclass[k].Name + " Powers";
			foreach (Spell spell in GD.charclass[k].spells)
			{
				if (spell != null && ViewTier[spell.Tier] && i < 30)
				{
					butSpell[k,i].SpellButtonSmall(spell,true);
					SpellForButton[k,i] = spell;
					i++;
				}
			}
			// The first free slot becomes the "New" button, and the later ones are cleared. When
			// 30 spells are visible, no "New" slot exists.
			if (i < 30)
			{
				butSpell[k,i].text = "New";
				butSpell[k,i].SetColor(col.brown);
				butSpell[k,i].TextColor = col.yellow;
				butSpell[k,i].ForceInvisible = false;
			}
			for (int j=i+1;j<30;j++)
			{
				butSpell[k,j].EmptySpell();
			}
            k++;
        }

		//CARACT
		k = 0;
		foreach (string caract in CarList)
        {
			butCaract[k].text = caract;
			butCaract[k].ForceInvisible = false;
			// Contains is a case-sensitive substring test. When no prefix is chosen, the first
			// matching prefix in CarList order becomes CurCaract, and its choices are shown.
			if (CurSpell != null && CurLineNum >= 0 && CurSpell.Caract[CurLineNum].Contains(caract))
			{
				butCaract[k].TextColor = col.red;
				if (CurCaract == null)
				{
					CurCaract = butCaract[k].text;
					DisplayList(MakeList(CurCaract));
				}
			}
			else
				butCaract[k].TextColor = col.yellow;
			k++;
		}
		for (int j=k;j<35;j++)
			butCaract[j].ForceInvisible = true;
		
		//COLOR SPELL
		
		if (CurColorSpell != null)
		{
			// Sliders and sample button mirror the working copy, not the list entry.
			butSpellColor.SpellButtonSim("Text",CurColorSpell.BackColor,CurColorSpell.TextColor);
			sldColR1.value = CurColorSpell.BackColor.r;
			sldColG1.value = CurColorSpell.BackColor.g;
			sldColB1.value = CurColorSpell.BackColor.b;

			sldColR2.value = CurColorSpell.TextColor.r;
			sldColG2.value = CurColorSpell.TextColor.g;
			sldColB2.value = CurColorSpell.TextColor.b;
		}
		
		k = 0;
		// Shows up to 40 presets and clears the remaining swatches.
		foreach (ColorSpell colorspell in ColorSpell.list)
		{
			if (k >= 40)
				break;
			butColors[k].SpellButtonSim("Text",colorspell.BackColor,colorspell.TextColor);
			k++;
		}
		for (int j=k;j<40;j++)
		{
			butColors[j].EmptySpell();
		}

	}
	
	/// <summary>
	/// Maps a prefix to its choice list. Number prefixes get "0" to "65", and particle prefixes get
	/// the names in Particles.list, added to the still-empty list. Prefixes with no branch, such as
	/// "SoundLaunch_" or "MakeGO_", get an empty list, so DisplayList hides every choice.
	/// </summary>
	public static List<string> MakeList(string typ)
	{
		List<string> retlist = new List<string>();
		
		if (typ == "Type_")
		{
			retlist = new List<string>{"ExplosiveSmall" , "ExplosiveMedium" , "GroupEffect" , "SelfEffect" , "Projectile" , "Burst" , "TargetActor" , "TargetArea" , "Hit" , "Shot", "Summon"};
		}
		if (typ == "Affect_")
		{
			retlist = new List<string>{"Enemies","Allies","All","Summons"};
		}
		if (typ == "Trait_")
		{
			retlist = new List<string>{"Stength","Stamina","Agility","Rapidity","Wisdom","Magic"};
		}
		if (typ == "Stat_")
		{
			retlist = new List<string>{"HitPoints","EnergyPoints","Attack","Defense","MeleeDamage","Resistance","Speed","Movement","Perception","MagicPower","MagicFocus"};
		}
		if (typ == "Damagetype_")
		{
			retlist = new List<string>{"Direct","Slash","Crush","Pierce","Magic","Fire","Ice","Electric","Poison","Acid","Radiant","Darkness"};
		}
		if (typ == "Category_")
		{
			retlist = new List<string>{"Healing","Destruction","Weakening","Empowering","Combat","Summon"};
		}
		if (typ == "Special_")
		{
			retlist = new List<string>{};
		}
		if (typ == "Effect_")
		{
			retlist = EffectType.GetNamesList();
		}
		if (typ == "EffectPower+" || typ == "EffectPower-" ||typ == "Damage+" || typ == "Damage-" ||typ == "ResetTime_" || typ == "EPcost_" || typ == "Attack+" || typ == "Attack-" || typ == "EffectTime_" || typ == "Range_" ||typ == "Area_")
			retlist = SpellsCreationWin.NumbersList();
		if (typ == "LPart_" || typ == "Impact_" ||typ == "Proj_") 
		{
			foreach (Particles particle in Particles.list)
			{
				retlist.Add(particle.Name);
			}
			return retlist;
		}

		
		return retlist;
	}
	
	/// <summary>
	/// max is inclusive: the default gives 66 entries, "0" to "65".
	/// </summary>
	public static List<string> NumbersList(int max = 65)
	{
		List<string> list = new List<string>();
		for (int i=0;i<=max;i++)
		{
			list.Add(""+i);
		}
		return list;
	}
	
	/// <summary>
	/// Shows at most the first 60 entries and hides buttons 60 to 69. A list from NumbersList shows
	/// "0" to "59".
	/// </summary>
	public static void DisplayList(List<string> list)
	{

		int j = 0;
		foreach (string choice in list)
        {
			if (j < 60)
			{
				butChoice[j].text = choice;
				butChoice[j].ForceInvisible = false;
				j++;
			}
		}
		for (int i=j;i<70;i++)
			butChoice[i].ForceInvisible = true;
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
