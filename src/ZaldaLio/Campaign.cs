/*
 * Loads and saves one campaign's settings as a text file in a folder named after the campaign ID
 * under Dir.CAMPAIGNS. The string constructor fills the fields by reading "**"-headed sections
 * from campaign.data. Save writes the same sections in the same form, so a saved campaign reads
 * back through that constructor. Only Name, Open, ExitAdventures, PartyScript, XPrate, SilverRate,
 * Description and VarList pass through the file; the other lists start empty.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using System;
using System.Linq;

namespace ZaldaLio
{
    public class Campaign
    {
        /// <summary>
        /// Makes a new campaign with a freshly generated ID. The other fields keep their initial
        /// values, and nothing is read from disk.
        /// </summary>
        public Campaign()
        {
            ID = GD.GenerateID("CAMP");
        }

        /// <summary>
        /// Loads the campaign with the given ID. Every field is first reset to the initializer
        /// defaults, so a missing file, or one without some sections, leaves empty text and lists,
        /// rates of 1.0, Open false and a null Name.
        /// </summary>
        public Campaign(string id)
        {
            Description = string.Empty;
            PartyScript = string.Empty;
            XPrate = 1.0f;
            SilverRate = 1.0f;
            VarList = new List<Var>();
            Adventures = new List<Adventure>();
            Creatures = new List<Creature>();
            CreaturesLists = new List<CreaturesList>();
            BandModels = new List<BandModel>();
            EncounterGroups = new List<EncounterGroup>();
            Characters = new List<Character>();
            ID = id;

            // The file is a series of "**Header" lines, each followed by the values for that
            // section. Empty lines are skipped, but for the text blocks, whose writer puts a blank
            // line before the text.
            if (File.Exists(Dir.CAMPAIGNS + id + "/campaign.data"))
            {
                // ID was set to id above, so this opens the same path that the existence check
                // tested.
                System.IO.StreamReader file = new System.IO.StreamReader(Dir.CAMPAIGNS + ID + "/campaign.data");
                string line;
                string fold = string.Empty;
                int v1 = 0;
                bool done = false;

                while (!done)
                {
                    line = file.ReadLine();
                    if (line == null)
                    {
                        done = true;
                        break;
                    }

                    if (line.Count() > 0 || fold == "PartyScript" || fold == "Description")
                    {
                        // The test is Contains, not a prefix match, so any line holding "**"
                        // anywhere switches the section, a value line included.
                        if (line.Contains("**"))
                        {
                            fold = line.Replace("**", string.Empty);
                            v1 = 0;
                        }
                        else
                        {
                            if (fold == "Name")
                            {
                                Name = line;
                            }
                            if (fold == "Open")
                            {
                                Open = mt.GetBool(line);
                            }
                            if (fold == "ExitAdventures")
                            {
                                ExitAdventures = mt.GetBool(line);
                            }
                            // The whole text block is read in one call straight from the stream.
                            // fold is then cleared, so any lines up to the next header fall
                            // through every branch.
                            if (fold == "PartyScript")
                            {
                                PartyScript = sr.GetTextFromFile(file);
                                fold = string.Empty;
                            }
                            if (fold == "XPrate")
                            {
                                XPrate = mt.GetNum(line);
                            }
                            if (fold == "SilverRate")
                            {
                                SilverRate = mt.GetNum(line);
                            }
                            if (fold == "Description")
                            {
                                Description = sr.GetTextFromFile(file);
                                fold = string.Empty;
                            }
                            // Every non-empty line after "**VarList 0" becomes a Var until the
                            // next header. Save puts "**EndCampaign" right after the list, and
                            // that ends it.
                            if (fold == "VarList 0")
                            {
                                VarList.Add(new Var(line, 0));
                            }
                        }
                    }

                    // Reading stops at the EndCampaign header, so any lines after it are left
                    // unread.
                    if (fold == "EndCampaign")
                    {
                        done = true;
                    }
                }
                file.Close();
            }

        }

        /// <summary>
        /// Writes the sections in the order the constructor reads them and overwrites
        /// campaign.data. The campaign folder must already exist, because StreamWriter does not
        /// create directories.
        /// </summary>
        public void Save()
        {
            StreamWriter file = new StreamWriter(Dir.CAMPAIGNS + ID + "/campaign.data");

            file.WriteLine("**Name");
            file.WriteLine(Name);
            file.WriteLine("**Open");
            file.WriteLine(mt.GetBoolString(Open));
            file.WriteLine("**ExitAdventures");
            file.WriteLine(mt.GetBoolString(ExitAdventures));

            file.WriteLine("**PartyScript");
            sr.WriteTextToFile(file, PartyScript);
            file.WriteLine("**XPrate");
            file.WriteLine(mt.GetString(XPrate));
            file.WriteLine("**SilverRate");
            file.WriteLine(mt.GetString(SilverRate));
            file.WriteLine("**Description");
            sr.WriteTextToFile(file, Description);

            file.WriteLine("**VarList 0");
            foreach (Var v in VarList)
            {
                file.WriteLine(v.Write());
            }

            // Must stay last: the reader stops here, and without it the VarList section would run
            // to the end of the file.
            file.WriteLine("**EndCampaign");
            file.Close();
        }
        public string Name;
        public string Creator;
        public string CreatorID;
        public string ID;
        public bool Open;
        public string Description = string.Empty;
        public bool ExitAdventures;
        public string PartyScript = string.Empty;
        /// <summary>
        /// Defaults of 1.0 are kept when the file has no XPrate or SilverRate section.
        /// </summary>
        public float XPrate = 1.0f;
        public float SilverRate = 1.0f;
        public List<Var> VarList = new List<Var>();
        public List<Adventure> Adventures = new List<Adventure>();
        public List<Creature> Creatures = new List<Creature>();
        public List<CreaturesList> CreaturesLists = new List<CreaturesList>();
        public List<BandModel> BandModels = new List<BandModel>();
        public List<EncounterGroup> EncounterGroups = new List<EncounterGroup>();
        public List<Character> Characters = new List<Character>();
    }
}
