using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

namespace ZaldaLio
{
    /// <summary>
    /// A map style preset, stored in its own folder Gamedata/MapParameters/Name/ as
    /// mapparameters.data beside the .terstyle files of its terrain styles. Name is the folder
    /// name; the styles are added by the loader (GD), not read here.
    /// </summary>
    public class MapParameters
    {
        public const string FileName = "mapparameters.data";

        public string Name = string.Empty;
        public string ID = string.Empty;
        public bool UseTerrain = true;          // false: interior base instead of terrain
        public bool Cavern;                     // closed map
        public int LightLevel;                  // 5 or more: no torch needed
        public string AmbientSound = string.Empty;
        public string RockMatName = string.Empty;   // Resources material of the rocks
        public string BaseTerStyle = string.Empty;  // terrain style that fills unpainted ground
        public List<TerrainStyle> TerStyles = new List<TerrainStyle>();

        /// <summary>
        /// Loads the folder's parameters file. Without one, or without an "*ID", the ID is the
        /// folder name.
        /// </summary>
        public MapParameters(string folderName)
        {
            Name = folderName;
            ID = folderName;

            string path = Dir.MAPPARAMS + Name + "/" + FileName;
            if (!File.Exists(path)) { return; }

            StreamReader file = new StreamReader(path);
            string line;
            string type = string.Empty;
            bool end = false;

            while (!end)
            {
                line = file.ReadLine();
                if (line == null) { end = true; break; }

                if (line.Count() > 0 && line[0] == '*')
                {
                    type = line.Replace("*", string.Empty);
                }
                else
                {
                    if (type == "ID") ID = line;
                    if (type == "UseTerrain") UseTerrain = mt.GetBool(line);
                    if (type == "Cavern") Cavern = mt.GetBool(line);
                    if (type == "LightLevel") LightLevel = mt.GetInt(line);
                    if (type == "AmbientSound") AmbientSound = line;
                    if (type == "RockMatName") RockMatName = line;
                    if (type == "BaseTerStyle") BaseTerStyle = line;
                }

                if (type == "EndMapParameters") end = true;
            }
            file.Close();
        }
    }
}
