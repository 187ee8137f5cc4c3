/*
 * A one-time window that lets the player pick a game mode. init builds a hidden window with two
 * buttons and three text blocks. CheckMouseClick checks the hovered button on a left click. Either
 * button sets party.ActionMode (true for Action, false for Tactical), sets ModeChosen and hides
 * the window. MakeVisible acts only when the visibility actually changes, and then calls Update,
 * which is empty.
 */
using UnityEngine;
using System;

namespace ZaldaLio {
public static class ActionModeWin
{	
	public static GuiWindow Win;
	public static GuiButton butAction;
	public static GuiButton butTactical;
	public static GuiText TextAction;
	public static GuiText TextTactical;	
	public static GuiText TextChangemode;	
	/// <summary>
	/// Starts false and is set true by either button; nothing in this class sets it back to false.
	/// </summary>
	public static bool ModeChosen = false;
	
	public static void init()
	{	
		Win = new GuiWindow("Window4",new Vector3(560,250,200), new Size(750,430),false,false);
		
		butAction = new GuiButton(Win, gui.BasicButton, new Vector2(120,100), "Action Mode",true);
		butTactical = new GuiButton(Win, gui.BasicButton, new Vector2(460,100), "Tactical Mode",true);
		
		TextAction = new GuiText(Win,"Choose Action Mode if you want fast action and easier gamerplay, less tactics and more enemy bashing, or simply if you want to learn how to play the game. In this mode, action is faster and the enemies are weaker.",new Vector2(40,150), col.lightgrey,320,500,23);
		TextTactical = new GuiText(Win,"Choose Tactical Mode if you like challenging combats and like to take tactical decisions in the heat of action. For the tactical thinkers, the hardcore RPG gamers who like to optimise their party a lot. In this mode, action is slower, just enough to let you think, but the enemies are much more challenging. The game was made for this mode.",new Vector2(400,150), col.lightgrey,320,500,23);
		TextChangemode = new GuiText(Win,"Choose one of the two modes for this game. You will be able to change this at any time in the Options menu.",new Vector2(50,30), col.lightgrey,620,500,23);
		
	}
	
	public static void CheckMouseClick()
	{		
		// Clicks are ignored while the window is hidden, even if the pointer sits where a button
		// would be.
		if (!Visible()) return;
		
		if (input.mc1) 
		{
			var b = gui.ButtonOver;		
			
			if (b==butAction.ID)
			{
				ModeChosen=true;
				// The action button stores true and the tactical button below stores false, so
				// ActionMode reflects the last button clicked.
				party.ActionMode = true;
				MakeVisible(false);
			}
			
			if (b==butTactical.ID)
			{
				ModeChosen=true;
				party.ActionMode = false;
				MakeVisible(false);
			}				
		}
	}	
	
	public static void Update()
	{
	}
	
	public static bool Visible()
	{
		return Win.visible;
	}
	
	public static void MakeVisible(bool vis) 
	{		
		// Calls that repeat the current state return here and skip Update.
		if (Visible()==vis) return;
		
		Win.visible = vis;	
		
		Update();
	}	
}
}
