/*
 * Sets up a window holding only a "Water" title. Its click handler returns while the window is
 * hidden and otherwise only reads the hovered button ID; Update does nothing. Visible and
 * MakeVisible read and set the window's flag.
 */
using UnityEngine;

namespace ZaldaLio
{
public static class WaterWin
{
	public static GuiWindow Win;

	public static GuiButton[] butSize = new GuiButton[20];
	
	public static GuiText Name;

	public static void init()
	{
		Win = new GuiWindow("Window4",new Vector3(10,420,50),new Size (360,650),false,false);

		gui.SetCurrentPos(20,20,10,5,5);
		Name = new GuiText(Win,"Water",col.yellow,true,150,23,23);

	}
	
	public static void CheckMouseClick()
	{
		if (!Visible())
			return;

		string buttonOver = gui.ButtonOver;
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
		Win.visible = vis;
	}
}
}
