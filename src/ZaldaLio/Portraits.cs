using UnityEngine;

namespace ZaldaLio
{
	public static class Portraits

	{

	/// <summary>
	/// Every per-hero array is indexed from 1 to 5 to match party.GetActor and the party order;
	/// index 0 and 6 are not filled here, except imgPortrait[0].
	/// </summary>
	public static GuiWindow[] win=new GuiWindow[7];
	public static GuiImage[] imgPortrait=new GuiImage[7];// changing for each player
	public static GuiText[] txtAction=new GuiText[7];
		public static GuiText[] txtInjuries=new GuiText[7];
		public static GuiText[] txtFatigue=new GuiText[7];
	public static GuiSprite[] sprSelected=new GuiSprite[7]; //changing for each player
	public static GuiSprite[] HPBar=new GuiSprite[7];
	public static GuiSprite[] HealthPotion=new GuiSprite[7];
			public static GuiText[] HealthPts=new GuiText[7]; // changing
	public static GuiSprite[] EPBar=new GuiSprite[7]; // changing
	public static GuiSprite[] EnergyPotion=new GuiSprite[7];
			public static GuiText[] EnergyPts=new GuiText[7];
	/// <summary>
	/// Only columns 0 to 11 of the spell arrays and 1 to 3 of the weapon arrays are created in
	/// init.
	/// </summary>
	public static GuiButton[,] SpellBut=new GuiButton[7,20]; // changing
	public static GuiSprite[,] AutoSpellSpr=new GuiSprite[7,20];

	public static GuiSprite[,] WeaponSpr=new GuiSprite[7,5];
			public static GuiText[,] WeaponLevel=new GuiText[7,5];

	public static GuiSprite[,] SelWeaponSpr=new GuiSprite[7,5];

		public static GuiWindow[] HPpanel=new GuiWindow[7];
		public static GuiSprite[] HPbar=new GuiSprite[7];
		public static GuiText[] HPtext=new GuiText[7];
		public static GuiText[] injurytext=new GuiText[7];

	
		public static Size hpsz=new Size(60,6);
		public static int hpbrd=1; // border of about 1 pixel
		public static bool HPnum=false;


		public static float HelpTimer=0;
		public static string TimerName=string.Empty;

		public static bool Shown=false;

		/// <summary>
		/// Removes only windows 1 to 5; the arrays still hold the old references until init runs
		/// again.
		/// </summary>
		public static void Reset()
			{
					for (int i=1; i<=5; i++)
					{
							gui.RemoveWindow(win[i]);
					}
			}


