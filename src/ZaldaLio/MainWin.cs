/*
 * Builds and drives the title-screen menu. init lays out one window with a title sprite and eight
 * large buttons. Update restyles those buttons from game state, and CheckMouseClick turns a click
 * into actions on the party, the game data and other windows. Update reads GD.UserInterface,
 * GD.user.TutorialDone, GD.PartyCreated and the party's adventure IDs to choose labels, colours
 * and which buttons can be clicked, and it slides the window left once a party exists. init must
 * run before any other member, since every method reads Win or the buttons.
 */
using UnityEngine;

namespace ZaldaLio
{
	public static class MainWin
	{
		public static GuiWindow Win;

		public static GuiButton butTutorial;

		public static GuiButton butChangeCampaign;
		public static GuiButton butCampaign;

		public static GuiButton butCreateParty;
		public static GuiButton butLoadParty;

		public static GuiButton butPlayAdventure;

		public static GuiButton butCreateAventure;
		public static GuiButton butLoadAdventure;

		public static GuiButton butOptions;

		public static GuiButton butQuit;

		public static GuiSprite sprTitle;

		public static void init()
		{
			Win = new GuiWindow("Window4", new Vector3(795, 300, 20f), new Size(340, 580), false, false);

			sprTitle = new GuiSprite(Win, "WoC_Title_Invasion", new Vector3(175, -120), 1000, 203, true, false);

			gui.SetCurrentPos(45, 40, 10, 70, 45, true);
			butTutorial = new GuiButton(Win, gui.LargeButton, "Tutorial", true, true);
			butCreateParty = new GuiButton(Win, gui.LargeButton, "New Party", true, true);
			butLoadParty = new GuiButton(Win, gui.LargeButton, "Load Party", true, true);
			butPlayAdventure = new GuiButton(Win, gui.LargeButton, "Start game", true, true);
			butOptions = new GuiButton(Win, gui.LargeButton, "Options", true, true);
			butQuit = new GuiButton(Win, gui.LargeButton, "Quit", false, true);

			// These two adventure-editor buttons are created after Quit, and Update hides them
			// unless GD.UserInterface is true.
			butCreateAventure = new GuiButton(Win, gui.LargeButton, "Create Adventure", true, true);
			butLoadAdventure = new GuiButton(Win, gui.LargeButton, "Edit Adventure", true, true);
		}

		public static void MakeVisible(bool vis)
		{
			if (Visible() == vis)
				return;
			
			Win.visible = vis;
		}

		public static bool Visible()
		{
			return Win.visible;
		}

		public static void Update()
		{
			// ForceInvisible is set in both branches, so the two editor buttons follow
			// GD.UserInterface on every Update.
			if (GD.UserInterface)
			{
				butCreateAventure.ForceInvisible = false;
				butLoadAdventure.ForceInvisible = false;
			}

			else
			{
				butCreateAventure.ForceInvisible = true;
				butLoadAdventure.ForceInvisible = true;
			}

			// With a party the window moves from x 795 to 495, and Update(false) is called in both
			// branches so the new position takes effect.
			if (GD.PartyCreated)
			{	
				Win.pos.x = 495f;
				Win.Update(false);
			}
			else
			{	
				Win.pos.x = 795f;
				Win.Update(false);
			}

			// Until the tutorial is done this whole block is skipped, so the party and play
			// buttons keep whatever state they already have.
			if (GD.user.TutorialDone)
			{
				butCreateParty.clickable = true;
				butCreateParty.TextColor = col.yellow;
				butLoadParty.clickable = true;
				butLoadParty.TextColor = col.yellow;

				if (GD.PartyCreated)
				{
					// An adventure counts as in progress only when both AdventureID and
					// AdventureMapID are non-empty; then Play reads Continue, and CheckMouseClick
					// uses the same test to pick its continue path.
					if ((party.AdventureID != null && party.AdventureID != string.Empty) && (party.AdventureMapID != null && party.AdventureMapID != string.Empty))
					{
						butPlayAdventure.text = "Continue";
						butPlayAdventure.TextColor = col.orange; 
					}
					else
					{
						butPlayAdventure.text = "Start game";
						butPlayAdventure.TextColor = col.orange; 
					}
					butQuit.text = "Save & Quit";
					butPlayAdventure.clickable = true;
				}
				else
				{
					butPlayAdventure.text = "Start game";
					butPlayAdventure.TextColor = col.disabled;
					butPlayAdventure.clickable = false;
					butQuit.text = "Quit";
				}
			}

			Help();
		}

