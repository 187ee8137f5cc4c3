using System.Collections.Generic;
using UnityEngine;

namespace ZaldaLio
{
	/// <summary>
	/// Rolls, attacks, abilities, items and the decisions of an actor.
	/// Design choices, on the scale of CD.DisplayCharacterInfo and Damage:
	/// - To hit: Att + AttMod + bonus - target Def - DefMod + BaseNumber (+10% a level of Accuracy,
	///   -10% a level of the target's Dodge, -15% for Evasion armour), against a roll of
	///   0..2 BaseNumber, so equal Att and Def hit half the time (5% to 95%).
	/// - Critical chance (of a hit): weapon crit * (1 + Critmod %) * (1 + target CritReceiveMod %),
	///   halved by Vital Protection, -15% a level of the target's Combat alertness. A critical
	///   blow does LargeDmgMod % more raw damage (25, +5 a level of Improved criticals, which is
	///   "20% of the normal critical bonus") and one more injury roll.
	/// - Raw damage: Mel + MeleeDmgMod (or Per, Mfoc for a magical weapon, at range) + dambase +
	///   0..damrnd, +5% a level of Strong hits / Powerful shots; Damage subtracts Res, armour and
	///   resistances and scales it (GetFinalDamage).
	/// - Attack timing: each frame adds (Spd - target Mov + BaseNumber) * CombatSpeed; a blow lands
	///   when it reaches TimeAtt (the time CD shows).
	/// - Ability power: Mag + 10 + TypePower + EffectPower + 2 a level of "(class) magic" and
	///   "(category) magic", + a roll of -5..5 (Concentration raises the low end), about 45 for a
	///   mage (Effect.Num is balanced on BaseSpellNumber + 10). Cooldown ResetTime seconds, -10% a
	///   level of Mental speed, and 1% less (more) per point of Mfoc above (below) 28.
	/// </summary>
	public partial class Actor
	{
		float summonTime;
		float noiseTimer;
		float attackProgress;
		float aiSpellTimer;
		float scanTimer;
		float repathTimer;
		Vector2 chaseDest;
		bool forcedTarget;
		bool holdGround;
		bool talked;
		bool[] autoDone = new bool[20];
		float lastRangedRaw;
		string castError;

		/// <summary>
		/// Living fighting actors of one side (Enemy == enemySide) within radius of center.
		/// </summary>
		public static List<Actor> ActorsInArea(Vector2 center, float radius, bool enemySide)
		{
			List<Actor> list = new List<Actor>();
			foreach (Actor a in CD.ActorsList)
			{
				if (a == null || a.Dead || !a.Fights || a.Enemy != enemySide) continue;
				if (Dist(a.pos, center) < radius) list.Add(a);
			}
			return list;
		}

		#region rolls

		public float GetToHit(Actor target, int mod)
		{
			if (target == null) return CD.BaseNumber;
			float h = Att + AttMod + mod - target.Def - target.DefMod + CD.BaseNumber;
			h *= 1f + 0.1f * GetSkillLevel("Accuracy");
			h *= 1f - 0.1f * target.GetSkillLevel("Dodge");
			if (target.BonusBool("ArmEvasion")) h *= 0.85f;
			return Mathf.Clamp(h, 0.1f * CD.BaseNumber, 1.9f * CD.BaseNumber);
		}

		public float GetCritChances(Actor target)
		{
			float c = WpnCrit * (1f + Critmod / 100f);
			if (target != null)
			{
				c *= 1f + target.CritReceiveMod / 100f;
				if (target.BonusBool("ArmVitalProt")) c *= 0.5f;
				c *= Mathf.Max(0f, 1f - 0.15f * target.GetSkillLevel("Combat alertness"));
			}
			return Mathf.Clamp(c, 0f, 1f);
		}

		bool RollHit(Actor t, int mod)
		{
			float roll = mt.rndf(0f, 2f * CD.BaseNumber) * LuckFactor() / t.LuckFactor();
			return roll < GetToHit(t, mod);
		}

		/// <summary>
		/// A blow from behind the target: outside the front 240° of where it looks (Combat
		/// alertness narrows the back by 15% a level).
		/// </summary>
		bool IsRearAttack(Actor t)
		{
			if (t.GetSkillLevel("Backstab Immunity") > 0) return false;
			Vector2 d = pos - t.pos;
			if (d.magnitude < 0.01f) return false;
			d = d.normalized;
			float dot = d.x * t.facing.x + d.y * t.facing.y;
			float half = 60f * Mathf.Max(0f, 1f - 0.15f * t.GetSkillLevel("Combat alertness"));
			return dot < -Mathf.Cos(half * Mathf.Deg2Rad);
		}

		#endregion

		#region attacks

