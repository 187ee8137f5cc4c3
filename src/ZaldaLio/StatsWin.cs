/*
 * Builds and drives the character-profile window. init lays out a fixed grid of labels and plus
 * buttons once. Update copies the first selected party member's name, level, traits, stats and
 * skills into that grid. CheckMouseClick runs each frame to sync the name input, spend trait, stat
 * and skill points on plus-button clicks, and show hover help. All state lives in static fields,
 * so init must run before any other member touches the controls, and prevActor links the two
 * per-frame methods so they refresh when the selection changes.
 */
using UnityEngine;
using System.IO;
using System;
using GridExtensions;

namespace ZaldaLio
{
	public static class StatsWin
	{
		
		/// <summary>
		/// Root window; every control below is created as its child in init, and its visible flag
		/// is what Visible reports.
		/// </summary>
		public static GuiWindow Win;
		
		public static GuiText Name,Level,XP,NextLevel;
			/// <summary>
			/// Trait rows use indices 1 to 6 and stat rows 1 to 11, matching the stat.TraitName and
			/// stat.StatName lookups; index 0 is never filled, so each array is one longer than its
			/// row count.
			/// </summary>
			public static GuiText[] Trait = new GuiText[7];
		public static GuiText[] TraitNum = new GuiText[7];
		public static GuiButton[] butTraitPlus = new GuiButton[7];
		public static GuiText TraitPts;
		
		public static GuiText[] Stat = new GuiText[12];				
		public static GuiText[] StatNum = new GuiText[12];
		public static GuiText[] StatNum2 = new GuiText[12]; // Stat train for char
		public static GuiButton[] butStatPlus = new GuiButton[12];
		public static GuiText StatPts;
		
		/// <summary>
		/// Skill rows use indices 1 to 12; Update puts SkillList entry k-1 on row k.
		/// </summary>
		public static GuiText[] Skill = new GuiText[13];
		public static GuiText[] SkillNum = new GuiText[13];
		public static GuiButton[] butSkillPlus = new GuiButton[13];
		public static GuiButton butAddSkill;	
		public static GuiText SkillPts;
		
		public static GuiButton butClose;
				
		public static GuiInput inpName;
		
		public static GameObject TextInput;
		
		/// <summary>
		/// Actor drawn by the last Update; a mismatch with the current selection triggers name
		/// cleanup and a refresh.
		/// </summary>
		public static Actor prevActor;
		public static Actor ShownActor;
		
