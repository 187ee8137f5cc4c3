/*
 * Edits the encounter settings of the loaded map, GD.map: the number of encounters, the level
 * bounds and a default encounter group. It also lists up to 22 campaign encounter groups with
 * their colours. A plain click on a swatch selects that group for editing in EncounterGroupsWin,
 * and Ctrl with a click makes it the map's default. CheckMouseClick and Update both do nothing
 * when no map is loaded.
 */
namespace ZaldaLio
{
	using UnityEngine;
	
	public static class EncountersWin
	{
		public static GuiWindow Win;
		
		public static GuiSlidebar sldMinLvl;
		public static GuiSlidebar sldMaxLvl;
		
		public static GuiSlidebar sldEncounters;
		
		public static GuiText txtDefaultEnounterGrp;
		public static GuiText txtMinLvl;
		public static GuiText txtMaxLvl;
		public static GuiText txtEncounters;
		
		/// <summary>
		/// 50 slots, but init creates only 22, and both loops stop at 22.
		/// </summary>
		public static GuiButton[] butColorEG = new GuiButton[50];
		public static GuiText[] txtNameEG = new GuiText[50];
		
		public static void init()
		{
			Win = new GuiWindow("Window4",new Vector3(10,420,50),new Size(420,650),false,false);
			gui.SetCurrentPos(20,20,10,5,5,false);
			
			txtDefaultEnounterGrp = new GuiText(Win,"Default Group : ",col.yellow,true,260,23,23);
			gui.Space(10);
			txtEncounters = new GuiText(Win,"Num. Encounters : ",col.yellow,true,260,23,23);
			sldEncounters = new GuiSlidebar(Win,new Size(260,20),5,0,10,false,true);
			gui.Space(10);
			txtMinLvl = new GuiText(Win,"Level Min : ",col.yellow,true,260,23,23);
			sldMinLvl = new GuiSlidebar(Win,new Size(260,20),0,0,20,false,true);
			gui.Space(10);
			txtMaxLvl = new GuiText(Win,"Level Max : ",col.yellow,true,260,23,23);
			sldMaxLvl = new GuiSlidebar(Win,new Size(260,20),15,0,20,false,true);
			
			gui.Space(10);
			
			new GuiText(Win,"Encounter Groups",col.yellow,true,180,23,23);
			for(int i=0;i<22;i++)
			{
				butColorEG[i]= new GuiButton(Win,gui.ButtonSmallSquareColor,string.Empty,false,true);
				txtNameEG[i]= new GuiText(Win,"Group Name",col.yellow,(i%2==1),140,23,23);
			}
			
		}
		
		public static void CheckMouseClick()
		{
			if(!Visible() || GD.map==null)
				return;
			string butover = gui.ButtonOver;
			string slideover = gui.SlidebarOver;
			string txtover = gui.TextOver;
			
			int i = 0;
			foreach(EncounterGroup eg in GD.campaign.EncounterGroups)
			{
				if(i>=22)
					break;
				if(!input.ctrl && input.mc1 && butover==butColorEG[i].ID)
				{
					EA.CurEncounterGroup = eg;
					// Sets the rename base that EncounterGroupsWin uses, so renaming there deletes
					// this group's file.
					EncounterGroupsWin.oldname = eg.Name;
					Update ();
				}
				if(input.ctrl && input.mc1 && butover==butColorEG[i].ID)
				{
					// The map stores the group's ID, and Update resolves it to a name.
					GD.map.DefaultEncounterGrp = eg.ID;
					Update ();
				}
				
				// This check does not look at the hovered widget and sits inside the loop. Ctrl
				// with a right click therefore clears the default once per listed group, and not
				// at all when the campaign has no groups.
				if(input.ctrl && input.mc2)
				{
					GD.map.DefaultEncounterGrp = null;
					Update ();
				}
				i++;
			}
			
			// Slider values are truncated to ints and written straight to the map.
			if(input.mb1)
			{
				if(slideover==sldEncounters.ID)
				{
					GD.map.NumEncounters = (int)sldEncounters.GetValueFromClick();
					Update();
				}
				if(slideover==sldMinLvl.ID)
				{
					GD.map.MinLevel = (int)sldMinLvl.GetValueFromClick();
					Update();
				}
				if(slideover==sldMaxLvl.ID)
				{
					GD.map.MaxLevel = (int)sldMaxLvl.GetValueFromClick();
					Update();
				}
				
			}
			
		}
		
		public static void Update()
		{
			if(GD.map==null)
				return;
			
			sldEncounters.value = GD.map.NumEncounters;
			sldMinLvl.value = GD.map.MinLevel;
			sldMaxLvl.value = GD.map.MaxLevel;
			// A null or empty ID shows NONE; otherwise the name is looked up from the ID.
			if(!string.IsNullOrEmpty(GD.map.DefaultEncounterGrp))
			{
				txtDefaultEnounterGrp.text = "Default Group : "+GD.GetEncounterGroup(GD.map.DefaultEncounterGrp).Name;
			}
			else
			{
				txtDefaultEnounterGrp.text = "Default Group : NONE";
			}
			
			txtEncounters.text = "Num.Encounters : "+GD.map.NumEncounters.ToString();
			txtMinLvl.text = "Level Min : "+GD.map.MinLevel.ToString();
			txtMaxLvl.text = "Level Max : "+GD.map.MaxLevel.ToString();
			
			int i = 0;
			foreach(EncounterGroup eg in GD.campaign.EncounterGroups)
			{
				if(i>=22)
					break;
				butColorEG[i].ForceInvisible=false;
				butColorEG[i].SetColor(eg.color);
				txtNameEG[i].text = eg.Name;
				
				// The group that is current in EncounterGroupsWin is drawn red and the others
				// light grey.
				if(EA.CurEncounterGroup==eg)
				{
					txtNameEG[i].color=col.red;
				}
				else
				{
					txtNameEG[i].color=col.lightgrey;
					
				}
				i++;
			}
			// Unused swatches are hidden, and their name texts are blanked rather than hidden.
			for(int j=i;j<22;j++)
			{
				butColorEG[j].ForceInvisible=true;
				txtNameEG[j].text=string.Empty;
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
