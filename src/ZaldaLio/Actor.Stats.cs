using System.Collections.Generic;
using UnityEngine;

namespace ZaldaLio
{
	/// <summary>
	/// Stats, effects, HP and EP of an actor.
	/// RecountStats rebuilds every stat from the traits (pchar or Creature formula, with trait and
	/// stat effects), injuries, rings, weapon, armour, enchantments and skills, then adds what the
	/// effects changed on the last effect pass. The effect pass (UpdatePts, once a tick) runs
	/// EffectType.ApplyEffect on each effect and keeps the difference it made, so RecountStats can
	/// be called any number of times a tick without stacking effects.
	/// Design choices (numbers the callers do not pin down):
	/// - Stat n is the trait formula plus training (28 with all traits at 10), HPMax = Stat 1,
	///   EPMax = Stat 2, then Att, Def, Mel, Res, Spd, Mov, Per, Mag, Mfoc = Stats 3 to 11.
	/// - Each injury not ignored takes 1 from every stat (statinjuries); Combat Willpower ignores 1
	///   per level, Ignore_Pain Int(3) more.
	/// - Weapon: Att and Def of WeaponStats, damage dambase + 0..damrnd, TimeAtt = timeatt / 10
	///   (a weapon of 10000 attacks about once a second, see CD.DisplayCharacterInfo); weapon skill
	///   (Sword, Axe...) +1 Att and damage a level. No weapon: damage 0..25, TimeAtt 1000, crush.
	/// - TimeAttMod is a percentage of TimeAtt (100 = normal, floor 50 as in ApplyEffect).
	/// - MoveSpeed (units a second) = (Mov + CD.BaseNumber) / 10, about 6.
	/// - Effect times are given in seconds to AddEffect and kept in milliseconds in Effect.timer,
	///   like auratime and testtime.
	/// </summary>
	public partial class Actor
	{
		// What the last effect pass changed, added back by every RecountStats.
		float[] effDelta;
		bool effCharmed;
		int effDtype2 = -1;
		float moveFactor = 1f;
		float armorBase, armorMax;
		List<Effect> removedEffects = new List<Effect>();
		List<CarEquip> creCars;
		float injuryTimer;
		float deadTime;
		bool lastEnemyBase;
		bool charmFlipped;

		static HashSet<equip> calculated = new HashSet<equip>();

		static float Dt
		{
			get { return time.AppSpeed / 60f; }
		}

		#region stats

		/// <summary>
		/// Rebuilds all stats. flag true also fills HP and EP.
		/// </summary>
		public void RecountStats(bool flag = false)
		{
			RecountBase();
			if (effDelta != null) AddMods(effDelta);
			Charmed = effCharmed;
			if (effDtype2 >= 0) dtype2 = effDtype2;
			FinishStats();
			if (flag)
			{
				HP = HPMax;
				EP = EPMax;
			}
		}

