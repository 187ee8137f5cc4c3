/*
 * Drives the bottom bar: quick-use slots for potions and life orbs, a silver readout, and eight
 * buttons that open other windows. init lays out six slots, names the first three items, and
 * places the buttons with gui.SetCurrentPos. Update refreshes item counts and silver from party.
 * CheckMouseClick handles button clicks, left-click targeting, right-click auto-use and hover
 * help. The buttons have no parent window, so MakeVisible and ButtonsVisible set their visibility
 * separately from Win.
 */
using UnityEngine;


namespace ZaldaLio
{
	// class for the ItemsBar window
	
	
	public static class ItemsBarWin
	{

		public static GuiWindow Win;
		
		public static GuiText Silver;
		
		
		public static GuiButton butHelpOpen;
		public static GuiButton butInventoryOpen;
		public static GuiButton butStatsOpen;
		public static GuiButton butJournalOpen;
		public static GuiButton butMapOpen;
		public static GuiButton butSpellsOpen;
		public static GuiButton butBestiaryOpen;
		public static GuiButton butMenuOpen;
		
	
		/// <summary>
		/// Indexed from 1 to match the slot arrays. Only entries 1 to 3 get a name; the rest stay
		/// null and Update skips them.
		/// </summary>
		public static string[] ItemName = new string[21];
		
		public static GuiSprite[] ItemSlot = new GuiSprite[21];
		public static GuiSprite[] ItemIcon = new GuiSprite[21];
		public static GuiText[] ItemNumber = new GuiText[21];
		
		
		// -------- functions
		public static void init()
		{
			Win = new GuiWindow("Window4", new Vector3(810,125,-10), new Size(315,85), false, true);

			
			Silver = new GuiText(Win, "", new Vector3(15,54,10), col.lightgrey, 150,23,23);

			
			//---- minibuttons
			
			for(int i=1; i<=6; i++)
			{
				// Slot i sits at x = 8 + (i - 1) * 50, so slot 1 is at 8 and slot 3 at 108. Icon,
				// background and count share that column and differ only in depth.
				ItemIcon[i] = new GuiSprite(Win, "Empty", new Vector3(8 + (i - 1) * 50,7,1), 50, 50, false, true);
				ItemSlot[i] = new GuiSprite(Win, "ButtonRectBack2", new Vector3(8 + (i - 1) * 50,7,3), 50, 50, false, true);
				ItemNumber[i] = new GuiText(Win, "", new Vector3(25 + (i - 1) * 50,25,15), col.yellow, 150,23,23);
				
			}
			
			ItemIcon[1].ChangeSprite("HealthPotionIcon");
			ItemIcon[2].ChangeSprite("EnergyPotionIcon");
			ItemIcon[3].ChangeSprite("LifeOrbIcon");
			
			ItemName[1] = "HealthPotion"; ItemName[2] = "EnergyPotion"; ItemName[3] = "LifeOrb";
			
			
			
			
			// The four GuiButton calls after this pass no position, so their placement comes from
			// this call. The second call starts another group further right.
			gui.SetCurrentPos(661, 955, -5, 0, 0, false);
			
			butHelpOpen = new GuiButton(null, gui.BasicButton, "Help (H)", true, true);
			butInventoryOpen = new GuiButton(null, gui.BasicButton, "Inventory (I)", true, true);
			butStatsOpen = new GuiButton(null, gui.BasicButton, "Characters (C)", true, true);
			butBestiaryOpen = new GuiButton(null, gui.BasicButton, "Bestiary (B)", true, true);
			
			gui.SetCurrentPos(1125, 955, -5, 0, 0, false);
			
			butJournalOpen = new GuiButton(null, gui.BasicButton, "Journal (J)", true, true);
			butMapOpen = new GuiButton(null, gui.BasicButton, "Map (M)", true, true);
			butSpellsOpen = new GuiButton(null, gui.BasicButton, "Abilities (S)", true, true);
			butMenuOpen = new GuiButton(null, gui.BasicButton, "Menu (Esc)", true, true);
			
			
			
			
			
			
			
			
		}
		
		public static void Update()
		{
			// Refreshes only indices that have an item name, which are currently 1 to 3. The count
			// text comes from party.CountItems on each call.
			for(int i=1; i<=10; i++)
			{
				if(ItemName[i] != null)
				{
					ItemNumber[i].text = party.CountItems(ItemName[i]).ToString();
				}
			}
			
			Silver.text = "Silver : " + party.Silver; Silver.Update();

			
		}
		
		
		
		
		public static bool Visible()
		{
			return Win.visible;
		}
		
		public static void MakeVisible(bool vis)
		{
			// Skips the work when the state already matches. The buttons were created with a null
			// window, so hiding Win alone would not reach them.
			if(Visible() == vis) return;
			
			
			butHelpOpen.ForceInvisible = !vis;
			butInventoryOpen.ForceInvisible = !vis;
			butStatsOpen.ForceInvisible = !vis;
			butJournalOpen.ForceInvisible = !vis;
			butMapOpen.ForceInvisible = !vis;
			butSpellsOpen.ForceInvisible = !vis;
			butBestiaryOpen.ForceInvisible = !vis;
			butMenuOpen.ForceInvisible = !vis;
			
			
			Win.visible = vis;
		}
		
