/*
 * Builds up to five character cards for party creation and refreshes them from party data. Each
 * card shows a name, a level, six traits, up to eight skills, nine spell slots, weapon and armor
 * icons and a portrait. CheckMouseClick drives the flow: it builds one pending portrait per call,
 * runs Update when PartyCreateInterface.UpdateShowWins is set, and on a left click over a card
 * makes that character the one being edited. MakePortraits clears every PortraitDone flag so the
 * portraits are rebuilt over the following calls.
 */
using UnityEngine;

namespace ZaldaLio
{
	/// <summary>
	/// GUI interface visible while creating a party
	/// </summary>
	public static class PartyShowWin
	{
		public static GuiWindow[] CharWin = new GuiWindow[6];
		public static GuiImage[] Portrait = new GuiImage[7];
		public static GuiSprite[] sprPortrait = new GuiSprite[7];
		public static GuiText[] Name1 = new GuiText[6];
		public static GuiText[] Level = new GuiText[6];

		public static GuiText[,] Traits1 = new GuiText[6,7];
		public static GuiText[,] TraitsNum1 = new GuiText[6,7];
		
		public static GuiText[,] Skill1 = new GuiText[6,10];
		public static GuiText[,] SkillNum1 = new GuiText[6,10];
		
		public static GuiButton[,] SpellBut = new GuiButton[6,13];
		
		public static GuiSprite[] sprArm = new GuiSprite[6];
		public static GuiSprite[] sprWpn = new GuiSprite[6];
		public static GuiText[] WpnLvlTxt = new GuiText[6];
		public static GuiText[] ArmLvlTxt = new GuiText[6];

		public static string CurrentPreview = string.Empty;

		/// <summary>
		/// Init the interface, create all parts
		/// </summary>
		public static void init()
		{
		// Only indices 1 to 5 are filled here, matching the 1-based party.CreateChar.
		for (int c=1;c<=5;c++) //5 times
		{
			// Cards stack 200 apart, so card 3 starts at y = 20 + 2*200 = 420.
			CharWin[c] = new GuiWindow("Window4", new Vector3(1250f,20+(c-1)*200,200f),new Size(665,195),false,false);
			Name1[c] = new GuiText(CharWin[c], string.Empty, new Vector3(25f, 7f, 10f),col.lightblue, 220, 28,28);
			Portrait[c] = new GuiImage(CharWin[c], new Vector3(14,40,10), new Size(120,120));
			Level[c] = new GuiText(CharWin[c], "Level 1", new Vector3(40f, 162f, 10f),col.yellow, 120, 24,24);
			
			sprPortrait[c] = new GuiSprite(CharWin[c], "ButtonRectBack2", new Vector3(13f,39f,30), 122,122,false,true);
			
			for (int n=1;n<=6;n++)
			{
				// Trait rows are 24 apart: n = 1 sits at y 36 and n = 6 at y 156.
				Traits1[c,n] = new GuiText(CharWin[c], stat.TraitName[n], new Vector2(150,n*24+12), col.lightgrey, 200,24,24);
				TraitsNum1[c,n] = new GuiText(CharWin[c], "0",new Vector2(240f+0,n*24+12), col.red, 24,24,24);
			}
			
			for (int s=1;s<=8;s++)
			{
				// Skill rows are 22 apart: s = 1 sits at y 8 and s = 8 at y 162.
				Skill1[c,s] = new GuiText(CharWin[c], string.Empty, new Vector2(280, s*22-14), col.lightgrey, 170,20,20);
				SkillNum1[c,s] = new GuiText(CharWin[c], "1",new Vector2(450,s*22-14), col.red, 20,20,23);
			}
			
			sprWpn[c] = new GuiSprite(CharWin[c], "Slot1", new Vector3(480,12,5),60,60,false,true);
			GuiSprite tor1 = new GuiSprite(CharWin[c], "ButtonRectBack3", new Vector3(480,12,20),60,60,false,true);
			sprArm[c] = new GuiSprite(CharWin[c], "Slot1", new Vector3(550,12,5),60,60,false,true);
			GuiSprite tor2 = new GuiSprite(CharWin[c], "ButtonRectBack3", new Vector3(550,12,20),60,60,false,true);
			WpnLvlTxt[c] = new GuiText(CharWin[c], string.Empty, new Vector3(0,0,0), col.yellow, 30,16,16);
			ArmLvlTxt[c] = new GuiText(CharWin[c], string.Empty, new Vector3(0,0,0), col.yellow, 30,16,16);
			
			gui.SetCurrentPos(475,77,20,2,2,true);
			for (int s=1;s<10;s++)
			{
				// The flag is false only when (s-1)%3 is 2, that is for s = 3, 6 and 9.
				SpellBut[c,s] = new GuiButton(CharWin[c],gui.SpellButtonSmall,string.Empty, (((s-1) % 3)!=2),true);
			}
		}
		}
		
