/*
 * Builds an in-memory catalog of equipment and item models and answers lookups against it. init
 * fills the static EquipModels list in a fixed order: currency, weapons (including non-lootable
 * attack models), armor, non-lootable skins, a ring, consumables and materials, keystones, a gem
 * and orbs. Each EquipModel is created with a name and a numeric type code, then configured
 * through its wpn, arm or item sub-object. GetEquipmentModel and GetAllEquipModelsOfType scan that
 * list by exact name or type code, and RandomEquipmentModel draws names from an EquipList and
 * resolves them through GetEquipmentModel. All state is static and shared, so init has to run
 * before any lookup; before that, searches see an empty list and return null or an empty result.
 */
using System.Collections.Generic;

using UnityEngine;
using mattmc3.Common.Collections.Generic;
using Vectrosity;

namespace ZaldaLio
{
		/// <summary>
		/// Static holder of the model catalog; nothing here is per-instance, so every caller reads
		/// and changes the same list and fields.
		/// </summary>
		public static class AllEquipments
		{

				/// <summary>
				/// Set to true at the very start of init, before any model is added, so it reports
				/// that init was entered rather than that the catalog is complete.
				/// </summary>
				public static bool Initialized = false;

				/// <summary>
				/// Registration order is preserved; GetEquipmentModel returns the first model with
				/// a matching name and GetAllEquipModelsOfType returns names in this order.
				/// </summary>
				public static List<EquipModel> EquipModels = new List<EquipModel>();
				/// <summary>
				/// init leaves these two GameObject slots untouched, so they hold null unless
				/// assigned elsewhere.
				/// </summary>
				public static GameObject Arrow;
				public static GameObject MagicBall;

				/// <summary>
				/// Tunable float multipliers, one per suffix, kept as static fields so they can be
				/// adjusted at run time; init does not change them.
				/// </summary>
				public static float LevelMultiWpn = 1.5f;
				public static float LevelMultiArm = 1.35f;
				public static float LevelMultiAcc = 1.4f;
                /// <summary>
                /// Returns the Name of every model whose type equals tp, in registration order;
                /// with no match, or before init, the result is an empty list and never null. For
                /// example, tp 3 yields the armor and skin names from MageRobe through HardSkin.
                /// </summary>
                public static List<string> GetAllEquipModelsOfType(int tp)
                {
                    List<string> list = new List<string>();

                    foreach (EquipModel model in EquipModels)
                    {
                        if (model.type == tp)
                            list.Add(model.Name);
                    }

                    return list;
                }
				