		void AttackTarget(Actor t)
		{
			if (Ranged) AttackRanged(t, 0, 0);
			else AttackMelee(t, 0, 0);
		}

		bool AttackMelee(Actor t, int atk, int dmg)
		{
			if (t == null) return false;
			Face(t.pos);
			PlayAttackAnim();
			MakeNoise();
			int bs = (BackStab > 0 && IsRearAttack(t)) ? BackStab : 0;
			if (cre != null && !cre.NoSound) snd.Play(cre.Sounds + "Attack", 0.5f);
			if (!RollHit(t, atk + bs))
			{
				Float(t, "miss", col.lightgrey);
				return false;
			}
			float raw = Mel + MeleeDmgMod + dambase + dmg + bs + mt.rndf(0f, damrnd);
			raw *= 1f + 0.05f * GetSkillLevel("Strong hits");
			bool crit = mt.rndf(0f, 1f) * LuckFactor() < GetCritChances(t);
			if (crit)
			{
				raw *= 1f + LargeDmgMod / 100f;
				Float(t, "Critical!", col.orange);
			}
			int amt = new Damage(t, raw, dtype1, dtype2, this, crit ? 1 : 0).Execute();
			HitSpecials(t, amt, true);
			return true;
		}

		/// <summary>
		/// A shot: the projectile carries the damage when the shot hits (an empty projectile
		/// otherwise). Without the projectile's art the damage is done at once.
		/// </summary>
		bool AttackRanged(Actor t, int atk, int dmg)
		{
			if (t == null) return false;
			Face(t.pos);
			PlayAttackAnim();
			MakeNoise();
			equip w = EquipedW[(int)slot.Weapon];
			string proj = "Arrow";
			string impact = null;
			string sound = null;
			if (w != null && w.model.wpn != null)
			{
				if (!string.IsNullOrEmpty(w.model.wpn.projectile)) proj = w.model.wpn.projectile;
				snd.Play(w.model.wpn.soundproj, 0.6f);
				sound = w.model.wpn.soundimpact;
				if (MagicalWpn && dtype1 >= 4 && dtype1 <= 11) impact = stat.ImpactName[dtype1];
			}
			bool hit = RollHit(t, atk);
			List<Damage> damages = new List<Damage>();
			if (hit)
			{
				float raw = (MagicalWpn ? Mfoc : Per) + dambase + dmg + mt.rndf(0f, damrnd);
				if (!MagicalWpn) raw *= 1f + 0.05f * GetSkillLevel("Powerful shots");
				bool crit = mt.rndf(0f, 1f) * LuckFactor() < GetCritChances(t);
				if (crit)
				{
					raw *= 1f + LargeDmgMod / 100f;
					Float(t, "Critical!", col.orange);
				}
				lastRangedRaw = raw;
				damages.Add(new Damage(t, raw, dtype1, dtype2, this, crit ? 1 : 0));
			}
			else Float(t, "miss", col.lightgrey);
			if (!LaunchProjectile(proj, t, Vector2.zero, damages, impact, sound))
			{
				int amt = 0;
				foreach (Damage d in damages) amt = d.Execute();
				if (hit) RangedSpecials(t, amt);
			}
			return hit;
		}

		/// <summary>
		/// Launches a projectile from the actor to t (or to point when t is null). False when the
		/// projectile's art does not exist (nothing was launched).
		/// </summary>
		bool LaunchProjectile(string name, Actor t, Vector2 point, List<Damage> damages, string impact, string sound)
		{
			if (string.IsNullOrEmpty(name)) return false;
			if (Particles.GetParticles(name) == null && Resources.Load(name) == null) return false;
			Vector3 start = mainGO != null ? mainGO.transform.position + new Vector3(0, 1.3f, 0) : new Vector3(pos.x, 1.3f, pos.y);
			Projectile p;
			try
			{
				if (t != null) p = new Projectile(name, start, t, 0.6f, sound);
				else p = new Projectile(name, start, mt.V2toV3(point, mt.HeightObj(point) + 0.5f), 0.6f, sound);
			}
			catch (System.NullReferenceException)
			{
				// a particle set that made no projectile object
				return false;
			}
			p.Shooter = this;
			p.damages = damages;
			if (!string.IsNullOrEmpty(impact) && (Particles.GetParticles(impact) != null || Resources.Load(impact) != null)) p.impactGOname = impact;
			return true;
		}

		void HitSpecials(Actor t, int amt, bool melee)
		{
			float pw = CD.BaseSpellNumber + 10f;
			if (BonusBool("HitDrains") && amt > 0) HP += amt * 0.2f;
			if (BonusBool("HitWeakens") && amt > 0 && !t.Dead) t.AddEffect("Weakness", amt * 2f, pw);
			if (BonusBool("HitStuns") && amt > 0 && !t.Dead) t.AddEffect("Stunned", amt * 0.4f, pw);
			if (melee && amt > 0 && !t.Dead)
			{
				int st = GetSkillLevel("Stunning hits");
				if (st > 0 && mt.rndf(0f, 100f) < 2f * amt * st) t.AddEffect("Stunned", 5f, pw);
			}
		}