		/// <summary>
		/// Builds all five windows whatever the party size; windows for empty places are hidden
		/// later in Update and MakeVisible.
		/// </summary>
		public static void init()
			{

				if (!party.SmallPortraits)
				{
				for (int i=1; i<=3; i++)
				{
					win[i]=new GuiWindow("Window4",new Vector2(10,20+(i-1)*280),new Size(250,262),false);
				}
				for (int i=4; i<=5; i++)
				{
					win[i]=new GuiWindow("Window4",new Vector2(270,20+(i-4)*280),new Size(250,262),true);
				}
				for (int hh=1; hh<=5; hh++)
				{
					sprSelected[hh]=new GuiSprite(win[hh],"ButtonRectBack2",new Vector3(8,8,20),84,84,false); // sprite behind portrait
// create the portrait image
					imgPortrait[hh]=new GuiImage(win[hh],new Vector3(14,14,40),new Size(72,72));

					int magasize=gui.SpellButtonSmall.size.x;
					int magesize=gui.SpellButtonSmall.size.y;
	//====HP EP BARS
            HealthPotion[hh]=new GuiSprite(win[hh],"HealthPotionIcon",new Vector3(101,15,30),30,30,false);
                      HealthPotion[hh].sound = true;
            EnergyPotion[hh]=new GuiSprite(win[hh],"EnergyPotionIcon",new Vector3(101,46,30),30,30,false);
                      EnergyPotion[hh].sound = true;


			HPBar[hh]=new GuiSprite(win[hh],"Bar2",new Vector3(102,15,20),120,30,false);
                    HPBar[hh].color = col.darkred;
            		HPBar[hh].sound = true;
			EPBar[hh]=new GuiSprite(win[hh],"Bar2",new Vector3(102,46,20),120,30,false);
                    EPBar[hh].color = col.darkblue;
            EPBar[hh].sound = true;
			
HealthPts[hh]=new GuiText(win[hh],"0" ,new Vector3(137,19,40),col.pink,80,20,20);
                    HealthPts[hh].clickable = false;
                      EnergyPts[hh]=new GuiText(win[hh],"0" ,new Vector3(137,50,40),col.lightblue,80,20,20);
                        EnergyPts[hh].clickable = false;
// INJURIES
			txtInjuries[hh]=new GuiText(win[hh],string.Empty,new Vector3(12,90,30),col.orange,240,20,20);


					
					// AutoSpellSpr is laid out before SpellBut from the same starting point, so
					// each marker sits under its button at a lower depth (50 against 30). The
					// boolean ends a row after every fourth item, giving a 4x3 grid of 12 slots.
					gui.SetCurrentPos(10,115,50,2,2,true);
					for(int i=0;i<12;i++)
					{
					AutoSpellSpr[hh,i]=new GuiSprite(win[hh],"ButtonRectBack4",((i%4)!=3),magasize,magesize,false,false);
					}

					gui.SetCurrentPos(10,115,30,2,2,true);
					for(int i=0;i<12;i++)
					{
					SpellBut[hh,i]=new GuiButton(win[hh],gui.SpellButtonSmall,string.Empty,((i%4)!=3),true);
					}




					// The selection frame and the weapon icon share one start point so frame j and
					// icon j line up; the frame is drawn behind (depth 50 against 30).
					gui.SetCurrentPos(195,100,50,2,2,true);
					for (int i=1; i<=3; i++)
					{
					SelWeaponSpr[hh,i]=new GuiSprite(win[hh],"ButtonRectBack3",true,45,45,false);
              			WeaponLevel[hh,i]=new GuiText(win[hh],string.Empty,Vector3.zero,col.yellow,30,16,16);
              			
					}



					gui.SetCurrentPos(195,100,30,2,2,true);
					for (int i=1; i<=3; i++)
					{
					WeaponSpr[hh,i]=new GuiSprite(win[hh],"Empty",true,45,45,false);
					}


				} // End of for (int hh=1:hh<=5;hh++)

				// Placed off screen with no parent window.
				imgPortrait[0]=new GuiImage(null,new Vector3(-500,-500,40),new Size(72,62));

				// Clears the flag so each portrait is drawn again.
				foreach(Actor member in party.chars)
				{
					member.PortraitDone=false;
				}

				Update();

			} //end of if (!party.SmallPortraits)

////// START OF SMALL FORMAT ///////////////////////////////
			if (party.SmallPortraits)
			{
				for (int i=1; i<=5; i++)
				{
					win[i]=new GuiWindow("Window4",new Vector2(10,10+(i-1)*214),new Size(250,210),false);
				}
////// FOR ////////////////////////////////////////
				for (int hh=1; hh<=5; hh++)
				{
					sprSelected[hh]=new GuiSprite(win[hh],"ButtonRectBack2",new Vector3(8,8,20),62,58,false); // sprite behind portrait
// create the portrait image
					imgPortrait[hh]=new GuiImage(win[hh],new Vector3(13,13,40),new Size(52,48));

	//====HP EP BARS
			HealthPotion[hh]=new GuiSprite(win[hh],"HealthPotionIcon",new Vector3(78,12,30),26,26,false);
                      HealthPotion[hh].sound = true;
			EnergyPotion[hh]=new GuiSprite(win[hh],"EnergyPotionIcon",new Vector3(78,39,30),26,26,false);
                      EnergyPotion[hh].sound = true;

			HPBar[hh]=new GuiSprite(win[hh],"Bar2",new Vector3(82,12,20),80,26,false);
                    HPBar[hh].color = col.darkred;
                      HPBar[hh].sound = true;
			EPBar[hh]=new GuiSprite(win[hh],"Bar2",new Vector3(82,39,20),80,26,false);
                    EPBar[hh].color = col.darkblue;
                        EPBar[hh].sound = true;
			
HealthPts[hh]=new GuiText(win[hh],"35" ,new Vector3(111,15,40),col.pink,80,18,18);
                    HealthPts[hh].clickable = false;
                    EnergyPts[hh]=new GuiText(win[hh],"35" ,new Vector3(111,43,40),col.lightblue,80,18,18);
					EnergyPts[hh].clickable = false;
// INJURIES
			txtInjuries[hh]=new GuiText(win[hh],string.Empty,new Vector3(12,63,30),col.orange,240,16,23);


					
					// The small layout uses zero spacing, and markers and buttons again start at
					// the same point so they overlap.
					gui.SetCurrentPos(10,85,40,0,0,true);
					for(int i=0;i<12;i++)
					{
					AutoSpellSpr[hh,i]=new GuiSprite(win[hh],"ButtonRectBack4",((i%4)!=3),55,30,false,false);
					} // end for (int i=0;..)

					gui.SetCurrentPos(10,85,40,0,0,true);
					for(int i=0;i<12;i++)
					{
					SpellBut[hh,i]=new GuiButton(win[hh],gui.SpellButtonVerySmall,string.Empty,((i%4)!=3),true);
					} // end for (int i=0;..)


					for (int i=1; i<=3; i++)
					{
					// Weapon places are placed by hand here: 45 pixels apart from y = 62, with the
					// icon offset 3 and 4 pixels inside its frame.
					SelWeaponSpr[hh,i]=new GuiSprite(win[hh],"ButtonRectBack3",new Vector3(190,17+i*45,20),45,45,false);
					WeaponSpr[hh,i]=new GuiSprite(win[hh],"Empty",new Vector3(193,21+i*45,10),40,40,false);
              		WeaponLevel[hh,i]=new GuiText(win[hh],string.Empty,Vector3.zero,col.yellow,23,13,13);              			
					} // end for (int i=1;...)



				} // End of for (int hh=1;...)
//////// END OF FOR  ///////////////////////////////////////////

				foreach(Actor member in party.chars)
				{
					member.PortraitDone=false;
				}

				Update();
			} //End of if (party.SmallPortraits)
	} //End of void init()

