/*
 * Runs the game from one MonoBehaviour. Awake sets up the gui, the editor and the data, loads a
 * campaign and the last party, and then starts the fader. Update runs once per frame: it first
 * finishes any pending character images and portraits, then reads input and refreshes widgets, and
 * it stops early while a fade or a scene plays. Otherwise it runs the branch for GD.GameMode: 0
 * for menus and party creation, 2 for the editor, and 1 for play on a map. The longupdate and
 * verylongupdate fields carry timers across frames.
 */
using Vectrosity;
using System;
using System.IO.Compression;
using UnityEngine;
using JsonFx.Json;
using FullSerializer;

namespace ZaldaLio
{
	public class GameProgram : MonoBehaviour
	{
		
		/// <summary>
		/// Set-up runs in a fixed order: the init calls, then the window resets, then the campaign
		/// and the last saved party. The fade flags are set last, so the first Update runs the
		/// fader toward clear.
		/// </summary>
		private void Awake()
		{
			GD.init();
			gui.init();
			
			gui.CloseAllWindows();
			gui.BackWinsVisible(false);
			MinimapWin.MakeVisible(false);
			
			guied.init();
			EA.init();
			ED.init();
			
			gui.Update();
			
			GD.LoadCampaign("CAMP946216", true);
			
			// party.Load is skipped when the user record holds no last party.
			if(GD.user.LastParty != null)
			{
				party.Load(GD.user.LastParty);
			}
			
			HelpWin1.CloseAll();
			ItemsBarWin.Update();
			MainWin.Update();
			
			GD.FadeToBlack = false;
			GD.Fading = true;
			
			Portraits.Reset();
			Portraits.init();
		}

		/// <summary>
		/// These timers count time.AppSpeed units in play mode. longupdate starts at 100, so the
		/// very first play frame already passes its threshold of 40.
		/// </summary>
		private float verylongupdate;
		private float longupdate = 100;

