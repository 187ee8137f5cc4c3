/*
 * Keeps one character's traits, derived stats, skills, spell slots and looks. A character is
 * created either for an Actor, with every trait at 10 and random looks, or from a Creature whose
 * traits, training, skills and spells are copied. WriteChar and ReadChar save and load it as a run
 * of "*Key" header lines, each followed by value lines and closed by "*EndCharacter". The other
 * methods derive point budgets and spell-slot counts from LevelXP, and GetPartLines turns the
 * looks into part description lines. Trait, Stat, StatTrain and SlotSpell are used from index 1,
 * and index 0 stays unused.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
namespace ZaldaLio
{
	public class pchar
	{
		public float size = 1f;
		public string Name;
		public string ID;
		public float XP;
		
		public Class wclass;
		public Texture2D portrait;
		public int[] Trait = new int[7];
		public int[] Stat = new int[12];
		public int[] StatTrain = new int[12];
		public int[] Resist = new int[12];
		public List<Skill> SkillList = new List<Skill>();
		public int Hair;
		public int FrontHair = 1;
		public int Head;
		public int Injuries;
		public int LevelXP;
		public int Eyes = 1;
		public int Eyebrows = 2;
		public bool Female;
		public bool AppearanceLocked;
		public bool RankDecided;
		public Color HairColor;
		public Color SkinColor;
		public Color BaseColor;
		public Color EyesColor;
		public List<string> PartLines = new List<string>();
		public string PartsModel;
		public string HeadPart;
		public string HairPart;
		public int Mouth = 1;
		public int BodyShape = 1;
		public int CombatRank = -1;
		public List<Spell> Spells = new List<Spell>();
		/// <summary>
		/// Has 20 entries, so only slots 1 to 19 are usable; GetMaxSpellSlots must not exceed 19
		/// because WriteChar indexes up to it here and in AutoSpell.
		/// </summary>
		public Spell[] SlotSpell = new Spell[20];
		public int[] AutoSpell = new int[20];
		
		public Creature cre;
		public Actor actor;
		public pchar(Actor a)
		{
			Name = string.Empty;
			actor = a;
			for(int c = 1; c <= 6; c++)
			{
				Trait[c] = 10;
			}
			LevelXP = 1;
			RandomizeStyle();
		}
		
		public pchar( Creature cr ){
			cre = cr;
			PartsModel = cr.PartsModel;
			Name = cr.Name;
			wclass = GD.GetClass(cre.wclass);
			LevelXP = cre.LevelXP;
			for(int tn = 1; tn <= 6; tn++)
			{
				Trait[tn] = cre.Trait[tn];
			}
			
			for(int n = 1; n <= 11; n++)
			{
				StatTrain[n] = cre.StatTrain[n];
				Resist[n] = cre.ResistAdjust[n];
			}
			
			CalculateBaseStats();
			
			foreach(string s in cre.Skills){
				SkillList.Add(Skill.GetSkill(s));
			}
			// Slots fill from 1 in the order attack, buff, debuff, heal; e.g. 2 attack spells and
			// 1 heal spell fill slots 1, 2 and 3. More than 19 spells in total overrun the array.
			int num = 0;
			foreach(string s in cre.SpellsAttack){
				num++;
				SlotSpell[num] = Spell.GetSpell(s);
			}
			foreach(string s in cre.SpellsBuff){
				num++;
				SlotSpell[num] = Spell.GetSpell(s);
			}
			foreach(string s in cre.SpellsDebuff){
				num++;
				SlotSpell[num] = Spell.GetSpell(s);
			}
			foreach(string s in cre.SpellsHeal){
				num++;
				SlotSpell[num] = Spell.GetSpell(s);
			}
		}
		
		/// <summary>
		/// Indexed by Hair (0 to 5); hair styles marked false force FrontHair to 0 in
		/// RandomizeStyle.
		/// </summary>
		static public bool[] HasFrontHair = new bool[]{false,true,true,false,true,true};
		public void CalculateBaseStats()
		{
			// Each stat is a weighted sum of seven trait values, divided by 2.5 and truncated,
			// plus training. With all traits at 10 the sum is 70, giving 28 plus StatTrain.
			Stat[1] = (int)(((float)Trait[1] + (float)Trait[1] + (float)Trait[2] + (float)Trait[2] + (float)Trait[2] + (float)Trait[2] + (float)Trait[5])/2.5f) + StatTrain[1];
			Stat[2] = (int)(((float)Trait[2] + (float)Trait[5] + (float)Trait[5] + (float)Trait[6] + (float)Trait[6] + (float)Trait[6] + (float)Trait[6])/2.5f) + StatTrain[2];
			Stat[3] = (int)(((float)Trait[1] + (float)Trait[1] + (float)Trait[3] + (float)Trait[3] + (float)Trait[3] + (float)Trait[4] + (float)Trait[4])/2.5f) + StatTrain[3];
			Stat[4] = (int)(((float)Trait[2] + (float)Trait[3] + (float)Trait[3] + (float)Trait[3] + (float)Trait[3] + (float)Trait[4] + (float)Trait[5])/2.5f) + StatTrain[4];
			Stat[5] = (int)(((float)Trait[1] + (float)Trait[1] + (float)Trait[1] + (float)Trait[1] + (float)Trait[1] + (float)Trait[4] + (float)Trait[5])/2.5f) + StatTrain[5];
			Stat[6] = (int)(((float)Trait[1] + (float)Trait[2] + (float)Trait[2] + (float)Trait[2] + (float)Trait[2] + (float)Trait[2] + (float)Trait[5])/2.5f) + StatTrain[6];
			Stat[7] = (int)(((float)Trait[3] + (float)Trait[4] + (float)Trait[4] + (float)Trait[4] + (float)Trait[4] + (float)Trait[5] + (float)Trait[5])/2.5f) + StatTrain[7];
			Stat[8] = (int)(((float)Trait[1] + (float)Trait[3] + (float)Trait[4] + (float)Trait[4] + (float)Trait[4] + (float)Trait[4] + (float)Trait[5])/2.5f) + StatTrain[8];
			Stat[9] = (int)(((float)Trait[3] + (float)Trait[3] + (float)Trait[3] + (float)Trait[5] + (float)Trait[5] + (float)Trait[5] + (float)Trait[6])/2.5f) + StatTrain[9];
			Stat[10] = (int)(((float)Trait[5] + (float)Trait[5] + (float)Trait[6] + (float)Trait[6] + (float)Trait[6] + (float)Trait[6] + (float)Trait[6])/2.5f) + StatTrain[10];
			Stat[11] = (int)(((float)Trait[5] + (float)Trait[5] + (float)Trait[5] + (float)Trait[6] + (float)Trait[6] + (float)Trait[6] + (float)Trait[6])/2.5f) + StatTrain[11];
		}
		
		public List<string> GetPartLines()
		{
			List<string> lines = new List<string>();
			
			if(cre == null){
				if(!Female){
					PartsModel = "Man";
				} else {
					PartsModel = "Woman";
				}
				List<string> hairs = new List<string>(){string.Empty,"Basic","Poneytail","Spikes","Medium","Long"};
				// Zero counts as unset here: Hair and Head are written back as 1 so the name
				// lookups below stay valid.
				if(Hair == 0){
					Hair = 1;
				}if(Head == 0){
					Head = 1;
				}
				HairPart = "Hair " + hairs[Hair] + " Hair_" + hairs[Hair] + " " + mt.GetString(HairColor);
				if(Female){
					// Head is concatenated, not padded: Head 3 gives "Head03" and Head 12 gives
					// "Head012".
					HeadPart = "Head Head0"+Head+" HeadF0"+Head+ " " + mt.GetString(SkinColor);
				} else {
					HeadPart = "Head Head0"+Head+" HeadM0"+Head+ " " + mt.GetString(SkinColor);
				}
				
				//Man portrait parts
				if(!Female){
					lines.Add("Eyes Eyes Head_Eyes EyesM0"+Eyes+"_col " + mt.GetString(EyesColor) + " 0.4/0.4/0.4/1");
					lines.Add("Eyebrows Eyebrows Head_EyeBrows EyeBrowsM0"+Eyebrows+" " + mt.GetString(HairColor) + " 0.4/0.4/0.4/1");
					lines.Add("Mouth Mouth Head_Mouth MouthM0"+Mouth+" 1/1/1/1 1/1/1/1");
				}
				//Woman portrait parts
				if(Female){
					lines.Add("Eyes Eyes Head_Eyes EyesF0"+Eyes+"_col " + mt.GetString(EyesColor) + " 0.4/0.4/0.4/1");
					lines.Add("Eyebrows Eyebrows Head_EyeBrows EyeBrowsF0"+Eyebrows+" " + mt.GetString(HairColor) + " 0.4/0.4/0.4/1");
					lines.Add("Mouth Mouth Head_Mouth MouthF0"+Mouth+" 1/1/1/1 1/1/1/1");
				}
				//Front hair part
				if(FrontHair > 0){
					string t = "FrontHair FrontHair0"+FrontHair+" FrontHair " + mt.GetString(HairColor);
					lines.Add(t);
				}
				// Hair and Head lines come last, after the optional front hair line.
				lines.Add(HairPart);
				lines.Add(HeadPart);
			} else {
				//Pick up parts from createdfrom creature
				PartsModel = cre.PartsModel;
				// Creature-based characters take their lines straight from the creature, and
				// PartLines is not filled here.
				lines = cre.GetPartsLines();
			}
			return lines;
		}
		
		public void WriteChar( StreamWriter file )
		{
			// ReadChar skips this leading blank line, since it ignores empty lines outside
			// SlotSpells.
			file.WriteLine();
			//Info of where character originated
			if(cre != null){
				file.WriteLine("*FromCreature");
				file.WriteLine( cre.ID );
			}
			//name
			file.WriteLine("*Name");
			file.WriteLine(Name);
			//XP
			file.WriteLine("*XP");
			file.WriteLine(mt.GetString(XP));
			file.WriteLine("*LevelXP");
			file.WriteLine(LevelXP);
			
			if(wclass != null){
				//class
				file.WriteLine("*wclass");
				// Written through WriteLine(object), i.e. the Class's ToString; ReadChar passes
				// that text to GD.GetClass, so the two must agree.
				file.WriteLine(wclass);
			}
			
			//trait
			file.WriteLine("*Trait");
			for(int n = 1; n <= 6; n++)
			{
				file.WriteLine(Trait[n]);
			}
			//statpts
			file.WriteLine("*StatTrain");
			for(int n = 1; n <= 11; n++)
			{
				file.WriteLine(StatTrain[n]);
			}
			// Looks are saved only when there is no creature, because GetPartLines otherwise takes
			// them from the creature.
			if(cre == null){
				//appearance
				file.WriteLine("*Female");
				file.WriteLine( mt.GetBoolString(Female) );
				file.WriteLine("*FrontHair");
				file.WriteLine( FrontHair );
				file.WriteLine( "*Hair" );
				file.WriteLine(Hair);
				file.WriteLine("*Head");
				file.WriteLine(Head);
				file.WriteLine("*Eyes");
				file.WriteLine(Eyes);
				file.WriteLine("*Eyebrows");
				file.WriteLine(Eyebrows);
				file.WriteLine("*EyesColor");
				file.WriteLine(mt.GetString(EyesColor));
				file.WriteLine("*HairColor");
				file.WriteLine(mt.GetString(HairColor));
				file.WriteLine("*SkinColor");
				file.WriteLine(mt.GetString(SkinColor));
				file.WriteLine("*size");
				file.WriteLine(mt.GetString(size));
			}
			file.WriteLine("*BaseColor");
			file.WriteLine(mt.GetString(BaseColor));
			
			//Combatrank
			file.WriteLine("*CombatRank");
			file.WriteLine(CombatRank);
			
			//Spells
			file.WriteLine("*SlotSpells");
			// GetMaxSpellSlots calls actor.GetSkillLevel, so an actor must be attached before
			// saving. An empty slot is written as an empty line so that ReadChar keeps the slot
			// positions.
			for(int n = 1; n <= GetMaxSpellSlots(); n++)
			{
				if(SlotSpell[n] != null){
					file.WriteLine( SlotSpell[n].Name );
				} else {
					file.WriteLine(string.Empty);
				}
			}
			file.WriteLine("*Spells");
			foreach(Spell s in Spells){
				if(s != null){
					file.WriteLine( s.Name );
				}
			}
			file.WriteLine("*AutoSpell");
			for(int n = 1; n <= GetMaxSpellSlots(); n++)
			{
				file.WriteLine(AutoSpell[n]);
			}
			
			//skills and levels
			file.WriteLine("*Skill");
			foreach(Skill sk in SkillList)
			{
				if(sk.Name != null && ( sk.Name != string.Empty ) ){
					file.WriteLine(sk.Name);
					// The level goes on its own line right after the name, and ReadChar reads it
					// as the next line.
					file.WriteLine(sk.Level);
				}
			}
			if(actor != null){
				
				//hp
				file.WriteLine("*actor.HP");
				file.WriteLine(mt.GetString(actor.HP));
				//dead
				file.WriteLine("*actor.Dead");
				file.WriteLine( mt.GetBoolString( actor.Dead ) );
				//usedweapon
				file.WriteLine("*actor.UsedWeapon");
				file.WriteLine(mt.GetString(actor.UsedWeapon));
				
			}
			
			//End of character, used when reading to parties
			file.WriteLine("*EndCharacter");
		}
		
		public void ReadChar( StreamReader file, Actor a = null )
		{
			if(a != null){
				actor = a;
			}
			// Only slots 1 to 9 are cleared; higher slots keep what they held until the file
			// overwrites them.
			for(int sl = 1; sl <= 9; sl++)
			{
				SlotSpell[sl] = null;
			}
			Spells.Clear();
			SkillList.Clear();
			RankDecided = false;
			
			string line;
			string read = string.Empty;
			int num = 0;
			// FrontHair is only saved for characters without a creature, so for others this 1 is
			// the value that remains.
			FrontHair = 1;
			
			bool End = false;
			while(!End)
			{
				line = file.ReadLine();
				if(line == null){
					End = true;
					break;
				}
				// Empty lines are skipped, except under SlotSpells where an empty line is an empty slot.
				if(line.Count() == 0 && read == "SlotSpells"){
					num++;
				}
				if(line.Count() > 0){
					if(line[0] == '*'){
						// A header switches the section and resets num, so indexed sections such
						// as Trait fill from index 1 again.
						read = line.Replace("*",string.Empty);
						num = 0;
					} else {
						if(read == "FromCreature"){
							cre = GD.GetCreature(line);
						}
						if(read == "wclass"){
							wclass = GD.GetClass(line);
						}
						if(read == "Name"){
							Name = line;
						}
						if(read == "XP"){
							XP = mt.GetNum(line);
						}if(read == "LevelXP"){
							// int.Parse throws FormatException on a malformed number, here and in
							// the other int.Parse sections.
							LevelXP = int.Parse(line);
						}
						if(read == "Female"){
							Female = mt.GetBool(line);
						}
						if(read == "TraitBase" || read == "Trait"){
							num++;
							Trait[num] = int.Parse(line);
						}
						
						if(read == "StatTrain" ){
							num++;
							StatTrain[num] = int.Parse(line);
						}
						if(read == "cre")
						{
							cre = GD.GetCreature(line);
						}
						if(read == "Hair")
						{
							Hair = int.Parse(line);
						}
						if(read == "FrontHair")
						{
							FrontHair = int.Parse(line);
						}
						if(read == "Eyes")
						{
							Eyes = int.Parse(line);
						}
						if(read == "Eyebrows")
						{
							Eyebrows = int.Parse(line);
						}
						if(read == "Head"){
							Head = int.Parse(line);
						}
						if(read == "size"){
							size = mt.GetNum(line);
						}
						if(read == "HairColor"){
							HairColor = mt.GetColor(line);
						}
						if(read == "EyesColor"){
							EyesColor = mt.GetColor(line);
						}
						if(read == "SkinColor"){
							SkinColor = mt.GetColor(line);
						}
						if(read == "BaseColor"){
							BaseColor = mt.GetColor(line);
						}
						if(read == "CombatRank"){
							CombatRank = mt.GetInt(line);
						}
						if(read == "SlotSpells"){
							num++;
							Spell spell = Spell.GetSpell(line);
							if(spell != null){
								// An unknown name leaves the slot as it was; num has already
								// advanced, so later slots keep their positions.
								if(line != string.Empty){
									SlotSpell[num] = spell;
								}
							}
						}
						if(read == "AutoSpell"){
							num++;
							AutoSpell[num] = int.Parse(line);
						}
						if(read == "Spell" || read == "Spells"){
							if(line != string.Empty){
								Spell spell = Spell.GetSpell(line);
								if(spell != null){
									Spells.Add(spell);
								}
							}
						}
					if(read == "Skill" || read == "Skills"){
							if(line != string.Empty){
								Skill sk = new Skill(line, 1);
								
								// Consumes a second line for the level, so each skill takes two
								// lines; if that line is missing, int.Parse receives null and
								// throws.
								string s2 = file.ReadLine();
								sk.Level = int.Parse(s2);
								SkillList.Add(sk);
							}
						}
						
						if(read == "actor.HP" && actor != null){
							actor.HP = mt.GetNum(line);
						}if(read == "actor.Dead" && actor != null){
							actor.Dead = mt.GetBool(line);
						}
						if(read == "actor.UsedWeapon" && actor != null){
							actor.UsedWeapon = mt.GetInt(line);
						}
					}
					// Checked on the header line itself, so reading stops right at "*EndCharacter"
					// or "*End" and leaves the stream at the next character.
					if(read == "EndCharacter" || read == "End"){
						End = true;
					}
				}
			}
		}
		
		public void RandomizeStyle(){
			int n = mt.rnd(0,1);
			if(n == 1){
				Female = true;
			} else {
				Female = false;
			}
			Eyes = mt.rnd(1,party.EyesNum);
			Eyebrows = mt.rnd(1,party.EyebrowsNum);
			Head = mt.rnd(1,party.HeadNum);
			Hair = mt.rnd(1,party.HairNum);
			Mouth = mt.rnd(1,party.MouthNum);
			
			// Hair must stay between 0 and 5 because it indexes HasFrontHair.
			if(HasFrontHair[Hair]){
				FrontHair = mt.rnd(0,party.FrontHairNum);
			} else {
				FrontHair = 0;
			}
			HairColor = CharCustomWin.HairColorsList[ mt.rnd(0, CharCustomWin.HairColorsList.Count - 1)  ];
			EyesColor = PartyCreateInterface.EyesColorsList[ mt.rnd(0, PartyCreateInterface.EyesColorsList.Count - 1)  ];
			SkinColor = CharCustomWin.FaceColorsList[ mt.rnd(0, CharCustomWin.FaceColorsList.Count - 1)  ];
			BaseColor = CharCustomWin.BaseColorsList[ mt.rnd(0, CharCustomWin.BaseColorsList.Count - 1)  ];
		}
		
		public void MakeSpellsFromSlots()
		{
			if(Spells.Count == 0){
				// Runs only when no spells are known; empty slots add null entries, which
				// WriteChar then skips.
				Spells.Add( SlotSpell[1] );
				Spells.Add( SlotSpell[2] );
				Spells.Add( SlotSpell[3] );
			}
		}
		public void AddXP(float num, bool kill = false)
		{
			float xp = num;
			if(kill){
				xp *= GD.campaign.XPrate;
			}
			XP += xp;
			new GuiFloatingText("+"+xp+" XP",actor, 120, col.yellow, 0, -45, null, new Size(130,40), 0.25f);
			// Triggers only one LevelUp per call, even if the XP gained passes more than one
			// threshold in GD.XpForLevel.
			if(XP >= GD.XpForLevel[LevelXP+1]){
				LevelUp();
			}
		}
		public void LevelUp()
		{
			// Only raises LevelXP and shows messages; point totals follow because the getters
			// below derive them from LevelXP.
			LevelXP++;
			new GuiFloatingText("LEVEL UP!",actor, 700, col.orange, 0, -26, null, new Size(130,30), 0f);
			new GuiTitleText("Character(s) has leveled up!",300, 400f, col.orange, null);
			new GuiTitleText("Press C and distribute new trait, stats and skill points", 500, 400f, col.orange, "LevelUp");
		}
		public int NextSpellCost()
		{
			// Costs 200 plus 50 per known spell: with 3 spells, the next one costs 350.
			return Spells.Count * 50 + 200;
		}
		public int GetNextSpellSlot()
		{
			// Counts the levels left until the next slot step. Steps fall at 4, 7, ..., 25; e.g.
			// LevelXP 5 gives 2. From level 25 on it returns 0.
			if(LevelXP < 4){
				return 4-LevelXP;
			} else if(LevelXP < 7){
				return 7-LevelXP;
			} else if(LevelXP < 10){
				return 10-LevelXP;
			} else if(LevelXP < 13){
				return 13-LevelXP;
			} else if(LevelXP < 16){
				return 16-LevelXP;
			} else if(LevelXP < 19){
				return 19-LevelXP;
			} else if(LevelXP < 22){
				return 22-LevelXP;
			} else if(LevelXP < 25){
				return 25-LevelXP;
			} 
			return 0;
		}
		public int GetMaxSpellSlots()
		{
			// Adds the Memory skill level, 1 more with a class, and a base of 3 at levels 1 to 3
			// that grows by 1 every 3 levels up to 11 from level 25. Example: LevelXP 8, Memory 2
			// and a class give 2+1+5 = 8.
			int n = actor.GetSkillLevel("Memory");
			if(wclass != null){
				n++;
			}
			
			if(LevelXP < 4){
				return n+3;
			} else if(LevelXP < 7){
				return n+4;
			} else if(LevelXP < 10){
				return n+5;
			} else if(LevelXP < 13){
				return n+6;
			} else if(LevelXP < 16){
				return n+7;
			} else if(LevelXP < 19){
				return n+8;
			} else if(LevelXP < 22){
				return n+9;
			} else if(LevelXP < 25){
				return n+10;
			} 
			return n+11;
		}
		
		public int GetTraitPtsTotal()
		{
			int tpts = 504;
			
			// Starts at 504 and adds per level index n: 8 for n below 7, then 7, 6, 5 and 4.
			// LevelXP 1 gives 512, and LevelXP 10 gives 504+56+21 = 581.
			for(int n = 0; n < LevelXP; n++)
			{
				if(n < 7){
					tpts+=8;
				} else if(n < 10){
					tpts+=7;
				} else if(n < 14){
					tpts+=6;
				} else if(n < 17){
					tpts+=5;
				} else{
					tpts+=4;
				}
			}
			return tpts;
		}
		public int GetSkillPtsTotal()
		{
			// Adds 23 plus 2 per level for the first 8 levels, 1 for the next 6, then 0.5 each,
			// truncated at the end: LevelXP 15 gives 23+16+6+0.5 = 45.5, returned as 45.
			float fpts = 23f;
			for(int n = 0; n < LevelXP; n++)
			{
				if(n < 8){
					fpts+=2f;
				} else if(n < 14){
					fpts+=1f;
				} else{
					fpts+=0.5f;
				}
			}
			return (int)fpts;
		}
		public int GetTraitPts()
		{
			int pts = GetTraitPtsTotal();
			for(int t = 1; t <= 6; t++)
			{
				// A trait at value v costs 1+2+...+v = v(v+1)/2. Six traits at 10 cost 330,
				// leaving 182 of 512 at level 1.
				for(int i = 1; i <= Trait[t]; i++)
				{
					pts -= i;
				}
			}
			return pts;
		}
		public int GetTraitPtsCost(int tr)
		{
			// Raising a trait from v to v+1 costs v+1, and GetTraitPtsGiveback refunds v for
			// lowering it, matching the triangular sum in GetTraitPts.
			int pts = Trait[tr]+1;
			return pts;
		}
		public int GetTraitPtsGiveback(int tr)
		{
			int pts = Trait[tr];
			return pts;
		}
		public int GetStatPts()
		{
			int pts = GD.StatPts[LevelXP];
			for(int current = 1; current <= 11; current++)
			{
				// Each stat's cost is read from GD.StatTrain at that stat's training level and
				// subtracted from the level's budget in GD.StatPts.
				pts -= GD.StatTrain[StatTrain[current]];
			}
			return pts;
		}
		public int GetSkillPts()
		{
			int pts = GetSkillPtsTotal();
			foreach(Skill sk in SkillList)
			{
				// Each skill costs its cost times its level.
				pts -= (sk.cost*sk.Level);
			}
			return pts;
		}
	}
}