		/// <summary>
		/// Returns early when init has not run yet. Relies on party.chars order matching window
		/// index, starting at 1.
		/// </summary>
		public static void UpdateBars()
		{
		if (win[1]==null) return;
                int temp=0;

                foreach (Actor member in party.chars)
		{
			temp++;
			
//===== HP/EP bars in FULL portraits
			if (!party.SmallPortraits)
			{

				// Bar width is 1.75 pixels per point plus a 30 pixel base so the bar never shrinks
				// below the potion icon; for example 40 HP gives 70+30 = 100 wide. Negative HP is
				// clamped to 0 so the width stays at least 30.
				int asize = ( int ) ( member.HP * 1.75f );
				if (asize < 0) asize=0;
				int bsize = ( int ) ( member.EP * 1.75f );
				if (bsize < 0) bsize=0;

                HPBar[temp].size = new Size(asize + 30, 30);
				HPBar[temp].Update();
				EPBar[temp].size = new Size(bsize + 30, 30);
				EPBar[temp].Update();


			} // end of full portraits HP bars


//===== HP/EP bars in SMALL portraits


			if (party.SmallPortraits)
			{

				// Small format uses 1.5 pixels per point over a 26 pixel base; for example 40 HP
				// gives 60+26 = 86 wide.
				int asize = ( int ) ( member.HP * 1.5f );
				if (asize < 0) asize=0;
				int bsize = ( int ) ( member.EP * 1.5f );
				if (bsize < 0) bsize=0;

                HPBar[temp].size = new Size(asize + 26, 26);
				HPBar[temp].Update();
				EPBar[temp].size = new Size(bsize + 26, 26);
				EPBar[temp].Update();

			} // end of small portraits HP bars







//===== Updating the spell buttons
			for (int i=0;i<12;i++)

			{
				// A slot still cooling down shows the countdown instead of the spell icon.
				if (member.SlotTime[i+1]>0)

				{

				// SlotTime is read as milliseconds and shown as whole seconds rounded up; for
				// example 2500 gives 2/1000+1 = 3, and 1 ms still shows 1.
				SpellBut[temp,i].text=( ( ( int ) member.SlotTime[i+1] / 1000) + 1).ToString();
									SpellBut[temp,i].Update();


				}

				else 
				{
				if (member.pc.SlotSpell[i + 1] != null)
					{
if (party.SmallPortraits) SpellBut[temp, i].SpellButtonVerySmall(member.pc.SlotSpell[i + 1], true);
						else SpellBut[temp, i].SpellButtonSmall(member.pc.SlotSpell[i + 1], true);
					}
					else
						{
						SpellBut[temp,i].EmptySpell();
						}
				}

			} // end of for

//===== Updating the health and energy text
					    HealthPts[temp].text=mt.GetString(mt.Round(mt.Clamp(member.HP,0,member.HPMax)))+"/"+member.HPMax;
						EnergyPts[temp].text=mt.GetString((int)member.EP)+"/"+member.EPMax;

				// CHANGING THE WINDOW COLOR DEPENDING ON HP RATIO
					if (member.HP >= member.HPMax * 0.6f) { win[temp].panel.GO.GetComponent<UISprite>().color = col.Port100; win[temp].Update(  false ); };
					// Below 60% HP this also asks for the healing tutorial, so it fires on every
					// bar refresh while the hero stays low.
					if (member.HP < member.HPMax * 0.6f) { win[temp].panel.GO.GetComponent<UISprite>().color = col.Port60; win[temp].Update(  false ); TutoWin.TutoDelay("HealingCharacter",10); };
					if (member.HP > 0 && member.HP < member.HPMax * 0.3f) { win[temp].panel.GO.GetComponent<UISprite>().color = col.Port30; win[temp].Update(  false ); };
					if (member.HP <= 0 ) { win[temp].panel.GO.GetComponent<UISprite>().color = col.Port0; win[temp].Update(  false ); };


			// INJURIES
					if (member.statinjuries>0 && member.ignoredinjuries == 0) txtInjuries[temp].text="Injured : -"+member.statinjuries + " to all stats";
					if (member.statinjuries == 0 && member.ignoredinjuries > 0) txtInjuries[temp].text = "Injured : " + member.ignoredinjuries + " ignored.";
					if (member.statinjuries>0 && member.ignoredinjuries > 0) txtInjuries[temp].text = "Injured : -" + member.statinjuries + " all stats, " + member.ignoredinjuries + " ignored.";
					if (member.statinjuries == 0 && member.ignoredinjuries == 0) txtInjuries[temp].text = string.Empty;

		if (member.Dead) txtInjuries[temp].text = "Dead";



		} // end of foreach (Actor member in party.chars)

		} //// end of void UpdateBars


//// UPDATE SELECT : sprite behind the portrait of selected characters ///
		public static void UpdateSelect()
		{

		int temp=0;
		foreach (Actor member in party.chars )
		{
			temp++;
			
			member.MakeBasesColor();

			if (member.selected) sprSelected[temp].ChangeSprite("ButtonRectBack2");
				else sprSelected[temp].ChangeSprite("Empty");
					
		} // End of Foreach

		} // End of void UpdateSelect 

