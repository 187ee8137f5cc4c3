/// <summary>
/// Creates a Campaign window that contains description, style, author and other info
/// </summary>
using UnityEngine;

namespace ZaldaLio
{
	public static class CampaignsWin
	{
		/// <summary>
		/// Only the first six windows are created and used; at most six campaigns can be listed.
		/// </summary>
		public static GuiWindow[] Win = new GuiWindow[10];
		public static GuiText[] txtName = new GuiText[10];
		public static GuiText[] txtCreator = new GuiText[10];
		public static GuiText[] txtDescription = new GuiText[10];
		public static GuiText[] txtStyle = new GuiText[10];
		public static GuiText[] txtParty = new GuiText[10];
		public static GuiButton[] butPlay = new GuiButton[10];
		/// <summary>
		/// Construct all the pieces but don't make them visible just yet
		/// </summary>
		public static void init()
		{
			gui.SetCurrentPos(350,150,100,10,10,false);
		    for (int n = 0;n < 6;n++)
		   	{
				// Every second window is created with the flag set, which alternates the layout of
				// the list.
				Win[n] = new GuiWindow("Window4", new Size(600,440),n%2==1);
		   	}
			// Heading is parented to the first window, so it shows and hides with it.
			new GuiText(Win[0],"Select Campaign",new Vector3(430,-90,100), col.lightblue,320,50,50);
			
		    for (int n = 0;n < 6;n++)
		    {
				// Resets the layout cursor per window so each window's contents start at the same
				// offset.
				gui.SetCurrentPos(20,20,20,5,5,false);
				txtName[n] = new GuiText(Win[n],"Campaign Name",col.orange,false,460, 42,42);
				gui.Space(15);
				butPlay[n] = new GuiButton(Win[n],gui.SmallButton,"Play!",true,true);
				
				txtCreator[n] = new GuiText(Win[n], "by CreatorName", col.lightgrey,true,450, 23,23);
				txtDescription[n] = new GuiText(Win[n],"As you can see these lands have been corrupted. " +
				                "For the longest time we didn't know what caused it, but now we do. " +
				                "It's the vile magic used by those wicked beings at the foot of the mountains. ",
				                col.yellow,true,550, 260,26);
				txtStyle[n] = new GuiText(Win[n], "Style : Exploration and Combat", col.lightgrey,true,500, 23,23);
				txtParty[n] = new GuiText(Win[n], "Party : 5 characters created by the player", col.lightgrey,true,500, 23,23);
			}
		}
		
		/// <summary>
		/// Show a campaign in its gui window
		/// </summary>
		public static void ShowCampaign(Campaign s, int n)
		{
			// Only the name is filled in; the other texts keep the values set by init().
			txtName[n].text = s.Name;
		}
		
		/// <summary>
		/// Show all campaign in their gui windows, and hide the remaining
		/// </summary>
		public static void ShowAllCampaigns()
		{
			int n = 0;
			// Only six windows exist, so campaigns beyond the sixth are not listed.
			foreach(Campaign c in GD.Campaigns)
			{	if (n >= 6) break;
				ShowCampaign(c,n);
				Win[n].visible = true;
				n++;
			}
			for (int i=n;i<6;i++)
				Win[i].visible = false;
		}
		
		public static void Hide()
		{
            for (int n=0;n<6;n++)
				Win[n].visible = false;
		}
		public static void CheckMouseClick()
		{
        	if (!Visible())  { return; }
			
			if (input.SpaceKey)
			{input.SpaceKey = false;
				Hide();
			}
			int n = 0;
			// n must advance in the same order as ShowAllCampaigns so button n maps to campaign n.
			foreach(Campaign c in GD.Campaigns)
			{
				if (n >= 6) break;
				if (input.mc1 && gui.ButtonOver == butPlay[n].ID)
				{
					GD.LoadCampaign(c.Name, true);
					MakeVisible(false);
				}
				n++;
			}
			
		}
		
		public static void MakeVisible(bool vis)
		{
			// Skips the loop when the state already matches; Win[0] stands for all six.
			if (Visible()==vis)
				return;
			for (int n=0;n<6;n++)
				Win[n].visible=vis;
		}
		public static bool Visible()
		{
			return Win[0].visible;
		
		}
	}
}