		public static void Update()
		{
			int CreateChar = party.CreateChar;
			for (int c=1; c <= party.chars.Count; c++)
			{
				Actor a = party.GetActor(c);

				// The card being edited is fully opaque, and every other card is drawn at half
				// alpha.
				if (c == CreateChar)
				{
					CharWin[c].SetAlpha(1.0f);
					CharWin[c].Update(false);
				}
				else
				{
					CharWin[c].SetAlpha(0.5f);
					CharWin[c].Update(false);
				}
				Name1[c].text = a.pc.Name;//Name of the character
				Level[c].text = "Level " + a.pc.LevelXP;
				
				for (int s=1;s<=6;s++)
				{
					TraitsNum1[c,s].text = a.pc.Trait[s].ToString();
					TraitsNum1[c,s].Update();
				}
				
				int s1=1;
				// s1 counts filled rows. With three skills it ends at 4, and rows 4 to 8 are
				// cleared below. Past eight skills it stays at 9, so nothing is cleared.
				foreach (Skill Sk in a.SkillList)
				{
					if (s1<=8)
					{
						Skill1[c,s1].text = a.pc.SkillList[s1-1].Name;
						SkillNum1[c,s1].text = a.pc.SkillList[s1-1].Level.ToString();
						s1++;
					}
				}
				for (int s=s1;s<=8;s++)
				{
					Skill1[c,s].text = string.Empty;
					SkillNum1[c,s].text = string.Empty;
				}
				
				// A null spell slot shows an empty button instead of a spell.
				for (int s=1;s<=9;s++)
				{
					if (a.pc.SlotSpell[s]!=null)
					{
						SpellBut[c,s].SpellButtonSmall(a.pc.SlotSpell[s],true);
					}
					else
					{
						SpellBut[c,s].EmptySpell();
					}
				}
				
				// The level text is set even when no weapon is equipped. The icon is then hidden
				// through ForceInvisible rather than cleared.
				WpnLvlTxt[c].IconText(sprWpn[c],a.EquipedW[1]);
				if (a.EquipedW[1]!=null)
				{
					sprWpn[c].ChangeSprite(a.EquipedW[1].GetIconName());
					sprWpn[c].ForceInvisible = false;
				}
				else
				{
					sprWpn[c].ForceInvisible = true;
                }

				ArmLvlTxt[c].IconText(sprArm[c],a.EquipedArmor);
				if (a.EquipedArmor!=null)
				{
                    sprArm[c].ChangeSprite(a.EquipedArmor.GetIconName());
					sprArm[c].ForceInvisible = false;
				}
				else
				{
					sprArm[c].ForceInvisible = true;
                }
			}
			// Portraits are copied in a second pass, using the same 1-based index into
			// Portraits.imgPortrait.
			for (int c=1;c <= party.chars.Count;c++)
			{
				Portrait[c].texture = Portraits.imgPortrait[c].texture;
				Portrait[c].Update();
			}
		}
		