		/// <summary>
		/// AutoSpell values: 0 = off, 1 = on at the start of combats (golden), 2 = cast when
		/// possible (light grey). Empty slots always show no marker.
		/// </summary>
		public static void UpdateAutoSpells()
		{

			for (int ii=1;ii<=party.chars.Count;ii++)
			{

				Actor ch1=party.GetActor(ii);
			for (int j=0;j<12;j++)
			{
				if (ch1.pc.SlotSpell[j+1]!=null)
				{
					// Spell off
					if (ch1.pc.AutoSpell[j+1]==0) 
						{
							AutoSpellSpr[ii,j].ChangeSprite("Empty");
							AutoSpellSpr[ii,j].Update();
						}

						// Spell on normal
					if (ch1.pc.AutoSpell[j+1]==1) 
					{
							AutoSpellSpr[ii,j].ChangeSprite("ButtonRectBack4");
							AutoSpellSpr[ii,j].color=col.golden;
							AutoSpellSpr[ii,j].Update();
					}

						// Spell on forced
					if (ch1.pc.AutoSpell[j+1]==2) 
						{
						AutoSpellSpr[ii,j].ChangeSprite("ButtonRectBack4");
							AutoSpellSpr[ii,j].color=col.lightgrey;
							AutoSpellSpr[ii,j].Update();
						}



				} // End of spell slot not empty

				if (ch1.pc.SlotSpell[j+1]==null) 
					{
						AutoSpellSpr[ii,j].ChangeSprite("Empty");
						AutoSpellSpr[ii,j].Update();
					}


				
			} // End of for (int j=0;j<12;j++)

			} // End of for (int ii)


		} ////  end of void UpdateAutoSpells ()