		/// <summary>
		/// What a shot does when it lands (called by Projectile): the weapon's drain, weaken and
		/// stun bonuses, Energy Drain (20% of the damage in EP) and Explosive Bolt (the shot, less
		/// 10, to the target's side within 2.5).
		/// </summary>
		public void RangedSpecials(Actor target, int amt)
		{
			if (target == null) return;
			HitSpecials(target, amt, false);
			if (BonusBool("WpnEnergyDrain") && amt > 0) EP = Mathf.Min(EPMax, EP + amt * 0.2f);
			if (BonusBool("WpnExplosiveBolt") && lastRangedRaw > 10f)
				new Damage(target.Enemy, lastRangedRaw - 10f, target.pos, 2.5f, dtype1, dtype2, this).Execute();
		}

		/// <summary>
		/// Magical damage (min..max before power and resistances) to the other side within radius
		/// of p, widened by SpellsAreaMod percent. The caller executes it.
		/// </summary>
		public Damage MagicDmgArea(float min, float max, float power, Vector2 p, float radius, int dmgType)
		{
			float r = radius * (1f + SpellsAreaMod / 100f);
			return new Damage(!Enemy, mt.rndf(min, max), p, r, dmgType, dmgType, this) { Power = power, Magical = true };
		}

		void Float(Actor t, string txt, Color c)
		{
			if (t == null || !t.visible || t.mainGO == null || GD.cam == null || Camera.main == null) return;
			new GuiFloatingText(txt, t, 100, c, mt.rnd(-10, 10), mt.rnd(-10, 10), null, new Size(120, 40), 0.25f);
		}

		void MakeNoise()
		{
			if (noiseTimer > 0) return;
			noiseTimer = 1f;
			float r = 20f * Mathf.Max(0f, 1f - Sneaking / 100f);
			if (r > 0) GD.NoiseList.Add(new Noise(pos, r, 60f, this));
		}

		#endregion

		#region abilities and items

		public float GetEPcost(Spell spell)
		{
			if (spell == null) return 0;
			return spell.EPcost;
		}

		public bool CastSpell(Spell spell, Actor target)
		{
			return CastCore(spell, target, target != null ? target.pos : pos, false);
		}

		public bool CastSpell(Spell spell, Vector2 point)
		{
			return CastCore(spell, null, point, true);
		}

		/// <summary>
		/// Casts an ability that needs no target pick (self, group, burst, summon, or a hit or shot
		/// on the current target); a refusal is told in the orders list.
		/// </summary>
		public void BeginCast(Spell spell)
		{
			if (!CastCore(spell, null, pos, false) && InParty() && spell != null)
				OrdersWin.AddOrder(Name + " cannot cast " + spell.ShownName + " - " + castError, col.red);
		}

		bool Fail(string why)
		{
			castError = why;
			return false;
		}

		int SlotOf(Spell s)
		{
			Spell[] slots = SlotSpells;
			for (int i = 1; i < slots.Length; i++)
			{
				if (slots[i] == s) return i;
			}
			return 0;
		}

		static string SpellKind(Spell s)
		{
			if (!string.IsNullOrEmpty(s.SummonCreature)) return "Summon";
			switch (s.type)
			{
				case "GO": return "GO";
				case "Projectile": return "Projectile";
				case "ExplosiveSmall":
				case "ExplosiveMedium": return "Explosive";
				case "Hit": return "Hit";
				case "Shot": return "Shot";
				case "ShootTargets": return "ShootTargets";
				case "SelfEffect": return "Self";
				case "GroupEffect": return "Group";
				case "Burst": return "Burst";
				case "TargetActor": return "Actor";
				case "TargetArea": return "Area";
			}
			if (s.TargetType == 1 || s.TargetType == 2) return "Actor";
			if (s.TargetType >= 3) return "Area";
			return "Self";
		}

