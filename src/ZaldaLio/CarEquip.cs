/*
 * Describes one named equipment enchantment and its effect on an actor. The name is either drawn
 * at random from static per-type name lists or given directly. init then fills the description, a
 * prefix or suffix, a Levels value, and the Requirements and Restrictions tags for that name.
 * IsPossible checks those tags against an equipment model, ApplyToName adds the prefix or suffix
 * to an item's display name, and Apply changes an Actor's stats or bonus tags for the same name.
 * The lists in Names and the bounds in Count are static and shared by every instance.
 */
using System.Collections.Generic;
using UnityEngine;

namespace ZaldaLio
{
    public class CarEquip
    {

        /// <summary>
        /// Picks a random enchantment from the list for type t. t must fall within the 30 slots and
        /// name a list that MakeLists builds (1, 11 or 15); for any other slot Names[t] stays null
        /// and the lookup throws. A Count[t] of 0 is read as the lists not being built yet.
        /// </summary>
        public CarEquip(int t)
        {
            if (Count[t] == 0)
            {
                MakeLists();
            }
            Type = t;
            // Count holds the list size minus one and is the bound passed to mt.rnd: 16 for the 17
            // names of type 1 and 13 for the 14 of type 11. Count[15] is never set, so type 15
            // rebuilds the lists on every call and passes 0.
            int r = mt.rnd(Count[t]);
            Name = Names[t][r];
            init();
        }

        /// <summary>
        /// Builds the enchantment for a name that is already known, without touching the static
        /// lists. Type stays 0.
        /// </summary>
        public CarEquip(string n)
        {
            Name = n;
            init();
        }

        /// <summary>
        /// Rebuilds all three lists from scratch and replaces the earlier ones, so calling it again
        /// does not duplicate names.
        /// </summary>
        public void MakeLists()
        {
            Names[1] = new List<string>();
            Names[1].Add("Magic");
            Names[1].Add("Fiery");
            Names[1].Add("Icy");
            Names[1].Add("Poisoned");
            Names[1].Add("Electric");
            Names[1].Add("Radiant");
            Names[1].Add("Dark");
            Names[1].Add("Draining");
            Names[1].Add("Weakening");
            Names[1].Add("Stunning");
            Names[1].Add("Accurate");
            Names[1].Add("ArmorPiercing");
            Names[1].Add("Backstabbing");
            Names[1].Add("ExtendedRange");
            Names[1].Add("LightWeapon");
            Names[1].Add("EnergyDrain");
            Names[1].Add("ExplosiveBolt");

            Names[11] = new List<string>();
            Names[11].Add("LightArmor");
            Names[11].Add("Speed");
            Names[11].Add("VitalProtection");
            Names[11].Add("Regeneration");
            Names[11].Add("InjuryProtection");
            Names[11].Add("Escape");
            Names[11].Add("Evasion");
            Names[11].Add("InjuryRecov");
            Names[11].Add("ResistProjectiles");
            Names[11].Add("MagicPower");
            Names[11].Add("MagicFocus");
            Names[11].Add("MagicProtection");
            Names[11].Add("MentalImmunity");
            Names[11].Add("StunImmunity");

            Names[15] = new List<string>();
            Names[15].Add("Alertness");

            Count[1] = Names[1].Count - 1;
            Count[11] = Names[11].Count - 1;

        }

