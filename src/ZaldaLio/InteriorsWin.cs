/*
 * Runs an editor window for interiors. Update labels up to 10 style buttons from GD.IntStyles and,
 * once a style is chosen, up to 20 type buttons from that style's Types, hiding the rest.
 * CheckMouseClick maps a clicked slot index straight to the same list index, stores the pick in
 * str.CurStyle or str.CurType, and then redraws.
 */
using System.Collections.Generic;
using UnityEngine;

namespace ZaldaLio
{
	public static class InteriorsWin
	{
		public static GuiWindow Win;
		
		/// <summary>
		/// Placement buttons are created once in init, one for each entry present in modes at that
		/// time.
		/// </summary>
		public static Dictionary<string, int> modes = new Dictionary<string, int>();
		public static GuiButton[] butPlacement = new GuiButton[10];		
		public static GuiButton[] butStyle = new GuiButton[10];
		public static GuiButton[] butType = new GuiButton[20];		
		
		
		public static void init()
		{
			Win = new GuiWindow("Window4", new Vector3(430, 300, 50), new Size(420, 750), true, false);
			
			
			gui.SetCurrentPos(20, 15, 10, 5, 5, false);
			
			new GuiText(Win, "Interiors", col.yellow);
			
			int i = 0;
			foreach (KeyValuePair<string, int> kv in modes)
			{
				butPlacement[i] = new GuiButton(Win, gui.BasicButton, kv.Key, i%2 == 1);
				i++;
			}
			
			for (int j = 0; j < 10; j++) butStyle[j] = new GuiButton(Win, gui.BasicButton, string.Empty, j%2 == 1);
			for (int j = 0; j < 20; j++) butType[j] = new GuiButton(Win, gui.BasicButton, string.Empty, j%2 == 1);
			
			gui.SetCurrentPos(20, 220, 10, 5, 5, false);
		}
		
		public static void CheckMouseClick()
		{			
			if (!Visible()) return;
			
			string butover = gui.ButtonOver;
			
			for (int i = 0; i < 10; i ++)
			{
				if (input.mc1 && butover == butStyle[i].ID)
				{
					// Button i selects GD.IntStyles[i] because Update labels the buttons in that
					// list's order.
					str.CurStyle = GD.IntStyles[i];
					Update();
				}
			}
			
			// Type buttons respond only after a style is chosen, since their indices refer to that
			// style's Types.
			if (str.CurStyle != null)
			{
				for (int i = 0; i < 20; i ++)
				{
					if (input.mc1 && butover == butType[i].ID)
					{
						str.CurType = str.CurStyle.Types[i];
						Update();
					}
				}
			}
			
		}// CheckMouseClick
		
		public static void Update()
		{
			int i = 0;
			foreach (InteriorStyle s in GD.IntStyles)
			{
				butStyle[i].text = s.Name;
				butStyle[i].ForceInvisible = false;
				i ++;
			}
			for (int j = i; j < 10; j++) butStyle[j].ForceInvisible = true;
			
			if (str.CurStyle != null)
			{
				i = 0;
				foreach (InteriorType t in str.CurStyle.Types)
				{
					butType[i].text = t.Name;
					butType[i].ForceInvisible = false;
					i ++;
				}
				for (int j = i; j < 20; j++) butType[j].ForceInvisible = true;
			}
			else
			{
				for (int j = 0; j < 20; j++) butType[j].ForceInvisible = true;
			}
		}
		
		public static bool Visible()
		{
			return Win.visible;
		}

		public static void MakeVisible (bool vis)
		{
			Win.visible = vis;
		}
	}

}
