/*
 * Lets the player pick a save, party, character or campaign folder from a grid of up to 64
 * buttons. ChooseFile(request) fills the list for a request name and opens the window.
 * ProcessFileRequest is the per-frame entry point. It runs the click handler, and once the window
 * has closed with a choice, it loads data according to CurrentRequest. The static CurrentRequest
 * and ChosenFile carry state between frames until a branch clears them.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;


namespace ZaldaLio
{
	public static class ListFilesWin
	{

		public static GuiWindow Win;
		
		public static GuiText Name;
		
		
		/// <summary>
		/// Request name set by ChooseFile(request). Each branch of ProcessFileRequest compares
		/// against it.
		/// </summary>
		public static string CurrentRequest;
		
		/// <summary>
		/// Text of the clicked button. It is set to null when the window is dismissed, so null
		/// means nothing was chosen.
		/// </summary>
		public static string ChosenFile = null;
		
		public static List<string> list;
		
		
	
		
		
		/// <summary>
		/// Only indices 1 to 64 are created and used; index 0 and everything above 64 stay null.
		/// </summary>
		public static GuiButton[] butChoice = new GuiButton[200];
		
		public static bool PartyVis;
		
		public static GuiButton butClose;

		
		// -------- functions
		public static void init()
		{
			Win = new GuiWindow("Window4", new Vector3(630,150,400), new Size(670,580), false, false);

			
			butClose = new GuiButton(Win, gui.CloseButton, new Vector3(635,5,5), "", true);
			
			
			
			
			for(int i=0; i<4; i++)
			{
				for(int j=1; j<=16; j++)
				{
					// Index is j + 16 * i. Column i = 1, row j = 3 gives button 19 at x 172, y 96.
					butChoice[j + 16*i] = new GuiButton(Win, gui.BasicButton, new Vector2(20 + 152*i,j*32), "", true);
				}
				
			}
			
			
			MakeVisible(false);
		
		}
		
		
		/// <summary>
		/// Requests other than the five named ones leave list as it was, then open the window with
		/// those entries.
		/// </summary>
		public static void ChooseFile(string request)
		{
			
			if(request == "LoadGame") list = ListFiles(Dir.SAVES,".WoC");
			if(request == "LoadParty") list = ListFiles(Dir.SAVES,".party");
			if(request == "LoadCharacter") list = ListFiles(Dir.CHARS,".char");
			if(request == "LoadAdventure") list = ListDirs(Dir.CAMPAIGN);
			if(request == "PlayAdventure") list = ListDirs(Dir.CAMPAIGN);
			
			
			
			
			CurrentRequest = request;
			
			MakeVisible(true);
			
			ListStrings(list);
			
			
			
		}
		
		
		
		/// <summary>
		/// Per-frame handler. Escape or the close button ends with ChosenFile null; a grid click
		/// ends with that button's text.
		/// </summary>
		public static void ChooseFile()
		{
			
			bool CloseWin = false;
			
			
			if(!Visible()) return;
			
			string ButOver = gui.ButtonOver;
			
			if(CurrentRequest == "LoadCharacter")
			{
				// The character picker moves to the left edge, presumably to leave room for the
				// preview it drives.
				Win.pos = new Vector3(40,150,200);
			}
			
			
			
			
			
			//---- left-click : close window or choose file
			if(Input.GetKeyDown(KeyCode.Escape) || (input.mc1 && ButOver == butClose.ID))
			{
				ChosenFile = null;
				CloseWin = true;
			}
			
			for(int i=1; i<=64; i++)
			{
				
				if(input.mc1 && ButOver == butChoice[i].ID) // chosen!
				{
					ChosenFile = butChoice[i].text;
					CloseWin = true;
				}
				
				// Hovering a character file previews it. Comparing with CurrentPreview rebuilds
				// the preview only when the hovered name changes.
				if(ButOver == butChoice[i].ID && !input.mc1 && CurrentRequest == "LoadCharacter" && PartyShowWin.CurrentPreview != butChoice[i].text)
				{
					PartyShowWin.CurrentPreview = butChoice[i].text;
					PartyCreateInterface.Preview( party.PreviewChar (butChoice[i].text) );
				}	
				
				
			}
			
			
			
			
			
			if(CloseWin)
			{
				MakeVisible(false);
			}
		
		
		}
		
		
		/// <summary>
		/// Returns bare file names, extension included, from files whose names match "*" + ext.
		/// </summary>
		public static List<string> ListFiles(string dir, string ext)
		{
			List<string> list = new List<string>();
			
			DirectoryInfo DirInfo;
			
			DirInfo = new DirectoryInfo(@dir);
			FileInfo[] Files;
			Files = DirInfo.GetFiles("*" + ext);
			
			foreach( FileInfo F in Files)
			{
				string name = F.Name;
				list.Add(name);
			}
			
			return list;
		}
		
		public static List<string> ListDirs(string dir)
		{
			List<string> list = new List<string>();
			
			DirectoryInfo DirInfo;
			
			DirInfo = new DirectoryInfo(@dir);
			DirectoryInfo[] subDir;
			subDir = DirInfo.GetDirectories("*");
			
			foreach( DirectoryInfo d in subDir)
			{
				string name = d.Name;
				list.Add(name);
			}
			
			return list;
		}
		
		
		
		
		/// <summary>
		/// Shows the first 64 names and hides the rest. With 3 names, buttons 1 to 3 get text and 4
		/// to 64 are blanked and hidden; names past 64 are dropped.
		/// </summary>
		public static void ListStrings(List<string> list)
		{
			int count = 0;
			foreach(string C in list)
			{
				count++;
				if(count <= 64) 
				{
					butChoice[count].text = C;
					butChoice[count].ForceInvisible = false;
				}
			}
			
			for(int i=count+1; i<=64; i++)
			{
				butChoice[i].text = "";
				butChoice[i].ForceInvisible = true;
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
			if(Visible() == vis) return;
			
			Win.visible = vis;
			Update();
		}
		
		
		
		/// <summary>
		/// While the window is still up, the choice handler runs again. Once it has closed, the
		/// pending request is dispatched and usually cleared.
		/// </summary>
		public static void ProcessFileRequest()
		{
			ChooseFile(); // process choice
			
					
			// file chosen
			if(CurrentRequest != null)
			{
				if(Visible())
				{
					ChooseFile();
				}
				else if(!Visible())
				{
					if(CurrentRequest == "LoadParty" && ChosenFile != null)
					{
						// Strips the extension, so "Heroes.party" is loaded as "Heroes".
						party.Load(ChosenFile.Replace(".party",""));
						
						if(GD.PartyCreated)
						{
							GD.user.LastParty = party.SaveName;
							GD.user.LastCampaign = GD.campaign.Name;
							
							party.SelectOnly(1);
							party.FirstSelectedNotDead(true).MakeCharacterAndPortrait();
							
							PartyCreateInterface.Update();
							MainWin.Update();
						
							GD.user.Save();
						}
						
						CurrentRequest = null; ChosenFile = null;
						
					}
					
					if(CurrentRequest == "LoadAdventure" && ChosenFile != null)
					{
						GD.LoadAdventure(ChosenFile);
						
						MapsWin.Update();
						
						GD.GameMode = 2;
						
						CurrentRequest = null; ChosenFile = null;
						
					}
					
					if(CurrentRequest == "PlayAdventure" && ChosenFile != null)
					{
						GD.LoadAdventure(ChosenFile);
						
						CurrentRequest = null; ChosenFile = null;
						
						GD.InitiateGamePlay(false);
						
					}
					
					// Unlike the other branches, this one leaves CurrentRequest and ChosenFile set
					// and only raises GD.LoadingGame.
					if(CurrentRequest == "LoadGame" && ChosenFile != null)
					{
						new GuiTitleText("Loading...", 500, 1f, col.orange);
						GD.LoadingGame = true; // to initiate load only at beginning of next turn and display loading msg
						
					}
					
					if(CurrentRequest == "LoadCharacter" && ChosenFile != null)
					{
						party.LoadChar(party.CreateChar, ChosenFile.Replace(".char",""));
						// PortraitDone is reset after the portrait is made.
						party.Created().MakeCharacterAndPortrait(); party.Created().PortraitDone = false;
						
						PartyShowWin.Update();
						
						PartyCreateInterface.UpdateShowWins = true;
						
						PartyCreateInterface.Update();
						
						CurrentRequest = null; ChosenFile = null;
					}
					
				}
			}
		}
	
	
	
	
	}
}