		void RecountBase()
		{
			BonusList.Clear();
			AttMod = 0; DefMod = 0; MeleeDmgMod = 0;
			Critmod = 0; CritReceiveMod = 0;
			ArmorPierce = 0; BackStab = 0; BrokenArmor = 0;
			DrainHits = 0; AllStatsAdd = 0;
			Sneaking = 0; AvoidTargetted = 0; ChangeTargetChancesPerSec = 0;
			Charmed = false; ImmuneStun = false; ImmuneMental = false;
			MagicProtection = 0;
			TimeAttMod = 100;
			EPregen = 100;

			// traits, with trait and stat effects
			int[] traitMod = new int[7];
			int[] statMod = new int[12];
			int ignorePain = 0;
			foreach (Effect e in effects)
			{
				if (removedEffects.Contains(e)) continue;
				if (e.Name == "IncreaseTrait" && e.type >= 1 && e.type <= 6) traitMod[e.type] += e.Int(2.1f);
				if (e.Name == "DecreaseTrait" && e.type >= 1 && e.type <= 6) traitMod[e.type] -= e.Int(2.1f);
				if (e.Name == "IncreaseStat" && e.type >= 1 && e.type <= 11) statMod[e.type] += e.Int(6.7f);
				if (e.Name == "DecreaseStat" && e.type >= 1 && e.type <= 11) statMod[e.type] -= e.Int(6.7f);
				if (e.Name == "Ignore_Pain") ignorePain = e.Int(3f);
			}
			int[] st = StatsFromTraits(traitMod);
			for (int i = 1; i <= 11; i++) Stat[i] = st[i] + statMod[i];
			BaseHPMax = Mathf.Max(1, Stat[1]);

			// injuries
			ignoredinjuries = Mathf.Min(Injuries, GetSkillLevel("Combat Willpower") + ignorePain);
			if (ignoredinjuries < 0) ignoredinjuries = 0;
			statinjuries = Injuries - ignoredinjuries;
			if (statinjuries < 0) statinjuries = 0;
			for (int i = 1; i <= 11; i++) Stat[i] -= statinjuries;

			// rings
			for (int r = 1; r <= 2; r++)
			{
				if (ring[r] != null && ring[r].acc != null) ring[r].acc.ApplyMods(this);
			}

			HPMax = Mathf.Max(1, Stat[1]);
			EPMax = Mathf.Max(0, Stat[2]);
			Att = Stat[3]; Def = Stat[4]; Mel = Stat[5]; Res = Stat[6];
			Spd = Stat[7]; Mov = Stat[8]; Per = Stat[9]; Mag = Stat[10]; Mfoc = Stat[11];

			if (pc != null)
			{
				if (pc.actor == null) pc.actor = this;
				MaxSpellSlots = pc.GetMaxSpellSlots();
			}

			// weapon
			equip w = EquipedW[(int)slot.Weapon];
			float rawTime = 1000f;
			if (w != null && w.model != null && w.model.wpn != null)
			{
				WeaponStats ws = WeaponStatsOf(w);
				WeaponModel wm = w.model.wpn;
				Att += ws.att;
				Def += ws.def;
				dambase = ws.dambase;
				damrnd = ws.damrnd;
				rawTime = ws.timeatt * 0.1f;
				WpnCrit = ws.crit;
				dtype1 = ws.dtype1;
				dtype2 = ws.dtype2;
				Ranged = wm.Ranged;
				MagicalWpn = wm.Magical;
				if (wm.Magical && ws.element > 0)
				{
					dtype1 = ws.element;
					dtype2 = ws.element;
				}
				foreach (string cat in wm.Caregories)
				{
					int l = GetSkillLevel(cat);
					Att += l;
					dambase += l;
				}
				if (wm.Backstab) BackStab += 2 * GetSkillLevel("Backstab");
			}
			else
			{
				dambase = 0;
				damrnd = 25;
				WpnCrit = 0.1f;
				dtype1 = stat.Crush;
				dtype2 = stat.Crush;
				// Shots need a weapon (Damage reads the shooter's weapon), so an unarmed actor fights
				// in melee even when its creature is marked Ranged.
				Ranged = false;
				MagicalWpn = false;
			}

			// armour
			armorBase = 0;
			armorMax = 0;
			if (EquipedArmor != null && EquipedArmor.model != null && EquipedArmor.model.arm != null)
			{
				ArmorStats a = ArmorStatsOf(EquipedArmor);
				armorBase = a.ProtectBase;
				armorMax = a.ProtectMax;
				EPregen = a.EPregen;
				if (EPregen < 100) EPregen = Mathf.Min(100, EPregen + 3 * GetSkillLevel("Armored combat"));
			}

			// skills
			LargeDmgMod = 25 + 5 * GetSkillLevel("Improved criticals");
			SpellsAreaMod = 10 * GetSkillLevel("Large Effect Area");
			Sneaking += 10 * GetSkillLevel("Sneak");
			Critmod += 10 * GetSkillLevel("Critical hits");
			if (Ranged) Range = (MagicalWpn ? 16f : 22f) * (1f + 0.1f * GetSkillLevel("Extended range"));
			else Range = 1.6f;
			TimeAtt = rawTime * (1f - 0.1f * GetSkillLevel(Ranged ? "Ranged speed" : "Melee speed"));

			// enchantments; MoveSpeed holds the factor they apply until FinishStats
			MoveSpeed = 1f;
			if (w != null)
			{
				foreach (CarEquip c in w.CarList) c.Apply(this);
			}
			if (EquipedArmor != null)
			{
				foreach (CarEquip c in EquipedArmor.CarList) c.Apply(this);
			}
			if (cre != null && pc == null)
			{
				// Enemy skills "WeaponCar <name>" enchant the creature's weapon.
				if (creCars == null)
				{
					creCars = new List<CarEquip>();
					foreach (string s in cre.Skills)
					{
						if (s.StartsWith("WeaponCar ")) creCars.Add(new CarEquip(s.Replace("WeaponCar ", string.Empty).Trim()));
					}
				}
				foreach (CarEquip c in creCars) c.Apply(this);
			}
			moveFactor = MoveSpeed;
		}