		/// <summary>
		/// Checks and casts an ability; false (castError tells why) when refused: dead, stunned,
		/// provoked, EP too low, cooling down, wrong weapon, no target, a target or place not in
		/// sight, or a hit or shot out of reach.
		/// </summary>
		bool CastCore(Spell s, Actor target, Vector2 point, bool hasPoint)
		{
			castError = null;
			if (s == null) return Fail("no ability");
			if (Dead) return Fail("Dead");
			if (CheckEffect("Stunned") != null) return Fail("Stunned");
			if (CheckEffect("Provoked") != null) return Fail("Provoked");
			float cost = GetEPcost(s);
			if (EP < cost) return Fail("EP too low");
			int n = SlotOf(s);
			if (n > 0 && SlotTime[n] > 0) return Fail("Cooldown not finished");
			if (s.Melee && Ranged) return Fail("Melee wpn only");
			if (s.Ranged && !Ranged) return Fail("Ranged wpn only");
			equip w = EquipedW[(int)slot.Weapon];
			if (s.special.Contains("Backstab") && w != null && w.model.wpn != null && !w.model.wpn.Backstab) return Fail("Dagger or shortsword only");

			string kind = SpellKind(s);
			Creature summon = null;
			if (kind == "Projectile" || kind == "Actor")
			{
				if (target == null) return Fail("no target");
				if (target.Dead && s.EffectName != "Resurrection") return Fail("target is dead");
				if (target != this && !CanSee(target)) return Fail("target not in sight");
			}
			if (kind == "Explosive" || kind == "Area" || kind == "GO" || kind == "ShootTargets")
			{
				if (!hasPoint)
				{
					if (target != null) point = target.pos;
					else if (ValidFoe(Target)) point = Target.pos;
					else return Fail("no target area");
				}
				if (!CanSee(point)) return Fail("place not in sight");
			}
			if (kind == "Hit" || kind == "Shot")
			{
				if (target == null) target = Target;
				if (s.EffectName != "MultiHit" && s.EffectName != "MultiShot")
				{
					if (!ValidFoe(target)) return Fail("no target");
					if (!InReach(target)) return Fail("target out of reach");
				}
			}
			if (kind == "Summon")
			{
				if (GD.campaign != null) summon = GD.GetCreatureFromName(s.SummonCreature);
				if (summon == null) return Fail("unknown creature");
			}

			// paid
			EP -= cost;
			if (n > 0)
			{
				float f = (1f - 0.1f * GetSkillLevel("Mental speed")) * Mathf.Clamp(1f - (Mfoc - 28f) * 0.01f, 0.5f, 1.5f);
				SlotTime[n] = s.ResetTime * 1000f * f;
			}
			float power = SpellPower(s);
			ModelSpecials ms = mainGO != null ? mainGO.GetComponent<ModelSpecials>() : null;
			if (ms == null || !ms.NoSpellAnim)
			{
				if (kind == "Hit" || kind == "Shot" || kind == "ShootTargets") PlayAttackAnim();
				else
				{
					PlayAnim(s.Anim2, false);
					animLock = 0.6f;
				}
			}
			snd.Play(s.SoundLaunch, 0.7f);
			if (!string.IsNullOrEmpty(s.LaunchParticles) && mainGO != null)
			{
				List<GameObject> gos = Particles.MakeGOs(s.LaunchParticles, this);
				if (gos != null)
				{
					foreach (GameObject g in gos)
					{
						if (g != null) GameObject.Destroy(g, 3f);
					}
				}
			}
			MakeNoise();

			int t1 = s.DmgTyp1 >= 1 ? s.DmgTyp1 : stat.MagicDmg;
			int t2 = s.DmgTyp2 >= 1 ? s.DmgTyp2 : t1;
			float area = s.Area * (1f + SpellsAreaMod / 100f);
			EffectType et = EffectType.GetEffectType(s.EffectName);
			switch (kind)
			{
				case "Summon":
					Summon(summon, power);
					break;
				case "GO":
					GameObject proto = string.IsNullOrEmpty(s.GO) ? null : Resources.Load(s.GO) as GameObject;
					DamageArea da = null;
					if (proto != null)
					{
						GameObject g = GameObject.Instantiate(proto);
						g.transform.position = mt.V2toV3(point);
						da = g.GetComponent<DamageArea>();
					}
					if (da != null) da.Apply(power, this);
					else MagicDmgArea(2f, 4f, power, point, s.Area, t1).Execute();
					break;
				case "Projectile":
				{
					Damage d = new Damage(target, mt.rndf(3f, 6f) + s.Dmg, t1, t2, this) { Power = power, Magical = true };
					string proj = !string.IsNullOrEmpty(s.Proj) ? s.Proj : stat.ProjName[t1];
					string imp = !string.IsNullOrEmpty(s.Impact) ? s.Impact : stat.ImpactName[t1];
					if (!LaunchProjectile(proj, target, Vector2.zero, new List<Damage> { d }, imp, s.SoundImpact)) d.Execute();
					SpellEffectOn(target, s, power);
					break;
				}
				case "Explosive":
				{
					Damage d = new Damage(!Enemy, mt.rndf(2f, 4f) + s.Dmg, point, area, t1, t2, this) { Power = power, Magical = true };
					string proj = !string.IsNullOrEmpty(s.Proj) ? s.Proj : stat.ProjName[t1];
					string imp = !string.IsNullOrEmpty(s.Impact) ? s.Impact : stat.ImpactName[t1];
					if (!LaunchProjectile(proj, null, point, new List<Damage> { d }, imp, s.SoundImpact)) d.Execute();
					foreach (Actor a in ActorsInArea(point, area, !Enemy)) SpellEffectOn(a, s, power);
					break;
				}
				case "Hit":
					if (s.EffectName == "MultiHit")
					{
						foreach (Actor a in Foes(Range + Radius() + 1.5f, false)) AttackMelee(a, s.Atk, s.Dmg);
					}
					else if (AttackMelee(target, s.Atk, s.Dmg)) SpellEffectOn(target, s, power);
					break;
				case "Shot":
					if (s.EffectName == "MultiShot") MultiShot(s);
					else if (AttackRanged(target, s.Atk, s.Dmg)) SpellEffectOn(target, s, power);
					break;
				case "ShootTargets":
				{
					int k = 0;
					foreach (Actor a in ActorsInArea(point, area, !Enemy))
					{
						if (k++ >= 6) break;
						if (CanSee(a) && AttackRanged(a, s.Atk, s.Dmg)) SpellEffectOn(a, s, power);
					}
					break;
				}
				case "Self":
					if (s.EffectName == "MultiHit") foreach (Actor a in Foes(Range + Radius() + 1.5f, false)) AttackMelee(a, s.Atk, s.Dmg);
					else if (s.EffectName == "MultiShot") MultiShot(s);
					else SpellEffectOn(this, s, power);
					break;
				case "Group":
					foreach (Actor a in Affected(et, pos, 30f)) SpellEffectOn(a, s, power);
					break;
				case "Burst":
					foreach (Actor a in Affected(et, pos, s.Area > 0 ? area : 4f)) SpellEffectOn(a, s, power);
					break;
				case "Actor":
					SpellEffectOn(target, s, power);
					break;
				case "Area":
					foreach (Actor a in Affected(et, point, s.Area > 0 ? area : 3f)) SpellEffectOn(a, s, power);
					break;
			}
			return true;
		}