				/// <summary>
				/// Adds every model to EquipModels. It neither checks Initialized nor clears the
				/// list, so a second call appends a second copy of each model, and name lookups
				/// would still return the first copy. The projectile entries read stat.ProjName,
				/// which therefore has to be filled before this runs.
				/// </summary>
				public static void init()
				{
						Initialized = true;
				
						// Silver is the only model with type code 10, and its SilverValue is not
						// set here. RandomEquipmentModel can filter it out by name.
						EquipModel item = new EquipModel("Silver", 10);//currency
						EquipModels.Add(item);
						
						// Weapon template. A two-argument EquipModel gets only a name and type
						// code 1; every type-1 entry in this method then sets its combat values on
						// item.wpn and adds the model to the list as the last step.
						item = new EquipModel("Dagger", 1);
						item.Description = "Very fast attacks, many critical hits. Low damage.";
						item.CarType =1;
						item.rank = -2;
						item.Special.Add("Backstab");
						item.Special.Add("Melee");
						
						item.wpn.Backstab = true;
						item.wpn.Bdmg = 3;
						item.wpn.damrnd = 37;
						item.wpn.timeatt = 7000;
						item.wpn.dtype1 = 3;
						item.wpn.dtype2 = 1;
						item.wpn.Batt = 0; 
						item.wpn.Bdef = -1; 
                        item.wpn.crit = 0.35f; 
						item.wpn.Catt = 4;
						item.wpn.Cdef = 1; 
						item.wpn.Cdmg = 4; 
						item.wpn.Size = 1;
						item.wpn.Caregories.Add("Dagger");
						
						// AnimAttacks may hold repeats. This list has five entries with
						// AttackPierce1 three times, so a caller picking one entry uniformly would
						// get AttackPierce1 3 times in 5.
						item.wpn.AnimAttacks.Add("Attack1");
						item.wpn.AnimAttacks.Add("Attack2");
						item.wpn.AnimAttacks.Add("AttackPierce1");
						item.wpn.AnimAttacks.Add("AttackPierce1");
						item.wpn.AnimAttacks.Add("AttackPierce1");
						
						// Add must come after all field assignments on the same object only for
						// readability; the list stores the reference, so later edits to item would
						// still show up until item is reassigned by the next new EquipModel.
						item.SilverValue =  90;
						EquipModels.Add(item);



                        // Shortsword shares Backstab with Dagger (the only two entries that set
                        // wpn.Backstab) but trades crit 0.35 for 0.25 and timeatt 7000 for 10000.
                        item = new EquipModel("Shortsword", 1);
                        item.Description = "Fast and effective.";
                        item.rank = 0;
                        item.CarType = 1;
                        item.Special.Add("Backstab");
                        item.Special.Add("Melee");

                        item.wpn.Backstab = true;
                        item.wpn.Bdmg = 8;
                        item.wpn.damrnd = 45;
                        item.wpn.timeatt = 10000;
                        item.wpn.dtype1 = 1;
                        item.wpn.dtype2 = 3;
                        item.wpn.Batt = 3;
                        item.wpn.Bdef = 1;
                        item.wpn.crit = 0.25f;
                        item.wpn.Catt = 5;
                        item.wpn.Cdef = 5;
                        item.wpn.Cdmg = 4;
                        item.wpn.Size = 2;
                        item.wpn.Caregories.Add("Sword");

                        item.wpn.AnimAttacks.Add("Attack1");
                        item.wpn.AnimAttacks.Add("Attack2");
                        item.wpn.AnimAttacks.Add("AttackPierce1");
                        item.wpn.AnimAttacks.Add("AttackPierce1");
                        item.SilverValue = 100;
                        EquipModels.Add(item);



                        // Handaxe adds no Backstab flag, so Backstab keeps the EquipModel default
                        // for this and every later weapon.
                        item = new EquipModel("Handaxe", 1);

                        item.Description = "Good damage with good speed.";
                        item.CarType = 1;
                        item.rank = 3;
                        item.Special.Add("Melee");

                        item.wpn.Bdmg = 11;
                        item.wpn.damrnd = 46;
                        item.wpn.timeatt = 10000;
                        item.wpn.dtype1 = 1;
                        item.wpn.dtype2 = 2;
                        item.wpn.Batt = 1;
                        item.wpn.Bdef = 0;
                        item.wpn.crit = 0.2f;
                        item.wpn.Catt = 5;
                        item.wpn.Cdef = 3;
                        item.wpn.Cdmg = 6;
                        item.wpn.Size = 2;
                        item.wpn.Caregories.Add("Axe");

                        item.wpn.AnimAttacks.Add("Attack1");
                        item.wpn.AnimAttacks.Add("Attack2");
                        item.SilverValue = 90;
                        EquipModels.Add(item);


                        // Five animation entries: Attack1 and Attack2 twice each plus one
                        // AttackPierce1, so a uniform pick gives each of the first two 2 in 5 and
                        // the pierce 1 in 5.
                        item = new EquipModel("Longsword", 1);
                        item.Description = "Excellent balance for attack & parry.";
                        item.CarType = 1;
                        item.rank = 6; 
						item.Special.Add("Melee");

						item.wpn.Bdmg = 11;
						item.wpn.damrnd = 47; 
						item.wpn.timeatt = 12000; 
						item.wpn.dtype1 = 1; 
						item.wpn.dtype2 = 3; 
						item.wpn.Batt = 4; 
						item.wpn.Bdef = 4; 
                        item.wpn.crit = 0.22f; 
						item.wpn.Catt = 5;
						item.wpn.Cdef = 5; 
						item.wpn.Cdmg = 5; 
						item.wpn.Size = 3;
						item.wpn.Caregories.Add("Sword");
						
						item.wpn.AnimAttacks.Add("Attack1");
						item.wpn.AnimAttacks.Add("Attack2");
						item.wpn.AnimAttacks.Add("Attack1");
						item.wpn.AnimAttacks.Add("Attack2");
						item.wpn.AnimAttacks.Add("AttackPierce1");
						item.SilverValue =  100;
						EquipModels.Add(item);




                        // Mace has the lowest non-zero crit among the melee weapons (0.13) and the
                        // highest Bdmg before Battleaxe (15).
                        item = new EquipModel("Mace", 1);
                        item.Description = "Good damage, average balance, blunt damage type. Low critical chances.";
                        item.CarType = 1;
                        item.rank = 6;
                        item.Special.Add("Melee");

                        item.wpn.Bdmg = 15;
                        item.wpn.damrnd = 44;
                        item.wpn.timeatt = 12000;
                        item.wpn.dtype1 = 2;
                        item.wpn.dtype2 = 3;
                        item.wpn.Batt = 2;
                        item.wpn.Bdef = 2;
                        item.wpn.crit = 0.13f;
                        item.wpn.Catt = 5;
                        item.wpn.Cdef = 4;
                        item.wpn.Cdmg = 5;
                        item.wpn.Size = 2;
                        item.wpn.Caregories.Add("Mace");

                        item.wpn.AnimAttacks.Add("Attack1");
                        item.wpn.AnimAttacks.Add("Attack2");
                        item.SilverValue = 100;
                        EquipModels.Add(item);

						
						
                        // Broadsword sets the same value for dtype1 and dtype2 and has the highest
                        // Catt of the melee list (8).
                        item = new EquipModel("Broadsword", 1);
                        item.Description = "High damage, good balance but slow.";
						item.rank = 6;
                        item.CarType = 1;
                        item.Special.Add("Melee");

						item.wpn.Bdmg = 13;
						item.wpn.damrnd = 50; 
						item.wpn.timeatt = 13000; 
						item.wpn.dtype1 = 1; 
						item.wpn.dtype2 = 1; 
						item.wpn.Batt = 3; 
						item.wpn.Bdef = 3; 
                        item.wpn.crit = 0.18f; 
						item.wpn.Catt = 8;
						item.wpn.Cdef = 5; 
						item.wpn.Cdmg = 5; 
						item.wpn.Size = 3;
						item.wpn.Caregories.Add("Sword");
						
						item.wpn.AnimAttacks.Add("Attack1");
						item.wpn.AnimAttacks.Add("Attack2");
						item.SilverValue =  110;
						EquipModels.Add(item);
						
						
						
						
                        // Battleaxe has the highest Bdmg of the lootable melee weapons (17),
                        // offset by a negative Bdef of -1.
                        item = new EquipModel("Battleaxe", 1);
                        item.rank = 7; 
                        item.Description = "High damage but slow, good vs high resistace or armored.";
                        item.CarType = 1;
                        item.Special.Add("Melee");

						item.wpn.Bdmg = 17; 
						item.wpn.damrnd = 48; 
						item.wpn.timeatt = 13000; 
						item.wpn.dtype1 = 1; 
						item.wpn.dtype2 = 2; 
						item.wpn.Batt = 2; 
						item.wpn.Bdef = -1; 
                        item.wpn.crit = 0.2f; 
						item.wpn.Catt = 4;
						item.wpn.Cdef = 2; 
						item.wpn.Cdmg = 7; 
						item.wpn.Size = 2;
						item.wpn.Caregories.Add("Axe");
						
						item.wpn.AnimAttacks.Add("Attack1");
						item.wpn.AnimAttacks.Add("Attack2");
						item.SilverValue = 110;
						EquipModels.Add(item);
						
						
						
                        // Non-lootable variant of Battleaxe with its own name and the spaced text
                        // "Battleaxe" as the third constructor argument. Compared with Battleaxe
                        // it has Bdmg 15 instead of 17, damrnd 55 instead of 48 and timeatt 14000
                        // instead of 13000, with an empty Description.
                        item = new EquipModel("BattleaxeX", 1, "Battleaxe");
                        item.Description = "";
                        item.rank = 7;
                        item.CarType = 1;
                        item.Special.Add("Melee");
						item.Lootable = false;
						item.wpn.Bdmg = 15;
						item.wpn.damrnd = 55; 
						item.wpn.timeatt = 14000; 
						item.wpn.dtype1 = 1; 
						item.wpn.dtype2 = 2; 
						item.wpn.Batt = 2; 
						item.wpn.Bdef = -1;
                        item.wpn.crit = 0.2f; 
						item.wpn.Catt = 4;
						item.wpn.Cdef = 2; 
						item.wpn.Cdmg = 7; 
						item.wpn.Size = 2;
						item.wpn.Caregories.Add("Axe");
						
						item.wpn.AnimAttacks.Add("Attack1");
						item.wpn.AnimAttacks.Add("Attack2");
						item.SilverValue = 110;
						EquipModels.Add(item);
						
						
						
						
                        // First ranged template. Ranged weapons set wpn.Ranged, a projectile name,
                        // projectile and impact sounds, AnimCombat "BowCombat", and Hands 2 with
                        // holdhand 2, none of which the melee entries above set.
                        item = new EquipModel("Shortbow", 1);
                        item.Description = "Fast but low damage ranged weapon. Good against low armor. Damage determined by Perception stat.";
                        item.CarType = 1;
                        item.rank = -5;
                        item.Special.Add("Ranged");

						item.wpn.Bdmg = 4; 
						item.wpn.damrnd = 38; 
						item.wpn.timeatt = 8000; 
						item.wpn.dtype1 = 3; 
						item.wpn.dtype2 = 3; 
						item.wpn.Batt = 0; 
						item.wpn.Bdef = -5; 
                        item.wpn.crit = 0.17f; 
						// Ranged is set before the categories and animations, but order among
						// these assignments does not matter since each is a plain field write.
						item.wpn.Ranged = true;
						item.wpn.Caregories.Add("Bow");
						
						item.wpn.AnimAttacks.Add("BowAttack1");
						item.wpn.AnimAttacks.Add("BowAttack1");
						// Only the three bow entries set AnimCombat; every other weapon keeps the
						// EquipModel default.
						item.wpn.AnimCombat = "BowCombat";
						item.wpn.projectile = "Arrow";
						item.wpn.soundproj = "weapon_Bow_shot";
						item.wpn.soundimpact = "impact_Bow";
						item.wpn.Size = 1;
						// Hands and holdhand are set separately: the bows use 2 and 2, while Staff
						// and the spell attacks below use Hands 2 with holdhand 1.
						item.wpn.Hands = 2; 
						item.wpn.holdhand = 2; 
						item.wpn.Catt = 5;
						item.wpn.Cdef = 0; 
						item.wpn.Cdmg = 5;
						item.SilverValue = 90;
						EquipModels.Add(item);
						
						
						
                        item = new EquipModel("Bow", 1);
                        item.Description = "Average ranged weapon, good in most situations. Damage determined by Perception stat.";
                        item.CarType = 1;
                        item.rank = -5; 
						item.Special.Add("Ranged");
						
						item.wpn.Bdmg = 7; 
						item.wpn.damrnd = 45; 
						item.wpn.timeatt = 11000; 
						item.wpn.dtype1 = 3; 
						item.wpn.dtype2 = 3; 
						item.wpn.Batt = 0; 
						item.wpn.Bdef = -5; 
                        item.wpn.crit = 0.2f; 
						item.wpn.Ranged = true;
						item.wpn.Caregories.Add("Bow");
						
						item.wpn.AnimAttacks.Add("BowAttack1");
						item.wpn.AnimAttacks.Add("BowAttack1");
						item.wpn.AnimCombat = "BowCombat";
						item.wpn.projectile = "Arrow";
                        item.wpn.soundproj = "weapon_Bow_shot";
                        item.wpn.soundimpact = "impact_Bow";
						item.wpn.Size = 1;
						item.wpn.Hands = 2; 
						item.wpn.holdhand = 2; 
						item.wpn.Catt = 5;
						item.wpn.Cdef = 0; 
						item.wpn.Cdmg = 5; 
						item.SilverValue = 100; 
						EquipModels.Add(item);
						
						
						
						
                        item = new EquipModel("Longbow", 1);
                        item.CarType = 1;
                        item.rank = -5; 
						item.Description = "High damage but slower ranged weapon. Good against armored enemies. Damage determined by Perception stat.";
						item.Special.Add("Ranged");
						
						item.wpn.Bdmg = 13; 
						item.wpn.damrnd = 48; 
						item.wpn.timeatt = 14000; 
						item.wpn.dtype1 = 3; 
						item.wpn.dtype2 = 3; 
						item.wpn.Batt = 0; 
						item.wpn.Bdef = -5; 
                        item.wpn.crit = 0.2f; 
						item.wpn.Ranged = true;
						item.wpn.Caregories.Add("Bow");
						
						item.wpn.AnimAttacks.Add("BowAttack1");
						item.wpn.AnimAttacks.Add("BowAttack1");
						item.wpn.AnimCombat = "BowCombat";
						item.wpn.projectile = "Arrow";
                        item.wpn.soundproj = "weapon_Bow_shot";
                        item.wpn.soundimpact = "impact_Bow";
						item.wpn.Size = 1;
						item.wpn.Hands = 2; 
						item.wpn.holdhand = 2; 
						item.wpn.Catt = 5;
						item.wpn.Cdef = 0; 
						item.wpn.Cdmg = 5; 
						item.SilverValue = 110;
						EquipModels.Add(item);


						
                        // Staff is the only lootable weapon with both Ranged and Magical set, and
                        // its crit is 0. Its projectile name is a literal string rather than a
                        // stat.ProjName lookup.
                        item = new EquipModel("Staff", 1);
                        item.Description = "Magical ranged weapon perfect for magicians. Damage determined by Magic Focus stat.";
                        item.Special.Add("Magical");
                        item.CarType = 1;
                        item.rank = -8;

                        item.wpn.Bdmg = 5;
                        item.wpn.damrnd = 45;
                        item.wpn.timeatt = 12000;
                        item.wpn.dtype1 = 4;
                        item.wpn.dtype2 = 4;
                        item.wpn.Batt = 0;
                        item.wpn.Bdef = 0;
                        item.wpn.crit = 0;
                        item.wpn.Ranged = true;
                        item.wpn.Magical = true;
                        item.wpn.Caregories.Add("Staff");

                        item.wpn.AnimAttacks.Add("MagicLaunch");
                        item.wpn.AnimAttacks.Add("MagicLaunch");
                        // Projectile and sound names are plain strings; the ranged entries supply
                        // a projectile name, and the spell attacks below leave soundproj empty.
                        item.wpn.projectile = "ArcaneProj";
                        item.wpn.soundproj = "Spell_Proj";
                        item.wpn.soundimpact = "Spell_ProjImp";
                        item.wpn.Size = 3;
                        item.wpn.Hands = 2;
                        item.wpn.holdhand = 1;
                        item.wpn.Catt = 3;
                        item.wpn.Cdef = 0;
                        item.wpn.Cdmg = 5;
                        item.SilverValue = 100;
                        EquipModels.Add(item);
						
						
						
						// Non-lootable melee attack model. It does not set wpn.Size or rank, so
						// both keep their EquipModel defaults.
						item = new EquipModel("SpikedClub", 1,"Spiked Club");
						item.Description = "";
						item.CarType = 1;
						item.Special.Add("Melee");
						item.Lootable = false;
						item.wpn.Bdmg = 10; 
						item.wpn.damrnd = 44; 
						item.wpn.timeatt = 10000; 
						item.wpn.dtype1 = 3; 
						item.wpn.dtype2 = 2; 
						item.wpn.Batt = 1; 
						item.wpn.Bdef = 0; 
						item.wpn.crit = 0.25f; 
						item.wpn.Catt = 4;
						item.wpn.Cdef = 2; 
						item.wpn.Cdmg = 6; 
						item.wpn.Caregories.Add("Mace");
						
						item.wpn.AnimAttacks.Add("Attack1");
						item.wpn.AnimAttacks.Add("Attack2");
						item.SilverValue =  90;
						EquipModels.Add(item);

						
						// Non-lootable attack with no Special tags, CarType or categories;
						// holdhand 0 is never changed afterwards, unlike the four bolt entries
						// below.
						item = new EquipModel("Bite", 1);
						item.Description = "";
						item.Lootable = false;
						item.wpn.holdhand = 0;
						item.wpn.Bdmg = 9; 
						item.wpn.damrnd = 42; 
						item.wpn.timeatt = 9000; 
						item.wpn.dtype1 = 3; 
						item.wpn.dtype2 = 1; 
						item.wpn.Batt = 2; 
						item.wpn.Bdef = 0; 
						item.wpn.crit = 0.3f; 
						item.wpn.Catt = 3;
						item.wpn.Cdef = 3; 
						item.wpn.Cdmg = 3; 
						item.wpn.Size = 1;
						item.wpn.AnimAttacks.Add("Attack1"); 
						item.SilverValue =  0;
						EquipModels.Add(item);
						
						// The four non-lootable ranged spell attacks (poison, fire, ice,
						// lightning) share Bdmg 4, damrnd 38, timeatt 8000 and crit 0.1, and
						// differ only in damage type, projectile and impact sound.
						item = new EquipModel("PoisonSpit", 1,"Poison Spit");
						item.Description = "";
						item.Lootable = false;
						// holdhand is first set to 0 and later to 1 in this same block; the later
						// write wins, so the model ends with holdhand 1.
						item.wpn.holdhand = 0;
						item.wpn.Bdmg = 4; 
						item.wpn.damrnd = 38; 
						item.wpn.timeatt = 8000; 
						item.wpn.dtype1 = 8; 
						item.wpn.dtype2 = 8; 
						item.wpn.Batt = 0; 
						item.wpn.Bdef = -5; 
						item.wpn.crit = 0.1f; 
						item.wpn.Ranged = true;
						item.wpn.AnimAttacks.Add("Attack1"); 
						// The projectile name is read from stat.ProjName using the same index as
						// dtype1 (8 here; 5, 6 and 7 for the fire, ice and lightning entries), so
						// ProjName must have at least nine entries when init runs, or indexing
						// fails.
						item.wpn.projectile = stat.ProjName[8];
						item.wpn.soundproj = ""; 
						item.wpn.soundimpact = "Spell_PoisonWpn";
						item.wpn.Size = 1;
						item.wpn.Hands = 2; 
						item.wpn.holdhand = 1; 
						item.wpn.Catt = 3;
						item.wpn.Cdef = 0; 
						item.wpn.Cdmg = 5; 
						item.SilverValue = 0;
						EquipModels.Add(item);
						
						

						
						// Same layout as PoisonSpit with damage type 5, projectile
						// stat.ProjName[5] and the fire impact sound.
						item = new EquipModel("FireBolt", 1,"Fire Bolt");
						item.Description = "";
						item.Lootable = false;
						item.wpn.holdhand = 0;
						item.wpn.Bdmg = 4; 
						item.wpn.damrnd = 38; 
						item.wpn.timeatt = 8000; 
						item.wpn.dtype1 = 5; 
						item.wpn.dtype2 = 5; 
						item.wpn.Batt = 0; 
						item.wpn.Bdef = -5; 
						item.wpn.crit = 0.1f; 
						item.wpn.Ranged = true;
						item.wpn.AnimAttacks.Add("Attack1"); 
						item.wpn.projectile = stat.ProjName[5];
						item.wpn.soundproj = ""; 
						item.wpn.soundimpact = "Spell_FireWpn";
						item.wpn.Size = 1;
						item.wpn.Hands = 2; 
						item.wpn.holdhand = 1; 
						item.wpn.Catt = 3;
						item.wpn.Cdef = 0; 
						item.wpn.Cdmg = 5; 
						item.SilverValue = 0;
						EquipModels.Add(item);
						
						item = new EquipModel("IceBolt", 1,"Ice Bolt");
						item.Description = "";
						item.Lootable = false;
						item.wpn.holdhand = 0;
						item.wpn.Bdmg = 4; 
						item.wpn.damrnd = 38; 
						item.wpn.timeatt = 8000; 
						item.wpn.dtype1 = 6; 
						item.wpn.dtype2 = 6; 
						item.wpn.Batt = 0; 
						item.wpn.Bdef = -5; 
						item.wpn.crit = 0.1f; 
						item.wpn.Ranged = true;
						item.wpn.AnimAttacks.Add("Attack1"); 
						item.wpn.projectile = stat.ProjName[6];
						item.wpn.soundproj = ""; 
						item.wpn.soundimpact = "Spell_IceImp";
						item.wpn.Size = 1;
						item.wpn.Hands = 2; 
						item.wpn.holdhand = 1; 
						item.wpn.Catt = 3;
						item.wpn.Cdef = 0; 
						item.wpn.Cdmg = 5; 
						item.SilverValue = 0;
						EquipModels.Add(item);
						
					    item = new EquipModel("LightningBolt", 1,"Lightning Bolt");
						item.Description = "";
						item.Lootable = false;
						item.wpn.holdhand = 0;
						item.wpn.Bdmg = 4; 
						item.wpn.damrnd = 38; 
						item.wpn.timeatt = 8000; 
						item.wpn.dtype1 = 7; 
						item.wpn.dtype2 = 7; 
						item.wpn.Batt = 0; 
						item.wpn.Bdef = -5; 
						item.wpn.crit = 0.1f; 
						item.wpn.Ranged = true;
						item.wpn.AnimAttacks.Add("Attack1"); 
						item.wpn.projectile = stat.ProjName[7];
						item.wpn.soundproj = ""; 
						item.wpn.soundimpact = "Spell_ElectricWpn";
						item.wpn.Size = 1;
						item.wpn.Hands = 2; 
						item.wpn.holdhand = 1; 
						item.wpn.Catt = 3;
						item.wpn.Cdef = 0; 
						item.wpn.Cdmg = 5; 
						item.SilverValue = 0;
						EquipModels.Add(item);
						
						
                        // Armor template with type code 3 and CarType 11. Protection comes as a
                        // ProtectBase/ProtectMax pair plus EPregen, and EPregen falls as
                        // protection rises: MageRobe 13–15 with 100, ScaleArmor 21–26 with 50.
                        item = new EquipModel("MageRobe", 3, "Mage Robe");
                        item.Description = "Very high EP regain, very low protection";
                        item.Special.Add("Robe");
						item.CarType = 11; 
                        item.rank = -8; 
						
                        item.arm.ProtectBase = 13;
                        item.arm.ProtectMax = 15;
                        item.arm.EPregen = 100;
						
						item.SilverValue = 100;
						
						// Each part string is space-separated text ending in two slash-separated
						// four-number groups. The same pattern is used for every BaseParts and
						// Parts entry in this method.
						item.arm.BaseParts.Add("Boots Normal BootsOld 0.2792362/0.2136982/0.05640715/1 0.2792362/0.2136982/0.05640715/1");
						item.arm.BaseParts.Add("Gloves Basic Gloves1 0.2524334/0.1931009/0.09668561/1 0.4037583/0.3775432/0.318559/1");
						// Slot 1 of Parts is replaced with a new list before the single Maincloth
						// entry is added, so that slot holds only this entry for the model.
						item.arm.Parts[1] = new List<string>();
						item.arm.Parts[1].Add("Maincloth Cloth MageRobe 1/1/1/1 1/1/1/1");
						EquipModels.Add(item);
						
						
						
						// Unlike MageRobe, LeatherJerkin adds a Pants base part and sets no
						// Special tag.
						item = new EquipModel("LeatherJerkin", 3,"Leather Jerkin");
						item.Description = "High EP regain, low protection";
						item.CarType = 11; 
						item.rank = -2; 
						item.arm.ProtectBase = 15;
						item.arm.ProtectMax =17;
						item.arm.EPregen = 90;
						item.SilverValue = 100;
						
						item.arm.BaseParts.Add("Pants Pants Pants1 0.2726824/0.2333596/0.1940369/1 0.4/0.35/0.23/1");
						item.arm.BaseParts.Add("Boots Normal BootsOld 0.2268059/0.1743755/0.09572993/1 0/0/0/0");
						item.arm.BaseParts.Add("Gloves Basic Gloves1 0.2268059/0.1743755/0.09572993/1 0.2268059/0.1743755/0.09572993/0");
						item.arm.Parts[1] = new List<string>();
						item.arm.Parts[1].Add("Maincloth Cloth LeatherArmor1 0.5741571/0.4889577/0.4365273/1 0.4/0.35/0.23/1");
						EquipModels.Add(item);
						
						
						
						item = new EquipModel("ChainMail", 3,"Chain Mail");
						item.Description = "Good EP regain, below average protection";
						item.CarType = 11; 
						item.rank = 2; 
						item.arm.ProtectBase = 18;
						item.arm.ProtectMax =21;
						item.arm.EPregen = 80;
						item.SilverValue = 110;
						
						item.arm.BaseParts.Add("Pants Pants Pants1 0.2726824/0.2333596/0.1940369/1 0.4/0.35/0.23/1");
						item.arm.BaseParts.Add("Boots Normal BootsOld 0.2268059/0.1743755/0.09572993/1 0/0/0/1");
						item.arm.BaseParts.Add("Gloves Basic Gloves1 0.2268059/0.1743755/0.09572993/1 0.2268059/0.1743755/0.09572993/1");
						item.arm.Parts[1] = new List<string>();
						item.arm.Parts[1].Add("Maincloth Cloth Chainmail 0.7707709/0.7248943/0.7183405/1 0.4/0.35/0.23/1");
						EquipModels.Add(item);
						
						
						
						// ChainArmor and ScaleArmor add two more base parts (ArmorPlates and Boots
						// Armor) than the mail versions, and pair with the higher ProtectMax
						// values (25 and 26).
						item = new EquipModel("ChainArmor", 3, "Chain Armor");
						item.Description = "Low EP regain, good protection";
						item.CarType = 11; 
						item.rank = 5; 
						item.arm.ProtectBase = 19;
						item.arm.ProtectMax = 25;
						item.arm.EPregen = 60;
						item.SilverValue = 120;
						
						item.arm.BaseParts.Add("Pants Pants Pants1 0.2726824/0.2333596/0.1940369/1 0.4/0.35/0.23/1");
						item.arm.BaseParts.Add("Gloves Basic Gloves1 0.2268059/0.1743755/0.09572993/1 0.2268059/0.1743755/0.09572993/1");
						// This ArmorPlates entry and the Boots Armor entry below are shared,
						// string for string, with ScaleArmor.
						item.arm.BaseParts.Add("ArmorPlates Top_Plates PlateArmor 0.6855716/0.672464/0.5676032/1 0.5741571/0.4889577/0.4365273/1");
						item.arm.BaseParts.Add("Boots Armor PlateArmor 0.6855716/0.672464/0.5676032/1 0.6855716/0.672464/0.5676032/1");
						item.arm.Parts[1] = new List<string>();
						item.arm.Parts[1].Add("Maincloth Cloth Chainmail 0.7707709/0.7248943/0.7183405/1 0.4/0.35/0.23/1");
						
						EquipModels.Add(item);
						
						
						
						item = new EquipModel("ScaleMail", 3,"Scale Mail");
						item.Description = "Average EP regain and protection";
						item.CarType = 11; 
						item.rank = 3; 
						item.arm.ProtectBase = 20;
						item.arm.ProtectMax =22;
						item.arm.EPregen = 70;
						item.SilverValue = 110;
						
						item.arm.BaseParts.Add("Pants Pants Pants1 0.2726824/0.2333596/0.1940369/1 0.4/0.35/0.23/1");
						item.arm.BaseParts.Add("Boots Normal BootsOld 0.2268059/0.1743755/0.09572993/1 0/0/0/1");
						item.arm.BaseParts.Add("Gloves Basic Gloves1 0.2268059/0.1743755/0.09572993/1 0.2268059/0.1743755/0.09572993/1");
						item.arm.Parts[1] = new List<string>();
						item.arm.Parts[1].Add("Maincloth Cloth ScaleMail 0.7707709/0.7248943/0.7183405/1 0.4/0.35/0.23/1");
						EquipModels.Add(item);
						
						
						
						item = new EquipModel("ScaleArmor", 3, "Scale Armor");
						item.Description = "Very low EP regain, very good protection";
						item.CarType = 11; 
						item.rank = 7; 
						item.arm.ProtectBase = 21;
						item.arm.ProtectMax = 26;
						item.arm.EPregen = 50;
						item.SilverValue = 120;
						
						item.arm.BaseParts.Add("Pants Pants Pants1 0.2726824/0.2333596/0.1940369/1 0.4/0.35/0.23/1");
						item.arm.BaseParts.Add("Gloves Basic Gloves1 0.2268059/0.1743755/0.09572993/1 0.2268059/0.1743755/0.09572993/1");
						item.arm.BaseParts.Add("ArmorPlates Top_Plates PlateArmor 0.6855716/0.672464/0.5676032/1 0.5741571/0.4889577/0.4365273/1");
						item.arm.BaseParts.Add("Boots Armor PlateArmor 0.6855716/0.672464/0.5676032/1 0.6855716/0.672464/0.5676032/1");
						item.arm.Parts[1] = new List<string>();
						item.arm.Parts[1].Add("Maincloth Cloth ScaleMail 0.7707709/0.7248943/0.7183405/1 0.4/0.35/0.23/1");
						EquipModels.Add(item);


				
					    // The three non-lootable skins pass an empty string as the third
					    // constructor argument and set no parts, Description or CarType, only
					    // protection, EPregen and a SilverValue of 0.
					    item = new EquipModel("LeatherSkin", 3, "");
					    item.Lootable = false;
					    item.arm.ProtectBase = 16;
					    item.arm.ProtectMax = 18;
					    item.arm.EPregen = 100;
						item.SilverValue = 0;
						
						EquipModels.Add(item);
						
					    item = new EquipModel("LeatherHardSkin", 3,"");
					    item.Lootable = false;
					    item.arm.ProtectBase = 17;
					    item.arm.ProtectMax = 21;
					    item.arm.EPregen = 80;
						item.SilverValue = 0;
						
						EquipModels.Add(item);
						
					    item = new EquipModel("HardSkin", 3,"");
					    item.Lootable = false;
					    item.arm.ProtectBase = 20;
					    item.arm.ProtectMax =24;
					    item.arm.EPregen = 60;
						item.SilverValue = 0;
						
						EquipModels.Add(item);
						
						// Ring is the only type-8 model; it carries no wpn, arm or item settings
						// here, only a description and a value of 200.
						item = new EquipModel("Ring",8,"Ring");
						item.Description = "Rings give bonus to varied stats, depending on it's kind and level.";
						item.SilverValue = 200;
						
						EquipModels.Add(item);
				
						// Consumable template with type code 5. Effects are given by EffectName,
						// EffectPower and EffectTime on item.item. Here that is power 45 over 7
						// time units, stacking up to 20.
						item = new EquipModel("HealthPotion", 5,"Health Potion");
						item.Description = "Health potions give back HPs in combat progressively. Use them when a character is in danger and healing magic is not available.";
						item.item.EffectName = "Health_Potion";
						item.item.EffectPower = 45;
						item.item.EffectTime = 7f;
						// MaxStack is set only on some type-5 models; EnergyPotion, LifeOrb,
						// TravelOrb and CampingSupplies leave it at the EquipModel default.
						item.item.MaxStack = 20;
						item.SilverValue = 30;
						EquipModels.Add(item);
						
						// Same power as HealthPotion (45) but a longer EffectTime of 12, and no
						// MaxStack override.
						item = new EquipModel("EnergyPotion", 5,"Energy Potion");
						item.Description = "Energy potions give back EPs in combat progressively. Use them when you need to cast a lot of spells rapidely.";
						item.item.EffectName = "Energy_Potion";
						item.item.EffectPower = 45;
						item.item.EffectTime = 12f;
						item.SilverValue = 40;
						EquipModels.Add(item);
				
						// Sets EffectPower and EffectTime but no EffectName, unlike the two
						// potions.
						item = new EquipModel("LifeOrb", 5,"Life Orb");
						item.Description = "Use at the end of combats on characters that have died to resurrect them.";
						item.item.EffectPower = 45;
						item.item.EffectTime = 12f;
						item.SilverValue = 50;
						EquipModels.Add(item);
						
					    // Kept only as a sellable item: no effect or stack settings, just a value
					    // of 30.
					    item = new EquipModel("TravelOrb", 5,"Travel Orb");
						item.Description = "Not used in the game anymore, you can still sell them to merchants.";
						 item.SilverValue = 30;
						EquipModels.Add(item);

						
					    item = new EquipModel("CampingSupplies", 5,"Camping Supplies");
						item.Description = "Not used in the game anymore, you can still sell them to merchants.";
						 item.SilverValue = 120;
						EquipModels.Add(item);

    					// Materials from here on set item.constantvalue to true together with a
    					// MaxStack; stack limits range from 5 here to 100 for RedFlowers.
    					item = new EquipModel("BeeSting", 5,"Bee Stings");
                        item.item.MaxStack = 5;
    					item.SilverValue = 25;
						// constantvalue is set on every type-5 model from BeeSting through
						// MagicOrb, and on none before it.
						item.item.constantvalue = true;
    					EquipModels.Add(item);
						
						
    					item = new EquipModel("RedMushroom", 5,"Red Mushrooms");
    					item.item.MaxStack = 50;
                        item.SilverValue = 2;
						item.item.constantvalue = true;
    					EquipModels.Add(item);
						
    					item = new EquipModel("RedCrystals", 5,"Red Crystals");
    					item.item.MaxStack = 50;
    					item.SilverValue = 8;
						item.item.constantvalue = true;
    					EquipModels.Add(item);
						
    					item = new EquipModel("RedFlowers", 5,"Red Flowers");
    					item.item.MaxStack = 100;
    					item.SilverValue = 3;
						item.item.constantvalue = true;
    					EquipModels.Add(item);
						
    					item = new EquipModel("PersonnalEffects", 5,"Personnal Effects");
    					item.item.MaxStack = 1;
    					item.SilverValue = 0;
						item.item.constantvalue = true;
						item.customIcon = "MerchandiseIcon";
    					EquipModels.Add(item);
						
    					// Keystones share GroupName "Keystone", MaxStack 1, value 0 and
    					// constantvalue; each differs in name and customIcon.
    					item = new EquipModel("FireKeystone", 5,"Fire Keystone");
						item.GroupName = "Keystone";
    					item.item.MaxStack = 1;
    					item.SilverValue = 0;
						item.item.constantvalue = true;
						item.customIcon = "KeystoneFire";
    					EquipModels.Add(item);
						
    					item = new EquipModel("IceKeystone", 5,"Ice Keystone");
						item.GroupName = "Keystone";
    					item.item.MaxStack = 1;
    					item.SilverValue = 0;
						item.item.constantvalue = true;
						item.customIcon = "KeystoneIce";
    					EquipModels.Add(item);
						
    					item = new EquipModel("DarkKeystone", 5,"Dark Keystone");
						item.GroupName = "Keystone";
    					item.item.MaxStack = 1;
    					item.SilverValue = 0;
						item.item.constantvalue = true;
						item.customIcon = "KeystoneDark";
    					EquipModels.Add(item);
						
    					// ElectricKeystone, MagicKeystone and RadiantKeystone reuse the
    					// KeystoneDark icon, so only Fire and Ice keystones have distinct icons.
    					item = new EquipModel("ElectricKeystone", 5,"Electric Keystone");
						item.GroupName = "Keystone";
    					item.item.MaxStack = 1;
    					item.SilverValue = 0;
						item.item.constantvalue = true;
						item.customIcon = "KeystoneDark";
    					EquipModels.Add(item);
						
    					item = new EquipModel("MagicKeystone", 5,"Magic Keystone");
						item.GroupName = "Keystone";
    					item.item.MaxStack = 1;
    					item.SilverValue = 0;
						item.item.constantvalue = true;
						item.customIcon = "KeystoneDark";
    					EquipModels.Add(item);
						
						
						item = new EquipModel("RadiantKeystone", 5,"Radiant Keystone");
						item.GroupName = "Keystone";
    					item.item.MaxStack = 1;
    					item.SilverValue = 0;
						item.item.constantvalue = true;
						item.customIcon = "KeystoneDark";
    					EquipModels.Add(item);
						
						// Gem is the only type-6 model and the most valuable entry at 2000; it
						// sets an empty third constructor argument and borrows the KeystoneIce
						// icon.
						item = new EquipModel("Gem", 6,"");
						item.Description = "Equip on a character to gain a bonus power.";
						item.SilverValue = 2000;
						item.customIcon = "KeystoneIce";
    					EquipModels.Add(item);
						
						// Orbs mirror the keystone settings under GroupName "Orb", each with its
						// own icon, and all six name the same Achievement key, FoundElementalOrb.
						item = new EquipModel("RadiantOrb", 5,"Radiant Orb");
						item.GroupName = "Orb";
    					item.item.MaxStack = 1;
    					item.SilverValue = 0;
						item.item.constantvalue = true;
						item.customIcon = "OrbRadiant";
						item.Achievement = "FoundElementalOrb";
    					EquipModels.Add(item);
						
						
						item = new EquipModel("FireOrb", 5,"Fire Orb");
						item.GroupName = "Orb";
    					item.item.MaxStack = 1;
    					item.SilverValue = 0;
						item.item.constantvalue = true;
						item.customIcon = "OrbFire";
						item.Achievement = "FoundElementalOrb";
    					EquipModels.Add(item);
						
						item = new EquipModel("IceOrb", 5,"Ice Orb");
						item.GroupName = "Orb";
    					item.item.MaxStack = 1;
    					item.SilverValue = 0;
						item.item.constantvalue = true;
						item.customIcon = "OrbIce";
						item.Achievement = "FoundElementalOrb";
    					EquipModels.Add(item);
						
						item = new EquipModel("DarkOrb", 5,"Dark Orb");
						item.GroupName = "Orb";
    					item.item.MaxStack = 1;
    					item.SilverValue = 0;
						item.item.constantvalue = true;
						item.customIcon = "OrbDark";
						item.Achievement = "FoundElementalOrb";
    					EquipModels.Add(item);
						
						item = new EquipModel("ElectricOrb", 5,"Electric Orb");
						item.GroupName = "Orb";
    					item.item.MaxStack = 1;
    					item.SilverValue = 0;
						item.item.constantvalue = true;
						item.customIcon = "OrbElectric";
						item.Achievement = "FoundElementalOrb";
    					EquipModels.Add(item);
						
						item = new EquipModel("MagicOrb", 5,"Magic Orb");
						item.GroupName = "Orb";
    					item.item.MaxStack = 1;
    					item.SilverValue = 0;
						item.item.constantvalue = true;
						item.customIcon = "OrbMagic";
						item.Achievement = "FoundElementalOrb";
    					EquipModels.Add(item);
				}

