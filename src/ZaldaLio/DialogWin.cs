/*
 * Shows one line of conversation at a time. Talk moves the portrait, opens the window, resets the
 * buttons so only Continue shows, places a copy of the speaker's object and sets the name and
 * text. ShowChoices swaps Continue for up to five choice buttons. CheckMouseClick routes clicks.
 * Continue calls Next, which hides the window and tells the running script or the playing scene to
 * advance. A choice button either jumps the script to a label or stores the button number in a
 * variable, depending on Script.CurLineType. CombatDialogPause keeps time paused until Next clears
 * it.
 */
using UnityEngine;
using System.Collections.Generic;

namespace ZaldaLio {
public static class DialogWin
{		
	public static GuiWindow Win;
	static public GuiRenderImage Image;
	static public GuiText CharName;
	static public GuiText Text;
	static public GameObject GOactor;
	
	public static GuiButton butNext;
	/// <summary>
	/// Slots are used 1-based: init fills indexes 1 to 5 and index 0 is never created.
	/// </summary>
	public static GuiButton[] butChoice=new GuiButton[6];
	
	public static int sz=320;
	
	public static bool CombatDialogPause=false;
	
	public static void init()
	{
		Win = new GuiWindow("Window4",new Vector3(350,650,200), new Size(1200,362), false, false);
		
		CharName = new GuiText(Win,string.Empty,new Vector2(50,20), col.red,1150,40,40);
		Text = new GuiText(Win,string.Empty,new Vector2(30,60), col.lightgrey,1150,300,36);
		
		Image = new GuiRenderImage(Win, new Vector3(70,-sz,100),new Size(sz,sz),"CharacterImage",false);
		
		butNext = new GuiButton(Win, gui.LargeButton, new Vector3(65,305,5), "Continue", true);
		
		for (int B=1;B<=5;B++)
			butChoice[B] = new GuiButton(Win, gui.VeryLargeButton, new Vector3(60,60+45*B,50), string.Empty, true);		
	}
		
	public static void Talk(GameObject GO, string name, string text, bool last=false)
	{
		// The x offset of mt.rnd(20) shifts the portrait slightly for each spoken line.
		Image.pos = new Vector3(60+mt.rnd(20),-sz,100);
		Image.Update();
		
		MakeVisible(true);
		HideButtons();
		// Each call makes a new copy of GO and destroys the copy previously stored in GOactor.
		PlaceGO(GO);		
		CharName.text = name;
		Text.text = text;
	}
	
	public static void PlaceGO(GameObject GO)
	{
		// A null GO keeps the previously placed actor on screen.
		if (GO!=null) 
		{		
			RemoveGO();
			GOactor = GameObject.Instantiate(GO) as GameObject;
			GOactor.transform.SetParent((GD.gameparams.PosCharImage.transform));
			GOactor.transform.localPosition = new Vector3(0,0,0);
			GOactor.transform.localRotation = new Quaternion();
			GOactor.transform.localScale = new Vector3(1,1,1);
		}
	}
	
	public static void RemoveGO()
	{
		if (GOactor!=null) { GameObject.Destroy(GOactor); GOactor=null; }
	}
	
	public static void HideButtons()
	{
		for (int B=1;B<=5;B++) butChoice[B].ForceInvisible=true; 
		butNext.ForceInvisible = false;
	}
	
	public static void ShowChoices(List<Choice> list)
	{
		HideButtons();		
		
		// Choices are numbered from 1 in list order, matching the 1-based butChoice slots.
		int num=0;
		foreach(Choice c in list)
		{
			num++;
			ShowChoice(c,num);				
		}	
		
		// Continue is hidden so the player has to pick one of the choices.
		butNext.ForceInvisible = true;
	}
	
	public static void ShowChoice(Choice c, int num)
	{
		butChoice[num].text = c.text;
		butChoice[num].ForceInvisible = false;		
	}
	
	public static void MakeVisible(bool vis) 
	{	
		if (Visible()==vis) return;				
		Win.visible = vis;				
	}
	
	public static void CheckMouseClick()
	{			
		if (!Visible()) return;
		
		var b = gui.ButtonOver;
		
		// While the flag is set, Pause is called on every check that runs with the window open.
		if (CombatDialogPause)  { time.Pause();}
		
		if (input.mc1 && b==butNext.ID) { scn.NextTalk = true; Next(); }		
		
		for (int B=1;B<=5;B++)
		{
			// Button B maps to choicelist[B-1] because the buttons are 1-based and the list is
			// 0-based; button 2 jumps to the second choice's label.
			if (Script.CurLineType=="#choices" && input.mc1 && b==butChoice[B].ID) { Script.CurrentScript.GotoLine(Script.choicelist[B-1].label); Script.NextLine=true; }
			// The variable receives the button number itself, 1 to 5, not a list index.
			if (Script.CurLineType=="#choicevar" && input.mc1 && b==butChoice[B].ID) { Var.Set(Script.CurVar,B); Script.NextLine=true; }
		}
		
	}
	
	public static void Next()
	{
		MakeVisible(false);
		
		// The script advances only when no scene is playing; otherwise the scene's NextTalk flag
		// is raised instead.
		if (Script.CurrentScript!=null && !scn.Playing) Script.NextLine=true;
		if (scn.Playing) scn.NextTalk = true;
		
		if (CombatDialogPause) { CombatDialogPause=false; time.Unpause(); }
	}
	
	public static void Update()
	{			
		Win.Update();
	}
	
	public static bool Visible()
	{
		return Win.visible;
	}
}
}
