/*
 * Runs three help surfaces. ButtonsWin is a small bar of five topic buttons, Win is the main text
 * window with a close button, and Win2 is a separate popup. Each topic method calls
 * DisplayDefault. That method turns '|' into line breaks, writes the first page into Text, and
 * keeps up to four pages in DefaultText, with PageMax marking the last page filled. With EX true,
 * it first copies the current page state into the Ex fields. DisplayWin puts one text into Win2,
 * and showing Win2 hides the minimap. MakeVisible toggles the bar and main window together, and
 * CheckMouseClick responds only while Win is visible.
 */
using UnityEngine;

namespace ZaldaLio {

public static class HelpWin
{		
	
	public static GuiWindow ButtonsWin;
	public static GuiText title;
	public static GuiButton butClose;
	public static GuiWindow Win;
	public static GuiWindow Win2;
	public static GuiText Text;
	public static GuiText Text2;
	/// <summary>
	/// Page is the page index being shown; PageMax is the highest page index filled by the last
	/// DisplayDefault call, from 0 to 3.
	/// </summary>
	public static int Page=0,PageMax=0;
	public static int ExPage=0, ExPageMax=0;
	/// <summary>
	/// Seven slots are declared, but init creates only indexes 0 to 4.
	/// </summary>
	public static GuiButton[] Button = new GuiButton[7];	
	/// <summary>
	/// Holds pages 0 to 3 of the current topic; this class never writes indexes 4 and 5.
	/// </summary>
	public static string[] DefaultText = new string[6];
	public static bool Temporary=false;
	
	/// <summary>
	/// Snapshot of DefaultText taken by DisplayDefault when EX is true; only the first four entries
	/// are copied.
	/// </summary>
	public static string[] ExDefaultText = new string[6];
	
	public static void init()
	{
		////////////////// HELP BUTTONS WIN 
		
		ButtonsWin = new GuiWindow("Window4",new Vector2(800,80), new Size(310,102), false, false);
		title = new GuiText(ButtonsWin, "Get Help on :", new Vector2(12,6), col.red, 150,23,23);
		// Buttons 0 to 3 form a 2x2 grid at index j*2+i, with x = i*150+5 and y = j*30+36; for
		// example j=1, i=0 gives Button[2] at (5,66).
		for (int j=0;j<2;j++) {
			for (int i=0;i<2;i++)
				Button[j*2+i] = new GuiButton(ButtonsWin, gui.BasicButton, new Vector2(i*150+5,j*30+36), string.Empty,true);
		}
		Button[0].text = "Controls";
		Button[1].text = "Combat";
		Button[2].text = "Abilities";
		Button[3].text = "Interface";
		
		// Basics is placed on the title row at x=155, to the right of the "Get Help on :" label,
		// instead of in the grid.
		Button[4] = new GuiButton(ButtonsWin, gui.BasicButton, new Vector2(155,6), string.Empty,true);
		Button[4].text = "Basics";		
		
		/////////////////// HELP WIN
		
		Win = new GuiWindow("Window4",new Vector3(600,190,240), new Size(730,780), false, false);
		Text = new GuiText(Win,string.Empty,new Vector2 (12,12),col.lightgrey, 705,775,23);
		
		/////////////////// HELP WIN 2
		
		Win2 = new GuiWindow("Window4",new Vector3(410,610,240), new Size(400,460), true, false);
		Text2 = new GuiText(Win2,string.Empty,new Vector3(10,10,10), col.lightgrey, 380,450,20);
		
		// The close button belongs to Win, so closing is done from the main text window rather
		// than the button bar.
		butClose = new GuiButton(Win, gui.CloseButton, new Vector3(695,5,5), string.Empty,true);		
	}	
	
	/// <summary>
	/// Hands the text straight to HelpWin1 and changes no state in this class.
	/// </summary>
	public static void Display(string s){ HelpWin1.DisplayInPlace(s,3); }
		
	public static void DisplayDefault(bool EX, string s0, string s1=null, string s2=null, string s3=null)
	{	
		// When EX is true, the page count and first four pages shown before this call are kept in
		// the Ex fields before they are overwritten.
		if (EX) 
		{ 
			ExPage = Page; 
			ExPageMax = PageMax; 		
			ExDefaultText[0]=DefaultText[0];
			ExDefaultText[1]=DefaultText[1];
			ExDefaultText[2]=DefaultText[2];
			ExDefaultText[3]=DefaultText[3];
		}		
		
		Page=0;
		Temporary = false;
		
		// Each '|' becomes CRLF plus a space, so "||" between paragraphs leaves a blank line.
		s0 = s0.Replace("|","\r\n ");
		Text.text = s0;		
		Text.Update();
		DefaultText[0]=s0;
		// PageMax is reset to 0 and then raised by each non-null extra page. The checks are
		// independent, so passing s3 without s2 gives PageMax 3 while DefaultText[2] keeps its
		// earlier contents.
		PageMax=0;
		
		if (s1!=null) { s1 = s1.Replace("|","\r\n "); DefaultText[1] = s1; PageMax=1; }
		if (s2!=null) { s2 = s2.Replace("|","\r\n "); DefaultText[2] = s2; PageMax=2; }
		if (s3!=null) { s3 = s3.Replace("|","\r\n "); DefaultText[3] = s3; PageMax=3; }
		
		// Update refreshes only Win2; the main Text was already refreshed above.
		Update();		
	}
	