		void MultiShot(Spell s)
		{
			int k = 0;
			foreach (Actor a in Foes(Range, true))
			{
				if (k++ >= 3) break;
				AttackRanged(a, s.Atk, s.Dmg);
			}
		}

		// Who an area or group effect touches: the other side for a negative effect, the own side
		// (the caster too) otherwise, both sides for an effect that affects all.
		List<Actor> Affected(EffectType et, Vector2 center, float radius)
		{
			List<Actor> l = new List<Actor>();
			bool negative = et != null && et.Negative;
			bool all = et != null && et.AllAffected;
			if (all || negative) l.AddRange(ActorsInArea(center, radius, !Enemy));
			if (all || !negative) l.AddRange(ActorsInArea(center, radius, Enemy));
			return l;
		}

		float SpellPower(Spell s)
		{
			float p = Mag + 10f + s.TypePower + s.EffectPower;
			p += 2f * (GetSkillLevel(s.Class + " magic") + GetSkillLevel(s.Category + " magic"));
			p += mt.rndf(-5f + GetSkillLevel("Concentration"), 5f);
			return Mathf.Max(1f, p);
		}

		/// <summary>
		/// Puts the ability's effect on t: for its EffectTime seconds (or power / 5 when it has
		/// none), after a resistance test for a resistible effect on the other side.
		/// </summary>
		void SpellEffectOn(Actor t, Spell s, float power)
		{
			if (t == null || string.IsNullOrEmpty(s.EffectName)) return;
			if (s.EffectName == "MultiHit" || s.EffectName == "MultiShot") return;
			EffectType et = EffectType.GetEffectType(s.EffectName);
			if (et == null) return;
			if (s.EffectName == "Resurrection")
			{
				if (t.Dead) t.Resurrect(t.pos);
				return;
			}
			if (t.Dead) return;
			float tm = s.EffectTime > 0 ? s.EffectTime : Mathf.Max(3f, power * 0.2f);
			int extra = s.EffectVar1 > 0 ? s.EffectVar1 : 0;
			if (et.Negative && et.Resistible && t.Enemy != Enemy)
			{
				if (t.MagicResistTest(new Effect(t, s.EffectName, 0f, power, extra)))
				{
					Float(t, "Resisted", col.lightcyan);
					return;
				}
			}
			Effect e = t.AddEffect(s.EffectName, tm, power, extra);
			if (et.TargetMe) e.target = this;
		}

