/*
 * Stores one scene step: a camera framing, character placements, lines of talk and script texts,
 * read from and written to a tagged text block that ends at *EndStep. The reader turns each
 * untagged line under "campos 0" or "placements 0" into an object. Under "talks" it hands the
 * stream to Talk, which reads through its own *EndTalk.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace ZaldaLio
{
    public class SceneStep
    {
        public CamMove campos;
        public List<Placement> placements = new List<Placement>();
        public List<Talk> talks = new List<Talk>();
        public List<string> scripts = new List<string>();
        
        public SceneStep() { }

        public SceneStep(System.IO.StreamReader file)
        {
            placements = new List<Placement>();
            talks = new List<Talk>();
            scripts = new List<string>();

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
                    // A camera line is read in the default format; a later one replaces an earlier
                    // one.
                    if (type == "campos 0") campos = new CamMove(line);
                    if (type == "placements 0") placements.Add(new Placement(line));
                    if (type == "talks") talks.Add(new Talk(file));
                }

                if (type == "EndStep") quit = true;
            }
        }

        public void Write(System.IO.StreamWriter file)
        {
            // The leading blank line is the untagged line that makes Scene's reader start this
            // step.
            file.WriteLine();
            // With no camera the user gets a help message, and the tag is written with no line
            // after it.
            if (campos == null) gui.Help("Place a camera in step 1 of scene", 20);
            file.WriteLine("*campos 0");
            if (campos != null) file.WriteLine(campos.Write());
            file.WriteLine("*placements 0");

            foreach (Placement pl in placements)
            {
                file.WriteLine(pl.Write());
            }
            file.WriteLine("*talks");
            foreach (Talk talk in talks) talk.Write(file);

            file.WriteLine("*scripts");
            // Script texts are written under their own tag, which this class's reader does not
            // handle.
            foreach (string sc in scripts) sr.WriteTextToFile(file, sc);

            file.WriteLine("*EndStep");
        }
    }
}
