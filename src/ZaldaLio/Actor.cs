using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace ZaldaLio
{
	/// <summary>
	/// The runtime entity behind every party member (pc set, ActType 3), band monster (SetCreature,
	/// band, EnemyBase) and map character (Char.actor, charID, Talk, Immobile).
	/// The class is split in four parts: this file (kinds, fields, construction, equipment and its
	/// file format), Actor.Stats.cs (stats, effects, HP and EP), Actor.Combat.cs (rolls, attacks,
	/// spells, items, AI decisions) and Actor.World.cs (moving, sight, models, display).
	/// Action: 0 idle, 1 moving, 2 attack order (going to the target), 3 attacking in reach.
	/// </summary>
	public partial class Actor
	{
		// ---- kind -----------------------------------------------------------------------------
		public pchar pc;
		public Creature cre;
		public Band band;
		public int ActType;
		public string charID;
		public string Talk;
		public string CombatTalk;
		public bool TalksInCombat;
		public bool Immobile;
		public bool IgnoreNoise;
		public bool Summonned;
		public Actor Summoner;

		// Enemy is the side the actor fights for now; EnemyBase its own side. A change of EnemyBase
		// (scripts, Char) is carried to Enemy, and Charmed flips Enemy while it lasts (SyncSide).
		public bool Enemy;
		public bool EnemyBase;
		public bool Fights = true;

		// ---- state ----------------------------------------------------------------------------
		public Vector2 pos;
		public Vector2 startpos;
		public Vector2 Move;
		public List<Vector2> path = new List<Vector2>();
		public int Action;
		public Actor Target;
		public Actor AdaptSpeed;
		public bool Control;
		public float TargetTimer;
		public bool selected;
		public bool visible;
		public bool Dead;
		public bool Eliminated;
		public bool Buried;
		public bool Activated;
		public bool PortraitDone;

		// ---- points ---------------------------------------------------------------------------
		public float HP;
		public float EP;
		public float HPMax;
		public float BaseHPMax;
		public float EPMax;
		public int Injuries;
		public int statinjuries;
		public int ignoredinjuries;

		// ---- stats (RecountStats) ---------------------------------------------------------------
		public int[] Trait = new int[7];
		public int[] Stat = new int[12];
		public int Att, Def, Mel, Spd, Mov, Per, Mag;
		public float Res, Mfoc;
		public int MagicProtection;
		public int AttMod, DefMod, MeleeDmgMod;
		public int Critmod, CritReceiveMod;
		public int ArmorPierce, BackStab, BrokenArmor;
		public int DrainHits;
		public int AllStatsAdd;
		public int TimeAttMod = 100;
		public int EPregen = 100;
		public float TimeAtt;
		public float MoveSpeed;
		public float Range;
		public float Sneaking;
		public float AvoidTargetted;
		public float ChangeTargetChancesPerSec;
		public float LargeDmgMod;
		public float SpellsAreaMod;
		public float AntiMagicTimer;
		public int dambase;
		public float damrnd;
		public int dtype1 = 2, dtype2 = 2;
		public float WpnCrit;
		public bool Ranged;
		public bool MagicalWpn;
		public bool Charmed;
		public bool ImmuneStun;
		public bool ImmuneMental;
		public int MaxSpellSlots = 3;
		public List<string> BonusList = new List<string>();

		// ---- effects and spells ---------------------------------------------------------------
		public List<Effect> effects = new List<Effect>();
		public float[] SlotTime = new float[20];

		// ---- equipment ------------------------------------------------------------------------
		// wpn[set, hand]: sets 1 to 3, hand 1 the weapon, hand 2 the off hand. EquipedW holds the
		// set in use (EquipedW[(int)slot.Weapon] is the weapon).
		public equip[,] wpn = new equip[4, 3];
		public equip[] EquipedW = new equip[11];
		public equip EquipedArmor;
		public equip[] ring = new equip[3];
		public int UsedWeapon;

		// ---- world objects --------------------------------------------------------------------
		public GameObject mainGO;
		public GameObject lightGO;
		public GameObject TrailGO;
		public GameObject[] WeaponGO = new GameObject[3];
		public Transform BoneFront;
		public GuiWindow HPpanel;

		static int actorCount;

		public Actor()
		{
			// A unique default ID, so help popups and GD.GetActor can tell actors apart. Char
			// replaces it with its own ID.
			actorCount++;
			charID = "ACTOR" + actorCount;
			Move = pos;
		}

		/// <summary>
		/// The shown name: the character's, else the creature's.
		/// </summary>
		public string Name
		{
			get
			{
				if (pc != null && pc.Name != null) return pc.Name;
				if (cre != null) return cre.Name;
				return string.Empty;
			}
		}

		List<Skill> creSkills = new List<Skill>();

		/// <summary>
		/// The character sheet's own list for a party member (so skills bought in the windows count
		/// at once), the creature's skills otherwise.
		/// </summary>
		public List<Skill> SkillList
		{
			get
			{
				if (pc != null) return pc.SkillList;
				return creSkills;
			}
		}

		// Spells of a creature (attack, buff, debuff, heal), the same slots as pchar.SlotSpell.
		Spell[] creSpells = new Spell[20];

		Spell[] SlotSpells
		{
			get
			{
				if (pc != null) return pc.SlotSpell;
				return creSpells;
			}
		}

		#region kinds

		/// <summary>
		/// Makes a creature actor (band monster, map character, summon) at p, with the creature's
		/// side, equipment and model, at full HP and EP.
		/// </summary>
		public void SetCreature(Creature c, Vector2 p = default(Vector2))
		{
			cre = c;
			if (c == null) return;
			c.CalculateBaseStats();
			Enemy = c.Enemy;
			EnemyBase = c.Enemy;
			lastEnemyBase = EnemyBase;
			Fights = c.Fights;
			pos = p;
			startpos = p;
			Move = p;

			creSkills = new List<Skill>();
			foreach (string s in c.Skills)
			{
				Skill sk = Skill.GetSkill(s);
				if (sk != null && sk.Name != null) creSkills.Add(sk);
			}
			// Own copy of the spell slots, filled like Creature.SetSlotSpells but without adding the
			// basic attacks to the creature's saved lists.
			creSpells = new Spell[20];
			int n = 0;
			foreach (List<string> l in new List<string>[] { c.SpellsAttack, c.SpellsBuff, c.SpellsDebuff, c.SpellsHeal })
			{
				foreach (string s in l)
				{
					Spell sp = Spell.GetSpell(s);
					if (sp != null && n < 19)
					{
						n++;
						creSpells[n] = sp;
					}
				}
			}

			EquipmentFromCreature(c);
			MakeCharacterAndPortrait();
			RecountStats();
			HP = HPMax;
			EP = EPMax;
			Hide();
		}

		/// <summary>
		/// Gives the creature's weapons (up to three sets) and armour, at quality 0, and takes the
		/// first weapon in hand.
		/// </summary>
		public void EquipmentFromCreature(Creature c)
		{
			if (c == null) return;
			wpn = new equip[4, 3];
			EquipedW = new equip[11];
			EquipedArmor = null;
			int n = 0;
			foreach (string w in c.Weapons)
			{
				EquipModel m = AllEquipments.GetEquipmentModel(w);
				if (m == null || m.wpn == null) continue;
				n++;
				if (n > 3) break;
				wpn[n, 1] = new equip(m);
			}
			if (c.Armor != null && c.Armor != string.Empty)
			{
				EquipModel m = AllEquipments.GetEquipmentModel(c.Armor);
				if (m != null && m.arm != null) EquipedArmor = new equip(m);
			}
			UsedWeapon = 0;
			if (wpn[1, 1] != null) EquipWeapon(1);
			else RecountStats();
		}

		public bool InParty()
		{
			return party.chars.Contains(this);
		}

		public bool InsideLocation(Location l)
		{
			if (l == null) return false;
			if (GD.map != null && l.mapID != null && l.mapID != GD.map.ID) return false;
			return mt.Distance(pos, l.pos) < l.size;
		}

		/// <summary>
		/// The rank a character takes by default: rear with a ranged or magical weapon, middle for
		/// rogues and light armours (armour protection under 16), front otherwise.
		/// </summary>
		public int GetCombatRank()
		{
			equip w = wpn[UsedWeapon > 0 ? UsedWeapon : 1, 1];
			if (w != null && w.model.wpn != null && (w.model.wpn.Ranged || w.model.wpn.Magical)) return CombatRank.Rear;
			if (w == null && pc != null && pc.wclass != null && (pc.wclass.Name == "White Mage" || pc.wclass.Name == "Black Mage" || pc.wclass.Name == "Archer")) return CombatRank.Rear;
			if (pc != null && pc.wclass != null && pc.wclass.Name == "Rogue") return CombatRank.Middle;
			if (EquipedArmor != null && EquipedArmor.model.arm != null && EquipedArmor.model.arm.ProtectBase < 16) return CombatRank.Middle;
			return CombatRank.Front;
		}

		/// <summary>
		/// The level of a skill by name: the sheet's list for a character (exact name), the
		/// creature's " LVn" names otherwise. 0 when the skill is not known.
		/// </summary>
		public int GetSkillLevel(string skillName)
		{
			if (skillName == null) return 0;
			if (pc != null)
			{
				int l = 0;
				foreach (Skill s in pc.SkillList)
				{
					if (s != null && s.Name == skillName && s.Level > l) l = s.Level;
				}
				return l;
			}
			if (cre != null) return cre.GetSkillLevel(skillName);
			return 0;
		}

		public int GetSkillLevel(Skill s)
		{
			if (s == null) return 0;
			return GetSkillLevel(s.Name);
		}

		#endregion

		#region equipment

		/// <summary>
		/// Takes weapon set j (1 to 3) in hand, builds its model in the hands and recounts the stats.
		/// </summary>
		public void EquipWeapon(int j)
		{
			if (j < 1 || j > 3) return;
			UsedWeapon = j;
			EquipedW[(int)slot.Weapon] = wpn[j, 1];
			EquipedW[2] = wpn[j, 2];
			MakeWeaponGOs();
			RecountStats();
		}

		/// <summary>
		/// Empties the hands (the set in UsedWeapon is kept; callers set it to 0 when the weapon is
		/// taken away).
		/// </summary>
		public void UnequipWeapon()
		{
			DestroyWeaponGOs();
			EquipedW[(int)slot.Weapon] = null;
			EquipedW[2] = null;
			RecountStats();
		}

		/// <summary>
		/// The equipment block of a .char or .party file. It starts with a blank line (the party
		/// reader takes the first line after "**Equipment" as its trigger) and holds one "*wpn set
		/// hand", "*armor" or "*ring n" header before each equip record (equip.WriteEquip), then
		/// "*UsedWeapon" and "*EndEquipment".
		/// </summary>
		public void WriteEquipment(StreamWriter file)
		{
			file.WriteLine();
			for (int s = 1; s <= 3; s++)
			{
				for (int h = 1; h <= 2; h++)
				{
					if (wpn[s, h] != null)
					{
						file.WriteLine("*wpn " + s + " " + h);
						wpn[s, h].WriteEquip(file);
					}
				}
			}
			if (EquipedArmor != null)
			{
				file.WriteLine("*armor");
				EquipedArmor.WriteEquip(file);
			}
			for (int r = 1; r <= 2; r++)
			{
				if (ring[r] != null)
				{
					file.WriteLine("*ring " + r);
					ring[r].WriteEquip(file);
				}
			}
			file.WriteLine("*UsedWeapon");
			file.WriteLine(UsedWeapon);
			file.WriteLine("*EndEquipment");
		}

		/// <summary>
		/// Reads the block written by WriteEquipment up to "*EndEquipment" (or the end of the
		/// file), whether or not its first blank line was already taken, then takes the weapon in
		/// use (or the first set holding one) in hand.
		/// </summary>
		public void ReadEquipment(StreamReader file)
		{
			wpn = new equip[4, 3];
			EquipedW = new equip[11];
			EquipedArmor = null;
			ring = new equip[3];
			int used = UsedWeapon;
			string read = string.Empty;
			while (true)
			{
				string line = file.ReadLine();
				if (line == null) break;
				line = line.Trim();
				if (line.Length == 0) continue;
				if (line[0] == '*')
				{
					List<string> w = sr.WordsFromLine(line.Replace("*", string.Empty));
					read = w.Count > 0 ? w[0] : string.Empty;
					if (read == "EndEquipment" || read == "End") break;
					if (read == "wpn" && w.Count >= 3)
					{
						int s = ToInt(w[1]), h = ToInt(w[2]);
						equip e = new equip(file);
						if (s >= 1 && s <= 3 && h >= 1 && h <= 2) wpn[s, h] = e;
					}
					if (read == "armor") EquipedArmor = new equip(file);
					if (read == "ring" && w.Count >= 2)
					{
						int r = ToInt(w[1]);
						equip e = new equip(file);
						if (r >= 1 && r <= 2) ring[r] = e;
					}
				}
				else if (read == "UsedWeapon")
				{
					used = ToInt(line);
				}
			}
			if (used < 1 || used > 3 || wpn[used, 1] == null)
			{
				used = 0;
				for (int s = 3; s >= 1; s--) if (wpn[s, 1] != null) used = s;
			}
			UsedWeapon = used;
			if (used > 0) EquipWeapon(used);
			else RecountStats();
		}

		static int ToInt(string s)
		{
			int v;
			if (int.TryParse(s.Trim(), out v)) return v;
			return (int)mt.GetNum(s);
		}

		#endregion
	}
}