		void Summon(Creature c, float power)
		{
			if (c == null) return;
			if (c.GO == null) c.MakeGO();
			foreach (Actor o in CD.SummonnedList)
			{
				// one summon at a time
				if (o.Summoner == this && !o.Dead)
				{
					o.Die();
					o.Buried = true;
					o.Hide();
				}
			}
			Actor a = new Actor();
			a.SetCreature(c, mt.FindAccessibleV2(pos, 3f, 0f));
			a.SetSide(Enemy);
			a.Fights = true;
			a.Summonned = true;
			a.Summoner = this;
			a.ActType = 3;
			a.summonTime = Mathf.Max(20f, power);
			CD.ActorsList.Add(a);
			CD.SummonnedList.Add(a);
			CD.ActiveList.Add(a);
			if (ValidFoe(Target))
			{
				a.SetTarget(Target);
				a.Action = 2;
			}
		}

		/// <summary>
		/// Uses one item of the party's inventory on this actor: a potion (its effect for its time
		/// and power) on the living, a Life Orb on the dead (resurrection, out of combat).
		/// </summary>
		public void UseItem(string name)
		{
			EquipModel m = AllEquipments.GetEquipmentModel(name);
			if (m == null || m.item == null) return;
			if (party.CountItems(name) <= 0)
			{
				OrdersWin.AddOrder("No " + m.DisplayName + " left", col.red);
				return;
			}
			if (m.item.EffectName == "Resurrection")
			{
				if (!Dead) return;
				if (party.InCombat())
				{
					OrdersWin.AddOrder(m.DisplayName + " cannot be used in combat", col.red);
					return;
				}
				party.ConsumeItem(name);
				Vector2 p = pos;
				Actor l = party.FirstSelectedNotDead(false);
				if (l != null && l != this) p = mt.FindAccessibleV2(l.pos, 2f, 0f);
				Resurrect(p);
				OrdersWin.AddOrder(Name + " is resurrected", col.golden);
			}
			else
			{
				if (Dead || string.IsNullOrEmpty(m.item.EffectName)) return;
				party.ConsumeItem(name);
				AddEffect(m.item.EffectName, m.item.EffectTime, m.item.EffectPower);
				snd.Play("Potion", 0.6f);
				OrdersWin.AddOrder(Name + " uses " + m.DisplayName, col.lightcyan);
			}
			Portraits.UpdateBars();
		}

		#endregion

		#region decisions

		/// <summary>
		/// The attack target; forced (a player's order) keeps the AI from changing it. A null target
		/// ends an attack (Action 2 or 3 back to 0) but not a move.
		/// </summary>
		public void SetTarget(Actor target, bool forced = false)
		{
			if (target != Target) repathTimer = 0;
			Target = target;
			forcedTarget = forced && target != null;
			holdGround = false;
			if (target == null && Action >= 2) Action = 0;
		}

		/// <summary>
		/// Start of a fight for a party member: weapon active, trail on for a melee weapon, and the
		/// "start of combat" automatic abilities armed again.
		/// </summary>
		public void BeginCombat()
		{
			Activated = true;
			if (!Ranged) SetTrailActive(true);
			for (int i = 0; i < autoDone.Length; i++) autoDone[i] = false;
		}

		bool ValidFoe(Actor t)
		{
			return t != null && t != this && !t.Dead && t.Fights && !t.Buried && t.Enemy != Enemy;
		}

		// Living foes in sight within maxDist, nearest first.
		List<Actor> Foes(float maxDist, bool needSight)
		{
			List<Actor> l = new List<Actor>();
			foreach (Actor a in CD.ActorsList)
			{
				if (!ValidFoe(a)) continue;
				if (Dist(pos, a.pos) > maxDist) continue;
				if (needSight && !CanSee(a)) continue;
				l.Add(a);
			}
			l.Sort((x, y) => Dist(pos, x.pos).CompareTo(Dist(pos, y.pos)));
			return l;
		}

		/// <summary>
		/// The foe to go for: the nearest in sight, where distances are stretched by the foe's
		/// AvoidTargetted (100 = almost never picked). onlyEngaged keeps to foes already fighting
		/// or within 12.
		/// </summary>
		Actor FindFoe(float maxDist, bool onlyEngaged, Actor except = null)
		{
			Actor best = null;
			float bestScore = float.MaxValue;
			foreach (Actor a in CD.ActorsList)
			{
				if (a == except || !ValidFoe(a)) continue;
				float d = Dist(pos, a.pos);
				if (d > maxDist) continue;
				if (onlyEngaged && d > 12f && !(a.Action >= 2 && a.Target != null)) continue;
				float score = d / Mathf.Max(0.05f, 1f - a.AvoidTargetted / 100f);
				if (score >= bestScore) continue;
				if (!CanSee(a)) continue;
				best = a;
				bestScore = score;
			}
			return best;
		}