		/// <summary>
		/// Shown decides visibility for real heroes; windows past the party size are hidden
		/// afterwards, so that hiding wins. Bars, auto markers and selection are then refreshed in
		/// that order.
		/// </summary>
		public static void Update()
		{
		if (win[1]==null) return;
		int temp=0;
		foreach (Actor member in party.chars)
		{
			temp++;

win[temp].visible=Shown;

// Setting Equipment icons


		for (int i=1; i<=3; i++)
			{
			// The level text is set even for an empty weapon place; it receives the null weapon.
			WeaponLevel[temp,i].IconText(WeaponSpr[temp,i],member.wpn[i,1]);
			if (member.wpn[i,1]!=null) WeaponSpr[temp,i].ChangeSprite(member.wpn[i,1].GetIconName());
				else  WeaponSpr[temp,i].ChangeSprite("Empty");
			// Only the weapon in use gets the highlighted frame; UsedWeapon 0 highlights none.
			if (member.UsedWeapon==i) SelWeaponSpr[temp,i].ChangeSprite("ButtonRectBack2");
			else SelWeaponSpr[temp,i].ChangeSprite("Empty");
			}


			} // End of foreach (Actor member in char)

			for (int i=1; i<=5; i++)
			{
			if (party.chars.Count<i) {win[i].visible=false;}// hiding the windows of missing characters
			}	

		UpdateBars();

		UpdateAutoSpells();
		
		

		UpdateSelect();


		
		} // END OF VOID UPDATE

		public static void MakeVisible(bool vis)
		{
			if (win[1]==null) return;
			// Does nothing when the state is unchanged, so repeated calls do not touch the
			// windows.
			if (Visible()==vis) return;
			Shown=vis;
			for (int i=1;i<=5;i++) // all groupwindows
			{
				if (party.chars.Count >=i) win[i].visible=vis; else win[i].visible=false;// for all the missing portraits, they are set to invisible
			} // End of for
		} // End of MakeVisible ()

		public static bool Visible()
		{
		return Shown;
		} // End of bool Visible