		void FinishStats()
		{
			if (AllStatsAdd != 0)
			{
				Att += AllStatsAdd; Def += AllStatsAdd; Mel += AllStatsAdd; Res += AllStatsAdd;
				Spd += AllStatsAdd; Mov += AllStatsAdd; Per += AllStatsAdd; Mag += AllStatsAdd; Mfoc += AllStatsAdd;
			}
			// Sprint and Escape only while moving under direct control.
			if (Control && Action == 1)
			{
				Mov += 2 * GetSkillLevel("Sprint");
				if (BonusBool("ArmEscape")) Mov += 6;
			}
			if (TimeAttMod < 50) TimeAttMod = 50;
			TimeAtt = TimeAtt * TimeAttMod / 100f;
			MoveSpeed = Mathf.Max(0.5f, (Mov + CD.BaseNumber) * 0.1f) * moveFactor;
			if (CheckEffect("Restrained") != null) MoveSpeed = 0f;
			if (HP > BaseHPMax) HP = BaseHPMax;
			if (EP > EPMax) EP = EPMax;
		}

		/// <summary>
		/// Stats 1 to 11 from the (effect-changed) traits, by the sheet's own formula: pchar for a
		/// character, Creature for a creature.
		/// </summary>
		int[] StatsFromTraits(int[] traitMod)
		{
			int[] r = new int[12];
			int[] baseTrait = null;
			if (pc != null) baseTrait = pc.Trait;
			else if (cre != null) baseTrait = cre.Trait;
			if (baseTrait == null)
			{
				for (int t = 1; t <= 6; t++) Trait[t] = 10 + traitMod[t];
				for (int i = 1; i <= 11; i++) r[i] = 28;
				return r;
			}
			bool changed = false;
			int[] save = (int[])baseTrait.Clone();
			for (int t = 1; t <= 6; t++)
			{
				Trait[t] = baseTrait[t] + traitMod[t];
				if (traitMod[t] != 0) changed = true;
			}
			if (changed)
			{
				for (int t = 1; t <= 6; t++) baseTrait[t] = Trait[t];
			}
			int[] s;
			if (pc != null)
			{
				pc.CalculateBaseStats();
				s = pc.Stat;
			}
			else
			{
				cre.CalculateBaseStats();
				s = cre.Stat;
			}
			for (int i = 1; i <= 11; i++) r[i] = s[i];
			if (changed)
			{
				for (int t = 1; t <= 6; t++) baseTrait[t] = save[t];
				if (pc != null) pc.CalculateBaseStats();
				else cre.CalculateBaseStats();
			}
			return r;
		}

		static WeaponStats WeaponStatsOf(equip e)
		{
			if (e.wpn == null) e.wpn = new WeaponStats();
			if (!calculated.Contains(e))
			{
				e.wpn.CalculateStats(e);
				calculated.Add(e);
			}
			return e.wpn;
		}

		static ArmorStats ArmorStatsOf(equip e)
		{
			if (e.arm == null) e.arm = new ArmorStats();
			if (!calculated.Contains(e))
			{
				e.arm.CalculateStats(e);
				calculated.Add(e);
			}
			return e.arm;
		}