		public static void CheckMouseClick()
		{
			if (!Visible())
				return;

			var butOver = gui.ButtonOver;

			if (input.mc1)
			{
				// Any current party is saved first, so switching to the tutorial party does not
				// lose it.
				if (butOver == butTutorial.ID)
				{
					if (GD.PartyCreated)
					{
						party.Save(party.SaveName);
					}

					// If Tutorial.party exists in the saves folder, the tutorial resumes: the
					// party is loaded and the game fades into the stored adventure with
					// ContinueAdventure set. Otherwise a fresh tutorial party is built.
					if(System.IO.File.Exists(Dir.SAVES + "Tutorial.party"))
					{
						party.Load("Tutorial");
						// A SaveName of "." marks the tutorial party; MenuWin's Save & Quit checks
						// for it and then reloads the user's last party.
						party.SaveName = ".";
						GD.LoadAdventure("ADV725314");
						GD.InitiateGamePlay(true);
						party.SaveName = ".";
                        GD.ContinueAdventure = true;
                        GD.FadeToBlack = true;
                        GD.Fading = true;
						GD.PlayingTutorial = true;
					}
					else
					{
						// A new tutorial resets the party, clears the generated characters and the
						// tutorial list, and adds five pregenerated characters, each starting at
						// -2000 XP with no portrait done.
						party.ResetParty(5, 1500, 10);
						party.GenChars = new BetterList<string>();
						party.CreateChar = 1;
						GD.user.TutoList = new BetterList<string>();
						GD.PlayingTutorial = true;
						party.Pregen("Warrior of Light", true);
						party.Pregen("Fighter", true);
						party.Pregen("Rogue", true);
						party.Pregen("Archer", true);
						party.Pregen("Mage", true);
						foreach (var c in party.chars)
						{
							c.PortraitDone = false;
							c.pc.XP = -2000;
						}
						party.SaveName = ".";
						GD.LoadAdventure("ADV725314");
						GD.InitiateGamePlay(false);					
					} 
					Portraits.Update();
				}

				if (butOver == butCreateParty.ID)
				{
					// Without a campaign party script, the player builds five characters in party
					// creation. With a script, the party comes straight from it, and the portraits
					// and this window are refreshed at once.
					if(GD.campaign.PartyScript == null || GD.campaign.PartyScript == string.Empty)
					{
						party.ResetParty(5, 1500, 10);
						GD.InitPartyCreation(5);
					}
					else
					{
						party.PartyfromCampaignScript();
						Portraits.Update();
						Update();
					}
				}

				if (butOver == butLoadParty.ID)
				{
					if (GD.PartyCreated)
					{
						party.Save(party.SaveName);
					}

					// The current party is saved before the file chooser opens, and this menu
					// stays hidden while the chooser is shown.
					ListFilesWin.ChooseFile("LoadParty");
					MakeVisible(false);
				}

				if (butOver == butPlayAdventure.ID)
				{
					// Play needs a party; without one, a help message is shown and the method
					// returns.
					if (GD.PartyCreated)
					{
                        // Continuing sets ContinueAdventure and fades out. A fresh start instead
                        // names the adventure in GD.LoadingAdventure and, if the tutorial is not
                        // done, resets the tutorial window.
                        if((party.AdventureID != null && party.AdventureID != string.Empty) && (party.AdventureMapID != null && party.AdventureMapID != string.Empty))
						{
                            GD.SendCameraFar(true);
                            GD.ContinueAdventure = true;
                            GD.FadeToBlack = true;
                            GD.Fading = true;
						}
						else
						{
                            GD.SendCameraFar(true);
                            GD.FadeToBlack = true;
                            GD.Fading = true;
							GD.LoadingAdventure = "ADV767786";						
							if (!GD.user.TutorialDone)
								FTutoWin.Reset();
						}						
					}
					else
					{gui.Help("Create or load a party first!", 100f, false); return;}
				}

				if (butCreateAventure.ID == butOver)
				{
					// Creates a new adventure and gives it a folder under the campaign directory
					// named by its ID, making the folder if it is missing. It then saves the
					// adventure into that folder and refreshes the maps window.
					GD.GameMode = 2;
					GD.adventure = new Adventure();
					Dir.SCENARIO = Dir.CAMPAIGN + GD.adventure.ID + "/";
					if(!System.IO.Directory.Exists(Dir.SCENARIO))
						System.IO.Directory.CreateDirectory(Dir.SCENARIO);
					GD.adventure.Save();

					MapsWin.Update();
				}

				if (butOver == butLoadAdventure.ID)
				{
					ListFilesWin.ChooseFile("LoadAdventure");
				}

				if (butOver == butOptions.ID)
				{
					OptionsWin.MakeVisible(true);
					OptionsWin.Update();
				}

				if (butOver == butQuit.ID)
				{
					// This only sets GD.endprog; leaving the program is up to the code that reads
					// that flag.
					GD.endprog = true;
				}
			}
		}

		public static void Help()
		{

		}
	}
}
