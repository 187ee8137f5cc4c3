/*
 * Drives the editor's character browser. init builds a list window with 32 reusable buttons, count
 * labels and option checkboxes, plus a second window that shows the creature being placed and the
 * selected character's talk texts. Update fills the buttons with either the campaign's creature
 * groups or, once a group is held in EA.CurCreaturesList, that group's creatures, and mirrors the
 * shared EA flags into the checkboxes. CheckMouseClick does nothing while the list window is
 * hidden. Otherwise it maps a clicked slot back to its group or creature by walking the lists with
 * the same order and skip rules as Update, acts according to the editor mode EA.m, and calls
 * Update to redraw. init must run before the other methods.
 */
using System;
using System.Linq;
using System.Text;
using UnityEngine;

namespace ZaldaLio
{
	public static class CharsWin
	{
		/// <summary>
		/// The list window; its visibility alone decides whether CheckMouseClick handles any input.
		/// </summary>
		public static GuiWindow Win;
		/// <summary>
		/// Holds the placing info and the talk inputs; MakeVisible keeps it hidden while the bands
		/// window is visible.
		/// </summary>
		public static GuiWindow WinTalk;
		public static GuiButton butBack;
		
		public static GuiButton chkEnemy;
		public static GuiButton chkFights;
		public static GuiButton chkImmobile;
		public static GuiButton chkIgnoreNoise;
		public static GuiButton chkShowPower;
		
		/// <summary>
		/// Only 32 of the 50 slots are created; groups and creatures past 32 are not shown.
		/// </summary>
		public static GuiButton[] butX = new GuiButton[50];
		/// <summary>
		/// Label beside the butX slot with the same index, showing a count or a level as filled by
		/// Update.
		/// </summary>
		public static GuiText[] txtNum = new GuiText[50];
		
		public static GuiText txtShowPower;
		public static GuiText txtEnemy;
		public static GuiText txtFights;
		public static GuiText txtImmobile;
		public static GuiText txtSelPower;
		public static GuiText txtIgnoreNoise;
		
		public static GuiText txtCharName;
		public static GuiText txtCharStats;
		public static GuiText txtPlacingName;
		public static GuiText txtPlacingPower;
		
		public static GuiInput inpCombatTalk;
		public static GuiInput inpTalk;
		
		/// <summary>
		/// When true, creature slots show each creature's level; when false, they show the count
		/// from GD.CountCharsOfCreature.
		/// </summary>
		public static bool ShowPower = true;
		
		public static void init()
		{
			// The widgets below get no explicit position, and SetCurrentPos and Space are called
			// between them, so their on-screen order follows the order of these calls.
			Win = new GuiWindow("Window4", new Vector3(10, 420, 50), new Size(420, 650), false, false);
			WinTalk = new GuiWindow("Window4", new Vector3(330, 350, 50), new Size(320, 720), true, false);
			
			gui.SetCurrentPos(20, 20, 10, 5, 5, false);
			new GuiText(Win, "Characters", col.yellow, false, 140);
			butBack = new GuiButton(Win, gui.BasicButton, "Back");
			
			gui.Space(5);
			chkShowPower = new GuiButton(Win, gui.LittleSquareButton, string.Empty, false);
			txtShowPower = new GuiText(Win, "Show Level", col.lightgrey);
			
			gui.Space(5);
			for (int i = 0; i < 32; i++) {butX[i] = new GuiButton(Win, gui.BasicButton, string.Empty, false); txtNum[i] = new GuiText(Win, string.Empty, col.yellow, i%2 == 1, 30);}
			
			chkEnemy = new GuiButton(Win, gui.LittleSquareButton, string.Empty, false);
			txtEnemy = new GuiText(Win, "Enemy", col.lightgrey, false);
			chkFights = new GuiButton(Win, gui.LittleSquareButton, string.Empty, false);
			txtFights = new GuiText(Win, "Fights", col.lightgrey);
			chkImmobile = new GuiButton(Win, gui.LittleSquareButton, string.Empty, false);
			txtImmobile = new GuiText(Win, "Immobile", col.lightgrey, false);
			chkIgnoreNoise = new GuiButton(Win, gui.LittleSquareButton, string.Empty, false);
			txtIgnoreNoise = new GuiText(Win, "Ignore Noises", col.lightgrey);
			txtSelPower = new GuiText(Win, "Power : ", col.lightgrey, true, 420);
			
			gui.SetCurrentPos(20, 20, 10, 5, 5, false);
			txtPlacingName = new GuiText(WinTalk, string.Empty, col.yellow, true, 300);
			txtPlacingPower = new GuiText(WinTalk, string.Empty, col.yellow, true, 300);
			gui.Space(10);
			txtCharName = new GuiText(WinTalk, string.Empty, col.yellow, true, 300);
			txtCharStats = new GuiText(WinTalk, string.Empty, col.yellow, true, 300);
			new GuiText(WinTalk, "Talk", col.yellow);
			inpTalk = new GuiInput(WinTalk, col.lightgrey, 280, 23, true, true, 230);
			new GuiText(WinTalk, "Combat Talk", col.yellow);
			inpCombatTalk = new GuiInput(WinTalk, col.lightgrey, 280, 23, true, true, 230);
		}
		