		public  static void init()
		{
			// Layout grid: rows are d_Y = 25 pixels apart, and columns sit at x 30 for names, 175
			// for values and 210 for plus buttons.
			int d_Y=25,d_X1=30;
			int d_X2=175;
			int d_X3= 210;
			int Yfinal = 670;
			
			int TraitYstart=140;
			int StatYstart=340;
			// Skill rows start at Yfinal, so the twelfth row lands at 670 + 12*25 = 970, inside
			// the 1000-pixel window height.
			int SkillYstart = Yfinal;
			
			
			Win = new GuiWindow("Window4",new Vector3(355,30,120),new Size(360,1000),false,false);
			
			butClose = new GuiButton(Win,gui.CloseButton,new Vector2(326,5),string.Empty,true);
			
			Name = new GuiText(Win,"Name :",new Vector2(d_X1,20),col.lightblue,70,23,23);
			inpName = new GuiInput(Win,new Vector3(110,20,20),col.white,200,23,false,26);			
			Level = new GuiText(Win,"Level",new Vector2(d_X1,65),col.lightblue,150,23,23);
			XP = new GuiText(Win,"XP",new Vector2(d_X2,65),col.lightblue,150,23,23);
			NextLevel = new GuiText(Win,"Next :",new Vector2(d_X2,90),col.lightblue,150,23,23);
			
			TraitPts = new GuiText(Win,"Trait Pts",new Vector2(d_X1,TraitYstart-5),col.lightblue,250,23,23);
			// Each row is offset by its index, so trait 3 sits at y 140 + 3*25 = 215, with its
			// plus button one pixel lower.
			for (int t=1;t<=6;t++) {
			Trait[t] = new GuiText(Win,stat.TraitName[t],new Vector2(d_X1,TraitYstart+t*d_Y),col.lightgrey,250,23,23);				
			TraitNum[t] = new GuiText(Win,"x",new Vector2(d_X2,TraitYstart+t*d_Y),col.red,150,23,23);
			butTraitPlus[t] = new GuiButton(Win,gui.PlusButton,new Vector2(d_X3,TraitYstart+1+t*d_Y),string.Empty,true);
			}
			StatPts = new GuiText(Win,"Stat Pts",new Vector2(d_X1,StatYstart-5),col.lightblue,250,23,23);
			for (int n=1;n<=11;n++) {
				Stat[n] = new GuiText(Win,stat.StatName[n],new Vector2(d_X1,StatYstart+n*d_Y),col.lightgrey,250,23,23);				
				StatNum[n] = new GuiText(Win,"x",new Vector2(d_X2,StatYstart+n*d_Y),col.red,150,23,23);
				// This second value column sits 80 pixels right of the first; Update fills it with
				// the stat's training count.
				StatNum2[n] = new GuiText(Win,"x",new Vector2(d_X2+80,StatYstart+n*d_Y),col.red,150,23,23);
				butStatPlus[n] = new GuiButton(Win,gui.PlusButton,new Vector2(d_X3,StatYstart+1+n*d_Y),string.Empty,true);
			}			
			butAddSkill = new GuiButton(Win,gui.BasicButton,new Vector2(d_X3-20,Yfinal-5),"Add Skill",true);
			SkillPts = new GuiText(Win,"Skill Pts",new Vector2(d_X1,Yfinal-5),col.lightblue,150,23,23);
			for (int i=1;i<=12;i++) {
				// Skill names start as placeholders; Update overwrites or blanks them once a
				// character is shown.
				Skill[i] = new GuiText(Win,"xxx",new Vector2(d_X1,SkillYstart+i*d_Y),col.lightgrey,200,23,23);
				SkillNum[i] = new GuiText(Win,"x",new Vector2(270,Yfinal+i*d_Y),col.red,150,23,23);
				butSkillPlus[i] = new GuiButton(Win,gui.PlusButton,new Vector2(300,Yfinal+3+i*d_Y),string.Empty,true);
			}
			// Starts hidden; since MakeVisible returns early when the state already matches,
			// nothing happens if the window was created hidden.
			MakeVisible(false);
		}
		
		
		/// <summary>
		/// Refreshes every label from the first selected character; it does nothing while hidden,
		/// and with no selection it leaves the labels as they were but still updates the portrait
		/// bars.
		/// </summary>
		public static void Update()
		{
			if (Visible()==false) {return;}
			Actor actor = party.FirstSelected();
			
			if (actor!=null && actor!=prevActor) // Update window if character changes 
			{
				// Cleanup runs only when the selection changes: dots and every character invalid
				// in file names or paths are removed from the stored name, so "Ann.B/2" becomes
				// "AnnB2", and the input box is reset to the cleaned name.
				actor.pc.Name = actor.pc.Name.Replace(".",string.Empty);
				string invalidChars = new string(Path.GetInvalidFileNameChars()) + new string(Path.GetInvalidPathChars());
				foreach (char c in invalidChars) {
					actor.pc.Name = actor.pc.Name.Replace(c.ToString(),string.Empty);
				}
				inpName.SetText(actor.pc.Name);
			}
			
			if (actor!=null)
			{
				Name.text = "Name :";
				Level.text = "Level    " + actor.pc.LevelXP;
				XP.text = "XP       " + (int)actor.pc.XP;
				// Remaining XP to the next level is the table entry for LevelXP+1 minus the
				// truncated XP, e.g. an entry of 300 with XP 250.7 shows 50.
				NextLevel.text = "Next    " + (GD.XpForLevel[actor.pc.LevelXP+1] - (int)actor.pc.XP);
				TraitPts.text = "Trait Pts :              " + actor.pc.GetTraitPts();
				StatPts.text = "Stat Pts :            " + actor.pc.GetStatPts();
				
				for (int t=1;t<=6;t++) 
				{
					TraitNum[t].text = actor.Trait[t].ToString();
				}
				// Stat rows 1 to 11 map in order to HPMax, EPMax, Att, Def, Mel, Res, Spd, Mov,
				// Per, Mag and Mfoc; the help texts in CheckMouseClick follow the same order.
				StatNum[1].text = actor.HPMax.ToString();StatNum[2].text = actor.EPMax.ToString();	StatNum[3].text = actor.Att.ToString();
				StatNum[4].text = actor.Def.ToString();StatNum[5].text = actor.Mel.ToString();	StatNum[6].text = actor.Res.ToString();
				StatNum[7].text = actor.Spd.ToString();StatNum[8].text = actor.Mov.ToString();	StatNum[9].text = actor.Per.ToString();
				StatNum[10].text = actor.Mag.ToString();StatNum[11].text = actor.Mfoc.ToString();	
				for (int n=1;n<=11;n++) 
				{
					// Shows the training count, e.g. "( +2)" for a stat trained twice; the next
					// increase of that stat costs count+1 points.
					StatNum2[n].text = "( +" + actor.pc.StatTrain[n] + ")";
				}				
				int num = 1;
				SkillPts.text = "Skill pts : " + actor.pc.GetSkillPts();
				// Skills fill rows from 1 in list order; num ends one past the last filled row, so
				// the loop below can blank the rest.
				foreach (Skill sk in actor.SkillList) 	{ 
					Skill[num].text = sk.Name;
					SkillNum[num].text = sk.Level.ToString();		
					butSkillPlus[num].ForceInvisible = false;
					num++;
				}
				for (int s=num;s<=12;s++) {
					Skill[s].text = string.Empty;
					SkillNum[s].text = string.Empty;
					// Empty rows lose their plus button, so only rows backed by a skill offer one.
					butSkillPlus[s].ForceInvisible = true;
				} 
			}
			// Runs whenever the window is visible, even with no selection.
			Portraits.UpdateBars();
			
			
			// Recorded last, so the change check above compares against the actor drawn on the
			// previous call.
			prevActor = actor;
		}
		
		
		
		
		
