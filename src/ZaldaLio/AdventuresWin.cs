/// <summary>
/// Creates an Adventure window that contains name and description
/// </summary>
using UnityEngine;

namespace ZaldaLio
{
	public static class AdventuresWin
	{
		/// <summary>
		/// Twelve windows are created but only the first six, the ones on screen, get their
		/// contents, so at most six adventures are shown.
		/// </summary>
		public static GuiWindow[] Win = new GuiWindow[30];
		public static GuiText[] txtName = new GuiText[40];
		public static GuiText[] txtDescription = new GuiText[40];
		public static GuiButton[] butPlay = new GuiButton[40];
		
		/// <summary>
		/// Construct all the pieces but don't make them visible just yet
		/// </summary>
		public static void init()
		{
			gui.SetCurrentPos(400,50,100,10,10,false);
		    for (int n = 0;n < 12;n++)
				Win[n] = new GuiWindow("Window4", new Size(500,340),n%2==1);
			
			for (int n = 0;n < 6;n++)
		    {
				gui.SetCurrentPos(20,20,20,5,5,false);
				txtName[n] = new GuiText(Win[n],"Adventure Name",col.orange,false,370,25,23);
				butPlay[n] = new GuiButton(Win[n],gui.SmallButton,"Play!",true,true);
				txtDescription[n] = new GuiText(Win[n],string.Empty,col.yellow,true, 450, 290,23);
				
			}
		}
		
		/// <summary>
		/// Show an adventure in its gui window
		/// </summary>
		public static void ShowAdventure(Adventure s, int n)
		{
			txtName[n].text = s.Name;
			txtDescription[n].text = s.Description;
		}
		
		/// <summary>
		/// Show all adventures in their gui windows, and hide the remaining
		/// </summary>
		public static void ShowAllAdventures()
		{
			int n = 0;
			foreach(Adventure c in GD.Adventures)
			{
				if (n >= 6) break;
				ShowAdventure(c,n);
				Win[n].visible = true;
				n++;
			}
			for (int i=n;i<12;i++)
				Win[i].visible = false;
		}
		
		public static void Hide()
		{
            for (int n=0;n<12;n++)
				Win[n].visible = false;
		}
		public static void CheckMouseClick()
		{
        	if (!Visible()) {  return;}
			
			if (input.SpaceKey)
			{input.SpaceKey = false;
				Hide();}
			int n = 0;
			// Button n belongs to the n-th adventure, matching the order in ShowAllAdventures.
			foreach(Adventure c in GD.Adventures)
			{
				if (n >= 6) break;
				if (input.mc1 && gui.ButtonOver == butPlay[n].ID)
				{
					GD.LoadAdventure(c.ID);
					GD.InitiateGamePlay(false);
				}
				n++;
			}
			
		}
		
		public static bool Visible()
		{
			return Win[0].visible;
		
		}
	}
}
