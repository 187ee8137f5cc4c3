/*
 * Builds a window of rock-size buttons, one per value in sz, and turns an input.mc1 click on one
 * of them into a new EA.RockSize, with EA.NextSeed set back to 0. init must run before the other
 * methods, because they read Win and butSize. CheckMouseClick does nothing while the window is
 * hidden.
 */
using System;
using System.Linq;
using UnityEngine;

namespace ZaldaLio
{
public static class RocksWin
{
	public static GuiWindow Win;

	public static float[] sz = new float[]{ 0.8f,1.5f,2.3f,3.2f,4f,7f,10f,15f,22f,30f};
	public static GuiButton[] butSize = new GuiButton[20];
	
	public static GuiText Name;

	public static void init()
	{
		Win = new GuiWindow("Window4",new Vector3(10,420,50),new Size (360,650),false,false);

		gui.SetCurrentPos(20,20,10,5,5);
		Name = new GuiText(Win,"Rocks",col.yellow,true,150,23,23);

		for (int i=0;i<5;i++)
		{
			for (int j=0;j<3;j++)
			{
				// The 5 by 3 grid index i * 3 + j covers slots 0 to 14, but sz has only 10 values.
				// This guard leaves slots 10 to 14 null, and CheckMouseClick skips those nulls.
				if (sz.Count() > i * 3 + j)
				{
					if (j == 2)
						butSize[i * 3 + j] = new GuiButton(Win,gui.SmallButton,sz[i * 3 + j].ToString(),true,true);
					else
						butSize[i * 3 + j] = new GuiButton(Win,gui.SmallButton,sz[i * 3 + j].ToString(),false,true);
				}
			}
		}

	}
	
	public static void CheckMouseClick()
	{
		if (!Visible())
			return;

		string buttonOver = gui.ButtonOver;

		for (int i=0;i<15;i++)
        {
            if (butSize[i] != null)
			if (input.mc1 && buttonOver == butSize[i].ID)
			{
				EA.RockSize = sz[i];
				EA.NextSeed = 0;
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
		Win.visible = vis;
	}
}
}