		float[] Mods()
		{
			return new float[] { Att, Def, Mel, Res, Spd, Mov, Per, Mag, Mfoc, MagicProtection, CritReceiveMod, TimeAttMod,
				AttMod, MeleeDmgMod, BrokenArmor, BackStab, Sneaking, AvoidTargetted, DrainHits, ChangeTargetChancesPerSec,
				DefMod, Critmod, dambase, AllStatsAdd };
		}

		void AddMods(float[] d)
		{
			Att += R(d[0]); Def += R(d[1]); Mel += R(d[2]); Res += d[3]; Spd += R(d[4]); Mov += R(d[5]);
			Per += R(d[6]); Mag += R(d[7]); Mfoc += d[8]; MagicProtection += R(d[9]); CritReceiveMod += R(d[10]);
			TimeAttMod += R(d[11]); AttMod += R(d[12]); MeleeDmgMod += R(d[13]); BrokenArmor += R(d[14]);
			BackStab += R(d[15]); Sneaking += d[16]; AvoidTargetted += d[17]; DrainHits += R(d[18]);
			ChangeTargetChancesPerSec += d[19]; DefMod += R(d[20]); Critmod += R(d[21]); dambase += R(d[22]);
			AllStatsAdd += R(d[23]);
		}

		static int R(float f)
		{
			return Mathf.RoundToInt(f);
		}

		/// <summary>
		/// Armour protection against one blow: a roll between the armour's ProtectBase and
		/// ProtectMax, +10% a level of Armored defense, less Broken_Armor and the attacker's armour
		/// piercing (both in percent).
		/// </summary>
		public float GetArmorProtection(Actor attacker)
		{
			float p = mt.rndf(armorBase, armorMax) * ArmorFactor();
			if (attacker != null) p *= 1f - attacker.ArmorPierce / 100f;
			return Mathf.Max(0f, p);
		}

		public float GetArmorProtectionMax()
		{
			return Mathf.Max(0f, armorMax * ArmorFactor());
		}

		public float GetArmorProtectionMin()
		{
			return Mathf.Max(0f, armorBase * ArmorFactor());
		}

		float ArmorFactor()
		{
			return (1f + 0.1f * GetSkillLevel("Armored defense")) * Mathf.Max(0f, 1f - BrokenArmor / 100f);
		}

		/// <summary>
		/// Resistance to a blow of damage types t1 (60%) and t2 (40%): the sheet's or creature's
		/// resistances, plus MagicProtection against the magical types (Magic and above).
		/// </summary>
		public float GetResistElement(int t1, int t2)
		{
			return 0.6f * ResistTo(t1) + 0.4f * ResistTo(t2);
		}

		float ResistTo(int t)
		{
			if (t < 1 || t > 11) return 0f;
			float r = 0f;
			if (pc != null) r = pc.Resist[t];
			else if (cre != null) r = cre.Resist[t];
			if (t >= stat.MagicDmg) r += MagicProtection;
			return r;
		}

		/// <summary>
		/// How many times the bonus is held (enchantments add their bonus names to BonusList).
		/// </summary>
		public float BonusInt(string name)
		{
			int n = 0;
			foreach (string s in BonusList)
			{
				if (s == name) n++;
			}
			return n;
		}

		public bool BonusBool(string name)
		{
			return BonusList.Contains(name);
		}

		#endregion

		#region effects

		/// <summary>
		/// Adds an effect for time seconds (kept in milliseconds in Effect.timer) at power; extra is
		/// the effect's type (trait, stat or damage index of the multi-type effects). The same
		/// effect (and type) already held is refreshed instead: longest time, highest power
		/// (FastHeal adds its power). An effect the actor is immune to is returned unattached.
		/// </summary>
		public Effect AddEffect(string effectName, float time, float power, int extra = 0)
		{
			EffectType et = EffectType.GetEffectType(effectName);
			float ms = time * 1000f;
			if (et == null || IsImmune(et, ref ms)) return new Effect(this, effectName, ms, power, extra);
			foreach (Effect o in effects)
			{
				if (removedEffects.Contains(o) || o.Name != effectName) continue;
				if (et.multipleTypes && o.type != extra && effectName != "ImproveWeapon") continue;
				if (o.type != extra)
				{
					// ImproveWeapon replaces the previous weapon effect.
					o.DestroyParticleGOs();
					o.type = extra;
				}
				if (ms > o.timer) o.timer = ms;
				if (effectName == "FastHeal") o.power += power;
				else if (power > o.power) o.power = power;
				return o;
			}
			Effect e = new Effect(this, effectName, ms, power, extra);
			effects.Add(e);
			return e;
		}