		Actor HeardFoe()
		{
			if (IgnoreNoise) return null;
			foreach (Noise n in GD.NoiseList)
			{
				if (n == null || !ValidFoe(n.source)) continue;
				if (Dist(pos, n.pos) < n.radius) return n.source;
			}
			return null;
		}

		void Engage(Actor t)
		{
			SetTarget(t);
			if (Action < 2) Action = 2;
			if (band != null)
			{
				if (band.Action == 1) band.Action = 2;
				foreach (Actor m in band.actors)
				{
					if (m != this && !m.Dead && m.Target == null && m.Action != 1)
					{
						m.SetTarget(t);
						m.Action = 2;
					}
				}
			}
			if (TalksInCombat && !string.IsNullOrEmpty(CombatTalk) && CombatTalk != " ")
			{
				TalksInCombat = false;
				string id = band != null ? band.ID : charID;
				if (id != null && !party.EndedCombatTalks.Contains(id)) party.EndedCombatTalks.Add(id);
				if (DialogWin.Win != null)
				{
					DialogWin.Talk(mainGO, Name, CombatTalk, true);
					DialogWin.CombatDialogPause = true;
				}
			}
		}

		bool ScanDue()
		{
			scanTimer -= Dt;
			if (scanTimer > 0) return false;
			scanTimer = 0.25f;
			return true;
		}

		// Drops a target that is gone, and may leave one that is hard to keep on
		// (ChangeTargetChancesPerSec, percent a second).
		void CheckTarget()
		{
			if (Target != null && !ValidFoe(Target))
			{
				Target = null;
				forcedTarget = false;
				if (Action >= 2) Action = 0;
			}
			if (Target != null && !forcedTarget && CheckEffect("Provoked") == null && Target.ChangeTargetChancesPerSec > 0
				&& mt.rndf(0f, 100f) < Target.ChangeTargetChancesPerSec * Dt)
			{
				Actor other = FindFoe(SightRange(), false, Target);
				if (other != null) SetTarget(other);
			}
		}

		// Hostile decision: take a foe in sight (or heard, or the band's), else keep still.
		void FoeDecision(bool onlyEngaged)
		{
			CheckTarget();
			if (Target != null)
			{
				if (Action == 0) Action = 2;
				return;
			}
			if (Action == 1 || !ScanDue()) return;
			Actor f = FindFoe(SightRange(), onlyEngaged);
			if (f == null) f = HeardFoe();
			if (f == null && band != null)
			{
				foreach (Actor m in band.actors)
				{
					if (m != this && ValidFoe(m.Target)) f = m.Target;
				}
			}
			if (f != null) Engage(f);
		}

		/// <summary>
		/// A party member: follows orders (moves, forced targets); without one its AI takes foes in
		/// sight that fight (or come within 12); under direct control it only strikes foes already
		/// in reach, without moving. Automatic abilities are cast in fights.
		/// </summary>
		public void DecidePartyAction()
		{
			SyncSide();
			if (Dead) return;
			bool fight = party.InCombat();
			Activated = fight;
			AutoSpells(fight);
			if (Charmed)
			{
				FoeDecision(false);
				return;
			}
			CheckTarget();
			if (Action == 1) return;
			if (Target != null)
			{
				if (Action == 0) Action = 2;
				return;
			}
			if (!ScanDue()) return;
			if (Control)
			{
				Actor t = FindFoe(Ranged ? Range : Range + Radius() + 1.5f, false);
				if (t != null && InReach(t))
				{
					SetTarget(t);
					Action = 3;
					holdGround = true;
				}
				return;
			}
			Actor f = FindFoe(SightRange(), true);
			if (f != null)
			{
				SetTarget(f);
				Action = 2;
			}
		}

		// AutoSpell 1: once at the start of each fight; 2: whenever it can be cast, fights or not
		// (a summon only in fights). Only abilities without a target pick are automatic.
		void AutoSpells(bool fight)
		{
			if (pc == null || !GD.ActiveAutoSpells) return;
			for (int i = 1; i < pc.SlotSpell.Length && i < pc.AutoSpell.Length; i++)
			{
				Spell s = pc.SlotSpell[i];
				int a = pc.AutoSpell[i];
				if (s == null || a == 0 || !s.Auto) continue;
				if (a == 1 && (autoDone[i] || !fight)) continue;
				if (!fight && SpellKind(s) == "Summon") continue;
				if (SlotTime[i] > 0 || EP < GetEPcost(s)) continue;
				if (s.TargetType == 0 && SpellKind(s) == "Self" && !string.IsNullOrEmpty(s.EffectName) && CheckEffect(s.EffectName) != null) continue;
				if (s.TargetType != 0) continue;
				if (CastCore(s, null, pos, false))
				{
					autoDone[i] = true;
					OrdersWin.AddOrder(Name + " casts " + s.ShownName, col.lightcyan);
				}
			}
		}