		/// <summary>
		/// Show the preview of graphical character a
		/// </summary>
		public static void Preview(Actor a)
		{
			// Preview writes to index 0 of the arrays, apart from the party cards 1 to 5.
			int c = 0;
			Name1[c].text = a.pc.Name;
			Level[c].text = "Level " + a.pc.LevelXP;
			
			for (int s=1;s<=6;s++)
			{
				TraitsNum1[c,s].text = a.pc.Trait[s].ToString();
				TraitsNum1[c,s].Update();
			}
			int s1 = 1;
			// As in Update(), only the first eight skills fit on a card.
			foreach (Skill Sk in a.SkillList)
			{
				if (s1<=8)
				{
					Skill1[c,s1].text = a.pc.SkillList[s1-1].Name;
					SkillNum1[c,s1].text = a.pc.SkillList[s1-1].Level.ToString();
					s1++;
				}
			}
			for (int s=s1;s<=8;s++)
			{
				Skill1[c,s].text = string.Empty;
				SkillNum1[c,s].text = string.Empty;
			}
			
			for (int s=1;s<=9;s++)
			{
				if (a.pc.SlotSpell[s]!=null)
				{
					// Preview uses the full SpellButton, while Update uses SpellButtonSmall.
					SpellBut[c,s].SpellButton(a.pc.SlotSpell[s],true);
				}
				else
				{
					SpellBut[c,s].EmptySpell();
				}
			}
			
			// The weapon comes from a.wpn[1,1] rather than EquipedW[1], and no level text is set
			// here.
			if (a.wpn[1,1]!=null)
            {
				sprWpn[c].ChangeSprite(a.wpn[1,1].GetIconName());
				sprWpn[c].ForceInvisible = false;
			}
			else
				sprWpn[c].ForceInvisible = true;

			if (a.EquipedArmor != null)
			{
				sprArm[c].ChangeSprite(a.EquipedArmor.GetIconName());
				sprArm[c].ForceInvisible = false;
			}
			else
				sprArm[c].ForceInvisible = true;

			// The portrait has to be built before its texture is copied from
			// Portraits.imgPortrait.
			a.MakeCharacterAndPortrait();//make a preview portrait (needed for portrait display)
			Portrait[c].texture = Portraits.imgPortrait[c].texture;
			Portrait[c].Update();
		}

		public static void MakePortraits()
		{
			foreach(Actor c in party.chars)
			{
				// Once the flags are cleared, CheckMouseClick rebuilds the portraits one per call.
				c.PortraitDone = false;//not done yet
			}
			PartyCreateInterface.UpdateShowWins = true;
		}

		/// <summary>
		/// Check mouse events
		/// </summary>
		public static void CheckMouseClick()
		{
			if (!Visible()) { return; }
			// Only the first actor without a portrait is built before returning. With five pending
			// portraits, five calls pass before the rest of the method runs.
			foreach (Actor c in party.chars)
			{
				if (c.PortraitDone == false)
				{
					c.MakeCharacterAndPortrait();
					PartyCreateInterface.UpdateShowWins = true;
					return;
				}
			}
            // Update runs once after the last portrait is built, and then the flag is cleared.
            if (PartyCreateInterface.UpdateShowWins) { Update(); PartyCreateInterface.UpdateShowWins = false;}
			
			if (PartyCreateInterface.Reset == true)
			{
				// This clears the flag for the actor returned by party.Created(), so its portrait
				// is rebuilt on the next call.
				party.Created().PortraitDone=false;
				PartyCreateInterface.Reset = false;
				return;
			}

			// A CreateChar of 0 is moved to 1, because the index CreateChar-1 used below would
			// otherwise be -1.
			if (party.CreateChar==0)
            	party.CreateChar=1;

			string ButOver = gui.ButtonOver;
			string IconOver = gui.SpriteOver;
			string WinOver = gui.WindowOver;

			Actor ct=party.chars[party.CreateChar-1];

            if (input.mc1)
			{
		        for (int c=1;c<=5;c++)
		        {
		            // Clicking card c selects it, and its portrait is rebuilt and copied at once
		            // rather than waiting for the next pass.
		            if (WinOver == CharWin[c].ID)
		            {
		  	            party.CreateChar = c;
		                party.chars[party.CreateChar-1].MakeCharacterAndPortrait();
						Portrait[c].texture = Portraits.imgPortrait[c].texture;
						Portrait[c].Update();
		                PartyCreateInterface.Update();
		            }
		         }
			}
		}
		
		public static bool Visible()
		{
			// Only card 1 is checked, so the cards count as visible only when card 1 is.
			return CharWin[1].visible;
		}
		
		public static void MakeVisible(bool vis)
		{
			for (int c=1;c <= 5;c++)
			{
				// Cards past CreateCharLast always stay hidden. With CreateCharLast 3, showing
				// makes cards 1 to 3 visible and keeps cards 4 and 5 hidden.
				if (party.CreateCharLast >= c)
					CharWin[c].visible = vis;
				else
					CharWin[c].visible = false;
			}
		}
    }
}