		bool IsImmune(EffectType et, ref float ms)
		{
			if (Dead && et.Name != "Resurrection") return true;
			bool undead = GetSkillLevel("Undead") > 0;
			if (et.Mental && (ImmuneMental || undead || GetSkillLevel("Mental Immunity") > 0)) return true;
			if (et.Name == "Fear" && GetSkillLevel("Fearless") > 0) return true;
			if (et.Name == "Bleeding" && (undead || GetSkillLevel("Bleed Immunity") > 0)) return true;
			if (et.Name == "Stunned")
			{
				int sr = GetSkillLevel("Stun resist");
				if (ImmuneStun || sr >= 3 || GetSkillLevel("Stun Immunity") > 0) return true;
				ms *= 1f - 0.35f * sr;
			}
			return false;
		}

		/// <summary>
		/// The effect held by that name (and type, when extra is not 0), or null.
		/// </summary>
		public Effect CheckEffect(string effectName, int extra = 0)
		{
			foreach (Effect e in effects)
			{
				if (e.Name == effectName && (extra == 0 || e.type == extra) && !removedEffects.Contains(e)) return e;
			}
			return null;
		}

		/// <summary>
		/// Ends an effect. The effect stops counting at once (CheckEffect no longer finds it); it
		/// leaves the list, with its particles, at the next effect pass, so this may be called while
		/// the list is being walked (Dispel, EndCombat, aura checks).
		/// </summary>
		public void RemoveEffect(Effect e, bool particles)
		{
			if (e == null || !effects.Contains(e) || removedEffects.Contains(e)) return;
			removedEffects.Add(e);
		}

		public void RemoveEffect(string effectName, bool particles)
		{
			foreach (Effect e in effects)
			{
				if (e.Name == effectName) RemoveEffect(e, particles);
			}
		}

		/// <summary>
		/// Heals amount HP over time, as FastHeal does (a FastHeal of power p heals about p / 5).
		/// </summary>
		public void AddHealEffect(float amount)
		{
			if (Dead || amount <= 0) return;
			AddEffect("FastHeal", 30f, amount * 5f);
		}

		/// <summary>
		/// True when the actor shakes the effect off: chance (Mfoc + MagicProtection + the type's
		/// ResistTest - power + BaseSpellNumber) / (2 BaseSpellNumber), within 5% and 95%, so power
		/// equal to Mfoc + MagicProtection gives 50% (as Effect.NumVS balances them). Luck moves the
		/// roll by 15%. Immunities always resist.
		/// </summary>
		public bool MagicResistTest(Effect e)
		{
			if (e == null) return true;
			EffectType et = e.GetEffectType();
			float test = 0f;
			if (et != null)
			{
				float ms = 0f;
				if (IsImmune(et, ref ms) && !Dead) return true;
				test = et.ResistTest;
			}
			float chance = (Mfoc + MagicProtection + test - e.power + CD.BaseSpellNumber) / (2f * CD.BaseSpellNumber);
			chance = Mathf.Clamp(chance, 0.05f, 0.95f);
			return mt.rndf(0f, 1f) * LuckFactor() < chance;
		}

		// Below 1 for a lucky actor (its rolls come out better), above 1 for an unlucky one.
		float LuckFactor()
		{
			float f = 1f;
			if (CheckEffect("Luck") != null) f *= 0.85f;
			if (CheckEffect("Bad_Luck") != null || CheckEffect("Cursed") != null) f *= 1.15f;
			return f;
		}