		/// <summary>
		/// A band monster: while its band goes home (Action 4) it only walks back; otherwise it
		/// goes for the nearest foe in sight or heard, with its band mates, and uses its abilities.
		/// </summary>
		public void DecideEnemyAction()
		{
			SyncSide();
			if (Dead) return;
			if (band != null && band.Action == 4)
			{
				if (Action >= 2) SetTarget(null);
				if (Action == 0 && Dist(pos, startpos) > 3f) FindPath(startpos);
				return;
			}
			FoeDecision(false);
			TryAISpell();
			if (Target == null && Action == 0 && !Immobile && band != null && band.Action <= 1 && Dist(pos, startpos) > 6f)
				FindPath(startpos);
		}

		/// <summary>
		/// A map character: one that does not fight only talks (Talk, once when the party comes
		/// near); a hostile one fights as a band monster; a friendly one takes the foes that fight.
		/// Both go back to their place when idle, unless Immobile.
		/// </summary>
		public void DecideCharAction()
		{
			SyncSide();
			if (Dead) return;
			TalkCheck();
			if (!Fights) return;
			FoeDecision(!Enemy);
			TryAISpell();
			if (Target == null && Action == 0 && !Immobile && Dist(pos, startpos) > 4f) FindPath(startpos);
		}

		/// <summary>
		/// A summoned creature: fights for its summoner's side and comes back near it when idle;
		/// it goes away when its time is over.
		/// </summary>
		public void DecideSummonedAction()
		{
			SyncSide();
			if (Dead) return;
			FoeDecision(!Enemy);
			TryAISpell();
			if (Target == null && Action == 0 && Summoner != null && !Summoner.Dead && Dist(pos, Summoner.pos) > 5f)
				FindPath(mt.FindAccessibleV2(Summoner.pos, 2f, 0f));
		}

		void TalkCheck()
		{
			if (string.IsNullOrEmpty(Talk) || Talk == " " || (Enemy && Fights)) return;
			float d = float.MaxValue;
			foreach (Actor c in party.chars)
			{
				if (!c.Dead) d = Mathf.Min(d, Dist(c.pos, pos));
			}
			if (d > 8f) talked = false;
			if (talked || d > 4f || party.InCombat() || Script.ActiveScript != null) return;
			if (DialogWin.Win == null || DialogWin.Visible()) return;
			talked = true;
			DialogWin.Talk(mainGO, Name, Talk, true);
			if (charID != null && !party.TalkForAchievementsCheckList.Contains(charID)) party.TalkForAchievementsCheckList.Add(charID);
		}

		/// <summary>
		/// Creature abilities in a fight, every 2 to 4 seconds: a heal on the most hurt ally (under
		/// 60%), a buff not yet held, or an attack or weakening on the target.
		/// </summary>
		void TryAISpell()
		{
			if (pc != null || Target == null || Dead) return;
			aiSpellTimer -= Dt;
			if (aiSpellTimer > 0) return;
			aiSpellTimer = mt.rndf(2f, 4f);
			List<Spell> ok = new List<Spell>();
			for (int i = 1; i < creSpells.Length; i++)
			{
				Spell s = creSpells[i];
				if (s == null || SlotTime[i] > 0 || EP < GetEPcost(s)) continue;
				if ((s.Melee && Ranged) || (s.Ranged && !Ranged)) continue;
				ok.Add(s);
			}
			if (ok.Count == 0) return;
			Spell sp = ok[mt.rnd(0, ok.Count - 1)];
			string kind = SpellKind(sp);
			EffectType et = EffectType.GetEffectType(sp.EffectName);
			if (sp.Category == "Healing")
			{
				Actor hurt = null;
				foreach (Actor a in ActorsInArea(pos, SightRange(), Enemy))
				{
					if (a.HP < a.HPMax * 0.6f && (hurt == null || a.HP / a.HPMax < hurt.HP / hurt.HPMax)) hurt = a;
				}
				if (hurt == null) return;
				if (kind == "Actor") CastSpell(sp, hurt);
				else if (sp.TargetType == 0) CastCore(sp, null, pos, false);
				return;
			}
			bool helpful = et != null && !et.Negative && kind != "Projectile" && kind != "Explosive" && kind != "Hit" && kind != "Shot" && kind != "ShootTargets" && kind != "GO";
			if (helpful && !string.IsNullOrEmpty(sp.EffectName) && CheckEffect(sp.EffectName) != null) return;
			if (kind == "Actor") CastSpell(sp, helpful ? this : Target);
			else if (kind == "Area" || kind == "Explosive" || kind == "GO" || kind == "ShootTargets") CastSpell(sp, Target.pos);
			else CastCore(sp, Target, pos, false);
		}

		#endregion
	}
}