	public static void DisplayWin(bool EX,string s)
	{
		// Opening Win2 also hides the minimap, through MakeVisible2.
		MakeVisible2(true);
		
		s = s.Replace("|","\r\n ");
		Text2.text = s;
			
		Text2.Update();		
		Update();
	}
	public static void CheckMouseClick()
	{	
		// Gated on Win alone; MakeVisible keeps ButtonsWin in step with it.
		if (!Win.visible) return;
		
		var b = gui.ButtonOver;
		
		// Button indexes map to topics: 0 Controls, 1 Combat, 2 Abilities (SpellHelp), 3
		// Interface, 4 Basics.
		if (input.mc1 && b==Button[0].ID) ControlsHelp();
		if (input.mc1 && b==Button[1].ID) CombatHelp();
		if (input.mc1 && b==Button[2].ID) SpellHelp();
		if (input.mc1 && b==Button[3].ID) InterfaceHelp();		
		if (input.mc1 && b==Button[4].ID) BasicsHelp();
		if (input.mc1 && b==butClose.ID) MakeVisible(false);
	}
		
	public static void BasicsHelp()
	{
		// DisplayDefault resets Temporary and Page again, so these resets are repeated there.
		Temporary = false; Page=0;
		
		// Only s0 is passed, so the whole topic is one page and PageMax ends at 0; EX true saves
		// the topic shown before.
		DisplayDefault(true,
			"This is the help window (H key), it displays information on how to play the game. This game plays differently than other action RPGs, so reading these pages will help you get the best out of this game.||" +
			"Move camera around by holding mouse wheel and moving mouse. Zoom in and out by rolling mouse wheel.||"+
			"Select all characters by pressing Tab. Left-click on a character's portrait, on it's base or press 1-5 keys to select the character. Hold-click and drag the mouse to select many characters inside the box.||"+
			"Left-click to send selected characters to that place in combat mode : they will send melee warriors in front and ranged on the back, and fight enemies automatically with a basic artificial intelligence if they meet them.||" +		
			"Right-click to send selected characters in controlled mode : they will do exactly what they are ordered to do. Click on an enemy to attack this enemy until dead, click on the ground to go there without fighting (flee or move in combat).||"+
			"Use potions or life orbs (resurrect, but only out of combat) by left clicking on the potion/orb icon down the screen, then selecting a character to take it. Right clicking on it will automatically give it to those in need.||"+
			"To make a character cast use an ability, simply click on the ability's button next to it's portrait, then if the game asks you to select a target, click on target character's portrait, at the targeted model's base or on the ground, as the help text asks.||"+
			"Check the buttons down the screen next to the items bar to open a window (keyboard shortcuts are indicated too). Use spacebar to close all opened windows.||" +
			"This game is still in early access : it is incomplete, so keep in mind that it can be buggy at times. When it happens, simply quit the game and reload.||" +
			"It is highly recommended to read each of the help panels (Controls, Combat, Magic and Interface) at some time to understand the game better.");		
			
		// This Update refreshes only Win2; the main text was already set by DisplayDefault.
		Update();
	}
	
	public static void ControlsHelp()
	{		
		Temporary = false; Page=0;
		
		DisplayDefault(true,
			"Move camera around by holding mouse wheel and moving mouse. Zoom in and out by rolling mouse wheel.||" +
			"Zooming out is best for exploring, and zooming in to have a good view of battle.||" +					
			"Select all characters by pressing SpaseBar||" +
			"Left-click on a character's portrait, on it's base or press 1-5 keys to select the character (shift to add to selection). Hold-click and drag the mouse to select many characters inside the box. Selected characters have a silver square around their portrait.||" +
			"Left-click to send characters to a position in combat mode : they will send melee warriors in front and ranged on the back, and fight enemies with a basic artificial intelligence if they meet them.||" +		
			"Right-click to send selected characters in controlled mode : they will do exactly what they are ordered to do. Click on an enemy to attack this enemy until dead, click on the ground to go there without fighting (flee or move in combat).||" +		
			"Be careful, fleeing makes you an easier target, and a character in control mode will not do anything if not ordered to attack.||" +
			"To escape control mode rapidly in combat (if one of your character is stuck doing nothing), press space to select all, and left click anywhere for combat mode.||" +		
			"Press X to orient the camera north to make it easier expoloring, A to bring camera close for combat, and Z to zoom out for exploration.");
			
		Update();
	}
	