                /// <summary>
                /// Draws random names from list.EquipNames until one resolves to a model that
                /// passes the filters: type 0 accepts any type, and Silver false rejects the model
                /// named "Silver". For example, with names Silver and Dagger, Silver false and type
                /// 0, drawing Silver retries and drawing Dagger returns it. Every name in the list
                /// needs a matching model, because the result of GetEquipmentModel is used without
                /// a null check.
                /// </summary>
                public static EquipModel RandomEquipmentModel(EquipList list, int type = 0, bool Silver = true)
				{	
						// fail counts draws and caps the loop at 5000. If no draw passes, for
						// instance when asking for type 3 from a list of weapons only, the last
						// drawn model is returned even though it does not match.
						bool good = false; int fail = 0;
						 EquipModel eq;
						do
						{
								fail++;
								// The index comes from mt.rnd with bounds 0 and Count - 1.
								int n = mt.rnd (0, list.EquipNames.Count - 1);
								eq = GetEquipmentModel(list.EquipNames[n]);
								
								if(!Silver)
								{
									// continue in a do-while jumps to the loop condition, so a
									// rejected Silver draw still counts toward the 5000 limit and
									// skips the type check.
									if(eq.Name == "Silver"){good = false; continue;}
								}
								
								// Type 0 accepts any model; otherwise only an exact match on
								// eq.type sets good.
								if(type == (int)0 || eq.type == type){good = true;}
						}while(!good && fail<5000);
						// eq is returned after the loop whether good is true or the draw limit ran
						// out.
						return eq; 
				}
				
                /// <summary>
                /// Linear search by exact, case-sensitive Name; with duplicate names the earliest
                /// registered model wins.
                /// </summary>
                public static EquipModel GetEquipmentModel(string name)
				{
						foreach(EquipModel m in EquipModels)
								if(m.Name == name)
										return m;
					// null is returned when no model has that name, including any call made before
					// init has filled EquipModels.
					return null;
				}
		}
}
