using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

namespace ZaldaLio
{
    /// <summary>
    /// One adventure of a campaign, stored in the folder Dir.CAMPAIGN + ID (the folder name is the
    /// ID, as for campaigns) as adventure.data,
    /// with its maps (ID.map) and scenes (ID.scn) beside it. The constructor reads adventure.data
    /// only: GD.LoadAdventure loads the maps listed in MapsID and the scene files.
    /// </summary>
    public class Adventure
    {
        public const string FileName = "adventure.data";

        public string Name = string.Empty;
        public string ID;
        public string Description = string.Empty;
        public int ForLevelMin = 1;
        public int ForLevelMax = 10;

        public List<Map> maps = new List<Map>();
        public List<string> MapsID = new List<string>();
        public List<TravelPoint> TravelPoints = new List<TravelPoint>();
        public List<Location> Locations = new List<Location>();
        public List<Quest> Quests = new List<Quest>();
        public List<Script> Scripts = new List<Script>();
        public List<Scene> Scenes = new List<Scene>();
        public List<Achievement> Achievements = new List<Achievement>();
        public List<Character> Characters = new List<Character>();
        public List<Var> VarList = new List<Var>();

        /// <summary>
        /// A new adventure with a fresh ID that no folder of the campaign uses yet.
        /// </summary>
        public Adventure()
        {
            do
            {
                ID = GD.GenerateID("ADV");
            } while (Dir.CAMPAIGN != null && Directory.Exists(Dir.CAMPAIGN + ID));
            Name = "New Adventure";
        }

        /// <summary>
        /// Loads the adventure of the campaign folder id. Lines starting with '*' select the
        /// section (all '*' stripped); record sections hand the reader to the record, which reads
        /// up to its own end marker. Without a file the adventure is empty and named after its ID.
        /// </summary>
        public Adventure(string id)
        {
            ID = id;
            Name = id;

            string path = Folder() + FileName;
            if (!File.Exists(path)) { return; }

            StreamReader file = new StreamReader(path);
            string line;
            string header = string.Empty;
            bool end = false;

            while (!end)
            {
                line = file.ReadLine();
                if (line == null) { end = true; break; }

                if (line.Count() > 0 && line[0] == '*')
                {
                    header = line.Replace("*", string.Empty);
                }
                else
                {
                    if (header == "Name") Name = line;
                    if (header == "Description")
                    {
                        // The line read here is the blank one written before the text.
                        Description = sr.GetTextFromFile(file);
                        header = string.Empty;
                    }
                    if (header == "ForLevelMin") ForLevelMin = mt.GetInt(line);
                    if (header == "ForLevelMax") ForLevelMax = mt.GetInt(line);

                    // One entry a line; blank lines are skipped.
                    if (line.Trim().Length > 0)
                    {
                        if (header == "MapsID") MapsID.Add(line.Trim());
                        if (header == "VarList 0") VarList.Add(new Var(line, 0));
                        if (header == "Characters 0") Characters.Add(new Character(line, 0));
                        if (header == "Locations 0") Locations.Add(new Location(line, 0));
                    }

                    // Records: the line read here is the blank one written after the header.
                    if (header == "TravelPoint") TravelPoints.Add(new TravelPoint(file));
                    if (header == "Quest") Quests.Add(new Quest(file));
                    if (header == "Script") Scripts.Add(new Script(file));
                    if (header == "Achievement") Achievements.Add(new Achievement(file));
                }

                if (header == "EndAdventure") end = true;
            }
            file.Close();
        }

        string Folder()
        {
            return Dir.CAMPAIGN + ID + "/";
        }

        /// <summary>
        /// Writes adventure.data, every scene, and the maps that have no file yet (new maps), so
        /// each ID in MapsID can be loaded back. The other maps are written by Map.Save.
        /// </summary>
        public void Save()
        {
            string folder = Folder();
            if (!Directory.Exists(folder)) { Directory.CreateDirectory(folder); }

            StreamWriter file = new StreamWriter(folder + FileName);

            file.WriteLine("**Name");
            file.WriteLine(Name);
            file.WriteLine("**Description");
            sr.WriteTextToFile(file, Description ?? string.Empty);
            file.WriteLine("**ForLevelMin");
            file.WriteLine(mt.GetString(ForLevelMin));
            file.WriteLine("**ForLevelMax");
            file.WriteLine(mt.GetString(ForLevelMax));

            file.WriteLine("**MapsID");
            foreach (string m in MapsID) { file.WriteLine(m); }

            // Unnamed variables (just added in the editor) cannot be written as a line.
            file.WriteLine("**VarList 0");
            foreach (Var v in VarList)
            {
                if (v.name != null && v.name.Trim() != string.Empty) file.WriteLine(v.Write());
            }

            file.WriteLine("**Characters 0");
            foreach (Character c in Characters)
            {
                if (c.Name != null && c.Name != string.Empty && c.ID != null) file.WriteLine(c.Write());
            }

            file.WriteLine("**Locations 0");
            foreach (Location l in Locations) { file.WriteLine(l.Write()); }

            foreach (TravelPoint tp in TravelPoints)
            {
                file.WriteLine("**TravelPoint");
                file.WriteLine();
                tp.Save(file);
            }

            // Quest.Write and Achievement.Write start with their own blank line.
            foreach (Quest q in Quests)
            {
                file.WriteLine("**Quest");
                q.Write(file);
            }

            foreach (Script s in Scripts)
            {
                file.WriteLine("**Script");
                file.WriteLine();
                s.Save(file);
            }

            foreach (Achievement a in Achievements)
            {
                file.WriteLine("**Achievement");
                a.Write(file);
            }

            file.WriteLine("**EndAdventure");
            file.Close();

            // Scenes and maps write into Dir.SCENARIO, which is pointed at this folder meanwhile.
            string scenario = Dir.SCENARIO;
            Dir.SCENARIO = folder;
            foreach (Scene scn in Scenes) { scn.Save(); }
            foreach (Map m in maps)
            {
                if (m.MP == null) { m.MP = GD.GetMapParameters("MP347112"); }
                if (!File.Exists(folder + m.ID + ".map") && m.MP != null) { m.Save(); }
            }
            Dir.SCENARIO = scenario;
        }

        /// <summary>
        /// Adds a new map: 0 exterior, 1 cave, 2 interior (their map parameters are chosen by
        /// new Map(type)). It is written by the next Save.
        /// </summary>
        public void AddNewMap(int type)
        {
            Map m = new Map(type);
            if (m.MP == null) { m.MP = GD.GetMapParameters("MP347112"); }

            string kind = "Exterior";
            if (type == 1) kind = "Cave";
            if (type == 2) kind = "Interior";
            m.Name = kind + " " + (maps.Count + 1);

            maps.Add(m);
            MapsID.Add(m.ID);
        }

        /// <summary>
        /// Total XP of the adventure's maps.
        /// </summary>
        public int GetXP()
        {
            int xp = 0;
            foreach (Map m in maps) { xp += m.GetXP(); }
            return xp;
        }
    }
}