		void PurgeEffects()
		{
			if (removedEffects.Count == 0) return;
			foreach (Effect e in removedEffects)
			{
				e.DestroyParticleGOs();
				if (e.Name == "ImproveWeapon" && WeaponGO[1] != null)
				{
					WeaponParticles wp = WeaponGO[1].GetComponent<WeaponParticles>();
					if (wp != null) wp.RemoveParticles();
				}
				effects.Remove(e);
			}
			removedEffects.Clear();
		}

		void ClearEffects()
		{
			foreach (Effect e in effects) RemoveEffect(e, true);
			PurgeEffects();
			effDelta = null;
			effCharmed = false;
			effDtype2 = -1;
		}

		/// <summary>
		/// One pass over the effects: each counts its time down and, unless its time is out,
		/// applies (EffectType.ApplyEffect and the effects it does not handle, below); what they
		/// change in the stats is kept.
		/// </summary>
		void UpdateEffects()
		{
			PurgeEffects();
			RecountBase();
			float[] before = Mods();
			int d2 = dtype2;
			foreach (Effect e in effects.ToArray())
			{
				if (removedEffects.Contains(e)) continue;
				EffectType et = e.GetEffectType();
				if (et == null)
				{
					RemoveEffect(e, true);
					continue;
				}
				e.timer -= time.AppSpeed1000;
				if (e.timer <= 0 || (e.Name == "FastHeal" && e.power <= 0.5f))
				{
					RemoveEffect(e, true);
					continue;
				}
				EffectType.ApplyEffect(this, e);
				ApplyOtherEffect(e);
			}
			float[] after = Mods();
			effDelta = new float[after.Length];
			for (int i = 0; i < after.Length; i++) effDelta[i] = after[i] - before[i];
			effCharmed = Charmed;
			effDtype2 = dtype2 != d2 ? dtype2 : -1;
			FinishStats();
			PurgeEffects();
		}

		// Effects EffectType.ApplyEffect leaves alone (traits and stats are in RecountBase; Luck,
		// Restrained, MultiHit and MultiShot act where they are used).
		void ApplyOtherEffect(Effect e)
		{
			if (e.Name == "Might") Mel += e.Int(6f);
			if (e.Name == "Alertness") Per += e.Int(6f);
			if (e.Name == "Ignore_Pain") HP += e.NumSec(0.2f);
			if (e.Name == "Resurrection") RemoveEffect(e, true);
		}

		#endregion

		#region points

		/// <summary>
		/// Once a tick for each active actor: side, effects, cooldowns, regeneration, injuries and
		/// death. Out of combat HP comes back at 0.5 a second (+20% a level of Endurance), EP at
		/// 1.5; in combat EP at 0.25 only; EP rates times EPregen percent (+10% a level of Mental
		/// strength). One injury heals every 20 seconds out of combat (every 40 in combat with
		/// Injury Recovery armour). Non-party corpses sink (Buried) after 12 seconds.
		/// </summary>
		public void UpdatePts()
		{
			SyncSide();
			float dt = Dt;
			if (Dead)
			{
				PurgeEffects();
				if (!InParty() && !Buried)
				{
					deadTime += dt;
					if (deadTime > 12f)
					{
						Buried = true;
						Hide();
					}
				}
				return;
			}
			if (mainGO == null) MakeCharacterAndPortrait();
			float hpStart = HP;
			UpdateEffects();

			for (int i = 1; i < SlotTime.Length; i++)
			{
				if (SlotTime[i] > 0)
				{
					SlotTime[i] -= time.AppSpeed1000;
					if (SlotTime[i] < 0) SlotTime[i] = 0;
				}
			}

			bool fight = InCombatNow();
			if (!InParty()) Activated = fight;
			float epRate = EPregen / 100f * (1f + 0.1f * GetSkillLevel("Mental strength"));
			if (!fight)
			{
				HP += 0.5f * (1f + 0.2f * GetSkillLevel("Endurance")) * dt;
				EP += 1.5f * epRate * dt;
			}
			else EP += 0.25f * epRate * dt;
			if (BonusBool("ArmRegen")) HP += 0.2f * dt;

			if (Injuries > 0 && (!fight || BonusBool("ArmInjuryRecov")))
			{
				injuryTimer += dt;
				if (injuryTimer >= (fight ? 40f : 20f))
				{
					injuryTimer = 0;
					Injuries--;
				}
			}
			else injuryTimer = 0;

			// Heals stop at HPMax; HP above it (the injuries came after) is kept, up to BaseHPMax.
			if (HP > HPMax && HP > hpStart) HP = Mathf.Max(HPMax, hpStart);
			if (HP > BaseHPMax) HP = BaseHPMax;
			if (EP > EPMax) EP = EPMax;
			if (EP < 0) EP = 0;

			if (summonTime > 0)
			{
				summonTime -= dt;
				if (summonTime <= 0)
				{
					Die();
					Buried = true;
					Hide();
					return;
				}
			}
			noiseTimer -= dt;
			if (HP <= 0) Die();
		}