	public static void CombatHelp()
	{		
		Temporary = false; Page=0;
		
		DisplayDefault(true,
			"In combat mode (see Controls) the characters/creatures will choose their target randomly between enemies that are the nearest to them, and sometimes change it's target automatically.||" +			
			"When an attack hits (not avoided or blocked) the damage points appear over the hurt creature or character. The number of x after the damage number is the gravity of the injury inflicted: it reduce all stats by 1 point per x, and does small damage over time. Higher damage bring more x.||" +		
			"To see the health state of an enemy, bring the mouse cursor over it, it will tell you it's Power, HP (number of damage to kill) and injuries.||" +		
			"Attacks from the back are more effective, so placing your characters where they are not rear attacked or where they can rear attack enemies help a lot.||" +		
			"Use potions or life orbs (resurrect) by left clicking on the potion/orb icon down the screen, then selecting a character to take it. Right clicking will give it automatically to all of your characters who need it.||" +
			"All damages done have a type : Fire, Ice, crushing, piercing, etc. based on the weapon or spell. All creatures and characters have resistance modificators (like -5, 0, +3) which adjust protection against this type of damage. For example, skeletons resist piercing damage well (daggers/arrows) but are vulnerable to crushing damage (mace).||" +
			"After combat, let your characters rest (no moving) to regain HP, EP and heal injuries. Use life orbs to resurrect dead characters, but avoid using potions since you can heal fully without it.");
			
		Update();
	}
	
	public static void SpellHelp()
	{		
		Temporary = false; Page=0;
		
		DisplayDefault(true,
			"To make a character use an ability, simply click on the ability's button next to it's portrait, then if the game asks you to select a target, click on target character's portrait, at the targeted model's base or on the ground, as the help text asks.||" +			
			"Using an ability requires and costs a character Energy Points (displayed when cursor is over the button -> cost/EP). After using the ability, a countdown number will appear on it's button, which indicate the time you must wait until you can cast it again.||" +		
			"Efficiency of an ability is determined by 3 things : It's base power, character's Magic Power (stat) and enemy's Magic Focus (if it targets enemy). Many targets and large area means weaker power.||" +		
			"You can automate some passive abilities that improve your character's strengths (indicated as automatable in description) by repeatedly right clicking on the ability's button.||" +		
			"There are two types of automation: beginning of combats (golden), and always cast (silver).The first type of automation will make the character cast the use it at the beginning of each combat, when they see an enemy.The second type will make the character use it as soon as the character : 1) is in combat 2) the time counter is finished, and 3) has enough Energy Points.||" +		
			"Clicking a third time will remove automation.||" +
			"Only one effect of each kind (Each trait, stat or status effect) can be on a character at a time. If the same effect is two times on a same character, the first one will be replaced. Ex: Res +6 will replace a previous Res +4.||" +
			"However, plus and minus dont replace each other. Ex : +4 and -3 will total +1, both stay.");
		
		Update();
	}
	
	public static void InterfaceHelp()
	{
		Temporary = false; Page=0;
		
		// A single '|' gives one line break per key with no blank line, while "||" spaces out the
		// last entries. Unlike the other topics, no Update follows, but DisplayDefault has already
		// called it.
		DisplayDefault(true,
			"To open windows (key shorrtcuts) :||" +				
			"I - Inventory|" +
			"C - Character profiles|" +
			"S - Abilities|" +			
			"J - Quests / Turorials Journal|" +			
			"M - Map|" +
			"H - Help (this window)|" +
			"Escape - Game Menu (Pause) ||" +
			"Space - Close All Windows||" +			
			"Red Particles : Cavern/Dungeon Entrance or Map travel point. Send all your characters near it to see the button to send the party there.");
	}
	
	public static void MapHelp()
	{
	}
	
	public static void MakeVisible(bool vis)
	{		
		// The check reads Win only; ButtonsWin is assumed to match because both are always set
		// together here.
		if (Visible()==vis) return;
		
		ButtonsWin.visible = vis;
		Win.visible = vis;	
		
		Update();
	}
	
	public static void MakeVisible2(bool vis)
	{		
		if (Visible2()==vis) return;
		
		Win2.visible = vis;	
		
		// The minimap is shown when Win2 closes and hidden when it opens. In GameMode 2 it is
		// forced hidden either way.
		MinimapWin.MakeVisible(!vis);
		if (GD.GameMode == 2) MinimapWin.MakeVisible(false);		
		
		Update();
	}
	
	public static bool Visible()
	{
		return Win.visible;
	}
	
	public static bool Visible2()
	{
		return Win2.visible;
	}	
	
	public static void Update()
	{		
		// Only Win2 is refreshed; Win and ButtonsWin are not touched here.
		Win2.Update();
	}
}
}