		/// <summary>
		/// Shows or hides only the eight buttons and leaves Win as it is.
		/// </summary>
		public static void ButtonsVisible(bool vis)
		{
			
			
			butHelpOpen.ForceInvisible = !vis;
			butInventoryOpen.ForceInvisible = !vis;
			butStatsOpen.ForceInvisible = !vis;
			butJournalOpen.ForceInvisible = !vis;
			butMapOpen.ForceInvisible = !vis;
			butSpellsOpen.ForceInvisible = !vis;
			butBestiaryOpen.ForceInvisible = !vis;
			butMenuOpen.ForceInvisible = !vis;
			
		}
		
		
		public static void CheckMouseClick()
		{
			if(!Visible()) return;
			
			string B = gui.ButtonOver;
			
			
			// Except for Map, each button first calls gui.CloseAllWindows, so only the chosen
			// window or pair is open afterward.
			if(input.mc1 && B == butHelpOpen.ID)
			{
				gui.CloseAllWindows();
				
				HelpWin.MakeVisible(true);
			}
			
			if(input.mc1 && B == butInventoryOpen.ID)
			{
				
				gui.CloseAllWindows();
				InventoryWin.MakeVisible(true);
				EquipmentWin.MakeVisible(true);
			}
			
			if(input.mc1 && B == butStatsOpen.ID)
			{
				gui.CloseAllWindows();
				StatsWin.MakeVisible(true);
				CharCustomWin.MakeVisible(true);
			}
			
			
			
			if(input.mc1 && B == butJournalOpen.ID)
			{
				
				gui.CloseAllWindows();
				JournalWin.MakeVisible(true);
			}
			
			if(input.mc1 && B == butBestiaryOpen.ID)
			{
				
				gui.CloseAllWindows();
				BestiaryWin.MakeVisible(true);
			}
			
			if(input.mc1 && B == butMenuOpen.ID)
			{
				gui.CloseAllWindows();
				MenuWin.MakeVisible(true);
			}
			
			
			// Map toggles: a second click closes it along with the help window's second panel
			// instead of reopening it.
			if(input.mc1 && B == butMapOpen.ID)
			{
				if(MapWin.Visible())
				{
					MapWin.MakeVisible(false);
					HelpWin.MakeVisible2(false);
				}
				else
				{
					gui.CloseAllWindows();
					MapWin.MakeVisible(true);
				}
			}
			
			if(input.mc1 && B == butSpellsOpen.ID)
			{
				gui.CloseAllWindows();
				SpellsWin.MakeVisible(true);
			}
			
			
			
			
			
			if(Win.visible)
			{
				
				string S = gui.SpriteOver;
				
				bool Used = false;
				
				// Left-click only sets the pending party.playeraction for a later pick of one
				// character. Life Orb does this only outside combat.
				if(input.mc1 && gui.WindowOver == Win.ID) // left-click : give item to one character
				{

					if(S == ItemSlot[1].ID) { party.playeraction = PlayerAction.ForHelpfulItem("HealthPotion");}
					if(S == ItemSlot[2].ID) { party.playeraction = PlayerAction.ForHelpfulItem("EnergyPotion");}
					if(S == ItemSlot[3].ID) if(!party.InCombat()) { party.playeraction = PlayerAction.ForHelpfulItem("LifeOrb");}
					
				}
				
				// Works in two passes. First, every living character below 30% of max gets a
				// potion. Only if nobody qualified, the 60% pass runs. Example: with HPMax 100, a
				// character at 25 HP drinks in pass one, and someone at 50 HP does not.
				if(input.mc2 && gui.WindowOver == Win.ID) // auto use potions
				{
					if(S == ItemSlot[1].ID)
					{
						foreach(Actor C in party.chars)
						{
							if(!C.Dead && C.HP < C.HPMax * 0.3f)
							{
								C.UseItem("HealthPotion");
								Used = true; 
							}
						}
						
						// Returning here ends the whole handler for this frame, so the looser 60%
						// pass is skipped once any potion has been used.
						if(Used) return;
						
						foreach(Actor C in party.chars)
						{
							if(!C.Dead && C.HP < C.HPMax * 0.6f)
							{
								C.UseItem("HealthPotion");
								Used = true;
							}
						}
						
						if(Used) return;
					}
					
					if(S == ItemSlot[2].ID)
					{
						foreach(Actor C in party.chars)
						{
							if(!C.Dead && C.EP < C.EPMax * 0.3f)
							{
								C.UseItem("EnergyPotion");
								Used = true;
							}
						}
						
						if(Used) return;
						
						
						foreach(Actor C in party.chars)
						{
							if(!C.Dead && C.EP < C.EPMax * 0.6f)
							{
								C.UseItem("EnergyPotion");
								Used = true;
							}	
						}
						
						if(Used) return;
					}
					
					
					
					if(S == ItemSlot[3].ID)
					{
						// Revives every character whose HP is at or below 0, checking HP and not
						// the Dead flag. Nothing happens while party.InCombat() is true.
						foreach(Actor C in party.chars)
						{
							if(!party.InCombat() && C.HP <= 0)
							{
								C.UseItem("LifeOrb");
								Used = true;
							}
						}
						
						if(Used) return;
					}
					
				}
				
				

				
				// Shows hover help only when neither mouse button is pressed. During combat the
				// orb slot shows an orange warning instead.
				if(!input.mc1 && !input.mc2 && gui.WindowOver == Win.ID) // mouse over : help window appears
				{

					if(S == ItemSlot[1].ID) { gui.Help("Left-click to give to one character|Right-click to auto-give to those in need.", 20);}
					if(S == ItemSlot[2].ID) { gui.Help("Left-click to give to one character|Right-click to auto-give to those in need.", 20);}
					if(S == ItemSlot[3].ID) 
					{ 
						if(!party.InCombat()) gui.Help("Left-click to give to one character|Right-click to auto-give to those in need.", 20);
						else gui.Help("Cannot resurrect in combat", col.orange, 20);
					}

				}
			
			}
			
			
		}
		
		
		
	}
}