		public static void CheckMouseClick()
		{			
			if (!Visible()) return;
			
			// Hover IDs are read once per call, and every check below compares them with a widget
			// ID and also needs input.mc1 or input.mc2 for an actual click.
			string butover = gui.ButtonOver;
			string textover = gui.TextOver;
			
			// i is shared by both loops below; only one of them runs per call.
			int i = 0;
			
				// Back
				if (input.mc1 && butover == butBack.ID) {EA.CurCreaturesList = null; Update();}
				
				// Groups
				if (EA.CurCreaturesList == null)
				{
					// Slot i pairs with the i-th list because Update fills butX in this same
					// order, and the i < 32 guard matches Update's 32-slot cap.
					foreach (CreaturesList list in GD.campaign.CreaturesLists)
					{
						if (i < 32 && input.mc1 && butover == butX[i].ID)
						{
							EA.CurCreaturesList = list;
							Update();
						}
						i ++;
					}
				}
				
				// Characters
				else if (EA.CurCreaturesList != null)
				{
					foreach (string creID in EA.CurCreaturesList.CreaturesID)
					{
						// Creatures with a null or unknown ID are skipped before i advances, as
						// Update also does, so a missing creature does not shift later clicks onto
						// the wrong slot.
						if (creID == null || GD.GetCreature(creID) == null) continue;
						if (i < 32 && input.mc1 && butover == butX[i].ID)
						{
							if (EA.m == EA.xCHAR)
							{
								// Place Character
								EA.CharToPlace = creID;
								// The creature's Enemy and Fights values become the starting
								// flags, which the Enemy and Fights checkboxes then toggle.
								Creature c = GD.GetCreature(creID);
								EA.CharEnemy = c.Enemy;
								EA.CharFights = c.Fights;
								// A fighting creature is never set immobile, so Immobile is
								// cleared; a non-fighting one keeps the previous Immobile setting.
								if (EA.CharFights) EA.CharImmobile = false;
								
								EA.NextSeed = 0;
								Update();
							}
							if (EA.m == EA.xBAND)
							{
								// Place Band
								if (EA.CurBand == null || input.shift)
								{
									// A new band starts when none is current or Shift is held; it
									// sits at the camera's look point flattened to 2D and is added
									// to the current map. Otherwise the creature joins the current
									// band.
									EA.CurBand = new Band();
									EA.CurBand.pos = mt.V3toV2(GD.cam.lookvec);
									GD.map.Bands.Add(EA.CurBand);
								}
								
								EA.CurBand.creIDs.Add(creID);
								
								// Finding the leader and showing the band in the editor happen
								// only when the first creature is added, so later additions do not
								// re-pick the leader.
								if (EA.CurBand.creIDs.Count == 1)
								{
									EA.CurBand.FindLeader();
									EA.CurBand.ShowInEditor(true);
								}
								
								BandsWin.Update();
							}
							if (EA.m == EA.xMODBAND)
							{
								// Add Creature to BandModel
								if (EA.CurBandModel == null || input.shift)
								{
									// With Shift held or no current model, a fresh BandModel is
									// started.
									EA.CurBandModel = new BandModel();
									BandModelWin.Update();
								}
								
								if (input.mc1 && ! input.ctrl)
								{
									// Each plain click adds 5 to this creature's weight in the
									// model: the first click stores 5 and a second click makes it
									// 10.
									if (EA.CurBandModel.Creatures.ContainsKey(creID))
									{
										EA.CurBandModel.Creatures[creID] += 5;
										BandModelWin.Update();
									}
									else
									{
										EA.CurBandModel.Creatures.Add(creID, 5);
										BandModelWin.Update();
									}
								}
								
								// Add Creature as a possible leader to BandModel
								if (input.mc1 && input.ctrl)
								{
									// A Ctrl-click registers the creature as a possible leader
									// instead of adding weight.
									EA.CurBandModel.Leaders.Add(creID);
									BandModelWin.Update();
								}
							}
						}
						// A right click jumps to where this creature is placed. The search covers
						// every map and does not stop at a match, so if several characters use
						// this creature, the last one found becomes CurChar and the camera target.
						if (butX[i] != null && input.mc2 && butover == butX[i].ID)
						{
							// If this character is placed on the map then change map and move cam to it
							foreach (Map m in GD.adventure.maps)
							{
								foreach (Char c in m.Chars)
								{
									if (c.creID == creID)
									{
										// Loading new map
										if (!object.ReferenceEquals(GD.map, m))
										{
											// A different map is queued for loading through
											// GD.MapToLoad and GD.LoadingMap rather than switched
											// here.
											GD.MapToLoad = m;
											GD.LoadingMap = true;
										}
										
										// Centering camera on char
										GD.cam.lookvec = mt.V2toV3(c.pos, 0);
										GD.cam.dist = 30;
										
										EA.CurChar = c;
										Update();
									}
								}
							}
						}
						
						i ++;
					}
				}
				
				// Show Power
				if (input.mc1)
				if (butover == chkShowPower.ID || textover == txtShowPower.ID)
					{ShowPower = ! ShowPower; Update();}
				
				// Enemy
				if (input.mc1)
				if (butover == chkEnemy.ID || textover == txtEnemy.ID)
					{EA.CharEnemy = ! EA.CharEnemy; Update();}
				// Fights
				if (input.mc1)
				if (butover == chkFights.ID || textover == txtFights.ID)
					{EA.CharFights = ! EA.CharFights; Update();}
				// Immobile
				if (input.mc1)
				if (butover == chkImmobile.ID || textover == txtImmobile.ID)
					{EA.CharImmobile = ! EA.CharImmobile; Update();}
				// Ignore Noises
				if (input.mc1)
				if (butover == chkIgnoreNoise.ID || textover == txtIgnoreNoise.ID)
					{EA.CharIgnoreNoise = ! EA.CharIgnoreNoise; Update();}
				
				
				
				// Info
				if (EA.CurChar != null)
				{
					// A character whose creature no longer resolves is removed from the editor and
					// deselected.
					if (EA.CurChar.creature == null) {EA.CurChar.RemoveInEditor(); EA.CurChar = null;}
					else
					{
					txtCharName.text = EA.CurChar.creature.Name;
					txtCharStats.text =
						"  Power " + EA.CurChar.creature.GetPower() +
						"   L " + EA.CurChar.creature.GetLevel();
					
					string oldText = EA.CurChar.TalkText;
					// The inputs are read on every call and written into the character. Update
					// runs only when the text actually changed, and it writes the same texts back
					// into the inputs.
					EA.CurChar.TalkText = inpTalk.GetText();
					if (oldText != EA.CurChar.TalkText) Update();
					
					oldText = EA.CurChar.CombatText;
					EA.CurChar.CombatText = inpCombatTalk.GetText();
					if (oldText != EA.CurChar.CombatText) Update();
					}
				}
		}// CheckMouseClick
		
		
		/// <summary>
		/// Redraws from the current state. Group mode shows each list's name with its
		/// GD.CountCharsOfGroup count; creature mode shows the group's valid creatures, unique ones
		/// in orange, with a level or a count according to ShowPower. Slots past the last entry are
		/// hidden, and the Back button is visible only inside a group.
		/// </summary>
		public static void Update()
		{	
			int i = 0;
			
			if (EA.CurCreaturesList == null)
			{
				butBack.ForceInvisible = true;
				foreach (CreaturesList list in GD.campaign.CreaturesLists)
				{
					if (i >= 32) break;
					butX[i].text = list.Name;
					butX[i].ForceInvisible = false;
					butX[i].TextColor = col.yellow;
					txtNum[i].text = GD.CountCharsOfGroup(list.Name).ToString();
					txtNum[i].ForceInvisible = false;
					i ++;
				}
				for (int j = i; j < 32; j++) {butX[j].ForceInvisible = true; txtNum[j].ForceInvisible = true;}
			}
			if (EA.CurCreaturesList != null)
			{
				butBack.ForceInvisible = false;
				foreach (string creID in EA.CurCreaturesList.CreaturesID)
				{
					Creature c = GD.GetCreature(creID);
					if (i >= 32) break;
					// Only valid creatures take a slot and advance i, the same rule
					// CheckMouseClick follows when mapping clicks.
					if (creID != null && c != null)
					{
						butX[i].text = c.Name;
						butX[i].ForceInvisible = false;
						if (c.Unique) butX[i].TextColor = col.orange; else butX[i].TextColor = col.yellow;
						if (! ShowPower) txtNum[i].text = GD.CountCharsOfCreature(c.ID).ToString();
						else txtNum[i].text = GD.GetCreature(c.ID).GetLevel().ToString();
						txtNum[i].ForceInvisible = false;
						
						i ++;
					}
				}
				for (int j = i; j < 32; j++) {butX[j].ForceInvisible = true; txtNum[j].ForceInvisible = true;}
			}
			
			// Show Power
			chkShowPower.CheckBox(ShowPower);
			// Enemy
			chkEnemy.CheckBox(EA.CharEnemy);
			// Fights
			chkFights.CheckBox(EA.CharFights);
			// Immobile
			chkImmobile.CheckBox(EA.CharImmobile);
			// Ignore Noises
			chkIgnoreNoise.CheckBox(EA.CharIgnoreNoise);
			
			
			// Filled from the creature chosen in place-character mode in CheckMouseClick.
			if (EA.CharToPlace != null)
			{
				Creature c = GD.GetCreature(EA.CharToPlace);
				txtPlacingName.text = "Placing : " + c.Name;
				txtPlacingPower.text = "Power " + c.GetPower() + "   L " + c.GetLevel();
			}
			if (EA.CurChar != null)
			{
				inpTalk.SetText(EA.CurChar.TalkText);
				inpCombatTalk.SetText(EA.CurChar.CombatText);
			}
			
			// Powers
			txtSelPower.text = string.Concat(
			"Power : ", mt.GetString(EA.SelPower), " (", EA.SelMinPow, "-", EA.SelMaxPow, ")   Level : ", (EA.SelPower-600)/125, " (", mt.GetLevel(EA.SelMinPow), "-", mt.GetLevel(EA.SelMaxPow), ")");
		}
		
		public static bool Visible()
		{
			return Win.visible;
		}

		/// <summary>
		/// Both windows follow vis, but WinTalk stays hidden whenever the bands window is visible.
		/// </summary>
		public static void MakeVisible (bool vis)
		{
			Win.visible = vis;
			WinTalk.visible = vis;
			if (BandsWin.Visible()) WinTalk.visible = false;
		}
	}

}
