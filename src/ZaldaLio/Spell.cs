/*
 * Loads spell definitions from per-class .power text files, works out their gameplay numbers and
 * category from tag lines, and keeps every loaded spell in a shared static list. It can also write
 * spells back to disk or turn them into tooltip text. LoadList walks each class folder and calls
 * the file constructor. The constructor reads sectioned lines into fields and the Caract tag list,
 * then applies the tags in order, so later tags override earlier ones. The static lookups and
 * SaveList all work over SpellsList. GetDescription falls back to GetDescriptionAuto, which words
 * the text from type, EffectName, EffectVar1 and the EffectType lookup.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;

namespace ZaldaLio
{
	public class Spell
	{
		/// <summary>
		/// Shared registry of loaded spells that GetSpell, the GetSpellsWith queries and SaveList
		/// read. LoadList appends to it without clearing it, so calling LoadList twice holds each
		/// spell twice.
		/// </summary>
		public static List<Spell> SpellsList = new List<Spell>();
		public string ShownName;
		public string Name = string.Empty;
		public string Description = string.Empty;
		public string Class = string.Empty;
		public string Category = string.Empty;
		public string EffectName = string.Empty;
		/// <summary>
		/// Tag lines from the file's Caract section, kept in file order. The constructor applies
		/// them in that order and Save writes them back as they are.
		/// </summary>
		public List<string> Caract = new List<string>();
		/// <summary>
		/// Holds tags that no branch of the constructor recognises, plus Special_ values other than
		/// Ranged, Melee, Auto and NoAuto.
		/// </summary>
		public List<string> special = new List<string>();
		/// <summary>
		/// Set from a Type_ tag, or to GO by a MakeGO_ tag. IsAttackSpell and GetDescriptionAuto
		/// branch on it, and it stays null when neither tag is present.
		/// </summary>
		public string type;
		public string SummonCreature;
		public bool Melee;
		public bool Ranged;
		public bool Auto;
		public bool AffectAllies = true;
		public bool ConstantTimer;
		public int EPcost;
		public int EffectTime;
		public int ResetTime;
		public int TypePower;
		public int EffectPower;
		/// <summary>
		/// Index chosen by a Trait_, Stat_ or Damagetype_ tag into the matching stat name table,
		/// with -1 when no tag matched. GetDescriptionAuto indexes the tables with it directly.
		/// </summary>
		public int EffectVar1 = -1;
		public int DmgTyp1;
		public int DmgTyp2;
		public int Atk;
		public int Dmg;
		public int Tier = 1;
		/// <summary>
		/// The presets set this to 0, 1, 2 or 3. After all tags have run, 1 is changed to 2 for
		/// hostile categories.
		/// </summary>
		public int TargetType;
		public float Area;
		public string LaunchParticles;
		public string Proj;
		public string Impact;
		public string GO;
		public string SoundLaunch;
		public string SoundImpact;
		public string Anim1 = "MagicCasting";
		public string Anim2 = "MagicLaunch";	
		public ColorSpell colorspell;
		public Spell()
		{
		}

		/// <summary>
		/// Reads Dir.POWERS/&lt;clas&gt;/&lt;filename&gt;. A line starting with '*' names the
		/// section, and each following line is routed by that section, so the single-value sections
		/// keep their last line. Reading stops at end of file or on a *EndCreature header.
		/// </summary>
		public Spell(string filename, string clas)
		{
			this.Class = clas;
			StreamReader streamReader = new StreamReader(Dir.POWERS + this.Class + "/" + filename);
			string section = string.Empty;
			bool done = false;
			while (!done)
			{
				string line = streamReader.ReadLine();
				if (line == null)
				{
					done = true;
					break;
				}
				if (line.Length > 0 && line[0] == '*')
				{
					// Every asterisk is stripped, so the rest of the line becomes the section
					// name.
					section = line.Replace("*", string.Empty);
				}
				else
				{
					if (section == "Name")
					{
						this.Name = line;
					}
					if (section == "ShownName")
					{
						this.ShownName = line;
					}
					if (section == "Tier")
					{
						this.Tier = mt.GetInt(line);
					}
					if (section == "colorspell.ID")
					{
						this.colorspell = ColorSpell.GetColorSpell(line);
					}
					// Only non-empty tag lines are kept. Lines containing Class_, Color_,
					// CastTime_, EffectGO_, Affect or Category_ are dropped here, so they never
					// reach the tag loop and Save does not write them back.
					if (section == "Caract" && line != string.Empty && !line.Contains("Class_") && !line.Contains("Color_") && !line.Contains("CastTime_") && !line.Contains("EffectGO_") && !line.Contains("Affect") && !line.Contains("Category_"))
					{
						this.Caract.Add(line);
					}
					if (section == "Description")
					{
						// Each Description line replaces the previous one, so a multi-line
						// description keeps only its last line. Save writes it back as a single
						// line to match.
						this.Description = line.Replace("\r\n ", string.Empty).Replace("\n", string.Empty);
						if (this.Description != string.Empty)
						{
							mt.d(filename + "    /    " + clas + "            Desc :   " + this.Description);
						}
					}
				}
				// This runs after the header line has set the section, so the loop ends on the
				// '*EndCreature' line itself.
				if (section == "EndCreature")
				{
					done = true;
				}
			}
			streamReader.Close();
			// Sets the default casting animation; the Hit, Shot and ShootTargets presets below
			// overwrite it.
			this.MakeAnim("Cast");
			// -1 means no damage type; only a Damagetype_ tag changes these two fields.
			this.DmgTyp1 = -1;
			this.DmgTyp2 = -1;
			// Tags act in file order, and later ones override earlier ones. For example,
			// Type_Projectile sets EPcost to 12: an EPcost_8 tag after it leaves 8, while one
			// before it is overwritten by 12.
			foreach (string caract in this.Caract)
			{
				// Most Type_ presets end with continue, so the entry is not tested against the tag
				// chain below. Burst has no continue, so 'Type_Burst' goes on through that chain,
				// matches none of it and is added to special.
				if (caract.Contains("Type_"))
				{
					string typeName = caract.Replace("Type_", string.Empty);
					this.type = typeName;
					if (typeName == "ExplosiveSmall")
					{
						this.Proj = "Magicball";
						this.EPcost = 25;
						this.TypePower = -15;
						this.TargetType = 3;
						this.ResetTime = 13;
						this.Area = 2f;
						this.Category = "Destruction";
						continue;
					}
					if (typeName == "ExplosiveMedium")
					{
						this.Proj = "Magicball";
						this.EPcost = 30;
						this.TypePower = -20;
						this.TargetType = 3;
						this.ResetTime = 15;
						this.Area = 3f;
						this.Category = "Destruction";
						continue;
					}
					if (typeName == "GroupEffect")
					{
						this.EPcost = 20;
						this.TargetType = 0;
						this.TypePower = -25;
						this.EffectTime = 40;
						this.ResetTime = 40;
						this.Auto = true;
						this.SoundLaunch = "Boost";
						continue;
					}
					if (typeName == "SelfEffect")
					{
						this.EPcost = 15;
						this.EffectTime = 40;
						this.TypePower = 5;
						this.ResetTime = 40;
						this.Auto = true;
						this.SoundLaunch = "Boost";
						continue;
					}
					if (typeName == "Projectile")
					{
						this.Proj = "Magicball";
						this.EPcost = 12;
						this.TargetType = 2;
						this.ResetTime = 8;
						this.SoundLaunch = "Proj";
						this.SoundImpact = "Spell_ProjImp";
						this.Category = "Destruction";
						continue;
					}
					if (typeName == "Burst")
					{
						this.EPcost = 15;
						this.EffectTime = 40;
						this.TargetType = 0;
						this.TypePower = -12;
						this.ResetTime = 10;
						this.Area = 4f;
					}
					if (typeName == "TargetActor")
					{
						this.EPcost = 15;
						this.TargetType = 1;
						this.ResetTime = 8;
						this.EffectTime = 40;
						this.SoundLaunch = "Boost";
						continue;
					}
					if (typeName == "TargetArea")
					{
						this.EPcost = 20;
						this.TargetType = 3;
						this.TypePower = -15;
						this.ResetTime = 15;
						this.Area = 3f;
						this.EffectTime = 40;
						this.SoundLaunch = "Boost";
						continue;
					}
					if (typeName == "Hit")
					{
						this.Melee = true;
						this.EPcost = 10;
						this.TargetType = 0;
						this.ResetTime = 8;
						this.MakeAnim("Combat");
						this.Category = "Combat";
						continue;
					}
					if (typeName == "Shot")
					{
						this.Ranged = true;
						this.EPcost = 10;
						this.TargetType = 0;
						this.ResetTime = 8;
						this.MakeAnim("Bow");
						this.Category = "Combat";
						continue;
					}
					if (typeName == "ShootTargets")
					{
						this.EPcost = 20;
						this.TargetType = 3;
						this.TypePower = -15;
						this.ResetTime = 15;
						this.Area = 3f;
						this.Ranged = true;
						this.AffectAllies = false;
						this.MakeAnim("Bow");
						this.Category = "Combat";
						continue;
					}
				}
				// The tag chain from here is an else-if sequence tested by substring, so its order
				// settles overlaps. For example, SoundImpact_ is tested before Impact_, because
				// every SoundImpact_ tag also contains Impact_.
				if (caract.Contains("MakeGO_"))
				{
					this.type = "GO";
					this.GO = caract.Replace("MakeGO_", string.Empty);
					this.TargetType = 3;
					this.EPcost = 20;
					this.ResetTime = 10;
					this.Area = 3f;
					this.Category = "Destruction";
				}
				else if (caract.Contains("Summon_"))
				{
					this.SummonCreature = caract.Replace("Summon_", string.Empty).Replace("_", " ");
					this.Category = "Summon";
					this.EPcost = 20;
					this.ResetTime = 30;
					this.Auto = true;
				}
				else if (caract.Contains("Effect_"))
				{
					this.EffectName = caract.Replace("Effect_", string.Empty);
					EffectType effectType = EffectType.GetEffectType(this.EffectName);
					// The effect sets the category only when a Type_ preset or an earlier tag
					// hasn't already made the spell Combat or Destruction; Type_Projectile
					// followed by any Effect_ stays Destruction. Regeneration and FastHeal then
					// force Healing, and MultiShot or MultiHit force Combat.
					if (this.Category != "Combat" && this.Category != "Destruction")
					{
						if (effectType != null)
						{
							if (effectType.Negative)
							{
								this.Category = "Weakening";
							}
							else
							{
								this.Category = "Empowering";
							}
						}
						if (this.EffectName == "Regeneration")
						{
							this.Category = "Healing";
						}
						if (this.EffectName == "FastHeal")
						{
							this.Auto = false;
							this.SoundLaunch = "Heal";
							this.Category = "Healing";
						}
						if (this.EffectName == "MultiShot" || this.EffectName == "MultiHit")
						{
							this.Category = "Combat";
						}
					}
					if (effectType != null)
					{
						// Aura effects lower EffectPower from its current value. An EffectPower+30
						// tag before this gives 20, while one after it overwrites the result with
						// 30. These timing and cost values also replace the ones from the Type_
						// preset.
						if (effectType.AuraTime > 0f)
						{
							this.EffectPower -= 10;
							this.EffectTime = 20;
							this.ResetTime = 20;
							this.EPcost = 15;
						}
						if (effectType.Stance)
						{
							this.EffectTime = 20;
							this.ResetTime = 20;
							this.EPcost = 10;
						}
						// A one-shot effect changes only ResetTime, so 15 replaces the 20 that an
						// aura or stance check above may have just set.
						if (effectType.oneshot)
						{
							this.ResetTime = 15;
						}
					}
				}
				else if (caract.Contains("EffectPower+"))
				{
					// The + or - in the tag gives the sign, so EffectPower-5 stores -5. int.Parse
					// throws FormatException on non-integer text, and nothing shown catches it, so
					// the exception leaves both this constructor and LoadList.
					this.EffectPower = int.Parse(caract.Replace("EffectPower+", string.Empty));
				}
				else if (caract.Contains("EffectPower-"))
				{
					this.EffectPower = -int.Parse(caract.Replace("EffectPower-", string.Empty));
				}
				else if (caract.Contains("Trait_"))
				{
					string traitName = caract.Replace("Trait_", string.Empty);
					// Scans trait indices 1 to 6 of stat.TraitName. The last equal name wins, and
					// no match leaves EffectVar1 unchanged.
					for (int i = 1; i <= 6; i++)
					{
						if (stat.TraitName[i] == traitName)
						{
							this.EffectVar1 = i;
						}
					}
				}
				else if (caract.Contains("Stat_"))
				{
					string statName = caract.Replace("Stat_", string.Empty);
					for (int i = 1; i <= 11; i++)
					{
						// Table entries are compared with their spaces removed, so an entry 'A B'
						// matches the tag Stat_AB.
						if (stat.StatName[i].Replace(" ", string.Empty) == statName)
						{
							this.EffectVar1 = i;
						}
					}
				}
				else if (caract.Contains("Damagetype_"))
				{
					string damageName = caract.Replace("Damagetype_", string.Empty);
					for (int i = 1; i <= 11; i++)
					{
						if (stat.DamageName[i] == damageName)
						{
							this.EffectVar1 = i;
							// A damage type tag sets EffectVar1 and both damage type slots to the
							// same index.
							this.DmgTyp1 = i;
							this.DmgTyp2 = i;
						}
					}
				}
				else if (caract.Contains("Damage+"))
				{
					// Damage+ and Damage- set Dmg to the signed number, replacing any earlier
					// value; Attack+ and Attack- do the same for Atk.
					this.Dmg = int.Parse(caract.Replace("Damage+", string.Empty));
				}
				else if (caract.Contains("Damage-"))
				{
					this.Dmg = -int.Parse(caract.Replace("Damage-", string.Empty));
				}
				else if (caract.Contains("Attack+"))
				{
					this.Atk = int.Parse(caract.Replace("Attack+", string.Empty));
				}
				else if (caract.Contains("Attack-"))
				{
					this.Atk = -int.Parse(caract.Replace("Attack-", string.Empty));
				}
				else if (caract.Contains("Area_"))
				{
					this.Area = mt.GetNum(caract.Replace("Area_", string.Empty));
				}
				else if (caract.Contains("EPcost_"))
				{
					this.EPcost = int.Parse(caract.Replace("EPcost_", string.Empty));
				}
				else if (caract.Contains("ResetTime_"))
				{
					this.ResetTime = mt.GetInt(caract.Replace("ResetTime_", string.Empty));
				}
				else if (caract.Contains("EffectTime_"))
				{
					this.EffectTime = int.Parse(caract.Replace("EffectTime_", string.Empty));
				}
				else if (caract.Contains("SoundLaunch_"))
				{
					this.SoundLaunch = caract.Replace("SoundLaunch_", string.Empty);
				}
				else if (caract.Contains("SoundImpact_"))
				{
					// The stored impact sound gets a Spell_ prefix, so SoundImpact_Boom becomes
					// Spell_Boom.
					this.SoundImpact = "Spell_" + caract.Replace("SoundImpact_", string.Empty);
				}
				else if (caract.Contains("LPart_"))
				{
					// Underscores in particle, projectile and impact names become spaces.
					this.LaunchParticles = caract.Replace("LPart_", string.Empty).Replace("_", " ");
				}
				else if (caract.Contains("Proj_"))
				{
					this.Proj = caract.Replace("Proj_", string.Empty).Replace("_", " ");
				}
				else if (caract.Contains("Impact_"))
				{
					this.Impact = caract.Replace("Impact_", string.Empty).Replace("_", " ");
				}
				else if (caract.Contains("Category_"))
				{
					this.Category = caract.Replace("Category_", string.Empty).Replace(".", " ");
				}
				else if (caract.Contains("Special_"))
				{
					string specialName = caract.Replace("Special_", string.Empty);
					if (specialName == "Ranged")
					{
						this.Ranged = true;
					}
					else if (specialName == "Melee")
					{
						this.Melee = true;
					}
					else if (specialName == "NoAuto")
					{
						this.Auto = false;
					}
					else if (specialName == "Auto")
					{
						this.Auto = true;
					}
					else
					{
						this.special.Add(specialName);
					}
				}
				else
				{
					// Any other tag is kept verbatim in special.
					this.special.Add(caract);
				}
			}
			// Runs after all tags so that it sees the final category: single-actor targeting (1)
			// becomes 2 for Weakening, Destruction and Combat spells.
			if (this.TargetType == 1)
			{
				if (this.Category == "Weakening" || this.Category == "Destruction" || this.Category == "Combat")
				{
					this.TargetType = 2;
				}
			}
			// Only an effect time of exactly 40 marks the timer constant. Presets that set 40
			// qualify unless a later EffectTime_ tag or an aura or stance effect changed it.
			if (this.EffectTime == 40)
			{
				this.ConstantTimer = true;
			}
		}


		/// <summary>
		/// Matches by substring over each spell's tags. A spell's name is added once per matching
		/// tag, so it can appear several times in the result.
		/// </summary>
		public static List<string> GetSpellsWith(string criteria)
		{
			List<string> result = new List<string>();
			foreach (Spell spell in Spell.SpellsList)
			{
				using (List<string>.Enumerator enumerator2 = spell.Caract.GetEnumerator())
				{
					while (enumerator2.MoveNext())
					{
						if (enumerator2.Current.Contains(criteria))
						{
							result.Add(spell.Name);
						}
					}
				}
			}
			return result;
		}

		public static List<string> GetSpellsWithCategory(string cat)
		{
			List<string> result = new List<string>();
			foreach (Spell spell in Spell.SpellsList)
			{
				if (spell.Category == cat)
				{
					result.Add(spell.Name);
				}
			}
			return result;
		}

		/// <summary>
		/// A spell with Tier 0 matches any requested tier, and with the default tier of 0 only Tier
		/// 0 spells are returned.
		/// </summary>
		public static List<string> GetSpellsWithCategoryTier(string cat, int tier = 0)
		{
			List<string> result = new List<string>();
			foreach (Spell spell in Spell.SpellsList)
			{
				if (spell.Category == cat && (spell.Tier == tier || spell.Tier == 0))
				{
					result.Add(spell.Name);
				}
			}
			return result;
		}

		/// <summary>
		/// Each spell writes its own file; Save skips spells with an empty Name.
		/// </summary>
		public static void SaveList()
		{
			foreach (Spell spell in Spell.SpellsList)
			{
				spell.Save();
			}
		}

		public static void LoadList()
		{
			// GD.charclass must be filled before this runs, and each class needs a folder under
			// Dir.POWERS, because GetFiles throws DirectoryNotFoundException when the folder is
			// absent.
			foreach (Class @class in GD.charclass)
			{
				DirectoryInfo directoryInfo = new DirectoryInfo(Dir.POWERS + @class.Name + "/");
				FileInfo[] files = directoryInfo.GetFiles();
				FileInfo[] array = files;
				for (int i = 0; i < array.Length; i++)
				{
					FileInfo fileInfo = array[i];
					string name = fileInfo.Name;
					// File names are matched by substring, so 'Bolt.power' loads while
					// 'Bolt.power.meta' is skipped.
					if (name.Contains(".power") && !name.Contains(".meta"))
					{
						// Each spell goes into both its class's list and the global SpellsList.
						Spell spell = new Spell(name, @class.Name);
						@class.spells.Add(spell);
						Spell.SpellsList.Add(spell);
					}
				}
			}
		}

		public void Save()
		{
			if (Name == null || Name == string.Empty)
			{
				return;
			}
			// The file name comes from Name, not from the file the spell was loaded from, so a
			// spell whose file name differs from its Name is written to a new file. Sections are
			// written in the order the constructor reads them, and with no EndCreature header the
			// reader runs to end of file.
			StreamWriter streamWriter = new StreamWriter(Dir.POWERS + this.Class + "/" + Name + ".power");
			streamWriter.WriteLine("*Name");
			streamWriter.WriteLine(this.Name);
			streamWriter.WriteLine("*ShownName");
			streamWriter.WriteLine(this.ShownName);
			streamWriter.WriteLine("*Tier");
			streamWriter.WriteLine(Tier);
			streamWriter.WriteLine("*colorspell.ID");
			// A spell without a color writes an empty ID, which reads back as none.
			streamWriter.WriteLine(colorspell != null ? colorspell.ID : string.Empty);
			streamWriter.WriteLine("*Caract");
			using (List<string>.Enumerator enumerator = Caract.GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					string current = enumerator.Current;
					streamWriter.WriteLine(current);
				}
			}
			streamWriter.WriteLine("*Description");
			streamWriter.WriteLine(this.Description.Replace("\n", string.Empty));
			streamWriter.Close();
		}

		public bool IsAttackSpell()
		{
			// Only the Hit, Shot and Projectile presets count as attack spells; GO and the
			// effect-based types do not.
			if (type == "Hit" || type == "Shot" || type == "Projectile")
				return true;
			return false;
		}


		/// <summary>
		/// Returns the first spell whose Name matches exactly, or null when none does.
		/// </summary>
		public static Spell GetSpell(string Name)
		{
			foreach (Spell spell in Spell.SpellsList)
			{
				if (spell.Name == Name)
				{
					return spell;
				}
			}
			return null;
		}

		public string GetDescription(bool auto = false)
		{
			// Returns an empty string if any of these four fields is null.
			if (Name != null && Category != null && Class != null && Description != null)
			{
				string text = this.Description;
				// Text made only of spaces and newlines counts as blank and is replaced by the
				// generated description; when auto is true, any text is replaced.
				if (text.Replace(" ", string.Empty).Replace("\n", string.Empty) == string.Empty || auto)
				{
					text = this.GetDescriptionAuto();
				}
				// Example: Name 'Fire_Bolt', EPcost 12, Category Destruction and Class 'Mage' give
				// 'Fire Bolt : 12 EP||<text>|| Categories : Destruction, Mage'.
				string text2 = string.Concat(new object[]
						{
							this.Name.Replace('_', ' '),
							" : ",
							this.EPcost,
							" EP||",
							text,
							"|| Categories : ",
							this.Category,
							", ",
							this.Class.Replace(".", " ").Replace('_', ' ')
						});
				if (this.Auto)
				{
					text2 += " || Automatable (Right-click)";
				}
				return text2;
			}
			return string.Empty;
		}

		public string SpriteName()
		{
			// Spaces become underscores and dots are removed, so 'Ice Shard.' yields
			// Spell_Ice_Shard.
			return "Spell_" + this.Name.Replace(' ', '_').Replace(".", string.Empty);
		}


		/// <summary>
		/// Names other than Cast, Bow, Combat and Weapon leave both animations unchanged.
		/// </summary>
		public void MakeAnim(string Anim = "Cast")
		{
			if (Anim == "Cast")
			{
				Anim1 = "MagicCasting";
				Anim2 = "MagicLaunch";
			}
			if (Anim == "Bow")
			{
				Anim1 = "BowCombat";
				Anim2 = "BowAttack1";
			}
			if (Anim == "Combat")
			{
				Anim1 = "Combat";
				Anim2 = "Attack1";
			}
			if (Anim == "Weapon")
			{
				Anim1 = "Weapon";
				Anim2 = "Weapon";
			}
		}

		/// <summary>
		/// Builds the text by appending sentences chosen by type and EffectName. A named stat or
		/// trait effect sets flag, and the generic effect sentence is then skipped. Only the branch
		/// for the spell's own type adds type-specific text.
		/// </summary>
		public string GetDescriptionAuto()
		{
			string text = "";
			EffectType effectType = EffectType.GetEffectType(this.EffectName);
			bool flag = false;

			string text2 = "";
			if (this.type == "SelfEffect")
			{
				flag = false;
				if (this.EffectName == "IncreaseTrait")
				{
					text = string.Concat(new object[]
			{
				text,
				"For ",
				this.EffectTime,
				" seconds, the character will gain points in the ",
				stat.TraitName[this.EffectVar1],
				" trait. "
			});
					flag = true;
				}
				if (this.EffectName == "IncreaseStat")
				{
					text = string.Concat(new object[]
			{
				text,
				"For ",
				this.EffectTime,
				" seconds, the character will gain points in ",
				stat.StatName[this.EffectVar1],
				" stat. "
			});
					flag = true;
				}
				if (this.EffectName == "ImproveWeapon")
				{
					text = string.Concat(new object[]
			{
				text,
				"For ",
				this.EffectTime,
				" seconds, the character will gain points in Damage stat and change 40% of the damage to ",
				stat.DamageName[this.EffectVar1],
				" type. Replaces previous weapon effect. "
			});
					flag = true;
				}
				// The generic sentences need the EffectType found from EffectName; when the lookup
				// gives none, this type adds no generic text.
				if (!flag && effectType != null && effectType.oneshot)
				{
					text = text + "Gives the character " + effectType.Name.Replace("_", " ") + " effect. " + effectType.GetLine();
					flag = true;
				}
				if (!flag && effectType != null && !effectType.oneshot)
				{
					text = string.Concat(new object[]
			{
				text,
				"Gives the character ",
				effectType.Name.Replace("_", " "),
				" for ",
				this.EffectTime,
				" seconds. ",
				effectType.GetLine()
			});
				}
			}
			if (this.type == "Hit" || this.type == "Shot")
			{
				string text3 = "melee";
				if (this.type == "Shot")
				{
					text3 = "ranged";
				}
				// For Hit and Shot, an effect sentence follows only when EffectName resolves to an
				// EffectType.
				text = text + "The character will immediately make a " + text3 + " attack to his current target.";
				if (effectType != null)
				{
					object obj = text;
					text = string.Concat(new object[]
			{
				obj,
				" If the attack succeeds, it will give ",
				effectType.Name.Replace("_", " "),
				" effect to this target. ",
				effectType.GetLine()
			});
				}
			}
			if (this.type == "TargetActor")
			{
				flag = false;
				if (effectType != null && effectType.Negative)
				{
					text2 = "enemy";
				}
				else
				{
					text2 = "ally";
				}
				// AllAffected overrides the enemy or ally wording chosen just above.
				if (effectType != null && effectType.AllAffected)
				{
					text2 = "enemy or ally";
				}
				if (this.EffectName == "DecreaseTrait")
				{
					text = string.Concat(new object[]
			{
				text,
				"For ",
				this.EffectTime,
				" seconds, targeted ",
				text2,
				" will lose points in the ",
				stat.TraitName[this.EffectVar1],
				" trait. "
			});
					flag = true;
				}
				if (this.EffectName == "DecreaseStat")
				{
					text = string.Concat(new object[]
			{
				text,
				"For ",
				this.EffectTime,
				" seconds, targeted ",
				text2,
				" will lose points in ",
				stat.StatName[this.EffectVar1],
				" stat. "
			});
					flag = true;
				}
				if (this.EffectName == "IncreaseTrait")
				{
					text = string.Concat(new object[]
			{
				text,
				"For ",
				this.EffectTime,
				" seconds, targeted ",
				text2,
				" will gain points in the ",
				stat.TraitName[this.EffectVar1],
				" trait. "
			});
					flag = true;
				}
				if (this.EffectName == "IncreaseStat")
				{
					text = string.Concat(new object[]
			{
				text,
				"For ",
				this.EffectTime,
				" seconds, targeted ",
				text2,
				" will gain points in ",
				stat.StatName[this.EffectVar1],
				" stat. "
			});
					flag = true;
				}
				if (!flag && effectType != null && effectType.oneshot)
				{
					text = string.Concat(new object[]
			{
				text,
				"Gives ",
				effectType.Name.Replace("_", " "),
				" to the targeted ",
				text2,
				". ",
				effectType.GetLine()
			});
				}
				if (!flag && effectType != null && !effectType.oneshot)
				{
					text = string.Concat(new object[]
			{
				text,
				"Gives ",
				effectType.Name.Replace("_", " "),
				" to the targeted ",
				text2,
				" for ",
				this.EffectTime,
				" seconds. ",
				effectType.GetLine()
			});
				}
			}
			// text2 is worked out again here for the later types. GroupEffect uses this value as
			// it stands, while Burst and TargetArea replace it with a plural.
			if (effectType != null && effectType.Negative)
			{
				text2 = "enemy";
			}
			else
			{
				text2 = "ally";
			}
			if (effectType != null && effectType.AllAffected)
			{
				text2 = "everyone";
			}
			if (this.type == "Burst")
			{
				flag = false;
				if (effectType != null && effectType.Negative)
				{
					text2 = "enemies";
				}
				else
				{
					text2 = "allies";
				}
				// flag stays false in this block, so only oneshot decides which of the two
				// sentences is used; the TargetArea block below works the same way.
				if (!flag && effectType != null && effectType.oneshot)
				{
					text = string.Concat(new object[]
			{
				text,
				"Gives ",
				effectType.Name.Replace("_", " "),
				" effect to ",
				text2,
				" around the character. ",
				effectType.GetLine()
			});
				}
				if (!flag && effectType != null && !effectType.oneshot)
				{
					text = string.Concat(new object[]
			{
				text,
				"Gives ",
				effectType.Name.Replace("_", " "),
				" effect to ",
				text2,
				" around the character for ",
				this.EffectTime,
				" seconds. ",
				effectType.GetLine()
			});
				}
			}
			if (this.type == "TargetArea")
			{
				flag = false;
				if (effectType != null && effectType.Negative)
				{
					text2 = "enemies";
				}
				else
				{
					text2 = "allies";
				}
				if (!flag && effectType != null && effectType.oneshot)
				{
					text = string.Concat(new object[]
			{
				text,
				"Gives ",
				effectType.Name.Replace("_", " "),
				" effect to ",
				text2,
				" in a the targeted area. ",
				effectType.GetLine()
			});
				}
				if (!flag && effectType != null && !effectType.oneshot)
				{
					text = string.Concat(new object[]
			{
				text,
				"Gives ",
				effectType.Name.Replace("_", " "),
				" effect to ",
				text2,
				" in a the targeted area for ",
				this.EffectTime,
				" seconds. ",
				effectType.GetLine()
			});
				}
			}
			if (this.type == "GroupEffect")
			{
				flag = false;
				if (this.EffectName == "DecreaseTrait")
				{
					text = string.Concat(new object[]
			{
				text,
				"For ",
				this.EffectTime,
				" seconds, all enemies will lose points in the ",
				stat.TraitName[this.EffectVar1],
				" trait. "
			});
					flag = true;
				}
				if (this.EffectName == "DecreaseStat")
				{
					text = string.Concat(new object[]
			{
				text,
				"For ",
				this.EffectTime,
				" seconds, all enemies will lose points in ",
				stat.StatName[this.EffectVar1],
				" stat. "
			});
					flag = true;
				}
				if (this.EffectName == "IncreaseTrait")
				{
					text = string.Concat(new object[]
			{
				text,
				"For ",
				this.EffectTime,
				" seconds, all party characters will gain points in the ",
				stat.TraitName[this.EffectVar1],
				" trait. "
			});
					flag = true;
				}
				if (this.EffectName == "IncreaseStat")
				{
					text = string.Concat(new object[]
			{
				text,
				"For ",
				this.EffectTime,
				" seconds, all party characters will gain points in the ",
				stat.StatName[this.EffectVar1],
				" stat. "
			});
					flag = true;
				}
				if (this.EffectName == "ImproveWeapon")
				{
					text = string.Concat(new object[]
			{
				text,
				"For ",
				this.EffectTime,
				" seconds, all party characters will gain points in the Damage stat and change 40% of the damage to ",
				stat.DamageName[this.EffectVar1],
				" type. Replaces previous weapon effect. "
			});
					flag = true;
				}
				// These generic group sentences run only when none of the named stat, trait or
				// weapon effects above matched.
				if (!flag && effectType != null && effectType.oneshot)
				{
					text = string.Concat(new object[]
			{
				text,
				"Gives ",
				effectType.Name.Replace("_", " "),
				" effect to every ",
				text2,
				" in sight. ",
				effectType.GetLine()
			});
				}
				if (!flag && effectType != null && !effectType.oneshot)
				{
					text = string.Concat(new object[]
			{
				text,
				"Gives ",
				effectType.Name.Replace("_", " "),
				" effect to every ",
				text2,
				"  in sight for ",
				this.EffectTime,
				" seconds. ",
				effectType.GetLine()
			});
				}
			}
			// Added for any type whose EffectName is IncreaseTrait, after the type-specific
			// sentence.
			if (this.EffectName == "IncreaseTrait")
			{
				text += "This will then improve many stats linked to this trait. ";
			}
			// The Resistible and Stance notes are added last, in that order.
			if (effectType != null)
			{
				if (effectType.Resistible)
				{
					text += "This can be resisted by the target. ";
				}
				if (effectType.Stance)
				{
					text += "This is a combat stance, only one can be active at any time.";
				}
			}
			return text;
		}

	}
}