        /// <summary>
        /// Sets the descriptive fields by comparing Name with each known name. A name that matches
        /// none leaves Desc empty, Levels at 1, and both Prefix and Suffix null. Retribution and
        /// AntiMagic, which Apply handles, have no branch here. StunProtection and Perception are
        /// accepted in place of StunImmunity and Alertness.
        /// </summary>
        public void init()
        {
            if (Name == "LightWeapon")
            {
                Prefix = "Light";
                Desc = "-15% Attack Time";
                // Restrictions exclude models: IsPossible rejects any model whose Special holds
                // "Ranged" or "Magical".
                Restrictions.Add("Ranged");
                Restrictions.Add("Magical");
                Levels = 2;
            }
            if (Name == "Magic")
            {
                Prefix = "Magic";
                Desc = "+2 Damage, does Magic damage";
                Restrictions.Add("Magical");
                Levels = 2;
            }
            if (Name == "Fiery")
            {
                Prefix = "Fiery";
                Desc = "+2 Damage, does Fire damage";
                Restrictions.Add("Magical");
                Levels = 2;
            }
            if (Name == "Icy")
            {
                Prefix = "Icy";
                Desc = "+2 Damage, does Ice damage";
                Restrictions.Add("Magical");
                Levels = 2;
            }
            if (Name == "Electric")
            {
                Prefix = "Electric";
                Desc = "+2 Damage, does Electric damage";
                Restrictions.Add("Magical");
                Levels = 2;
            }
            if (Name == "Poisoned")
            {
                Prefix = "Poisoned";
                Desc = "+2 Damage, does Poison damage";
                Restrictions.Add("Magical");
                Levels = 2;
            }
            if (Name == "Radiant")
            {
                Prefix = "Radiant";
                Desc = "+2 Damage, does Radiant damage";
                Restrictions.Add("Magical");
                Levels = 2;
            }
            if (Name == "Dark")
            {
                Prefix = "Dark";
                Desc = "+2 Damage, does Dark damage";
                Restrictions.Add("Magical");
                Levels = 2;
            }
            if (Name == "Draining")
            {
                Prefix = "Draining";
                Desc = "Heal self by 20% of damage done to enemies.";
                Levels = 3;
            }
            if (Name == "Weakening")
            {
                Prefix = "Weakening";
                Desc = "Makes enemy Weak for x seconds on hit (x = damage x2)";
                Levels = 3;
            }
            if (Name == "Stunning")
            {
                Prefix = "Stunning";
                Desc = "Stuns the enemy for x seconds on hit (x = 40% of damage)";
                Levels = 3;
            }
            if (Name == "Accurate")
            {
                Prefix = "Accurate";
                Desc = "Increase critical chances by 25%.";
                Restrictions.Add("Magical");
                Levels = 3;
            }
            if (Name == "ArmorPiercing")
            {
                Prefix = "Armor Piercing";
                Desc = "Attacks ignore 20% of Protection of enemy's armor. Good vs heavy armors.";
                Levels = 3;
            }
            if (Name == "Backstabbing")
            {
                Suffix = "of Backstabbing";
                Desc = "Increase attack and damage by 2 when backstabbing enemies.";
                // Requirements work the other way: the model's Special must hold "Backstab" for
                // IsPossible to accept it.
                Requirements.Add("Backstab");
                Levels = 2;
            }
            if (Name == "ExtendedRange")
            {
                Suffix = "of Extended Range";
                Desc = "Increase range for the weapon by 15%.";
                Requirements.Add("Range");
                Levels = 3;
            }
            if (Name == "EnergyDrain")
            {
                Suffix = "of Energy Drain";
                Desc = "Drains 20% of damage in EP.";
                Requirements.Add("Magical");
                Levels = 3;
            }
            if (Name == "ExplosiveBolt")
            {
                Suffix = "of Explosive Bolt";
                Desc = "Enemies close to the hit target also take damage (reduced by 10).";
                Requirements.Add("Magical");
                Levels = 5;
            }

            // ARMOURS
            if (Name == "Escape")
            {
                Suffix = "of Escape";
                Desc = "Increase movement by +6 when character is fleeing battle.";
                Levels = 2;
            }
            if (Name == "InjuryProtection")
            {
                Suffix = "of Injury Protection";
                Desc = "Reduce the injuries that the character will receive from damage.";
                Levels = 2;
            }
            if (Name == "Speed")
            {
                Suffix = "of Speed";
                Desc = "Adds 10% to move rate & 10% to attack speed to the character.";
                Levels = 2;
            }
            if (Name == "VitalProtection")
            {
                Suffix = "of Vital Protection";
                Desc = "Reduces chances to receive critical hits by half.";
                Levels = 3;
            }
            if (Name == "Regeneration")
            {
                Suffix = "of Regeneration";
                Desc = "Gives regeneration of 1 per 5 sec. to the character.";
                Levels = 3;
            }
            if (Name == "Evasion")
            {
                Suffix = "of Evasion";
                Desc = "Decrease chances to be hit by 15%.";
                Levels = 3;
            }
            if (Name == "InjuryRecov")
            {
                Suffix = "of Injury Recovery";
                Desc = "The character recover from injuries in combat at half the speed as while resting.";
                Levels = 3;

            }
            if (Name == "LightArmor")
            {
                // The only type-11 name that sets a Prefix; the others in that list set a Suffix.
                Prefix = "Light";
                Desc = "Adds 10% to EP regen. rate.";
                Levels = 3;
            }
            if (Name == "ResistProjectiles")
            {
                Suffix = "of Projectile Resistance";
                Desc = "Improves Protection against ranged attacks by 4.";
                Levels = 2;
            }
            if (Name == "MagicPower")
            {
                Suffix = "of Magical Power";
                Desc = "Raise magical power stat by 3.";
                Requirements.Add("Robe");
                Levels = 3;
            }
            if (Name == "MagicFocus")
            {
                Suffix = "of Magical Focus";
                Desc = "Raise magical focus stat by 3.";
                Requirements.Add("Robe");
                Levels = 3;
            }
            if (Name == "MagicProtection")
            {
                Suffix = "of Magic Protection";
                Desc = "Raise resistance to all types of damage except slash, pierce and blunt, by 5. Also increase defense against magic effects by 5.";
                Levels = 3;
            }
            if (Name == "StunImmunity" || Name == "StunProtection")
            {
                Suffix = "of Stun Immunity";
                Desc = "Wearer is immune to stun.";
                Levels = 2;
            }
            if (Name == "MentalImmunity")
            {
                Suffix = "of Mental Immunity";
                Desc = "Wearer is immune to Mental spell effects, like provoked or charmed.";
                Levels = 3;
            }
            if (Name == "Alertness" || Name == "Perception")
            {
                // Levels is not set, so Alertness keeps the default of 1.
                Suffix = "of Alertness";
                Desc = "Adds 10% to sight range.";
            }
        }

