/*
 * Loads and saves a scene: its name, map ID, cast of characters and ordered steps, kept in a
 * tagged text file named after the scene ID with a .scn extension. The loader reads characters
 * inline and hands the stream to SceneStep for each step. A step's own leading blank line is what
 * triggers that call. GetScene looks up a loaded scene in the current adventure.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace ZaldaLio
{
    public class Scene
    {
        public string ID;
        public string mapID;
        public string Name = string.Empty;
        public List<Character> Characters = new List<Character>();
        public List<SceneStep> Steps = new List<SceneStep>();

        public Scene()
        {
            ID = GD.GenerateID("SCN");
            // A new scene belongs to whichever map is current in GD.map.
            mapID = GD.map.ID;
        }

        public Scene(string filename)
        {
            Name = string.Empty;
            Characters = new List<Character>();
            Steps = new List<SceneStep>();
            var file = new System.IO.StreamReader(Dir.SCENARIO + filename);
            // The ID comes from the file name, and Save writes back to ID + ".scn", so a loaded
            // scene saves over its own file.
            ID = filename.Replace(".scn", string.Empty);
            string line;
            string type = string.Empty;
            int lineindex = 0;
            bool quit = false;

            while (!quit)
            {
                line = file.ReadLine();
                if (line == null)
                {
                    quit = true;
                    break;
                }
                if (line.Count() > 0 && line[0] == '*')  //line is new type
                {
                    type = line.Replace("*", string.Empty);
                    lineindex = 0;
                }
                else
                {

                    if (type == "Name") Name = line;
                    if (type == "mapID") mapID = line;

                    if (type == "characterlist 0")
                    {
                        // Every untagged line under this tag adds one character line.
                        Characters.Add(new Character(line, 0));
                    }

                    if (type == "Steps")
                    {
                        // SceneStep consumes lines up to its *EndStep; the next "*Steps" or
                        // "*EndScene" tag then changes type.
                        Steps.Add(new SceneStep(file));
                    }

                }

                if (type == "EndScene") quit = true;
            }
            file.Close();
        }

        public void Save()
        {
            var file = new System.IO.StreamWriter(Dir.SCENARIO + ID + ".scn");
            file.WriteLine("*Name");
            file.WriteLine(Name);

            file.WriteLine("*mapID");
            file.WriteLine(mapID);

            foreach (Character cha in Characters)
            {
                // Each character and each step repeats its tag; the reader accepts either form.
                file.WriteLine("*characterlist 0");
                file.WriteLine(cha.Write());
            }

            foreach (SceneStep step in Steps)
            {
                file.WriteLine("*Steps");
                step.Write(file);
            }

            file.WriteLine("*EndScene");
            file.Close();
        }

        /// <summary>
        /// Returns the first scene in GD.adventure.Scenes whose ID or Name matches, or null if none
        /// does.
        /// </summary>
        public static Scene GetScene(string name)
        {
            foreach (Scene scen in GD.adventure.Scenes)
            {
                if (scen.ID == name || scen.Name == name)
                {
                    return scen;
                }
            }
            return null;
        }
    }
}
