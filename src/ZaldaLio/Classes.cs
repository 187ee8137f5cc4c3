/*
 * Defines a registry of status-effect kinds and the per-call logic that applies them to an Actor,
 * along with encounter points, rectangular encounter zones and weighted encounter groups that load
 * and save a line-based text format. MakeList fills the static EffectType.list, and every lookup
 * scans that list by name. ApplyEffect is called with an actor and one of its effects. It advances
 * the effect's aura and test counters, creates particles once, and then adds or subtracts stat
 * changes picked by the effect's name. The three encounter classes share one file layout: a "*key"
 * line selects which field the following lines fill, and an "*End..." line ends the record.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Linq;
using System.IO;
using UnityEngine;

namespace ZaldaLio
{
    /// <summary>
    /// One kind of status effect, holding the flags and timings that ApplyEffect reads. Instances
    /// are created only in MakeList and shared by every Effect that has the same Name.
    /// </summary>
    public class EffectType
    {

        public string Name;
        /// <summary>
        /// Passed to Particles.MakeGOs when specialParticles is off. The constructor copies Name
        /// here unless parti is false, and some types later overwrite it to reuse another effect's
        /// particles.
        /// </summary>
        public string ParticlesName = "";
        public string AuraGiverName;
        public string AuraReceiveName;

        /// <summary>
        /// While true, ApplyEffect builds particle objects the first time it sees the effect with a
        /// null GOlist. MultiHit and MultiShot turn this off.
        /// </summary>
        public bool shown = true;
        /// <summary>
        /// Dispel compares this flag with its onlyNegative choice to decide which of the target's
        /// effects it may strip.
        /// </summary>
        public bool Negative;
        /// <summary>
        /// Actors whose "Mental Immunity" skill level is above zero have mental effects zeroed out
        /// at the start of ApplyEffect.
        /// </summary>
        public bool Mental;
        /// <summary>
        /// Resistible and ResistTest are set together on Restrained, Fear, Provoked, Charmed and
        /// Confused, with ResistTest ranging from -15 to 15.
        /// </summary>
        public bool Resistible;
        public bool Stance;
        public bool completecombat;
        /// <summary>
        /// When set, ApplyEffect removes the effect at the end of its first full pass, so its stat
        /// changes happen only once.
        /// </summary>
        public bool oneshot;
        public bool TargetMe;
        /// <summary>
        /// When set, the particle name comes from SpecialParticleName(e.type) rather than
        /// ParticlesName.
        /// </summary>
        public bool specialParticles;
        public bool multipleTypes;
        public bool TimeFromPower;
        public bool weaponParticles;
        public bool AuraReceive;
        public bool AuraGive;
        public bool AuraAction;
        public bool AllAffected;

        public float ResistTest;
        /// <summary>
        /// Seconds between aura triggers. The reset multiplies it by 1000, so e.auratime counts in
        /// the same units as time.AppSpeed1000. For example, 2 gives a counter of 2000.
        /// </summary>
        public float AuraTime;
        /// <summary>
        /// Seconds between periodic checks, scaled by 1000 in the same way as AuraTime. For
        /// example, Fear's 5 resets e.testtime to 5000.
        /// </summary>
        public float TestTime;
        public float AuraDist;
        public float AuraPower;
        public float TimeFromPowerMultiplier = 5;

        /// <summary>
        /// With parti false, ParticlesName is left at its initializer. Restrained, Sneak,
        /// Draining_Hits, Invisible and Broken_Armor are created this way.
        /// </summary>
        public EffectType(string name, bool parti = true)
        {
            Name = name;
            if (parti)
                ParticlesName = name;
        }

        /// <summary>
        /// The global registry of effect kinds. Calling MakeList a second time appends a second
        /// copy of every entry, and lookups still return the first match.
        /// </summary>
        public static List<EffectType> list = new List<EffectType>();
        public void Apply(Actor a, Effect e)
        {


        }
        public string GetDescription(Effect e)
        {
            string l = "";

            return l;
        }
        /// <summary>
        /// Returns null for a null or empty name. Otherwise it scans the list linearly and returns
        /// the first entry whose Name matches exactly, which is case-sensitive, or null if none
        /// does.
        /// </summary>
        public static EffectType GetEffectType(string name)
        {
            if (name == null)
                return null;
            if (name == "")
                return null;
            foreach (EffectType e in EffectType.list)
                if (e.Name == name)
                    return e;
            return null;
        }
        /// <summary>
        /// Matches on e.Name in the same linear way. It reads e without a check, so callers must
        /// pass a non-null Effect.
        /// </summary>
        public static EffectType GetEffectType(Effect e)
        {
            foreach (EffectType t in EffectType.list)
                if (t.Name == e.Name)
                    return t;
            return null;
        }
        /// <summary>
        /// Builds a fresh list of names in registration order, which is the order MakeList adds
        /// them.
        /// </summary>
        public static List<string> GetNamesList()
        {
            List<string> l = new List<string>();
            foreach (EffectType e in EffectType.list)
                l.Add(e.Name);
            return l;
        }
        /// <summary>
        /// Registers every effect kind with its flags. The order of the Add calls sets the order of
        /// GetNamesList and of first-match lookups, so adding a new name after an existing
        /// duplicate would have no effect on lookups.
        /// </summary>
        public static void MakeList()
        {
            EffectType e = null;

            // Its TestTime of 4 makes ApplyEffect run a MagicResistTest each time the test counter
            // runs out, and a passed test removes the effect.
            e = new EffectType("Restrained", false);
            e.Resistible = true;
            e.ResistTest = 5;
            e.TestTime = 4f;
            EffectType.list.Add(e);

            // Because multipleTypes and specialParticles are set, e.type picks both the particle
            // name and the displayed trait name.
            e = new EffectType("IncreaseTrait");
            e.specialParticles = true;
            e.multipleTypes = true;
            EffectType.list.Add(e);

            e = new EffectType("IncreaseStat");
            e.specialParticles = true;
            e.multipleTypes = true;
            EffectType.list.Add(e);

            e = new EffectType("ImproveWeapon");
            // Sets the default value explicitly. Weapon improvement is never blocked by Mental
            // Immunity.
            e.Mental = false;
            e.specialParticles = true;
            e.multipleTypes = true;
            EffectType.list.Add(e);

            e = new EffectType("Protected");
            EffectType.list.Add(e);
            e = new EffectType("Regeneration");
            EffectType.list.Add(e);
            // MultiHit is hidden and one-shot, so it is removed after its first ApplyEffect pass
            // without spawning particles.
            e = new EffectType("MultiHit");
            e.shown = false;
            e.oneshot = true;
            EffectType.list.Add(e);
            e = new EffectType("MultiShot");
            e.shown = false;
            e.oneshot = true;
            EffectType.list.Add(e);
            e = new EffectType("FastHeal");
            EffectType.list.Add(e);
            e = new EffectType("Health_Potion");
            EffectType.list.Add(e);
            e = new EffectType("Energy_Potion");
            EffectType.list.Add(e);
            e = new EffectType("Resurrection");
            EffectType.list.Add(e);
            // Reuses the "Speed" particles instead of a set named after itself.
            e = new EffectType("Rapid_Shots");
            e.ParticlesName = "Speed";
            EffectType.list.Add(e);
            e = new EffectType("Alertness");
            e.Mental = true;
            EffectType.list.Add(e);
            e = new EffectType("Battle_Vigor");
            EffectType.list.Add(e);
            e = new EffectType("Magic_Shield");
            EffectType.list.Add(e);
            // All three stances are mental, so Mental Immunity also cancels these beneficial
            // effects.
            e = new EffectType("Defensive_Stance");
            e.Mental = true;
            e.Stance = true;
            EffectType.list.Add(e);
            e = new EffectType("Offensive_Stance");
            e.Mental = true;
            e.Stance = true;
            EffectType.list.Add(e);
            e = new EffectType("Rage");
            e.Mental = true;
            e.Stance = true;
            EffectType.list.Add(e);
            e = new EffectType("Sneak", false);
            EffectType.list.Add(e);
            e = new EffectType("Luck");
            EffectType.list.Add(e);
            e = new EffectType("Draining_Hits", false);
            EffectType.list.Add(e);
            e = new EffectType("Smoke_Cloud");
            EffectType.list.Add(e);
            e = new EffectType("Deadly_Aim");
            EffectType.list.Add(e);
            // Being one-shot, Dispel runs its removal sweep once and is then removed itself.
            e = new EffectType("Dispel");
            e.AllAffected = true;
            e.oneshot = true;
            e.TargetMe = true;
            EffectType.list.Add(e);
            e = new EffectType("Ignore_Pain");
            e.Mental = true;
            EffectType.list.Add(e);



            e = new EffectType("Pain");
            e.Negative = true;
            EffectType.list.Add(e);
            e = new EffectType("Invisible", false);
            EffectType.list.Add(e);
            e = new EffectType("DecreaseTrait");
            e.Negative = true;
            e.specialParticles = true;
            e.multipleTypes = true;
            EffectType.list.Add(e);
            e = new EffectType("DecreaseStat");
            e.Negative = true;
            e.specialParticles = true;
            e.multipleTypes = true;
            EffectType.list.Add(e);
            // Resist test every 5 seconds, with ResistTest 15.
            e = new EffectType("Fear");
            e.Negative = true;
            e.Mental = true;
            e.Resistible = true;
            e.ResistTest = 15;
            e.TestTime = 5f;
            EffectType.list.Add(e);
            e = new EffectType("Frozen");
            e.Negative = true;
            EffectType.list.Add(e);
            e = new EffectType("Stunned");
            e.Negative = true;
            EffectType.list.Add(e);
            // It is re-tested every 3 seconds. While it lasts, ApplyEffect forces the actor's
            // target to e.target.
            e = new EffectType("Provoked");
            e.Negative = true;
            e.Mental = true;
            e.Resistible = true;
            e.TargetMe = true;
            e.ResistTest = 10;
            e.TestTime = 3f;
            EffectType.list.Add(e);
            // ResistTest is -15 and the resist check runs every 2 seconds.
            e = new EffectType("Charmed");
            e.Negative = true;
            e.Mental = true;
            e.Resistible = true;
            e.ResistTest = -15;
            e.TestTime = 2f;
            EffectType.list.Add(e);
            e = new EffectType("Bad_Luck");
            e.Negative = true;
            EffectType.list.Add(e);
            // When the 4-second test counter runs out, Confused rolls a random sub-effect instead
            // of taking a resist test.
            e = new EffectType("Confused");
            e.Negative = true;
            e.Mental = true;
            e.Resistible = true;
            e.ResistTest = -5;
            e.TestTime = 4f;
            EffectType.list.Add(e);
            e = new EffectType("Weakness");
            e.Negative = true;
            EffectType.list.Add(e);
            // Aura giver. AuraReceiveName links it to "Guarded", and Guarded names it back through
            // AuraGiverName. The giver distance is 5 and the receiver's is 4.
            e = new EffectType("Guarding");
            e.AuraTime = 2f;
            e.AuraGive = true;
            e.AuraDist = 5f;
            e.AuraReceiveName = "Guarded";
            EffectType.list.Add(e);
            // Curse aura pairing with "Cursed", with AuraPower -10 and distance 4.
            e = new EffectType("Black_Curse");
            e.AuraTime = 2f;
            e.AuraGive = true;
            e.AuraDist = 4f;
            e.AuraReceiveName = "Cursed";
            e.AuraPower = -10;
            EffectType.list.Add(e);
            e = new EffectType("Guarded");
            e.AuraTime = 2f;
            e.AuraReceive = true;
            e.AuraDist = 4f;
            e.AuraGiverName = "Guarding";
            EffectType.list.Add(e);
            e = new EffectType("Cursed");
            e.Negative = true;
            e.AuraTime = 2f;
            e.AuraReceive = true;
            e.AuraDist = 4f;
            e.AuraGiverName = "Black_Curse";
            // Cursed reuses the Bad_Luck particles.
            e.ParticlesName = "Bad_Luck";
            EffectType.list.Add(e);
            // Action auras trigger e.AuraAction every 4 seconds within 3.5 units. Their
            // ApplyEffect branch adds no stat changes.
            e = new EffectType("Draining_Aura");
            e.AuraTime = 4f;
            e.AuraAction = true;
            e.AuraDist = 3.5f;
            EffectType.list.Add(e);
            e = new EffectType("Radiant_Aura");
            e.AuraTime = 4f;
            e.AuraAction = true;
            e.AuraDist = 3.5f;
            EffectType.list.Add(e);
            e = new EffectType("Bleeding");
            EffectType.list.Add(e);
            // Negative and marked completecombat. ApplyEffect adds e.Int(40) to BrokenArmor.
            e = new EffectType("Broken_Armor", false);
            e.Negative = true;
            e.completecombat = true;
            EffectType.list.Add(e);
            e = new EffectType("Might");
            EffectType.list.Add(e);
        }
        /// <summary>
        /// Maps a multi-type effect and its sub-type number to a particle name. For example,
        /// IncreaseStat with type 7 gives "Speed". Any other effect name, or a type outside the
        /// listed numbers, falls through to null.
        /// </summary>
        public string SpecialParticleName(int type)
        {

            if (Name == "IncreaseTrait")
            {
                if (type == 1) return "Might";
                if (type == 2) return "Toughness";
                if (type == 3) return "Evade";
                if (type == 4) return "Speed";
                if (type == 5) return "";
                if (type == 6) return "";
            }
            if (Name == "IncreaseStat")
            {
                if (type == 1) return "Toughness";
                if (type == 2) return "";
                if (type == 3) return "Precision";
                if (type == 4) return "Evade";
                if (type == 5) return "Might";
                if (type == 6) return "Toughness";
                if (type == 7) return "Speed";
                if (type == 8) return "Evade";
                if (type == 9) return "Might";
                if (type == 10) return "Toughness";
                if (type == 11) return "Toughness";
            }
            if (Name == "DecreaseTrait")
            {
                if (type == 1) return "";
                if (type == 2) return "";
                if (type == 3) return "Slow";
                if (type == 4) return "Slow";
                if (type == 5) return "";
                if (type == 6) return "";
            }
            if (Name == "DecreaseStat")
            {
                if (type == 1) return "";
                if (type == 2) return "";
                if (type == 3) return "";
                if (type == 4) return "";
                if (type == 5) return "";
                if (type == 6) return "Vulnerability";
                if (type == 7) return "";
                if (type == 8) return "";
                if (type == 9) return "";
                if (type == 10) return "";
                if (type == 11) return "";
            }
            return null;
        }

        /// <summary>
        /// Runs in a fixed order. It first looks up the kind and guards against nulls, then applies
        /// mental immunity, then the aura timer, then the test timer, then removal when the target
        /// is dead, then one-time particle setup, then the name-specific stat changes, and finally
        /// one-shot removal and the attack-time floor. Stat changes are added to the actor on every
        /// call, and nothing here reverses them.
        /// </summary>
        public static void ApplyEffect(Actor a, Effect e)
        {
            EffectType et = GetEffectType(e);
            // Holds the amount computed this call by NumSec, NumSecVS or the FastHeal formula.
            float value = 0;

            if (et == null || e == null || a == null)
                return;
            // Zeroing power and timer and then returning skips every later step, including
            // particles and removal.
            if (et.Mental)
                if (a.GetSkillLevel("Mental Immunity") > 0)
                {
                    e.power = 0;
                    e.timer = 0;
                    return;
                }
            // Each call subtracts time.AppSpeed1000. When the counter drops below zero, the role
            // flags pick AuraGive, AuraReceivedCheck or AuraAction, and then the counter is reset
            // to AuraTime×1000.
            if (et.AuraTime > 0)
            {
                e.auratime -= time.AppSpeed1000;
                if (e.auratime < 0)
                {
                    if (et.AuraGive) e.AuraGive();
                    if (et.AuraReceive) e.AuraReceivedCheck();
                    if (et.AuraAction) e.AuraAction();
                    e.auratime = et.AuraTime * 1000;
                }
            }
            // This uses <= where the aura check uses <. The counter is reset even when the resist
            // test has just removed the effect.
            if (et.TestTime > 0)
            {
                e.testtime -= time.AppSpeed1000;
                if (e.testtime <= 0)
                {
                    if (et.Name == "Confused")
                    {
                        // A roll below 20 adds Stunned, 20 to 39 adds Charmed, 40 to 49 adds Rage
                        // and 50 to 59 adds Fear. Each lasts 6 seconds at the Confused effect's
                        // power, and a roll of 60 or higher adds nothing.
                        int l = mt.rnd(100);
                        if (l < 20) a.AddEffect("Stunned", 6f, e.power);
                        if (l >= 20 && l < 40) a.AddEffect("Charmed", 6f, e.power);
                        if (l >= 40 && l < 50) a.AddEffect("Rage", 6f, e.power);
                        if (l >= 50 && l < 60) a.AddEffect("Fear", 6f, e.power);
                    }
                    if (et.Name != "Confused")
                        if (a.MagicResistTest(e))
                        {
                            a.RemoveEffect(e, true);
                        }
                    e.testtime = et.TestTime * 1000;
                }
            }
            // Removing the effect because its target is dead does not return, so the rest of this
            // call still runs for it.
            if (e.target != null)
                if (e.target.Dead)
                {
                    a.RemoveEffect(e, true);
                }
            // Particles are built only while GOlist is null, so a non-null GOlist marks that setup
            // is done.
            if (et.shown)
                if (e.GOlist == null)
                {
                    if (et.specialParticles)
                        e.GOlist = Particles.MakeGOs(et.SpecialParticleName(e.type), a);
                    else
                        e.GOlist = Particles.MakeGOs(et.ParticlesName, a);
                    // ImproveWeapon applies particles to the weapon's component in slot 1. With no
                    // weapon in that slot, the method returns before any stat change this call.
                    if (et.Name == "ImproveWeapon")
                    {
                        if (a.wpn[a.UsedWeapon, 1] == null)
                            return;
                        int size = a.wpn[a.UsedWeapon, 1].model.wpn.Size;
                        if (a.WeaponGO[1] != null)
                        {
                            WeaponParticles wps = a.WeaponGO[1].GetComponent<WeaponParticles>();
                            if (wps != null)
                                wps.ApplyParticles(stat.DamageName[e.type]);
                        }
                        // The empty list keeps GOlist non-null, so the setup above is not repeated
                        // on later calls.
                        e.GOlist = new List<GameObject>();
                    }
                }


            // The penalties are flat numbers, while the bonuses go through e.Int and so depend on
            // the effect.
            if (et.Name == "Defensive_Stance")
            {
                a.Att -= 5;
                a.Spd -= 5;
                a.Def += e.Int(6);
                a.Res += e.Int(6);
                a.CritReceiveMod += e.Int(30);
            }
            if (et.Name == "Offensive_Stance")
            {
                a.Def -= 5;
                a.Per -= 5;
                a.Att += e.Int(6);
                a.Mel += e.Int(6);
                a.TimeAttMod -= e.Int(15);
            }
            if (et.Name == "Rage")
            {
                a.Def -= 15;
                a.Per -= 15;
                a.Mfoc -= 15;
                a.Att += e.Int(9);
                a.Mel += e.Int(9);
                a.TimeAttMod -= e.Int(35);
            }
            // HP gain comes from e.NumSec(0.2f) each call, alongside offensive modifiers.
            if (et.Name == "Battle_Vigor")
            {
                value = e.NumSec(0.2f);
                a.HP += value;

                a.AttMod += e.Int(10);
                a.MeleeDmgMod += e.Int(5);

            }
            if (et.Name == "Bleeding")
            {
                value = e.NumSecVS(0.5f);
                a.HP -= value;
            }
            if (et.Name == "Guarded")
            {
                a.Def += e.Int(3);
                a.Res += e.Int(3);
                a.CritReceiveMod += e.Int(10);
            }
            if (et.Name == "Broken_Armor")
            {
                a.BrokenArmor += e.Int(40);
            }
            if (et.Name == "Sneak")
            {
                a.BackStab += e.Int(2.4f);
                a.Sneaking += e.Int(20f);
                a.AvoidTargetted += e.Int(50f);
            }
            if (et.Name == "Draining_Hits")
            {
                // This assigns rather than adds, so it replaces any earlier DrainHits value this
                // pass.
                a.DrainHits = e.Int(40f);
            }
            if (et.Name == "Charmed")
            {
                // Charmed sets fixed values. AvoidTargetted and ChangeTargetChancesPerSec are
                // overwritten, not added to.
                a.Charmed = true;
                a.AvoidTargetted = 100f;
                a.ChangeTargetChancesPerSec = 10000f;
            }
            if (et.Name == "Dispel")
            {
                // With no target, or a target on the actor's own side, only Negative effects are
                // stripped. With a target on the other side, only non-negative ones are stripped.
                // An effect is removed when its power is below Dispel's power plus mt.rnd(35). For
                // example, with Dispel power 20 and effect power 30, removal needs a roll above
                // 10.
                bool onlyNegative = true;
                if (e.target != null)
                    onlyNegative = (e.target.EnemyBase == a.EnemyBase);
                foreach (Effect ef in a.effects)
                    if (ef.GetEffectType().Negative == onlyNegative && ef.power < (e.power + mt.rnd(35)))
                        a.RemoveEffect(ef, true);
            }
            if (et.Name == "Smoke_Cloud")
            {
                a.DefMod += e.Int(20f);
                a.CritReceiveMod += e.Int(20f);
                a.AvoidTargetted += e.Int(70f);
                a.ChangeTargetChancesPerSec = e.Int(20f);
            }
            if (et.Name == "Frozen")
            {
                // Frozen, Fear and Weakness scale through IntVS, while most bonuses use Int.
                a.Spd -= e.IntVS(5f);
                a.Mov -= e.IntVS(5f);
            }
            if (et.Name == "Draining_Aura")
            {
            }
            if (et.Name == "Deadly_Aim")
            {
                a.Critmod += e.Int(100f);
            }
            if (et.Name == "Invisible")
            {
                a.AvoidTargetted = 100f;
                a.ChangeTargetChancesPerSec = 10000f;
                a.Sneaking = 100f;
            }
            // Any Ignore_Pain effect on the actor cancels both the HP loss and the stat drop.
            // AllStatsAdd is assigned, not accumulated.
            if (et.Name == "Pain")
                if (a.CheckEffect("Ignore_Pain") == null)
                {
                    value = e.NumSecVS(0.33f);
                    a.HP -= value;
                    a.AllStatsAdd = -e.IntVS(2f);
                }
            if (et.Name == "Magic_Shield")
            {
                a.MagicProtection += e.Int(8f);
            }
            if (et.Name == "Provoked")
            {
                // Each call points the actor at the provoker. Action becomes 2 unless it is
                // already 3.
                a.SetTarget(e.target);
                if (a.Action != 3)
                    a.Action = 2;
            }
            if (et.Name == "FastHeal")
            {
                // Heal per call is 0.002×power with a floor of 0.06, times AppSpeed, and power
                // drains at five times that rate. For example, power 100 heals 0.2 and drains 1.0
                // per unit of AppSpeed, while power 20 hits the floor, healing 0.06 and draining
                // 0.3. The floor keeps healing going as power runs low.
                value = 0.002f * e.power;
                if (value < 0.06f) value = 0.06f;
                a.HP += value * time.AppSpeed;
                e.power -= value * 5 * time.AppSpeed;
            }
            if (et.Name == "Health_Potion")
            {
                value = e.NumSec(2.5f);
                a.HP += value;
            }
            if (et.Name == "Energy_Potion")
            {
                value = e.NumSec(2.5f);
                a.EP += value;
            }
            if (et.Name == "Regeneration")
            {
                value = e.NumSec(0.4f);
                a.HP += value;
            }
            if (et.Name == "Protected")
            {
                a.Def += e.Int(3);
                a.Res += e.Int(3);
                a.MagicProtection += e.Int(3);
            }

            if (et.Name == "Fear")
            {
                a.Att -= e.IntVS(2.3f);
                a.Mel -= e.IntVS(2.3f);
                a.Spd -= e.IntVS(2.3f);
            }
            if (et.Name == "Weakness")
            {
                a.Mel -= e.IntVS(2.3f);
                a.Res -= e.IntVS(2.3f);
                a.MagicProtection -= e.IntVS(2.3f);
            }

            if (et.Name == "ImproveWeapon")
            {
                // The damage bonus goes to dambase, and dtype2 takes the sub-type e.type, which is
                // also the index used for the weapon particle name.
                a.dambase += e.Int(5.6f);
                a.dtype2 = e.type;
            }
            // The attack-time reduction applies only while the actor is Ranged.
            if (et.Name == "Rapid_Shots") if (a.Ranged)
                {
                    a.TimeAttMod -= e.Int(35);
                }
            if (et.Name == "Guarding")
            {
            }
            if (et.Name == "Radiant_Aura")
            {
            }
            if (et.Name == "Black_Curse")
            {
            }
            if (et.Name == "Confused")
            {
                a.Per -= e.Int(4f);
                a.Def -= e.Int(4f);

            }
            if (et.Name == "Stunned")
            {
                // Stun Immunity zeroes the effect and returns, so this path skips one-shot removal
                // and the TimeAttMod floor.
                if (a.GetSkillLevel("Stun Immunity") > 0)
                {
                    e.power = 0;
                    e.timer = 0;
                    return;
                }
                a.Def -= 10;
                // Mov is capped at 15 rather than reduced.
                if (a.Mov > 15) a.Mov = 15;
            }
            // This runs after the stat changes, so a one-shot effect still applies its branch
            // once.
            if (et.oneshot)
            {
                a.RemoveEffect(e, true);
            }
            // All reductions are clamped to a minimum TimeAttMod of 50. For example, a value
            // pushed down to 30 is raised back to 50. The early returns above skip this clamp.
            if (a.TimeAttMod < 50)
                a.TimeAttMod = 50;
        }
        /// <summary>
        /// Returns tooltip text for the type's Name. At most one branch can match, and a trailing
        /// space is always appended, so unknown names return a single space.
        /// </summary>
        public string GetLine()
        {
            string s = "";

            if (Name == "Confused") s += "A Confused character acts in a random way, possibly attacking it's allies or stay in place (stunned), rage or be scared. Also reduce defense and perception.";
            if (Name == "Battle_Vigor") s += "This vigor gives offensive bonuses and a small regain to HP.";
            if (Name == "Bleeding") s += "Bleeding makes lose about 1 HP every 2 seconds.";
            if (Name == "Broken_Armor") s += "Reduces by about 40% of Armor Protection.";
            if (Name == "Defensive_Stance") s += "Improves Defense but reduce Offense.";
            if (Name == "Offensive_Stance") s += "Improves Offense but reduce Defense.";
            if (Name == "Rage") s += "Greatly improves offense and reduce attack time, but makes the character very vulnerable too.";
            if (Name == "Sneak") s += "Sneaking makes a character harder to see, improve backstab bonus and reduce chances that enemies will target the character.";
            if (Name == "Luck") s += "Gives about 15% better results to all random rolls, and 15% worse results for enemies targetting the character.";
            if (Name == "Draining_Hits") s += "Melee attacks of the character will heal him of about 40% of the damage he inflicts.";
            if (Name == "Charmed") s += "The Charmed character will change sides and attack it's allies for the time of effect.";
            if (Name == "Bad_Luck") s += "Gives about 15% worse results to all random rolls, and 15% better results for enemies targetting the character.";
            if (Name == "Cursed") s += "Gives about 15% worse results to all random rolls, and 15% better results for enemies targetting the character.";
            if (Name == "Dispel") s += "Good chances of removing negative or positive effects, based on if the caster is ally or enemy.";
            if (Name == "Smoke_Cloud") s += "Improves defense and makes the character very hard and annoying to target, so enemies will often choose other targets than him.";
            if (Name == "Frozen") s += "Reduces speed of attack and movement.";
            if (Name == "Draining_Aura") s += "Enemies around the character will lose HPs over time and transfer it to the character.";
            if (Name == "Deadly_Aim") s += "Raise the chances of the charcter to make critical hits or shots by about double.";
            if (Name == "Ignore_Pain") s += "Reduces the stats lost from injuries and slowly heal HPs.";
            if (Name == "Pain") s += "Reduces all stats by about 2, and hurts by 1 HP every 3 seconds.";
            if (Name == "Magic_Shield") s += "Greatly reduces damages from magical/elemental attacks and the strength of negative effects.";
            if (Name == "Stunned") s += "A Stunned character cannot do anything and becomes very easy to attack and vulnerable.";
            if (Name == "Provoked") s += "A Provoked character is forced to attack the one who provoked, and will not be able to use abilities.";
            if (Name == "Regeneration") s += "Regenerating heals about 1 HP every 2 seconds.";
            if (Name == "Protected") s += "This protection raises Defense & Resistance stats and reduce negative magic effects and damages.";
            if (Name == "Fear") s += "Fear reduces offensive capacities of the character (Attack, Melee Damage and Speed).";
            if (Name == "Weakness") s += "Reduces Melee Damage, Resistance and Magic Defense.";
            if (Name == "Rapid_Shots") s += "Accelerate the rate of fire of the character by about 50%.";
            if (Name == "Guarding") s += "Defends nearby allies, which gain Defense and Resistance as long as they stay close to him.";
            if (Name == "Guarded") s += "Gains Defense and Resistance from the guarding character, which must stay close.";
            if (Name == "Radiant_Aura") s += "Enemies close will take Radiant damage over time.";
            if (Name == "Black_Curse") s += "Enemies close will get Cursed, which gives about 15% worst results to random rolls.";
            return s + " ";
        }
        /// <summary>
        /// FastHeal is displayed as "Healing". Multi-type effects index the stat name tables by
        /// e.type, so e.type must be a valid index there. Other names only have underscores
        /// replaced, so "Battle_Vigor" becomes "Battle Vigor".
        /// </summary>
        public string ShownName(Effect e)
        {
            if (Name == "FastHeal") return "Healing";
            if (Name == "IncreaseTrait" || Name == "DecreaseTrait")
                return stat.TraitName[e.type];
            if (Name == "IncreaseStat" || Name == "DecreaseStat")
                return stat.StatName[e.type];
            if (Name == "ImproveWeapon")
                return stat.DamageName[e.type] + " Weapon";
            return Name.Replace("_", " ");
        }
    }
    /// <summary>
    /// A map position that may be tied to an EncounterGroup. It is saved and loaded through the
    /// starred-key text format.
    /// </summary>
    public class EncounterPoint
    {
        public string ID;
        public Vector2 pos;
        public EncounterGroup group;
        public EncounterPoint(Vector2 p, string grpid = null)
        {
            // IDs come from GD.GenerateID with an "ENCPT" prefix.
            ID = GD.GenerateID("ENCPT");
            pos = p;
            if (grpid != null) group = group = GD.GetEncounterGroup(grpid);
        }
        /// <summary>
        /// Reads lines until "*EndEncounterPoint" or the end of the stream, leaving the reader just
        /// past this record. A line starting with '*' becomes the current key, and each other line
        /// is stored into the field for that key.
        /// </summary>
        public EncounterPoint(StreamReader file)
        {
            string st;
            string curs = "";
            bool done = false;
            while (!done)
            {
                st = file.ReadLine();
                if (st == null) { done = true; break; }
                // Count() here is LINQ over the string's characters. An empty line is therefore
                // treated as a value, not a key.
                if (st.Count() > 0 && st[0] == '*')
                {
                    curs = st.Replace("*", "");
                }
                else
                {
                    if (curs == "ID") ID = st;

                    if (curs == "pos") pos = mt.GetVector2(st);
                    // An unknown group ID is ignored, so group keeps its previous value.
                    if (curs == "group")
                        if (GD.GetEncounterGroup(st) != null)
                            group = GD.GetEncounterGroup(st);
                }
                if (curs == "EndEncounterPoint") { done = true;
                    // A record whose ID value line was empty gets a freshly generated ID when the
                    // end marker is read.
                    if (ID == "")
                        ID = GD.GenerateID("ENCPT");
                }
            }
        }
        /// <summary>
        /// Writes the layout the reader constructor expects, ending with the end marker. The group
        /// section is left out when there is no group.
        /// </summary>
        public void Save(StreamWriter file)
        {
            file.WriteLine("*ID");
            file.WriteLine(ID);
            file.WriteLine("*pos");
            file.WriteLine(mt.GetString(pos));
            if (group != null)
            {
                file.WriteLine("*group");
                file.WriteLine(group.ID);
            }
            file.WriteLine("*EndEncounterPoint");
        }
    }
    /// <summary>
    /// An axis-aligned rectangle given by two opposite corners in any order, coloured by its group
    /// and drawn as a closed LineRenderer loop.
    /// </summary>
    public class EncounterZone
    {
        public string ID;
        public Vector2 pos1;
        public Vector2 pos2;
        public GameObject GO;
        public LineRenderer lines;
        public EncounterGroup group;
        public Color color;
        public string EncGrID = "";

        /// <summary>
        /// The group ID must resolve, because the group's color is read immediately.
        /// </summary>
        public EncounterZone(string grpid)
        {
            ID = GD.GenerateID("ENCZONE");
            EncGrID = grpid;
            group = GD.GetEncounterGroup(grpid);
            color = group.color;
        }
        /// <summary>
        /// Reads until "*EndEncounterZone" or the end of the stream. The group is resolved only
        /// after the loop, so the EncGrID line may appear anywhere in the record, but it must name
        /// an existing group.
        /// </summary>
        public EncounterZone(StreamReader file)
        {
            EncGrID = "";
            string st;
            string curs = "";
            bool done = false;
            while (!done)
            {
                st = file.ReadLine();
                if (st == null) { done = true; break; }
                if (st.Count() > 0 && st[0] == '*')
                {
                    curs = st.Replace("*", "");
                }
                else
                {
                    if (curs == "ID") ID = st;
                    if (curs == "EncGrID") EncGrID = st;
                    if (curs == "pos1") pos1 = mt.GetVector2(st);
                    if (curs == "pos2") pos2 = mt.GetVector2(st);
                }
                if (curs == "EndEncounterZone") { done = true; }
            }

            group = GD.GetEncounterGroup(EncGrID);
            color = group.color;
        }
        /// <summary>
        /// The GameObject is created once from the "LineSquare" resource and its material is
        /// tinted. Every call rewrites five points, returning to the first corner to close the
        /// square, each lifted 1.5 units up. The zone is re-parented under GD.LocationsGO on every
        /// call.
        /// </summary>
        public void Draw()
        {
            if (GO == null)
            {
                GO = UnityEngine.Object.Instantiate(Resources.Load("LineSquare")) as GameObject;
                lines = GO.GetComponent<LineRenderer>();
                Material m = lines.material;
                m.color = color;
            }
            Vector3 heigh = new Vector3(0, 1.5f, 0);
            Vector3[] poss = new Vector3[5];
            poss[0] = mt.V2toV3(new Vector2(pos1.x, pos1.y)) + heigh;
            poss[1] = mt.V2toV3(new Vector2(pos2.x, pos1.y)) + heigh;
            poss[2] = mt.V2toV3(new Vector2(pos2.x, pos2.y)) + heigh;
            poss[3] = mt.V2toV3(new Vector2(pos1.x, pos2.y)) + heigh;
            poss[4] = mt.V2toV3(new Vector2(pos1.x, pos1.y)) + heigh;
            lines.SetPositions(poss);
            GO.transform.parent = GD.LocationsGO.transform;
        }
        /// <summary>
        /// The Low and High helpers normalise the corners, so pos1 and pos2 can be stored in either
        /// order.
        /// </summary>
        public float LowX()
        {
            if (pos1.x < pos2.x) return pos1.x;
            else return pos2.x;
        }
        public float LowY()
        {
            if (pos1.y < pos2.y) return pos1.y;
            else return pos2.y;
        }
        public float HighX()
        {
            if (pos1.x > pos2.x) return pos1.x;
            else return pos2.x;
        }
        public float HighY()
        {
            if (pos1.y > pos2.y) return pos1.y;
            else return pos2.y;
        }
        /// <summary>
        /// Bounds are strict, so points on an edge count as outside. For example, with corners
        /// (0,0) and (10,5), the point (10,2) is not inside.
        /// </summary>
        public bool IsInside(Vector2 pos)
        {
            if (pos.x > LowX() && pos.y > LowY() && pos.x < HighX() && pos.y < HighY())
                return true;
            return false;
        }
        /// <summary>
        /// Clearing GO after destroying it makes the next Draw build a fresh line object.
        /// </summary>
        public void Remove()
        {
            if (GO != null)
                UnityEngine.Object.DestroyImmediate(GO);
            GO = null;
        }
        public void Save(StreamWriter file)
        {
            file.WriteLine("*ID");
            file.WriteLine(ID);
            file.WriteLine("*EncGrID");
            file.WriteLine(EncGrID);
            file.WriteLine("*pos1");
            file.WriteLine(mt.GetString(pos1));
            file.WriteLine("*pos2");
            file.WriteLine(mt.GetString(pos2));
            file.WriteLine("*EndEncounterZone");
        }
    }
    /// <summary>
    /// A named, coloured set of band models with integer weights, used to pick a random band for a
    /// given level.
    /// </summary>
    public class EncounterGroup
    {
        /// <summary>
        /// Maps a band model ID to its relative selection weight.
        /// </summary>
        public Dictionary<string, int> BandModels = new Dictionary<string, int>();
        public string Name;
        public string ID;
        public Color color;

        public EncounterGroup()
        {
            ID = GD.GenerateID("ENGR");
        }
        /// <summary>
        /// Loads from Dir.CAMPAIGN plus the file name. Each line under a "*BandModels" key adds one
        /// pair through Dictionary.Add, so a repeated model ID throws.
        /// </summary>
        public EncounterGroup(string filename)
        {
            BandModels = new Dictionary<string, int>();
            StreamReader file = new StreamReader(Dir.CAMPAIGN + filename);
            string st;
            string curs = "";
            int n = 0;
            bool done = false;
            while (!done)
            {
                st = file.ReadLine();
                if (st == null) { done = true; break; }
                if (st.Count() > 0 && st[0] == '*')
                {
                    curs = st.Replace("*", "");
                    n = 0;
                }
                else
                {
                    if (curs == "Name") Name = st;
                    if (curs == "ID") ID = st;
                    if (curs == "color") color = mt.GetColor(st);
                    if (curs == "BandModels")
                    {
                        KeyValuePair<string, int> kv = mt.GetKeyStingInt(st);
                        BandModels.Add(kv.Key, kv.Value);
                    }
                }
                if (curs == "EndEncounterGroup") { done = true; }
            }
            file.Close();
        }
        /// <summary>
        /// First keeps only the models whose lvlmin to lvlmax range includes level, with both ends
        /// inclusive. If none qualify, it uses all models. It then draws mt.srnd(total weight) and
        /// subtracts weights in enumeration order until the draw reaches zero or below. For
        /// example, with weights A=3 and B=1, a draw of 2 picks A and a draw of 4 picks B.
        /// </summary>
        public string SelectRandomBandModel(int level)
        {
            Dictionary<string, int> Temp = new Dictionary<string, int>();
            Temp.Clear();
            foreach (KeyValuePair<string, int> kv in BandModels)
            {
                // Every key must resolve through GD.GetBandModel, because its level range is read
                // without a null check.
                BandModel bm = GD.GetBandModel(kv.Key);
                if (level >= bm.lvlmin && level <= bm.lvlmax) Temp.Add(kv.Key, kv.Value);
            }
            if (Temp.Count == 0) Temp = BandModels;

            int totalprob = 0;
            foreach (KeyValuePair<string, int> kv in Temp) totalprob += kv.Value;

            int num = mt.srnd(totalprob);
            string ok = null;
            foreach (KeyValuePair<string, int> kv in Temp)
            {
                num -= kv.Value;
                ok = kv.Key;
                if (num <= 0) return kv.Key;
            }
            // This returns the last key when the draw never reached zero, and null when BandModels
            // is empty.
            return ok;
        }
        /// <summary>
        /// Overwrites Dir.CAMPAIGN plus Name plus ".encountergroup". A "*BandModels" header is
        /// written before each pair, which the reader accepts just as it accepts one header
        /// followed by many pairs.
        /// </summary>
        public void Save()
        {
            StreamWriter file = new StreamWriter(Dir.CAMPAIGN + Name + ".encountergroup");
            file.WriteLine("*Name");
            file.WriteLine(Name);
            file.WriteLine("*ID");
            file.WriteLine(ID);
            file.WriteLine("*color");
            file.WriteLine(mt.GetString(color));
            foreach (KeyValuePair<string, int> kv in BandModels)
            {
                file.WriteLine("*BandModels");
                file.WriteLine(mt.GetLineFromKeystringInt(kv));
            }
            file.WriteLine("*EndEncounterGroup");
            file.Close();
        }
    }
}