        /// <summary>
        /// Changes the actor's stats and tags according to Name. Each call adds or multiplies
        /// again, so applying the same enchantment twice gives +50 Critmod for Accurate and stacks
        /// BonusList entries.
        /// </summary>
        public void Apply(Actor a)
        {
            if (Name == "LightWeapon")
            {
                a.TimeAttMod -= 15;
            }
            if (Name == "Draining")
            {
                a.BonusList.Add("HitDrains");
            }
            if (Name == "Weakening")
            {
                a.BonusList.Add("HitWeakens");
            }
            if (Name == "Stunning")
            {
                a.BonusList.Add("HitStuns");
            }
            if (Name == "Accurate")
            {
                a.Critmod += 25;
            }
            if (Name == "ArmorPiercing")
            {
                a.ArmorPierce += 20;
            }
            if (Name == "Backstabbing")
            {
                a.BackStab += 2;
            }
            if (Name == "ExtendedRange")
            {
                // Multiplies rather than adds, so the gain grows with the range: 10 becomes 11.5,
                // and a second call makes it 13.225.
                a.Range *= 1.15f;
            }
            if (Name == "EnergyDrain")
            {
                a.BonusList.Add("WpnEnergyDrain");
            }
            if (Name == "ExplosiveBolt")
            {
                a.BonusList.Add("WpnExplosiveBolt");
            }
            if (Name == "Magic")
            {
                // WpnDmg keeps the element's damage index for the particle step at the end of this
                // method. Only these seven element names set it, so other names leave it at its
                // last value, which starts at 0.
                WpnDmg = stat.MagicDmg;
                a.dambase += 2;
                a.dtype2 = stat.MagicDmg;
            }
            if (Name == "Fiery")
            {
                WpnDmg = stat.Fire;
                a.dambase += 2;
                a.dtype2 = stat.Fire;
            }
            if (Name == "Icy")
            {
                WpnDmg = stat.Ice;
                a.dambase += 2;
                a.dtype2 = stat.Ice;
            }
            if (Name == "Electric")
            {
                WpnDmg = stat.Electric;
                a.dambase += 2;
                a.dtype2 = stat.Electric;
            }
            if (Name == "Poisoned")
            {
                WpnDmg = stat.Poison;
                a.dambase += 2;
                a.dtype2 = stat.Poison;
            }
            if (Name == "Radiant")
            {
                WpnDmg = stat.Radiant;
                a.dambase += 2;
                a.dtype2 = stat.Radiant;
            }
            if (Name == "Dark")
            {
                WpnDmg = stat.Darkness;
                a.dambase += 2;
                a.dtype2 = stat.Darkness;
            }
            if (Name == "LightArmor")
            {
                a.EPregen += 10;
            }
            if (Name == "Speed")
            {
                a.MoveSpeed *= 1.1f;
                // Attack time is cut by 10% and truncated to an int, so 100 becomes 90 and 55
                // becomes 49.
                a.TimeAtt = (int)(a.TimeAtt * 0.9f);
            }
            if (Name == "Escape")
            {
                a.BonusList.Add("ArmEscape");
            }
            if (Name == "Retribution")
            {
                a.BonusList.Add("ArmRetrib");
            }
            // InjuryProt adds ArmInjuryProt here, while InjuryProtection and InjuryProtected add
            // ArmInjuryProtection below. init knows only InjuryProtection.
            if (Name == "InjuryProt")
            {
                a.BonusList.Add("ArmInjuryProt");
            }
            if (Name == "VitalProtected" || Name == "VitalProtection")
            {
                a.BonusList.Add("ArmVitalProt");
            }
            if (Name == "Regeneration")
            {
                a.BonusList.Add("ArmRegen");
            }
            if (Name == "Evasion")
            {
                a.BonusList.Add("ArmEvasion");
            }
            if (Name == "InjuryRecov")
            {
                a.BonusList.Add("ArmInjuryRecov");
            }
            if (Name == "InjuryProtected" || Name == "InjuryProtection")
            {
                a.BonusList.Add("ArmInjuryProtection");
            }
            if (Name == "ResistProjectiles")
            {
                a.BonusList.Add("ArmResistProjectiles");
            }
            if (Name == "MagicPower")
            {
                a.Mag += 3;
            }
            if (Name == "MagicFocus")
            {
                a.Mfoc += 3;
            }
            if (Name == "MagicProtection")
            {
                a.MagicProtection += 5;
            }
            if (Name == "AntiMagic")
            {
                // This branch relies on Apply being called again and again. Each call adds
                // time.AppSpeed to the actor's timer. On the call that takes the timer past 300, a
                // Dispel effect is added and the timer restarts at 0; with AppSpeed 20 that is the
                // 16th call, at 320.
                a.AntiMagicTimer += time.AppSpeed;
                if (a.AntiMagicTimer > 300)
                {
                    a.AddEffect("Dispel", 1000, 40, 0);
                    a.AntiMagicTimer = 0;
                }
            }
            if (Name == "StunImmunity")
            {
                a.ImmuneStun = true;
            }
            if (Name == "MentalImmunity")
            {
                a.ImmuneMental = true;
            }
            if (Name == "Alertness" || Name == "Perception")
            {
                a.BonusList.Add("Alertness");
            }

            // WEAPON BONUS EFFECTS
            if (a != null && a.WeaponGO[1] != null && a.WeaponGO[1].GetComponent<WeaponParticles>() != null)
            {
                if (a.WeaponGO[1].GetComponent<WeaponParticles>().CurrentParticlesType == string.Empty && WpnDmg > 0)
                {
                    if (a.wpn[a.UsedWeapon, 1].model.wpn.holdhand == 1 && a.Activated)
                    {
                        WeaponParticles wps = a.WeaponGO[1].GetComponent<WeaponParticles>();
                        if (wps != null)
                        {
                            wps.ApplyParticles(stat.DamageName[WpnDmg]) ;
                        }

                    }
                    if (a.wpn[a.UsedWeapon, 1].model.wpn.holdhand == 2 && a.Activated)
                    {
                        WeaponParticles wps = a.WeaponGO[1].GetComponent<WeaponParticles>();
                        if (wps != null)
                        {
                            wps.ApplyParticles(stat.DamageName[WpnDmg]);
                        }

                    }
                }
            }
        }