		/// <summary>
		/// Called each frame while the window may be open. It first syncs the name and selection,
		/// then handles clicks, then sets hover help. With no character selected it returns right
		/// after the refresh.
		/// </summary>
		public static void CheckMouseClick()
		{
			if (Visible()==false) {return;}
			// Space closes every window and clears the key flag, so the press is consumed here.
			if (input.SpaceKey==true) {gui.CloseAllWindows(); input.SpaceKey=false; return;}			
			/// 1st check for changes since last call ///
			/// ---------------------------------- ///			
			Actor actor = party.FirstSelected();
			string butOver = gui.ButtonOver;
			
			// A changed selection, including a change to none, redraws before anything else;
			// afterwards prevActor is current, so Update's name cleanup will not rerun for the
			// same actor.
			if (actor!=prevActor) {Update();}
			if (actor==null) {return;}
			
			// The input box is copied into the name on every call, and a refresh follows only when
			// the text differs; because the selection is unchanged, that Update does not strip
			// characters from typed names.
			string changeName = actor.pc.Name;
			actor.pc.Name = inpName.GetText();
			if (changeName!=actor.pc.Name) {Update();}
			
			
			/// 2nd check if a button was clicked, act accordingly ///
			/// ---------------------------------- ///
			
			if (input.mc1==true)
			{
				for (int t=1;t<=6;t++) {
					if (butOver==butTraitPlus[t].ID)
					{
						// A trait rises by one only if its cost from GetTraitPtsCost fits within
						// the free trait points; Update then redraws the new value and point
						// count.
						if ( actor.pc.GetTraitPtsCost(t) <= actor.pc.GetTraitPts() ) {actor.pc.Trait[t]++; Update();}	
					}
				}
				for (int n=1;n<=11;n++) {				
					if (butOver==butStatPlus[n].ID )
					{
						// Training a stat costs its current training count plus one, so a stat
						// trained twice needs 3 free stat points for its third step.
						if ( (actor.pc.StatTrain[n]+1) <= actor.pc.GetStatPts()  ) {
							actor.pc.StatTrain[n]++; 
							Update();
						}
					}
				}
				// Clicks are checked on skill rows 1 to 10; row i acts on SkillList entry i-1.
				for (int i=1;i<=10;i++) 
				{
					if (butOver==butSkillPlus[i].ID)
					{
						Skill sk = actor.SkillList[i-1];
						// A negative skill-point balance first takes one level back off the
						// clicked skill; the purchase check below then runs against the new
						// balance.
						if (actor.pc.GetSkillPts() < 0){sk.Level--; Update();}
						if ( actor.pc.GetSkillPts() >= actor.SkillList[i-1].cost ) {
							sk.Level++; 
							// The level is clamped to the skill's max after the increment, so a
							// click on a maxed skill leaves its level unchanged while still
							// refreshing both windows.
							if (sk.Level > sk.max) { sk.Level=sk.max; }
							Update(); SkillsWin.Update();
						}	
					}
				}
				if (butOver==butAddSkill.ID)
				{
					// Opens the skill choice list for this actor through SkillsWin.
					SkillsWin.ListSkills(actor);
					Skill sk = SkillsWin.ChooseSkill(actor);
				}
				if ( butOver==butClose.ID ) 
				{
					// Clearing mc1 consumes the click; within this call it also lets the cost
					// tooltips below run.
					gui.CloseAllWindows(); input.mc1=false;
				}
			}
			
			
			// Hover help: each trait or stat, whether by name label or plus button, shows its
			// description in HelpWin1, anchored to that row's plus button.
			string textOver = gui.TextOver;		
			if (textOver==Trait[1].ID ||  butOver==butTraitPlus[1].ID )  { HelpWin1.Display("Strength highly improves Melee Damage, and also improves other melee combat stats and is essential if you want a character to be able to fight efficiently in melee.",1,butTraitPlus[1].ID,20); } 
			if (textOver==Trait[2].ID  ||  butOver==butTraitPlus[2].ID ) { HelpWin1.Display("Stamina will improve Resistance and HPs, which will make the character harder to hurt and kill in combat. Characters with low stamina will die rapidly in melee combat.",1,butTraitPlus[2].ID,20); } 
			if (textOver==Trait[3].ID  ||  butOver==butTraitPlus[3].ID ) { HelpWin1.Display("Agility improves the ability to hit (attack) and avoid hits (defense) in combat, and also other abilities such as speed and movement. " ,1,butTraitPlus[3].ID,20); } 
			if (textOver==Trait[4].ID || butOver==butTraitPlus[4].ID  ) { HelpWin1.Display("Rapidity will give the character more speed of attack and movement rate, and also improve combat skills. ",1,butTraitPlus[4].ID,20); } 
			if (textOver==Trait[5].ID  ||  butOver==butTraitPlus[5].ID ) { HelpWin1.Display("Wisdom gives the character a good judgement, self-control, personnality and wits, which will improve many of it's stats. Perception, EPs, Magic Power and Magic Defense are influenced by wisdom, and it's a good trait to improve for characters using ranged weapons. It is also the trait that will give the most stats points overall.",1,butTraitPlus[5].ID,20); } 
			if (textOver==Trait[6].ID   || 	butOver==butTraitPlus[6].ID ) { HelpWin1.Display("Magic is the power with which the character can channel and use energy to accomplish magical feats. All characters use magic, so this trait is useful even for warriors.",1,butTraitPlus[6].ID,20); } 
			
			if (textOver==Stat[1].ID  ||     butOver==butStatPlus[1].ID )  { HelpWin1.Display("Hit Points (or HP) are the amount of damage a character can take before he falls unconcious in combat.",1,butStatPlus[1].ID,20); } 
			if (textOver==Stat[2].ID  ||     butOver==butStatPlus[2].ID )  { HelpWin1.Display("Energy Points (or EP) determine how much magic/abilities you can use in combat. A character regain EPs with time in combat (heavy armors reduce EP regain). The higher Maximum EP a character has, the faster he regains them after using magic (45 -> twice as fast as 30. Regain -> EPmax - 15).",1,butStatPlus[2].ID,20); } 
			if (textOver==Stat[3].ID  ||  butOver==butStatPlus[3].ID)  { HelpWin1.Display("Attack is the ability to hit the enemy in melee or ranged combat. The higher this number and the lower the chances that the enemy will avoid being hit. Also, high attack will improve the chances of critical hits.||At 30 attack vs 40 defense -> 35% chances to hit,|| 30 A vs 30 D -> 50%, 50 A vs 30 D -> 78%.|| This is about 1.5% chances to hit for every point.",1,butStatPlus[3].ID,20); }					 
			if (textOver==Stat[4].ID  ||  butOver==butStatPlus[4].ID)  { HelpWin1.Display("Defense is the ability to dodge or block enemy melee and ranged attacks. It is calculated against the enemy's attack stat. Also, high defense will decrease the chances to receive critical hits.||At 30 attack vs 40 defense -> 35% chances to hit,|| 30 A vs 30 D -> 50%, 50 A vs 30 D -> 78%.|| This is about 1.5% chances to hit for every point.",1,butStatPlus[4].ID,20); }				
			if (textOver==Stat[5].ID  ||  butOver==butStatPlus[5].ID)  { HelpWin1.Display("Melee Damage determine the strength of your hits. It is not the amount of direct damage you do, but is calculated with the weapon's damage and against enemy's Resistance, armor protection and particular resistances (ex. piercing res.)||At 30 Melee Damage vs 30 Resistance, with average weapons and armors : a hit does between 2 to 6 damage.|| 40 MD vs 30 R -> 3 to 8 damage|| 30 MD vs 40 R -> 1 to 4 damage",1,butStatPlus[5].ID,20); }				
			if (textOver==Stat[6].ID  ||  butOver==butStatPlus[6].ID)  { HelpWin1.Display("Resistance reduces the amount of HPs the character will lose when hit with melee or ranged weapons. It is calculated with armor protection and against enemy's Melee Damage + Weapon Damage, or Perception + Ranged weapon damage.||At 30 Melee Damage vs 30 Resistance, with average weapons and armors : a hit does between 2 to 6 damage.|| 40 MD vs 30 R -> 3 to 8 damage|| 30 MD vs 40 R -> 1 to 4 damage",1,butStatPlus[6].ID,20); }				
			if (textOver==Stat[7].ID  ||       butOver==butStatPlus[7].ID)  { HelpWin1.Display("Speed determines how fast a character acts in combat, but is mostly used to calculate melee and ranged attacks speed. It is calculated against the enemy's movement, so a fast moving character is harder to to get in position or have a good aim to hit or shoot. ||At 30 Speed vs 30 Movement, the character has 100% (normal) speed.|At 40 S vs 30 M, 130% speed.|At 30 S vs 50 M, 40% speed.",1,butStatPlus[7].ID,20); }			
			if (textOver==Stat[8].ID  ||    butOver==butStatPlus[8].ID)  { HelpWin1.Display("Movement determines how fast a character moves. High Movement helps you flee combats safely, and fast moving characters take longer to hit or shoot in a battle. Movement is calculated against speed for melee & ranged attack time.||At 30 Speed vs 30 Movement, the character has 100% (normal) speed.|At 40 S vs 30 M, 130% speed.|At 30 S vs 50 M, 40% speed.",1,butStatPlus[8].ID,20); }
			if (textOver==Stat[9].ID  ||  butOver==butStatPlus[9].ID)  { HelpWin1.Display("Perception is the degree of alertness and combat vigilence a character has, and it has multiple uses. A character's perception determines how far he can see enemies, and is essential for scouting. It also determines damage with ranged weapons, exactly as the Melee Damage stat. It also determines the rear attack area of a character : higher perception -> harder to rear attack. Finally, perception is calculated against enemy's perception for chances to make a critical hit.",1,butStatPlus[9].ID,20); }			
			if (textOver==Stat[10].ID  ||  butOver==butStatPlus[10].ID)  { HelpWin1.Display("Magic Power determines the power and effect of all the abilities/magic you use. Abilities with a constant effect power (Weakness, Stun, etc.) will have a longer effect time for higher Magic Power.",1,butStatPlus[10].ID,20); }		
			if (textOver==Stat[11].ID  ||  butOver==butStatPlus[11].ID)  { HelpWin1.Display("Magic Focus reduces abilities recovery time, acts as damage for Magic staffs and wands and reduces the enemy's power for magic/abilities used against your character. Magical damages are reduced by this stat (plus armor protection) instead of Resistance.",1,butStatPlus[11].ID,20); }		
			
			for (int t=1;t<=6;t++) {
				// Hovering a trait name adds a tooltip with its value and the text
				// GD.GetTraitStrength returns for it.
				if (textOver == Trait[t].ID ) { gui.Help(TraitNum[t].text + " : " + GD.GetTraitStrength( actor.pc.Trait[t]),20);} 
			}
			for (int n=1;n<=11;n++) {
				// Stat tooltips read the shown value from the label but pass actor.Stat[n] to
				// GD.GetStatStrength.
				if (textOver == Stat[n].ID ) { gui.Help(StatNum[n].text + " : " + GD.GetStatStrength( actor.Stat[n]),20);}  
			}
			for (int i=1;i<=10;i++) {
				// The count guard skips help for rows with no skill; here the plus button is
				// matched against textOver.
				if (textOver==Skill[i].ID || textOver==butSkillPlus[i].ID) 
				{ if( actor.SkillList.Count>=i ) { HelpWin1.Display( actor.SkillList[i-1].GetHelpDescription() ,1,butSkillPlus[i].ID,20); }}
			}
			/// don't display help if mouse still pressed ///
			/// -------------------------------------- ///
			
			if (input.mc1==false) 
			{
				for (int t=1;t<=6;t++) {
					// Trait cost comes from GetTraitPtsCost, the same value the click handler
					// checks against free points.
					if (butOver==butTraitPlus[t].ID) { gui.Help("Cost : " + actor.pc.GetTraitPtsCost(t).ToString() + " pts" ,20);}
				}
				for (int n=1;n<=11;n++) {
					// The stat cost shown is the training count plus one, matching the click rule;
					// skill rows share this loop and show either a red "Max Level" or the skill's
					// cost.
					if (butOver==butStatPlus[n].ID) { gui.Help("Cost : " + (actor.pc.StatTrain[n]+1).ToString() + " pts" ,20);}
					if (butOver==butSkillPlus[n].ID) { if (actor.SkillList[n-1].max==actor.SkillList[n-1].Level) 
					{ gui.Help( "Max Level", col.red, 20); } else {gui.Help( "Cost : " + actor.SkillList[n-1].cost + " pts" ,20);}  }
				}
			}
		}
		
		
		public static void Help()
		{
			// General guide, shown by MakeVisible whenever the window is opened.
			HelpWin.DisplayWin(false,"These windows show the character's profile. Select one character (keys 1 to 5 or click on portarait) to see it's Traits, Stats, Skills and Apprearance.||" +
			"If you have Trait points or Stat points from levels, you can use them by clicking on the + icon next to the one you want to increase. It takes one point for every point in the Trait (ex: 12 pts to raise to 12) and one stat point per stat increase (ex: 2 pts to raise to 2).|| Press the Add Skill to choose a new skill for your character. You will get a window with the skill choices and costs in Skill points. You can also increase a skill of a level by clicking on the + button, at the same cost as adding the skill.||In the window on the right, you can change the character's appearance at any time.");
		}
		
		/// Standard funcs ////----------------------
		public static bool Visible()
		{
			return Win.visible;
		}
		public static void MakeVisible(bool vis)
		{
			// No-op when the state already matches, so the guide opens only on a real change to
			// visible.
			if (Visible()==vis)
			{ return;}
			if(vis==true) {Help();}
			Win.visible=vis;
			if (vis==false) 
			{
				// Hiding the profile also hides the skills window, but only once SkillsWin has
				// created its window.
				if (SkillsWin.Win!=null) {SkillsWin.MakeVisible(false) ; }
			}
		}
		
	}
}
