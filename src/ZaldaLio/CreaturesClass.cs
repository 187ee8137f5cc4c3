/*
 * Defines a creature template and a named list of creature IDs, both read from and written to a
 * campaign text format in which a line starting with '*' opens a section and the lines after it
 * are that section's values. Creature keeps its inputs (traits, trained stats, resist offsets,
 * spell and skill names, visual parts) apart from values it derives from them: Stat from
 * CalculateBaseStats, Resist from ResistByType, SkillList from Init and SlotSpell from
 * SetSlotSpells, so each must be rerun after its inputs change. Every stat-like array is 1-based
 * and leaves index 0 unused. MakeGO turns the part list into a Unity object by switching prefab
 * children on and off. CreaturesList keeps only IDs, resolves them through GD.GetCreature, and
 * must be loaded after the creatures it names.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using System.Xml.Serialization;
using System.Runtime.Serialization.Formatters.Binary;

namespace ZaldaLio
{
    /// <summary>
    /// Needed by Deepcopy, whose BinaryFormatter rejects unmarked types; every field whose type
    /// can't be serialized must carry NonSerialized.
    /// </summary>
    [Serializable]
    public class Creature
    {
        /// <summary>
        /// The live scene object built by MakeGO; left out of serialization, so a Deepcopy result
        /// has it null.
        /// </summary>
        [NonSerialized()] public GameObject GO = null;
        /// <summary>
        /// Resources path of the prefab; when empty, MakeGO looks it up from PartsModel and caches
        /// it here.
        /// </summary>
        public string GOModel = null;

        /// <summary>
        /// Passed to every part the loader builds, so the *PartsModel section must come before
        /// *parts; Save writes them in that order.
        /// </summary>
        public string PartsModel;
        public string Description;
        public string ID;
        /// <summary>
        /// Chooses a preset row in ResistByType by exact string match; an unknown or empty name
        /// leaves every preset at zero.
        /// </summary>
        public string BaseResist = string.Empty;
        public bool PartyChar;
        public bool NoSound;
        public bool NoBlood;
        public bool Ranged;
        /// <summary>
        /// MakeGO enables each prefab child whose name equals a part's GOname.
        /// </summary>
        public List<part> parts = new List<part>();
        public string Name = string.Empty;
        /// <summary>
        /// Traits sit at 1..6 and start at 10 in the default constructor.
        /// </summary>
        public int[] Trait = new int[7];
        /// <summary>
        /// Trained points at 1..11, added on top of the trait formula and costed through
        /// GD.StatTrain in GetStatPts.
        /// </summary>
        public int[] StatTrain = new int[12];
        /// <summary>
        /// Derived only by CalculateBaseStats; neither loaded nor saved.
        /// </summary>
        public int[] Stat = new int[12];
        /// <summary>
        /// Derived by ResistByType as preset plus ResistAdjust; neither loaded nor saved.
        /// </summary>
        public int[] Resist = new int[12];
        /// <summary>
        /// Per-creature offsets at 1..11, stored under the *Res section.
        /// </summary>
        public int[] ResistAdjust = new int[12];
        /// <summary>
        /// Filled from slot 1 by SetSlotSpells, so it holds at most 19 spells.
        /// </summary>
        [NonSerialized()] public Spell[] SlotSpell = new Spell[20];
        public bool Enemy = true;
        public bool Fights = true;
        public bool Unique;
        public List<string> Weapons = new List<string>();
        public string wclass = string.Empty;
        public string Sounds = string.Empty;
        public string Armor = string.Empty;
        /// <summary>
        /// Not serialized either: an asset, which Deepcopy cannot copy even when unset.
        /// </summary>
        [NonSerialized()] public EquipList Treasure = null;
        /// <summary>
        /// Scales the trait and skill budgets and indexes GD.StatPts in GetStatPts.
        /// </summary>
        public int LevelXP;
        public string Drop = string.Empty;
        public List<string> Spells = new List<string>(); //List of spelltypes availiable to creature
        public List<string> SpellsAttack = new List<string>();
        public List<string> SpellsBuff = new List<string>();
        public List<string> SpellsDebuff = new List<string>();
        public List<string> SpellsHeal = new List<string>();
        /// <summary>
        /// Count of filled SlotSpell entries, reset by every SetSlotSpells call.
        /// </summary>
        public int numspells;
        /// <summary>
        /// Entries may end in " LV1" to " LV5", which GetSkillLevel reads as the level.
        /// </summary>
        public List<string> Skills = new List<string>();
        /// <summary>
        /// Built from Skills by Init; null after Deepcopy until Init runs again.
        /// </summary>
        [NonSerialized()] public List<Skill> SkillList = new List<Skill>();
        public float Scale = 1f;
        public float WpnScale = 1f;

        /// <summary>
        /// Gives the template a fresh ID and sets every trait to 10, the level at which GetPower's
        /// trait term is zero.
        /// </summary>
        public Creature()
        {
            ID = GD.GenerateID("CRE");
            for (int i = 1; i <= 6; i++)
            {
                Trait[i] = 10;
            }
            for (int i = 1; i <= 11; i++)
            {
                StatTrain[i] = 0;
            }
        }

        /// <summary>
        /// Reads until end of file or *EndCreature, dispatching each value line on the current
        /// section name. A header resets n to 0, and the indexed sections pre-increment it, so
        /// "*Trait", "12", "8" gives Trait[1]=12 and Trait[2]=8. Only Resist is derived at the end;
        /// Stat waits for CalculateBaseStats.
        /// </summary>
        public Creature(string filename)
        {
            StreamReader file = new StreamReader(Dir.CAMPAIGN + filename);
            string line;

            string mode = string.Empty;
            int n = 0;
            bool notdone = false;

            while (!notdone)
            {
                line = file.ReadLine();
                if (line == null) { notdone = true; break; }

                // An empty line fails this test and counts as a value, so an empty Name or Drop
                // round-trips as an empty string.
                if (line.Count() > 0 && line[0] == '*')
                    {
                        // Removes every '*' in the line, not just the first.
                        mode = line.Replace("*", string.Empty);
                        n = 0;
                    }
                    else
                    {
                        if (mode == "Name")
                            Name = line;
                        if (mode == "Drop")
                            Drop = line;
                        if (mode == "ID")
                        {
                            ID = line;
                            // A clash with an already loaded creature gets a new ID so IDs stay
                            // unique; the log line names the file so the change can be traced.
                            if (GD.GetCreature(ID) != null)
                            {
                                ID = GD.GenerateID("CRE");
                                mt.d("************************************  NEW ID : " + filename + " ********************************************************************************");
                            }
                        }
                        if (mode == "PartsModel")
                            PartsModel = line;
                        if (mode == "BaseResist")
                            BaseResist = line;
                        // Uses whatever PartsModel holds at this point, which is why that section
                        // has to come first.
                        if (mode == "parts")
                            parts.Add(new part(PartsModel, line));
                        if (mode == "Trait")
                        {
                            n++;
                            Trait[n] = int.Parse(line);
                        }
                        if (mode == "Stat")
                        {
                            n++;
                            StatTrain[n] = int.Parse(line);
                        }
                        if (mode == "Res")
                        {
                            n++;
                            ResistAdjust[n] = int.Parse(line);
                        }
                        // Attack spells are deduplicated on load; the other spell lists and Skills
                        // are not.
                        if (mode == "SpellsAttack" && !SpellsAttack.Contains(line))
                            SpellsAttack.Add(line);
                        if (mode == "SpellsBuff")
                            SpellsBuff.Add(line);
                        if (mode == "SpellsDebuff")
                            SpellsDebuff.Add(line);
                        if (mode == "SpellsHeal")
                            SpellsHeal.Add(line);
                        if (mode == "Skills")
                            Skills.Add(line);
                        if (mode == "Weapons")
                            Weapons.Add(line);
                        if (mode == "Armor")
                            Armor = line;
                        if (mode == "NoSound")
                            NoSound = mt.GetBool(line);
                        if (mode == "NoBlood")
                            NoBlood = mt.GetBool(line);
                        if (mode == "Ranged")
                            Ranged = mt.GetBool(line);
                        if (mode == "Enemy")
                            Enemy = mt.GetBool(line);
                        if (mode == "Fights")
                            Fights = mt.GetBool(line);
                        if (mode == "Unique")
                            Unique = mt.GetBool(line);
                        if (mode == "Sounds")
                            Sounds = line;
                        if (mode == "Scale")
                            Scale = mt.GetNum(line);
                        if (mode == "WpnScale")
                            WpnScale = mt.GetNum(line);
                    }
                // Checked after the header switch, so the *EndCreature header ends the read at
                // once and any lines after it are ignored.
                if(mode == "EndCreature")
                    notdone = true;
            }

            file.Close();

            // Resist is ready right after loading, without a CalculateBaseStats call.
            ResistByType();
        }

        public static int[] WarriorStats = new int[5] { 5, 6, 3, 4, 1 };
        public static int[] RogueStats = new int[5] { 3, 4, 5, 7, 8 };
        public static int[] MageStats = new int[5] { 2, 10, 11, 2, 10 };

        /// <summary>
        /// Must run after Skills changes and before GetSkillOfType, which reads only SkillList.
        /// </summary>
        public void Init()
        {
            SkillList = new List<Skill>();
            foreach(string s in Skills)
            {
                SkillList.Add(Skill.GetSkill(s));
            }
        }

        /// <summary>
        /// Adds Basic_Hit for melee or Basic_Shot for ranged to SpellsAttack if it is missing, so
        /// Save writes it from then on. Slots then fill from 1 in the order attack, buff, debuff,
        /// heal. For example, a melee creature with no attack spells and one buff gets slot 1
        /// Basic_Hit, slot 2 the buff and numspells 2. Switching Ranged later leaves the earlier
        /// basic spell in the list as well.
        /// </summary>
        public void SetSlotSpells()
        {
            SlotSpell = new Spell[20];

            int i = 0;
            numspells = 0;

            if (!Ranged)
            {
                if(!SpellsAttack.Contains("Basic_Hit"))
                    SpellsAttack.Add("Basic_Hit");
            }
            else if (!SpellsAttack.Contains("Basic_Shot"))
                SpellsAttack.Add("Basic_Shot");

            foreach (string s in SpellsAttack)
            {
                i++;
                SlotSpell[i] = Spell.GetSpell(s);
                numspells++;
            }
            foreach (string s in SpellsBuff)
            {
                i++;
                SlotSpell[i] = Spell.GetSpell(s);
                numspells++;
            }
            foreach (string s in SpellsDebuff)
            {
                i++;
                SlotSpell[i] = Spell.GetSpell(s);
                numspells++;
            }
            foreach (string s in SpellsHeal)
            {
                i++;
                SlotSpell[i] = Spell.GetSpell(s);
                numspells++;
            }
        }


        /// <summary>
        /// Each stat is a weighted sum of seven trait entries, divided by 2.5 and truncated, plus
        /// the trained points. With every trait at 10 each sum is 70, and 70 / 2.5 = 28, so Stat[i]
        /// = 28 + StatTrain[i]. Stats 10 and 11 use the same weights. Resist is refreshed as well.
        /// </summary>
        public void CalculateBaseStats()
        {
            Stat[1] = (int)((Trait[1] + Trait[1] + Trait[2] + Trait[2] + Trait[2] + Trait[2] + Trait[5]) / 2.5f) + StatTrain[1];
            Stat[2] = (int)((Trait[2] + Trait[5] + Trait[5] + Trait[6] + Trait[6] + Trait[6] + Trait[6]) / 2.5f) + StatTrain[2];

            Stat[3] = (int)((Trait[1] + Trait[1] + Trait[3] + Trait[3] + Trait[3] + Trait[4] + Trait[5]) / 2.5f) + StatTrain[3];
            Stat[4] = (int)((Trait[2] + Trait[3] + Trait[3] + Trait[3] + Trait[3] + Trait[4] + Trait[4]) / 2.5f) + StatTrain[4];

            Stat[5] = (int)((Trait[1] + Trait[1] + Trait[1] + Trait[1] + Trait[1] + Trait[5] + Trait[5]) / 2.5f) + StatTrain[5];
            Stat[6] = (int)((Trait[1] + Trait[2] + Trait[2] + Trait[2] + Trait[2] + Trait[2] + Trait[5]) / 2.5f) + StatTrain[6];

            Stat[7] = (int)((Trait[3] + Trait[4] + Trait[4] + Trait[4] + Trait[4] + Trait[4] + Trait[5]) / 2.5f) + StatTrain[7];
            Stat[8] = (int)((Trait[1] + Trait[3] + Trait[4] + Trait[4] + Trait[4] + Trait[4] + Trait[5]) / 2.5f) + StatTrain[8];

            Stat[9] = (int)((Trait[3] + Trait[3] + Trait[3] + Trait[5] + Trait[5] + Trait[5] + Trait[6]) / 2.5f) + StatTrain[9];
            Stat[10] = (int)((Trait[5] + Trait[5] + Trait[6] + Trait[6] + Trait[6] + Trait[6] + Trait[6]) / 2.5f) + StatTrain[10];

            Stat[11] = (int)((Trait[5] + Trait[5] + Trait[6] + Trait[6] + Trait[6] + Trait[6] + Trait[6]) / 2.5f) + StatTrain[11];

            ResistByType();
        }

        public void MakeGO()
        {
            // Only one instance per creature is kept, so a rebuild destroys the previous one
            // first.
            if (GO != null)
                GameObject.Destroy(GO);

            if (PartsModel == null)
                return;

            if (GOModel == null || GOModel == string.Empty)
            {
                if (partsmodel.GetPartsModelCre(PartsModel) != null)
                    GOModel = partsmodel.GetPartsModelCre(PartsModel).gameobject;
            }

            if (GOModel == null)
                return;
            
            // GetComponentsInChildren on the result includes the root itself, so the root is also
            // a key in the visibility map.
            GO = (GameObject)(GameObject.Instantiate(UnityEngine.Resources.Load(GOModel)));

            // Keyed by object name, so children that share a name share one on or off flag.
            Dictionary<string, bool> activeGO = new Dictionary<string, bool>();

            Transform[] t = GO.GetComponentsInChildren<Transform>();

            // Starts with everything hidden; only the rules below switch children on.
            foreach (Transform t1 in t)
            {
                activeGO[t1.gameObject.name] = false;
            }

            foreach (Transform t1 in t)
            {
                // The root is never matched against names or parts.
                if (t1 == GO.transform)
                    continue;

                string s = t1.gameObject.name;

                if (t1.gameObject.name == "Armature")
                {
                    // Keeps the whole skeleton under Armature active, bones included.
                    foreach (Transform t2 in t1.gameObject.GetComponentsInChildren<Transform>())
                        activeGO[t2.gameObject.name] = true;
                }

                if (s == "Armature" || s == "Front" || s == "Head" || s == "Anim")
                    activeGO[t1.gameObject.name] = true;

                foreach (part p in parts)
                {
                    if (t1.name == p.GOname)
                    {
                        activeGO[t1.gameObject.name] = true;

                        if (p.material != null && p.material != string.Empty)
                        {
                            Material m = (Material)(UnityEngine.Resources.Load(p.material));

                            if (m != null )
                            {
                                // Assigns an instantiated copy, so tinting one creature does not
                                // change the shared material asset.
                                t1.gameObject.GetComponent<Renderer>().material = GameObject.Instantiate(m);
                                // Materials whose path contains "_col" take both part colours
                                // through _NewColor and _NewColor2; any other material gets only
                                // the first colour as its main colour.
                                if(p.material.Contains("_col"))
                                    t1.gameObject.GetComponent<Renderer>().material.SetColor("_NewColor", p.color.GetColor());
                                else
                                    t1.gameObject.GetComponent<Renderer>().material.color = p.color.GetColor();

                                if(p.material.Contains("_col"))
                                    t1.gameObject.GetComponent<Renderer>().material.SetColor("_NewColor2", p.color2.GetColor());
                            }
                        }
                    }
                }
            }

            // The root can be switched off here, since its own name is usually not marked.
            foreach (Transform t1 in t)
            {
                t1.gameObject.SetActive(activeGO[t1.gameObject.name]);
            }
            // Reactivates the root after the loop above may have turned it off.
            GO.SetActive(true);

        }

        /// <summary>
        /// The loop keeps the last match, so only the last part of that type is removed even when
        /// several share it, while GetPart returns the first.
        /// </summary>
        public void RemovePart(string type)
        {
            part partToRemove = null;
            foreach (part p in parts)
            {
                if (p.type == type)
                {
                    partToRemove = p;
                }
            }

            if (partToRemove != null)
            {
                parts.Remove(partToRemove);
            }
        }

        /// <summary>
        /// Nothing is written without a Name. The file is named after Name, so renaming writes a
        /// new file and leaves the old one. Sections go in the order the loader needs: PartsModel
        /// before parts and *EndCreature last. *Stat holds StatTrain, not the derived Stat.
        /// </summary>
        public void Save()
        {
            if (Name == null || Name == string.Empty)
                return;

            StreamWriter file = new StreamWriter(Dir.CAMPAIGN + Name + ".creature");

            file.WriteLine("*Name");
            file.WriteLine(Name);
            file.WriteLine("*Drop");
            file.WriteLine(Drop);
            file.WriteLine("*ID");
            file.WriteLine(ID);
            file.WriteLine("*PartsModel");
            file.WriteLine(PartsModel);
            file.WriteLine("*BaseResist");
            file.WriteLine(BaseResist);
            file.WriteLine("*parts");
            foreach (part p in parts)
            {
                file.WriteLine(p.GetLine());
            }
            file.WriteLine("*Trait");
            for (int i = 1; i <= 6; i++)
            {
                file.WriteLine(Trait[i]);
            }
            file.WriteLine("*Stat");
            for (int i = 1; i <= 11; i++)
            {
                file.WriteLine(StatTrain[i]);
            }
            file.WriteLine("*Res");
            for (int i = 1; i <= 11; i++)
            {
                file.WriteLine(ResistAdjust[i]);
            }
            file.WriteLine("*SpellsAttack");
            foreach (string s in SpellsAttack)
            {
                file.WriteLine(s);
            }
            file.WriteLine("*SpellsBuff");
            foreach (string s in SpellsBuff)
            {
                file.WriteLine(s);
            }
            file.WriteLine("*SpellsDebuff");
            foreach (string s in SpellsDebuff)
            {
                file.WriteLine(s);
            }
            file.WriteLine("*SpellsHeal");
            foreach (string s in SpellsHeal)
            {
                file.WriteLine(s);
            }
            file.WriteLine("*Skills");
            foreach (string s in Skills)
            {
                file.WriteLine(s);
            }
            file.WriteLine("*Weapons");
            foreach (string s in Weapons)
            {
                file.WriteLine(s);
            }
            file.WriteLine("*Armor");
            file.WriteLine(Armor);
            file.WriteLine("*NoSound");
            file.WriteLine(mt.GetBoolString(NoSound));
            file.WriteLine("*NoBlood");
            file.WriteLine(mt.GetBoolString(NoBlood));
            file.WriteLine("*Ranged");
            file.WriteLine(mt.GetBoolString(Ranged));
            file.WriteLine("*Enemy");
            file.WriteLine(mt.GetBoolString(Enemy));
            file.WriteLine("*Fights");
            file.WriteLine(mt.GetBoolString(Fights));
            file.WriteLine("*Unique");
            file.WriteLine(mt.GetBoolString(Unique));
            file.WriteLine("*Sounds");
            file.WriteLine(Sounds);
            file.WriteLine("*Scale");
            file.WriteLine(mt.GetString(Scale));
            file.WriteLine("*WpnScale");
            file.WriteLine(mt.GetString(WpnScale));

            file.WriteLine("*EndCreature");
            file.Close();
        }

        /// <summary>
        /// Resets 1..11, applies the preset row chosen by BaseResist, then adds ResistAdjust. For
        /// example, Goblin with ResistAdjust[4] = 3 gives Resist[4] = -1 + 3 = 2. With an unknown
        /// base, Resist equals ResistAdjust.
        /// </summary>
        public void ResistByType()
        {
            for (int i = 1; i <= 11; i++)
                Resist[i] = 0;

            if (BaseResist == "Human")
            {
                Resist[1] = 0; Resist[2] = 0; Resist[3] = 0;
                Resist[4] = 0; Resist[5] = 0; Resist[6] = 0;
                Resist[7] = 0; Resist[8] = 0; Resist[9] = 0;
                Resist[10] = 4; Resist[11] = -4;
            }
            if (BaseResist == "Goblin")
            {
                Resist[1] = 0; Resist[2] = 0; Resist[3] = 0;
                Resist[4] = -1; Resist[5] = 0; Resist[6] = 0;
                Resist[7] = 0; Resist[8] = -1; Resist[9] = -1;
                Resist[10] = 0; Resist[11] = 2;
            }
            if (BaseResist == "Ogre")
            {
                Resist[1] = 0; Resist[2] = 2; Resist[3] = 0;
                Resist[4] = -1; Resist[5] = 2; Resist[6] = 3;
                Resist[7] = -2; Resist[8] = 2; Resist[9] = -2;
                Resist[10] = -1; Resist[11] = 1;
            }
            if (BaseResist == "Ratman")
            {
                Resist[1] = 0; Resist[2] = 0; Resist[3] = 0;
                Resist[4] = 0; Resist[5] = -2; Resist[6] = -2;
                Resist[7] = -2; Resist[8] = 6; Resist[9] = 2;
                Resist[10] = 0; Resist[11] = -1;
            }
            if (BaseResist == "Lizardman")
            {
                Resist[1] = 0; Resist[2] = 1; Resist[3] = 0;
                Resist[4] = -1; Resist[5] = 4; Resist[6] = -4;
                Resist[7] = -1; Resist[8] = -1; Resist[9] = -1;
                Resist[10] = 1; Resist[11] = -1;
            }
            if (BaseResist == "Gnoll")
            {
                Resist[1] = 0; Resist[2] = 0; Resist[3] = 0;
                Resist[4] = 0; Resist[5] = 1; Resist[6] = 1;
                Resist[7] = 0; Resist[8] = 0; Resist[9] = 0;
                Resist[10] = 2; Resist[11] = 2;
            }
            if (BaseResist == "Cultist")
            {
                Resist[1] = 0; Resist[2] = 0; Resist[3] = 0;
                Resist[4] = 0; Resist[5] = 0; Resist[6] = 0;
                Resist[7] = 0; Resist[8] = 0; Resist[9] = 0;
                Resist[10] = -2; Resist[11] = 3;
            }

            if (BaseResist == "Skeleton")
            {
                Resist[1] = 7; Resist[2] = -5; Resist[3] = 20;
                Resist[4] = -4; Resist[5] = 22; Resist[6] = 25;
                Resist[7] = -7; Resist[8] = 22; Resist[9] = 5;
                Resist[10] = -8; Resist[11] = 15;
            }

            if (BaseResist == "Zombie")
            {
                Resist[1] = 1; Resist[2] = 1; Resist[3] = 3;
                Resist[4] = -2; Resist[5] = -3; Resist[6] = 4;
                Resist[7] = -2; Resist[8] = 4; Resist[9] = 0;
                Resist[10] = -8; Resist[11] = 15;
            }
            if (BaseResist == "Bat")
            {
                Resist[1] = 0; Resist[2] = -1; Resist[3] = 0;
                Resist[4] = 0; Resist[5] = 2; Resist[6] = 2;
                Resist[7] = -1; Resist[8] = 0; Resist[9] = 1;
                Resist[10] = 6; Resist[11] = -6;
            }
            if (BaseResist == "Wolf")
            {
                Resist[1] = 0; Resist[2] = 0; Resist[3] = 0;
                Resist[4] = 0; Resist[5] = 2; Resist[6] = 2;
                Resist[7] = 0; Resist[8] = 0; Resist[9] = 0;
                Resist[10] = 6; Resist[11] = -6;
            }
            if (BaseResist == "Spider")
            {
                Resist[1] = 0; Resist[2] = 0; Resist[3] = 0;
                Resist[4] = -1; Resist[5] = -2; Resist[6] = -1;
                Resist[7] = -1; Resist[8] = 2; Resist[9] = 2;
                Resist[10] = 1; Resist[11] = 1;
            }
            if (BaseResist == "Bee")
            {
                Resist[1] = 0; Resist[2] = 0; Resist[3] = 0;
                Resist[4] = 0; Resist[5] = -1; Resist[6] = -3;
                Resist[7] = 0; Resist[8] = 0; Resist[9] = 0;
                Resist[10] = 2; Resist[11] = 1;
            }
            if (BaseResist == "Fire Guardian")
            {
                Resist[1] = 0; Resist[2] = 0; Resist[3] = 0;
                Resist[4] = 2; Resist[5] = 20; Resist[6] = -10;
                Resist[7] = 2; Resist[8] = 8; Resist[9] = 3;
                Resist[10] = -5; Resist[11] = 5;
            }
            if (BaseResist == "Ice Guardian")
            {
                Resist[1] = 0; Resist[2] = 0; Resist[3] = 0;
                Resist[4] = 2; Resist[5] = -10; Resist[6] = 20;
                Resist[7] = 2; Resist[8] = 8; Resist[9] = 3;
                Resist[10] = -5; Resist[11] = 5;
            }


            if (BaseResist == "Lightning Guardian")
            {
                Resist[1] = 0; Resist[2] = 0; Resist[3] = 0;
                Resist[4] = 0; Resist[5] = 0; Resist[6] = 0;
                Resist[7] = 20; Resist[8] = 6; Resist[9] = 4;
                Resist[10] = -5; Resist[11] = 5;
            }
            if (BaseResist == "Magic Guardian")
            {
                Resist[1] = 0; Resist[2] = 0; Resist[3] = 0;
                Resist[4] = 10; Resist[5] = 3; Resist[6] = 3;
                Resist[7] = -2; Resist[8] = 8; Resist[9] = 3;
                Resist[10] = -5; Resist[11] = 5;
            }

            for (int i = 1; i <= 11; i++)
                Resist[i] += ResistAdjust[i];
        }

        /// <summary>
        /// The copy's NonSerialized fields (GO, SlotSpell, Treasure, SkillList) come back null,
        /// because deserialization runs no field initializers, so Init, SetSlotSpells and MakeGO
        /// are needed before it is used. The new ID is set after the copy so the duplicate doesn't
        /// share the source's ID.
        /// </summary>
        public static Creature Duplicate(Creature cre)
        {
            Creature newCreature = Deepcopy<Creature>(cre);
            newCreature.Name += " copy";
            newCreature.ID = GD.GenerateID("CRE");

            GD.campaign.Creatures.Add(newCreature);
            if(ED.CurCreaturesList != null)
                ED.CurCreaturesList.CreaturesID.Add(newCreature.ID);



            return newCreature;
        }

        /// <summary>
        /// Budget is 500 + 6 * LevelXP, and a trait at value v costs 1 + 2 + ... + v = v(v+1)/2.
        /// Six traits at 10 cost 6 * 55 = 330, so LevelXP 0 leaves 170. A negative result means
        /// overspent.
        /// </summary>
        public int GetTraitPts()
        {
            int left = 500 + LevelXP * 6;

            for (int i = 1; i <= 6; i++)
            {
                for (int k = 1; k <= Trait[i]; k++)
                {
                    left -= k;
                }
            }
            return left;
        }

        /// <summary>
        /// LevelXP must be a valid index into GD.StatPts, and each StatTrain value a valid index
        /// into the GD.StatTrain cost table.
        /// </summary>
        public int GetStatPts()
        {
            int left = GD.StatPts[LevelXP];
            for (int i = 1; i <= 11; i++)
            {
                left -= GD.StatTrain[StatTrain[i]];
            }

            return left;
        }

        /// <summary>
        /// Budget is 17 + 4 * LevelXP. Every name in Skills must resolve through GD.GetSkill here,
        /// because the result is used without the null check GetSkillPtsPower has. Level is set on
        /// the returned object before cost is read.
        /// </summary>
        public int GetSkillPts_Party()
        {
            int left = 17 + 4 * LevelXP;
            foreach (string s in Skills)
            {
                Skill skill = GD.GetSkill(s);
                skill.Level = GetSkillLevel(s);
                left -= skill.cost;
            }
            return left;
        }

        public part GetPart(string type)
        {
            foreach (part p in parts)
            {
                if (p.type == type)
                {
                    return p;
                }
            }
            return null;
        }

        


        public int GetPower()
        {
            int pts = 0;

            // Has the side effect of assigning an ID when none is set.
            if (ID == null || ID == string.Empty)
                ID = GD.GenerateID("CRE");

            int q = 0;
            for (int i = 1; i <= 6; i++)
            {
                q += Trait[i] * Trait[i];
            }

            // q is the sum of squared traits, which is 600 when all six are 10, so that term
            // starts at zero; the /3 is integer division. All traits at 10, no skills and a
            // StatTrain total of 15 gives exactly 40.
            pts = 40 + (q - 600)/3 + GetSkillPtsPower() + (int)((GetStatsTotal() - 15) * 2.0f);

            return pts;
        }

        public int GetLevel()
        {
            int pow = GetPower();

            // Integer division truncates toward zero: power 150 gives 1, 110 gives 0 and 100 gives
            // -1.
            int lvl = (pow - 125) / 25;

            return lvl;
        }

        /// <summary>
        /// Each skill that resolves adds cost * level * 1.5, truncated; cost 2 at level 3 adds 9.
        /// Names that don't resolve are skipped.
        /// </summary>
        public int GetSkillPtsPower()
        {
            int pts = 0;

            foreach (string s in Skills)
            {
                Skill skill = GD.GetSkill(s);
                if (skill != null)
                {
                    skill.Level = GetSkillLevel(s);
                    pts += (int)((skill.cost * skill.Level) * 1.5f);
                }
            }

            return pts;
        }


        /// <summary>
        /// Sums the trained points only, not the derived Stat values.
        /// </summary>
        public int GetStatsTotal()
        {
            int pts = 0;

            for (int i = 1; i <= 11; i++)
            {
                pts += StatTrain[i];
            }


            return pts;
        }

        /// <summary>
        /// Offsets 1..3 count twice: ResistAdjust[1] = 2 and ResistAdjust[5] = 1 give 4 + 1 = 5.
        /// </summary>
        public int GetResTotal()
        {
            int pts = 0;

            for (int i = 1; i <= 11; i++)
            {
                pts += ResistAdjust[i];
                if (i <= 3)
                    pts += ResistAdjust[i];
            }

            return pts;
        }


        /// <summary>
        /// Uses the first entry that contains the name as a substring, so a short name can match a
        /// longer skill listed earlier. An entry with no " LV1" to " LV5" suffix counts as level 5,
        /// and a name not in Skills gives 0.
        /// </summary>
        public int GetSkillLevel(string skillname)
        {
            foreach (string skill in Skills)
            {
                if (skill.Contains(skillname))
                {

                    if (skill.Contains(" LV1"))
                        return 1;
                    if (skill.Contains(" LV2"))
                        return 2;
                    if (skill.Contains(" LV3"))
                        return 3;
                    if (skill.Contains(" LV4"))
                        return 4;
                    if (skill.Contains(" LV5"))
                        return 5;
                    return 5;
                }
            }
            return 0;
        }

        /// <summary>
        /// Reads SkillList, so Init must have run. Strips "name " and " LV1" from the first
        /// matching skill name: with name "A", a skill named "A B LV1" yields "B". Other level
        /// suffixes are kept, and null is returned when nothing matches.
        /// </summary>
        public string GetSkillOfType(string name)
        {
            foreach (Skill s in SkillList)
            {
                if (s.Name != null)
                if (s.Name.Contains(name))
                {
                    string skill;
                    return skill = s.Name.Replace(name + " ", string.Empty).Replace(" LV1", string.Empty);
                }
            }
            return null;
        }

        /// <summary>
        /// The same lines Save writes under *parts.
        /// </summary>
        public List<string> GetPartsLines()
        {
            List<string> lines = new List<string>();

            foreach (part p in parts)
            {
                lines.Add(p.GetLine());
            }

            return lines;
        }

        /// <summary>
        /// Copies by a BinaryFormatter round trip through memory, so every reachable object must be
        /// Serializable, or Serialize throws; NonSerialized fields come back with default values.
        /// </summary>
        public static T Deepcopy<T>(T other)
        {
            using (MemoryStream ms = new MemoryStream())
            {
                BinaryFormatter formatter = new BinaryFormatter();
                formatter.Serialize(ms, other);
                ms.Position = 0;
                return (T)formatter.Deserialize(ms);
            }
        }
    }

    //************************ CreaturesList ***************************************
    public class CreaturesList
    {
        /// <summary>
        /// File stem; Save writes Name plus ".crelist".
        /// </summary>
        public string Name;
        /// <summary>
        /// The name the list was last loaded or saved under; Save deletes that file first, so a
        /// rename moves the file instead of leaving a copy.
        /// </summary>
        public string exName;

        /// <summary>
        /// Only IDs are stored; GetCreatures resolves them through GD.GetCreature.
        /// </summary>
        public List<string> CreaturesID = new List<string>();
        public bool Bestiary = true;

        public CreaturesList()
        {
        }

        /// <summary>
        /// Reads the same section format up to *EndCreaturesList. An ID is kept only if
        /// GD.GetCreature already finds it, so creatures must be loaded before lists. Save writes a
        /// *CreaturesID header before every ID; the loader accepts that as well as several IDs
        /// under one header.
        /// </summary>
        public CreaturesList(string filename)
        {
            CreaturesID = new List<string>();
            Bestiary = true;

            StreamReader file = new StreamReader(Dir.CAMPAIGN + filename);
            Name = filename.Replace(".crelist", string.Empty);
            string line;

            string mode = string.Empty;
            int n = 0;
            bool notdone = false;

            while (!notdone)
            {
                line = file.ReadLine();
                if (line == null) { notdone = true; break; }

                if (line.Count() > 0 && line[0] == '*')
                {
                    mode = line.Replace("*", string.Empty);
                    n = 0;
                }
                else
                {
                    if (mode == "Bestiary")
                        Bestiary = mt.GetBool(line);
                    if (mode == "CreaturesID")
                        if(GD.GetCreature(line) != null)
                            CreaturesID.Add(line);
                }
                if (mode == "EndCreaturesList")
                    notdone = true;
            }

            file.Close();
            exName = Name;
        }

        /// <summary>
        /// Adds whatever GD.GetCreature returns without a check, in CreaturesID order, so the
        /// result always has one entry per ID.
        /// </summary>
        public List<Creature> GetCreatures()
        {
            Creature c = null;
            List<Creature> l = new List<Creature>();

            foreach (string s in CreaturesID)
            {
                c = GD.GetCreature(s);

                l.Add(c);
            }

            return l;
        }

        /// <summary>
        /// With Bestiary on, one ID the party already knows is enough; an empty list gives false.
        /// </summary>
        public bool InBestiary()
        {
            if (!Bestiary)
                return false;

            foreach (string s in CreaturesID)
            {
                if (party.KnownCreatures.Contains(s))
                    return true;
            }

            return false;
        }

        public void Save()
        {
            // Removes the file under the previous name so that a renamed list doesn't leave the
            // old file behind.
            if (File.Exists(Dir.CAMPAIGN + exName + ".crelist"))
            {
                File.Delete(Dir.CAMPAIGN + exName + ".crelist");
            }

            StreamWriter file = new StreamWriter(Dir.CAMPAIGN + Name + ".crelist");

            // The loader reads this blank line as a value under an empty section and ignores it.
            file.WriteLine();

            file.WriteLine("*Bestiary");
            file.WriteLine(mt.GetBoolString(Bestiary));

            foreach (string s in CreaturesID)
            {
                file.WriteLine("*CreaturesID");
                file.WriteLine(s);
            }

            file.WriteLine("*EndCreaturesList");
            file.Close();
            // Keeps the next Save's delete pointed at the file just written.
            exName = Name;
        }
    }
}