        /// <summary>
        /// Puts Prefix before the display name and Suffix after it, each only if the item has none
        /// yet, so the first enchantment of each kind wins. A Sword given Fiery and then
        /// Backstabbing reads "Fiery Sword of Backstabbing", and a later Icy leaves it unchanged.
        /// </summary>
        public void ApplyToName(equip e)
        {
            if (e.prefix == null && Prefix != null)
            {
                e.prefix = Prefix;
                e.displayname = e.prefix + " " + e.displayname;
            }
            if (e.suffix == null && Suffix != null)
            {
                e.suffix = Suffix;
                e.displayname = e.displayname + " " + e.suffix;
            }
        }

        /// <summary>
        /// Accepts the model only if its Special holds every Requirement and no Restriction; with
        /// both lists empty, any model passes. For example, Magic is rejected on a model whose
        /// Special holds "Magical", and EnergyDrain is rejected on a model without it.
        /// </summary>
        public bool IsPossible(EquipModel m)
        {
            foreach (string s in Requirements)
            {
                if (!m.Special.Contains(s))
                {
                    return false;
                }
            }
            foreach (string s in Restrictions)
            {
                if (m.Special.Contains(s))
                {
                    return false;
                }
            }
            return true;
        }
        public string Name;
        public string Prefix;
        public string Suffix;
        public string Desc = string.Empty;
        public int Type;
        public int WpnDmg;
        /// <summary>
        /// Set by init for each known name, and 1 where init sets nothing.
        /// </summary>
        public int Levels = 1;
        public List<string> Requirements = new List<string>();
        public List<string> Restrictions = new List<string>();

        /// <summary>
        /// Indexed by type number. Only slots 1, 11 and 15 are filled, by MakeLists.
        /// </summary>
        public static List<string>[] Names = new List<string>[30];
        /// <summary>
        /// Per-type bound for mt.rnd, equal to the list size minus one. A 0 makes the type
        /// constructor rebuild the lists.
        /// </summary>
        public static int[] Count = new int[30];
    }
}