		/// <summary>
		/// Handles hover and clicks on the portraits. GameMode 0 only allows selection, tips and
		/// right-click toggles; GameMode 1 also allows potions and spells.
		/// </summary>
		public static void CheckMouseClick()
		{
		if (win[1]==null) return;
		if (!Visible()) return;
		string winOver=gui.WindowOver;
		string sprOver=gui.SpriteOver;
		string imgOver=gui.ImageOver;
		string butOver=gui.ButtonOver;


		if (GD.GameMode==0)
		{

			if (input.mc1 && winOver!=null)
			{
				for (int i=1;i<=party.chars.Count;i++)
				{
					// Clicking anywhere on a hero's window in mode 0 selects only that hero.
					if (winOver==win[i].ID) party.SelectOnly(i);
				} // End of for
	
			} // End of if(input.mc1 && winOver!=null)


		} // End of if(GD.GameMode==0)


		if (GD.GameMode==0 || GD.GameMode==1)
		{
	
			
	Actor ch1;

			// With no left click, hovering shows tips; the break on the first matching condition
			// stops the spell loop so only one reason is shown.
			if (!input.mc1 && winOver!=null)
			{

				for (int i=1;i<=party.chars.Count;i++)
				{
				 ch1=party.GetActor(i);

					if (GD.GameMode == 1)
					{
						if (sprOver == HealthPotion[i].ID) gui.Help("Click to use Health Potion", 20, true);
						if (sprOver == EnergyPotion[i].ID) gui.Help("Click to use Energy Potion", 20, true);
						if (sprOver == HPBar[i].ID) gui.Help("HP " + mt.Round(ch1.HP) + "/" + ch1.HPMax + "   (click to use potion)", 20, true);
						if (sprOver==EPBar[i].ID) gui.Help("EP "+(int)ch1.EP+"/"+ch1.EPMax+"   (click to use potion)",20,true);
					}

				for (int j=0;j<12;j++)
				{

					if (ch1.pc.SlotSpell[j + 1] != null && butOver == SpellBut[i, j].ID)
					{

						Spell local_spell = ch1.pc.SlotSpell[j + 1];

						HelpWin1.Display(local_spell.GetDescription(false), 1, SpellBut[i, j].ID, 50);


						if (GD.GameMode == 1)
						{

							if (ch1.pc.SlotSpell[j + 1].Ranged == true && ch1.Ranged == false) { gui.Help("Ranged wpn only", 20, true); break; }
							if (local_spell.Melee == true && ch1.Ranged == true) { gui.Help("Melee wpn only", 20, true); break; }
							if (local_spell.special.Contains("Backstab") && ch1.EquipedW[1]!=null && ch1.EquipedW[1] != null && !ch1.EquipedW[1].model.wpn.Backstab) { gui.Help("Dagger or short sword only", 20, true); break; }
							if (ch1.Dead) { gui.Help("Dead", col.red, 20, true); break; }
							if (ch1.CheckEffect("Stunned", 0) != null) { gui.Help("Stunned", col.red, 20, true); break; }
							if (ch1.CheckEffect("Provoked", 0) != null) { gui.Help("Provoked", col.red, 20, true); break; }


						}


						// The cost line is yellow when affordable and red otherwise; the break
						// makes the red one print only when EP is too low.
						if (ch1.GetEPcost(local_spell) <= ch1.EP)
						{
							gui.Help(local_spell.ShownName + " " + ch1.GetEPcost(local_spell) + "/" + (int)ch1.EP, 20, true);
							break;
						}
						gui.Help(local_spell.ShownName + " " + ch1.GetEPcost(local_spell) + "/" + (int)ch1.EP, col.red, 20, true);

					} // end of spells

				} // End of for (int j=0;j<12;j++)

				for (int j=1;j<=3;j++)
				{
					if (ch1.wpn[j,1]!=null && sprOver==SelWeaponSpr[i,j].ID) { gui.Help(ch1.wpn[j,1].EquipString() ,20,false); HelpWin1.Display(ch1.wpn[j,1],SelWeaponSpr[i,j].ID,20); }
				}


				} // End of for (int i=1;i<=party.chars.Count;i++)


			} // End of if (!input.mc1)


			if (input.mc1 && winOver!=null)
			{
				for (int i=1;i<=party.chars.Count;i++)
				{
				ch1=party.GetActor(i);

//=============================================================== HEALTH AND ENERGY POTIONS
					if (GD.GameMode==1)
					{


						if (GD.ActivePotions)
						{
							if (sprOver == HPBar[i].ID  || sprOver == HealthPotion[i].ID) ch1.UseItem("HealthPotion");
							if (sprOver == EPBar[i].ID  || sprOver == EnergyPotion[i].ID) ch1.UseItem("EnergyPotion");	
						} // End of if Active Potions


						if (GD.ActiveSelection)
						{
				// Changing the mouse click on party portrait for 1 or shift+click
				if (party.playeraction==null  && imgOver==imgPortrait[i].ID && input.shift==true)
					{
						party.XSelect(i);
					}

				if (party.playeraction == null && imgOver == imgPortrait[i].ID && input.shift == false)
					{
						party.SelectOnly(i);
					} //End of if
				} // End of if Active Selection

					} // End of if GameMode==1

//=============================================================== END OF HEALTH AND ENERGY POTIONS


 






		if (party.dragequip!=null && party.dragequip.model.type==1 ) // main wpn
		{
			
			for (int j=1;j<=3;j++)
			{
				// Dropping and no wpn yet
				if (sprOver==SelWeaponSpr[i,j].ID  && ch1.wpn[j,1]==null)
				{
					if (party.InCombat())
						    {
						    gui.Help("CANNOT change in combat",col.orange,20,false);
						// Returns from the whole handler, so no other click logic runs this frame.
						return;
					    }
				    // Unequipping first removes the old bonuses before the place changes, so
				    // bonuses do not stack.
				    if (ch1.UsedWeapon==j) ch1.UnequipWeapon();	// so it doesnt pile up wpn bonuses
				    ch1.wpn[j,1]=party.dragequip;
				    party.dragequip=null;
				    // When the hero had no weapon in use, the dropped one becomes the active
				    // weapon.
				    if (ch1.UsedWeapon==0) {ch1.UsedWeapon=j; ch1.EquipWeapon(j);} // First Weapon
				    
				    EquipmentWin.Update();
				    Update();
				    return;
				} // end of switching empty

				// dropping and a wpn already present on this position
					if (sprOver==SelWeaponSpr[i,j].ID && ch1.wpn[j,1]!=null)
				    {
					if (party.InCombat())
						    {
						    gui.Help("CANNOT change in combat",col.orange,20,false);
						return;
					    }
				    if (ch1.UsedWeapon==j) ch1.UnequipWeapon();
				    // The weapon already here goes back to the drag so it is swapped, not lost; it
				    // is re-equipped only when this place was the one in use.
				    equip temp=ch1.wpn[j,1];
				    ch1.wpn[j,1]=party.dragequip;
				    if (ch1.UsedWeapon==j) ch1.EquipWeapon(j);
				    party.dragequip=temp;
				    
				    Update();
				    EquipmentWin.Update();
				    return;
				    }  // end of switching filled


			} // End of for (int j=1;j<=3;j++)
		} // End of if(dragequip...) // giving equipment to actor
					
			
			// Equipping equipments by clicking 
		for (int j=1;j<=3;j++)
			{
				// A plain click on a filled place makes that weapon the active one.
				if (ch1.wpn[j,1]!=null && sprOver==SelWeaponSpr[i,j].ID)
					{
					ch1.EquipWeapon(j);
					Update();
					}
			}

//==================================================================Action bar (Spells) clicking


					if (GD.GameMode==1)
					{


				for (int j=0;j<12;j++)
				{

					Spell local_spell = ch1.pc.SlotSpell[j + 1];

					if (ch1.pc.SlotSpell[j + 1] != null && butOver == SpellBut[i, j].ID)
					{

						if (GD.ActiveSpells)
						{
							if (local_spell.Ranged == true && ch1.Ranged == false) { gui.Help("Ranged wpn only", 40, true); break; }
							if (local_spell.Melee == true && ch1.Ranged == true) { gui.Help("Melee wpn only", 40, true); break; }
							if (local_spell.special.Contains("Backstab") && ch1.EquipedW[1] != null && !ch1.EquipedW[1].model.wpn.Backstab) { gui.Help("Dagger or shortsword only", 40, true); break; }


							// The cast needs the hero alive, enough EP, the cooldown over and not
							// stunned or provoked; the else branch reports the first reason that
							// fails, in this order.
							if (ch1.Dead == false && ch1.EP >= ch1.GetEPcost(local_spell) && ch1.SlotTime[j + 1] <= 0 && ch1.CheckEffect("Stunned", 0) == null && ch1.CheckEffect("Provoked", 0) == null)
							{


								// Spells with a target wait for a target pick through
								// playeraction; others are cast at once.
								if (local_spell.TargetType > 0)
								{
									party.playeraction = PlayerAction.ForSpell(ch1, local_spell);
								}

								else
								{
									if (local_spell.Category == "Combat")
									{
										// Combat spells name the current target in the order log.
										OrdersWin.AddOrder(ch1.Name + " attacks " + ch1.Target.Name + " with " + local_spell.ShownName, col.orange);
									}
									else
									{
										OrdersWin.AddOrder(ch1.Name + " casts " + local_spell.ShownName, col.lightcyan);
									}

									ch1.BeginCast(local_spell); // Effect of the spell on oneself
								}
							}
							else
							{
								if (ch1.Dead == true) { snd.Play("Error", 1); OrdersWin.AddOrder(ch1.Name + " cannot cast " + local_spell.ShownName + " - Dead", col.red); break; }
								if (ch1.SlotTime[j + 1] > 0) { snd.Play("Error", 1); OrdersWin.AddOrder(ch1.Name + " cannot cast " + local_spell.ShownName + " - Cooldown not finished", col.red); break; }
								if (ch1.EP < ch1.GetEPcost(local_spell)) { snd.Play("Error", 1); OrdersWin.AddOrder(ch1.Name + " cannot cast " + local_spell.ShownName + " - EP too low (" + (int)ch1.EP + "/" + ch1.GetEPcost(local_spell) + " needed)", col.red); break; }
								if (ch1.CheckEffect("Stunned", 0) != null) { snd.Play("Error", 1); OrdersWin.AddOrder(ch1.Name + " cannot cast " + local_spell.ShownName + " - Stunned", col.red); break; }
								if (ch1.CheckEffect("Provoked", 0) != null) { snd.Play("Error", 1); OrdersWin.AddOrder(ch1.Name + " cannot cast " + local_spell.ShownName + " - Provoked", col.red); break; }



							} // End of else if not Dead and ...



						} // End of if (GD.ActiveSpells)


					} // End of if (ch1.pc.SlotSpell[j+1]!=null && butOver==SpellBut[i,j].ID)


				} // End of for (int j=0;j<12;j++)

					} // End of if(GameMode==1)

			} // End of for (int i=1;i<=party.chars.Count;i++)

			} // End of if (input.mc1 && winOver!=null)
//==================================================================AUTO Spells


					if (input.mc2 && winOver!=null && party.playeraction==null &&  GD.ActiveAutoSpells) 
					{

					for (int i=1;i<=party.chars.Count;i++)
					{
					ch1=party.GetActor(i);

						if (GD.ActiveAutoSpells)
						{

						for (int j=0;j<12;j++)
						{
							Spell spell1=ch1.pc.SlotSpell[j+1];
							if (spell1!=null && butOver == SpellBut[i,j].ID)
							
							{

							if (spell1.Auto)
							{
						// Consumes the right click so it toggles only one slot per click.
						input.mc2=false;
							    // forcing the spell => used even in town/light/etc...
								ch1.pc.AutoSpell[j+1]++;
								if (ch1.pc.AutoSpell[j+1]==1)
								{
								OrdersWin.AddOrder(ch1.pc.Name+" Automated "+spell1.ShownName+" : Start of combats",col.golden);
								}

								if (ch1.pc.AutoSpell[j+1]==2)
								{
								OrdersWin.AddOrder(ch1.pc.Name+" Automated "+spell1.ShownName+" : Cast when possible",col.golden);
								}
								if (ch1.pc.AutoSpell[j+1]>2) // here we cycle to normal forcing
								{
								ch1.pc.AutoSpell[j+1]=0;
								}
								if (ch1.pc.AutoSpell[j+1]==0)
								{
								OrdersWin.AddOrder(ch1.pc.Name+" removed "+spell1.ShownName+" automation",col.golden);
								}


								UpdateAutoSpells();

							} // End if // Spell is Auto
							else // Unused autocast
							{
							
								// Spells that cannot be automated are kept at 0.
								ch1.pc.AutoSpell[j+1]=0;


								UpdateAutoSpells();
							}

							} // End if // the button is the good one




						} // End of for (int j=0;j<12;j++)

						} // End of if GD.ActiveAutoSpells ==true

					} // End of for (int i=1;i<=party.chars.Count;i++)

					} // End if Auto spells and button 2

		} // End of if (GD.GameMode==0 || GD.GameMode==1)

		} // END of VOID


	} // End CLASS
} //end NAMESPACE
