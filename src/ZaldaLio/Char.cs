/*
 * Represents one creature placed on a map: its creature ID, ground position, rotation, random
 * seed, behaviour flags and talk texts. It loads from and saves to a shared stream as a block of
 * "*"-headed fields ending in "*EndChar". It also shows or hides a scene object built from the
 * creature's model and turns into a combat Actor added to CD.ActorsList. Kills of enemy characters
 * are recorded by ID in party.KillsList, so CheckIfKilled and MakeActor together keep a killed
 * enemy from being built again, and each such kill adds treasure to the current reward.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

namespace ZaldaLio
{
    public class Char
    {
        /// <summary>
        /// Creates a new placement with a freshly generated ID and a random seed. Flags and texts
        /// keep their field defaults.
        /// </summary>
        public Char(string typ, Vector2 p, float r = 0)
        {
            creID = typ;
            pos = p;
            rot = r;
            seed = mt.rnd(100000);
            ID = GD.GenerateID("CHA");
        }

        /// <summary>
        /// Reads fields from the stream's current position and stops after the EndChar or
        /// EndCreature header, leaving the rest of the stream, still open, to the caller. Fields
        /// without a section keep the defaults set at the top.
        /// </summary>
        public Char(StreamReader file)
        {
            Fights = true;
            Enemy = true;
            tag = "x";
            CombatText = string.Empty;
            TalkText = string.Empty;
            string line;
            string fold = string.Empty;

            bool done = false;
            while (!done)
            {
                line = file.ReadLine();
                if (line == null)
                {
                    done = true;
                    break;
                }

                // Blank lines are skipped, but for the one Save writes before a text block: it starts it.
                if (line.Count() > 0 || fold == "CombatText" || fold == "TalkText")
                {
                    // Only a leading "*" marks a header, and every "*" is stripped from it, so
                    // "*EndChar" becomes "EndChar".
                    if (line.Count() > 0 && line[0] == '*')
                    {
                        fold = line.Replace("*", string.Empty);
                    }
                    else
                    {
                        if (fold == "ID")
                        {
                            ID = line;
                        }
                        if (fold == "creID")
                        {
                            creID = line;
                        }
                        if (fold == "tag")
                        {
                            tag = line;
                        }
                        if (fold == "pos")
                        {
                            pos = mt.GetVector2(line);
                        }
                        if (fold == "rot")
                        {
                            rot = mt.GetNum(line);
                        }
                        if (fold == "seed")
                        {
                            seed = mt.GetInt(line);
                        }
                        if (fold == "Enemy")
                        {
                            Enemy = mt.GetBool(line);
                        }
                        if (fold == "Fights")
                        {
                            Fights = mt.GetBool(line);
                        }
                        if (fold == "Respawn")
                        {
                            Respawn = mt.GetBool(line);
                        }
                        if (fold == "IgnoreNoise")
                        {
                            IgnoreNoise = mt.GetBool(line);
                        }
                        if (fold == "Immobile")
                        {
                            Immobile = mt.GetBool(line);
                        }

                        if (fold == "CombatText")
                        {
                            CombatText = sr.GetTextFromFile(file);
                            fold = string.Empty;

                            // Uses creID, which must already have been read; Save writes *creID
                            // before *CombatText, so saved blocks keep that order. Each load with
                            // combat text adds the creature's name to the static Uniques list, and
                            // a name seen twice is logged.
                            if (CombatText != string.Empty)
                            {
                                Creature cr = GD.GetCreature(creID);
                                if (cr != null)
                                {
                                    if (Uniques.Contains(cr.Name))
                                    {
                                        mt.d("   *******************************       DOUBLE UNIQUE CHAR !!!!     *******************************            " + cr.Name);
                                    }
                                    Uniques.Add(cr.Name);
                                    mt.d("Combat text - " + cr.Name + " : " + CombatText);
                                }
                            }
                        }
                        if (fold == "TalkText")
                        {
                            TalkText = sr.GetTextFromFile(file);
                            fold = string.Empty;
                        }
                    }
                }

                if (fold == "EndChar" || fold == "EndCreature")
                {
                    done = true;
                }

            }
        }
        public static List<string> Uniques = new List<string>();

        /// <summary>
        /// Writes the block in the order the stream constructor reads it and ends with *EndChar.
        /// The stream is left open for the caller.
        /// </summary>
        public void Save(StreamWriter file)
        {
            file.WriteLine("*ID");
            file.WriteLine(ID);
            file.WriteLine("*creID");
            file.WriteLine(creID);
            file.WriteLine("*tag");
            file.WriteLine(tag);
            file.WriteLine("*pos");
            file.WriteLine(mt.GetString(pos));
            file.WriteLine("*rot");
            file.WriteLine(mt.GetString(rot));
            file.WriteLine("*seed");
            // The int seed goes through the float overload of mt.GetString and is read back with
            // mt.GetInt.
            file.WriteLine(mt.GetString((float)seed));
            file.WriteLine("*Enemy");
            file.WriteLine(mt.GetBoolString(Enemy));
            file.WriteLine("*Fights");
            file.WriteLine(mt.GetBoolString(Fights));
            file.WriteLine("*Respawn");
            file.WriteLine(mt.GetBoolString(Respawn));
            file.WriteLine("*IgnoreNoise");
            file.WriteLine(mt.GetBoolString(IgnoreNoise));
            file.WriteLine("*Immobile");
            file.WriteLine(mt.GetBoolString(Immobile));
            file.WriteLine("*CombatText");
            sr.WriteTextToFile(file, CombatText);
            file.WriteLine("*TalkText");
            sr.WriteTextToFile(file, TalkText);
            file.WriteLine("*EndChar");

        }

        public void Hide()
        {
            if (go != null)
            {
                go.SetActive(false);
            }
        }

        /// <summary>
        /// Looks the creature up again, builds its template object if needed, and instantiates it
        /// only on the first call; later calls reuse go. Does nothing when creID matches no
        /// creature.
        /// </summary>
        public void Show()
        {
            FindCreatureModel();
            if (creature == null)
            {
                return;
            }

            if (creature.GO == null)
                creature.MakeGO();

            if (go == null)
                go = GameObject.Instantiate(creature.GO);

            go.SetActive(true);
            go.transform.position = mt.V2toV3(pos);
            go.transform.eulerAngles = new Vector3(0, 180 + mt.srnd(-90, 90), 0);
            // Height is 90% of the creature's scale, so a Scale of 2 gives (2, 1.8, 2).
            go.transform.localScale = new Vector3(creature.Scale, creature.Scale * 0.9f, creature.Scale);
            go.transform.parent = GD.BandsGO.transform;
        }

        public void RemoveInEditor()
        {
            GameObject.Destroy(go);
            GD.map.Chars.Remove(this);
        }

        public void FindCreatureModel()
        {
            creature = GD.GetCreature(creID);
        }

        /// <summary>
        /// Builds the combat actor unless this enemy is already in party.KillsList.
        /// mt.SetSeed(seed) runs before the actor is built, so each build of this character starts
        /// from the same seed.
        /// </summary>
        public void MakeActor()
        {
            if (Enemy && party.KillsList.Contains(ID))
            {
                mt.d("KilledList : " + ID);
                return;
            }
            mt.SetSeed(seed);
            FindCreatureModel();
            if (creature == null)
            {
                return;
            }
            if (creature.GO == null)
            {
                creature.MakeGO();
            }
            if (creature.GO == null)
            {
                return;
            }
            actor = new Actor();
            actor.SetCreature(creature, pos);
            actor.charID = ID;
            actor.startpos = pos;
            if (TalkText != null && TalkText != string.Empty)
                actor.Talk = TalkText;
            if (CombatText != null && CombatText != string.Empty)
            {
                actor.TalksInCombat = true;
                actor.CombatTalk = CombatText;
            }
            // An ID found in party.EndedCombatTalks overrides the combat text set just above and
            // turns combat talk off.
            if (party.EndedCombatTalks.Contains(ID))
            {
                actor.CombatTalk = null;
                actor.TalksInCombat = false;
            }
            actor.Fights = Fights;
            actor.EnemyBase = Enemy;
            actor.Immobile = Immobile;
            actor.IgnoreNoise = IgnoreNoise;
            CD.ActorsList.Add(actor);
        }

        /// <summary>
        /// Uses strict bounds, so a point lying exactly on an edge counts as outside. pos.y is
        /// checked against the selection's Z bounds.
        /// </summary>
        public bool InsideSelection()
        {
            if (pos.x > EA.Selection.LowX())
            {
                if (pos.y > EA.Selection.LowZ())
                {
                    if (pos.x < EA.Selection.HighX())
                    {
                        if (pos.y < EA.Selection.HighZ())
                        {
                            return true;
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Handles each death once. The first check after an enemy actor dies records the kill,
        /// makes treasure and sets Eliminated, so later calls return early. A dead non-enemy is
        /// never marked Eliminated and nothing is recorded for it.
        /// </summary>
        public void CheckIfKilled()
        {
            if (actor == null || actor.Eliminated)
            {
                return;
            }
            if (actor.Dead)
            {
                if (!actor.Eliminated && Enemy)
                {
                    party.KillsList.Add(ID);
                    MakeTreasure();
                    actor.Eliminated = true;
                }

            }
        }

        /// <summary>
        /// Tests the creature's own Enemy flag, not this character's Enemy field. MakeActor sets
        /// creature before the actor exists, so creature is present whenever CheckIfKilled calls
        /// this. The reward is created on first use.
        /// </summary>
        public void MakeTreasure()
        {
            if (creature.Enemy)
            {
                if (GD.CurrentReward == null)
                {
                    GD.CurrentReward = new Reward();
                }
                GD.CurrentReward.AddTreasureFromActor(actor, 1f);
            }
        }

        public bool IsUnique()
        {
            Creature cr = GD.GetCreature(creID);
            if (cr != null)
            {
                return cr.Unique;
            }
            return false;
        }

        /// <summary>
        /// True only for a creature flagged Unique that more than one character uses, such as two
        /// placements of the same unique creID.
        /// </summary>
        public bool MultipleUniques()
        {
            if (IsUnique() && GD.CountCharsOfCreature(creID) > 1)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Looks the creature up on every call and does not update the creature field.
        /// </summary>
        public Creature GetCreature()
        {
            return GD.GetCreature(creID);
        }

        public Vector2 pos;
        public float rot;
        public int seed;
        public bool Immobile = false;
        public bool Respawn = false;
        public bool IgnoreNoise = false;
        public bool Fights = true;
        public bool Enemy = true;
        public string creID;
        public string ID;
        public string tag = "x";
        public Creature creature;
        public GameObject go;
        public Actor actor;
        public string CombatText = string.Empty;
        public string TalkText = string.Empty;
    }
}