		private void Update()
		{

			GD.cam.Active = true;

			// Scale factor from the 1920-pixel reference width: a 1280-pixel screen gives 1.5, and
			// a 1920-pixel screen gives 1.
			gui.mul = 1920f/Screen.width;
			
			gui.FindAddY();
			
			GD.RenderCamerasActivation();
			
			// While RemakeImage stays set, every frame outside the party screen ends here, so
			// input and game logic do not run in those frames.
			if(CharCustomWin.RemakeImage)
			{
				if(PartyShowWin.Visible())
				{
					party.Created().MakeCharWinImage();
					
				}
				else
				{
					party.FirstSelectedNotDead(true).MakeCharWinImage();
					if(CharCustomWin.Visible())
					{
						BestiaryWin.PlaceGO(party.FirstSelectedNotDead(true));
					}
					return;
				}
				
			}
			
			// At most one missing portrait is made per frame, and a frame that makes one ends
			// right after it.
			for(int i = 0; i < party.chars.Count; i++)
			{
				if(party.chars[i].PortraitDone == false)
				{
					party.chars[i].MakeCharacterAndPortrait();
					return;
				}
			}			
			
			HelpWin1.CloseAll();
			
			input.GetMouseInput();
			input.GetKeyboard();
			
			
			gui.GetWidgetOver();
			
			gui.CheckMouseClickAll();
			gui.UpdateFloatingTexts();
			
			gui.UpdateTitleTexts();
			
			gui.UpdateHelpTexts();
			
			time.Update();


			// These buttons are switched off each frame before the mode branches run, so a button
			// stays off unless later code in the same frame turns it on again.
			gui.deactivateTreasureButton();
			gui.deactivateTravelButton();
			gui.deactivateScriptButton();
			
			// Quit is only requested here and the rest of the frame still runs. Unity ignores
			// Application.Quit inside the editor.
			if(GD.endprog)
			{
				Application.Quit();
			}
			
			// A fade or a playing scene stops all game logic; only the gui is refreshed. The fader
			// darkens to black while FadeToBlack, then clears it and lightens back, in half a second each.
			if(GD.Fading)
			{
				// Unscaled time keeps the fade speed independent of Time.timeScale, which play
				// mode sets from the party speed or to 12.
				gui.FadePanel.AddAlpha((GD.FadeToBlack ? 2f : -2f) * Time.unscaledDeltaTime);
				if(GD.FadeToBlack && gui.FadePanel.GetAlpha() >= 1f)
				{
					GD.FadeToBlack = false;
					// Once black, the adventure asked for starts, or the party's own goes on.
					if(GD.LoadingAdventure != null)
					{
						GD.LoadAdventure(GD.LoadingAdventure);
						GD.InitiateGamePlay(false);
						GD.LoadingAdventure = null;
					}
					if(GD.ContinueAdventure)
					{
						GD.ContinueAdventure = false;
						party.ContinueAdventure();
					}
					// A scene asked for (scn.StartScene) starts once black.
					if(scn.SceneStartFade && !scn.Playing)
					{
						scn.InitScene();
					}
				}
				else if(!GD.FadeToBlack && gui.FadePanel.GetAlpha() <= 0f)
					GD.Fading = false;
				gui.Update();
				return;
			}
			if(scn.Playing)
			{
				scn.PlayScene();
				gui.Update();
				return;
			}
			// Menu music is started once and kept in GD.MenuMusic, so it is not restarted every
			// frame. Modes 1 and 2 stop it.
			if(GD.GameMode == 0)
			{
				if(GD.MenuMusic == null)
				{
					GD.MenuMusic = snd.PlayMusic("MenuMusic", 0.5f);
				}
				
				GD.SendCameraFar(false);
				
				// Escape closes all windows, except while the party creation interface is open.
				if(input.EscapeKey && PartyCreateInterface.Visible() == false)
				{
					gui.CloseAllWindows();
				}
				
				if(PartyCreateInterface.Visible())
				{
					GD.PartyCreationLoop();
					
					PartyShowWin.MakeVisible(true);
					gui.BackWinsVisible(false);
					
					ItemsBarWin.ButtonsVisible(false);
					
				}
				else
				{
					PartyShowWin.MakeVisible(false);
					if(GD.PartyCreated)
					{
						gui.BackWinsVisible(false);
						
						PartyShowWin.MakeVisible(true);
						MinimapWin.MakeVisible(false);
						
						ItemsBarWin.ButtonsVisible(false);
					}
					else
					{
						gui.BackWinsVisible(false);
					}
					
					// MainWin shows only when none of these windows is open and no map is waiting
					// to load.
					if(
						CampaignsWin.Visible() == false && 
						InventoryWin.Visible() == false && 
						SpellsWin.Visible() == false && 
						StatsWin.Visible() == false && 
						AdventuresWin.Visible() == false && 
						GD.MapToLoad == null
					)
					{
						MainWin.MakeVisible(true);
					}
					else
					{
						MainWin.MakeVisible(false);
					}
				}

				// A chosen skill starts at level 1 and is added to the first selected character
				// that is not dead. A null result adds nothing.
				if(SkillsWin.Visible())
				{
					Skill s2 = SkillsWin.ChooseSkill(party.FirstSelectedNotDead(false));
					
					if(s2 != null)
					{
						s2.Level = 1;
						party.FirstSelectedNotDead(false).SkillList.Add(s2);
						StatsWin.Update();
					}
				}
				
			}
			
			// Editor mode stops the menu music and hides the party and main windows before the
			// editor handles input.
			if(GD.GameMode == 2)
			{
				if(GD.MenuMusic != null)
				{
					GD.MenuMusic.Stop();
					GD.MenuMusic = null;
				}
				
				PartyShowWin.MakeVisible(false);
				MainWin.MakeVisible(false);
				gui.BackWinsVisible(false);
				
				// The editor: its windows follow the mode, the mouse points at the ground, the map takes the input.
				guied.ShowModeWindows();
				input.MouseRay();
				EA.MakeEditorActions_FromInput();
				guied.CheckMouseClickAll();
			
			}
			
			if(GD.GameMode == 1)
			{
				// The dialog's actor object is destroyed as soon as the dialog window is closed.
				if((DialogWin.GOactor != null)  && !DialogWin.Visible())
				{
					DestroyImmediate(DialogWin.GOactor);
					DialogWin.GOactor = null;
				}

				// When no tutorial is playing, a tuto value of 0 or more switches every gameplay
				// feature on. tuto is then set to -1, so this block runs only once.
				if(!GD.PlayingTutorial && GD.tuto >= 0 )
				{
					GD.tuto = -1;
					GD.ActiveSpells = true;
					GD.ActivePause = true;
					GD.ActivePotions = true;
					GD.ActiveWindows = true;
					GD.ActiveTreasures = true;
					GD.ActiveAutoSpells = true;
					GD.ActiveSelection = true;
				}
				
				// When Nature.Hour is outside the 0.27 to 0.71 range and the party is not
				// fighting, a rest hint is queued with a delay of 60.
				if(Nature.Hour > 0.71f || Nature.Hour < 0.27f)
				{
					if(party.InCombat() == false)
					{
						TutoWin.TutoDelay("RestfortheNight", 60f);
					}
				}

				// Resting runs in steps. Step 1 halts the party and starts a fade to black, and
				// step 2 waits for FadeToBlack to clear. The fade branch above returns early until
				// the screen is clear again, so the hour is set to 0.32 and the weather stopped
				// only after the whole fade has finished.
				if(GD.RestStep == 1)
				{
					party.StopMoves();
					GD.FadeToBlack = true;
					GD.Fading = true;
					GD.RestStep = 2;
				}
				
				if(GD.RestStep == 2 && GD.FadeToBlack == false)
				{
					Nature.Hour = 0.32f;
					Nature.StopWeather();

					GD.RestStep = 0;
				}
				
				// Start and end of combat are found by comparing InCombat with last frame's value
				// in exInCombat, so BeginCombat and EndCombat each run once per change.
				if(party.exInCombat == false && party.InCombat())
				{
					party.BeginCombat();
				}
				if(party.exInCombat && party.InCombat() == false)
				{
					party.EndCombat();
				}
				party.exInCombat = party.InCombat();
				
				// After a fight with killed bands, CombatEndTimer counts up and the combat music
				// stops. Any frame spent in combat, or with no such bands, resets both the timer
				// and the step. The steps fire after 40, then 70, then 100 more units, with the
				// timer reset at each, so the reward comes 210 units after the fight: first XP,
				// then achievements are released, then the bands are rewarded and cleared.
				if(CD.KilledBandsForReward.size > 0 && party.InCombat() == false)
				{
					CD.CombatEndTimer += time.AppSpeed2;
					
					if(GD.CombatMusic != null)
					{
						GD.CombatMusic.Stop();
						GD.CombatMusic = null;
					}
				}
				else
				{
					CD.CombatEndTimer = 0;
					CD.endstep = 0;
				}
				
				if(CD.CombatEndTimer > 40f && CD.endstep == 0)
				{
					foreach(Actor a in party.chars)
					{
						if(a.TrailGO != null)
						{
							a.SetTrailActive(false);
						}
						
					}
					CD.XPforBands();
					CD.endstep++;
					CD.CombatEndTimer = 0;
				}
				
				if(CD.CombatEndTimer > 70f && CD.endstep == 1)
				{
					party.DelayAchievements = false;
					CD.endstep++;
					CD.CombatEndTimer = 0;
					
				}
				
				if(CD.CombatEndTimer > 100f && CD.endstep == 2)
				{
					CD.RewardFromBands();

					CD.KilledBandsForReward.Clear();
					CD.endstep = 0;
					CD.CombatEndTimer = 0;
				}
				
				if(GD.MenuMusic != null)
				{
					GD.MenuMusic.Stop();
					GD.MenuMusic = null;
				}
				
				PartyShowWin.MakeVisible(false);
				MainWin.MakeVisible(false);
				
				// Without a map, the frame ends after a gui refresh, so the code below can always
				// read GD.map.
				if(GD.map == null)
				{
					MinimapWin.MakeVisible(false);
					gui.Update();
					return;
				}
				
				MinimapWin.MakeVisible(true);
				if(gui.TimeStopWindowVisible())
				{
					TutoWin.Update();
				}
				// Escape closes the other windows, opens the game menu and clears the key, so
				// later checks in this frame do not see it.
				if(input.EscapeKey && MenuWin.Visible() == false && GD.GameMode == 1)
				{
					gui.CloseAllWindows();
					input.EscapeKey = false;
					MenuWin.MakeVisible(true);
				}
				
				Nature.UpdateHour();
				
				GD.UpdateNoises();

				// Each frame adds AppSpeed2/3600 to the game time, so 3600 units of AppSpeed2 add
				// 1 to both the party's and the user's GameTime.
				party.GameTime += (time.AppSpeed2/3600f);
				GD.user.GameTime += (time.AppSpeed2/3600f);

				// FDif is reset each frame to party.Dif and FSpd to 100. The tutorial then sets
				// FDif to -1, and ultra fast mode overrides it with -10.
				party.FDif = party.Dif;
				party.FSpd = 100;

				if(GD.PlayingTutorial)
				{
					party.FDif = -1;
				}

				// The time scale follows party.Spd as a percentage: 100 gives 1 and 50 gives 0.5.
				// While the game is paused the scale is left unchanged, and ultra fast mode forces
				// it to 12.
				if(GD.UltraFastMode == false && time.gamepaused == false)
				{
					Time.timeScale = 0.01f * party.Spd;
				}

				if(GD.UltraFastMode)
				{
					Time.timeScale = 12;
					party.FDif = -10;
				}

				party.MakeAliveList();

				party.CheckExploreMap();
				party.AverageCameraPosition();
				party.MakeMeleeRangedLists();
				
				if(party.CombatMovement == 1)
				{
					party.CheckIfCombatPositionReady();
				}
				
				party.CheckIfNewQuestInRange();
				party.CheckQuestFindObjectives();
				

				// Achievements are checked only when they are not delayed. The kill and talk lists
				// are cleared after the checks unless a dialog is open, so entries added during a
				// dialog are kept for later checks.
				if(party.DelayAchievements == false)
				{
					foreach(Achievement ach in GD.adventure.Achievements)
					{
						ach.Check();
					}
					
					if(DialogWin.Visible() == false)
					{
						party.KillsForAchievementsCheckList.Clear();
						party.TalkForAchievementsCheckList.Clear();
					}

				}
				
				party.CheckIfTreasureInRange();
				party.CheckIfTravelPointInRange();
				
				// Actors are also activated right away whenever the active list is null or empty,
				// in addition to the timed call further down.
				if(CD.ActiveList == null || CD.ActiveList.size == 0)
				{
					CD.ActivateActors();
				}

				// decide Actions

				foreach(Band b in GD.map.Bands)
				{
					b.DecideAction();
					b.Act();
				}
				
				foreach(Band b in GD.map.Encounters)
				{
					b.DecideAction();
					b.Act();
				}

				foreach(Char c in GD.map.Chars)
				{
					if(c.actor != null)
					{
						c.actor.DecideCharAction();
						c.actor.Act();
					}
				}
				
				foreach(Actor a in CD.ActiveList)
				{
					a.RecountStats(false);
				}

				foreach(Actor a in party.chars)
				{
					a.Show();
					a.DecidePartyAction();
					a.Act();
				}

				// A band with Action above 0 has each actor decide and act, and an actor is shown
				// only while the party can see it. An Action of 0 hides all of the band's actors.
				// Encounters below follow the same rule.
				foreach(Band b in GD.map.Bands)
				{
					if(b.Action > 0)
					{
						for(int i = 0; i < b.actors.Count; i++)
						{
							b.actors[i].DecideEnemyAction();
							b.actors[i].Act();
							if(party.PartyVisible(b.actors[i]))
							{
								b.actors[i].Show();
							}
							else
							{
								b.actors[i].Hide();
							}
							
						}
					}
					if(b.Action == 0)
					{
						foreach(Actor a in b.actors)
						{
							a.Hide();
						}
					}
				}
				
				foreach(Band r in GD.map.Encounters)
				{
					if(r.Action > 0)
					{
						for(int i = 0; i < r.actors.Count; i++)
						{
							r.actors[i].DecideEnemyAction();
							r.actors[i].Act();
							
							if(party.PartyVisible(r.actors[i]))
							{
								r.actors[i].Show();
							}
							else
							{
								r.actors[i].Hide();
							}
						}
					}
					if(r.Action == 0)
					{
						foreach(Actor a in r.actors)
						{
							a.Hide();
						}
					}
				}
				
				foreach(Actor a in CD.SummonnedList)
				{
					a.DecideSummonedAction();
					a.Act();
					
					if(party.PartyVisible(a))
					{
						a.Show();
					}
					else
					{
						a.Hide();
					}
				}

				foreach(Aura a in CD.AurasList)
				{
					a.Update();
				}

				foreach(Actor a in CD.ActiveList)
				{
					a.UpdatePts();
				}

				foreach(Actor a in CD.ActiveList)
				{
					if(a.mainGO != null)
					{
						a.Animate();
						if(party.PartyVisible(a))
						{
							a.Show();
						}
						else
						{
							a.Hide();
						}
					}
					a.UpdateHPpanel();
					a.PlaceTargetArrow();
					
				}
				
				// A treasure object is active only while the party can see its position. Null
				// entries and treasures without an object are skipped.
				foreach(Treasure t in GD.map.Treasures)
				{
					if(t != null)
					{
						if(t.GO != null)
						{
							if(party.PartyVisible(t.pos))
							{
								t.GO.SetActive(true);
							}
							else
							{
								t.GO.SetActive(false);
							}
						}
					}
				}
				
				CD.PlayerGameActions();
				Script.CheckScripts();
				// A script starts only when none is active, one is pending, and this frame's click
				// is over the script button. NextLine is set before the first ReadActions call.
				if(Script.ActiveScript == null && Script.CurrentScript != null && input.mc1 && gui.ButtonOver == gui.ScriptButton.ID)
				{
					gui.deactivateScriptButton();
					Script.ActiveScript = Script.CurrentScript;
					Script.NextLine = true;
				}
				
				if(Script.ActiveScript != null)
				{
					Script.ActiveScript.ReadActions();
				}
				
				if(SkillsWin.Visible())
				{
					Skill s1 = SkillsWin.ChooseSkill(party.FirstSelectedNotDead(false));
					
					if(s1 != null)
					{
						s1.Level = 1;
						party.FirstSelectedNotDead(false).SkillList.Add(s1);
						StatsWin.Update();
					}
				}
				
				if(StatsWin.Win.visible)
				{
					StatsWin.XP.Update();
					StatsWin.Update();
				}
				
				// An open MapWin clears both click flags, so the steps after this one in the frame
				// do not see the clicks.
				if(MapWin.Visible())
				{
					input.mc1 = false;
					input.mc2 = false;
				}

				CD.DisplayCharacterInfo();
				Portraits.UpdateBars();
				GD.CheckTutorials();
				
				// Every 40 units of AppSpeed, actors are activated again and CheckTBS runs, unless
				// a script is paused. The timer keeps counting while paused and fires on the first
				// frame after the pause ends.
				longupdate += time.AppSpeed;
				if(longupdate >= 40f && !Script.Paused)
				{
					CD.ActivateActors();	
					CD.CheckTBS();
					longupdate = 0;
				}
				
				// Merchants restock every 80000 units of AppSpeed, but only when no merchant is
				// open. The timer resets either way, so if a merchant is open at that moment, that
				// whole cycle's restock is skipped.
				verylongupdate += time.AppSpeed;
				if(verylongupdate >= 80000f && !Script.Paused)
				{
					verylongupdate = 0;
					if(GD.CurrentMerchant == null)
					{
						foreach(Merchant m in GD.MerchantsList)
						{
							m.Restock();
						}
					}
				}
// Move projectiles
				CD.UpdateProjectiles();

				CD.DisplaySelectCircle();
				CD.UpdateTargetBase();

			}
		
			gui.Update();

			// The camera updates last, after all of this frame's logic and the gui refresh.
			GD.cam.Update();
		}

	}
}