		bool InCombatNow()
		{
			if (pc != null || Summonned) return party.InCombat();
			return Action >= 2 && Target != null;
		}

		/// <summary>
		/// Full HP and EP, no injuries and no effects; the dead come back too.
		/// </summary>
		public void RestoreFull()
		{
			Dead = false;
			Buried = false;
			Eliminated = false;
			deadTime = 0;
			Injuries = 0;
			ClearEffects();
			for (int i = 0; i < SlotTime.Length; i++) SlotTime[i] = 0;
			RecountStats();
			HP = HPMax;
			EP = EPMax;
			curAnim = null;
		}

		/// <summary>
		/// Back to life at p: a party member with half its HP, others with full HP and EP.
		/// </summary>
		public void Resurrect(Vector2 p)
		{
			pos = p;
			Move = p;
			path.Clear();
			Dead = false;
			Buried = false;
			Eliminated = false;
			deadTime = 0;
			Action = 0;
			Target = null;
			ClearEffects();
			RecountStats();
			if (InParty()) HP = Mathf.Max(1f, Mathf.Round(HPMax * 0.5f));
			else
			{
				HP = HPMax;
				EP = EPMax;
			}
			curAnim = null;
		}

		void Die()
		{
			if (Dead) return;
			Dead = true;
			if (HP > 0) HP = 0;
			Action = 0;
			Target = null;
			AdaptSpeed = null;
			Control = false;
			path.Clear();
			deadTime = 0;
			summonTime = 0;
			ClearEffects();
			SetTrailActive(false);
			curAnim = null;
			PlayAnim("Death", false);
			if (cre != null && !cre.NoSound) snd.Play(cre.Sounds + "Death", 0.6f);
			if (pc != null) snd.Play(pc.Female ? "FemaleDeath" : "Death", 0.6f);

			// A map character killed is recorded once (kill list, loot) by its Char.
			if (!InParty() && GD.map != null)
			{
				foreach (Char c in GD.map.Chars)
				{
					if (c.actor == this)
					{
						c.CheckIfKilled();
						if (Enemy && !party.KillsForAchievementsCheckList.Contains(c.ID)) party.KillsForAchievementsCheckList.Add(c.ID);
					}
				}
				// Any enemy killed counts by its creature too (KillCreature achievements).
				if (Enemy && cre != null && !party.KillsForAchievementsCheckList.Contains(cre.ID)) party.KillsForAchievementsCheckList.Add(cre.ID);
			}
		}

		/// <summary>
		/// Keeps Enemy in step with EnemyBase (changed by scripts or Char) and with Charmed, which
		/// makes the actor fight for the other side while it lasts.
		/// </summary>
		void SyncSide()
		{
			if (EnemyBase != lastEnemyBase)
			{
				lastEnemyBase = EnemyBase;
				Enemy = EnemyBase;
				charmFlipped = false;
			}
			if (Charmed != charmFlipped)
			{
				Enemy = !Enemy;
				charmFlipped = Charmed;
				Target = null;
				if (Action >= 2) Action = 0;
			}
		}

		void SetSide(bool enemy)
		{
			EnemyBase = enemy;
			Enemy = enemy;
			lastEnemyBase = enemy;
			charmFlipped = false;
		}

		#endregion
	}
}
