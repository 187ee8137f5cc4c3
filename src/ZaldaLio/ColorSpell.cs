/*
 * Holds an ID and a named pair of colours, one for the background and one for the text, and keeps
 * every loaded pair in the static list. LoadList reads SpellColors.data from Dir.GAMEDATA, where
 * each entry is a "**ColorSpell" header followed by the "*"-headed block that Write emits.
 * SaveList writes the list back in that form, and GetColorSpell finds an entry by its ID.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
namespace ZaldaLio
{
    public class ColorSpell
    {
        public ColorSpell()
        {
        }

        public ColorSpell(string name, string id, Color back, Color text)
        {
            Name = name;
            ID = id;
            BackColor = back;
            TextColor = text;
        }

        public ColorSpell(Color back)
        {
            ID = GD.GenerateID("COLOR");
            BackColor = back;
            AutoTextColor();
        }

        public ColorSpell(Color back, Color text)
        {
            ID = GD.GenerateID("COLOR");
            BackColor = back;
            TextColor = text;
        }

        /// <summary>
        /// The copy has the same colours but a newly generated ID and no Name.
        /// </summary>
        public ColorSpell Copy()
        {
            ColorSpell cs = new ColorSpell(this.BackColor, this.TextColor);
            return cs;
        }

        /// <summary>
        /// Copies only the colours; Name and ID stay as they are.
        /// </summary>
        public void Assign(ColorSpell cs)
        {
            BackColor = cs.BackColor;
            TextColor = cs.TextColor;
        }

        /// <summary>
        /// Reads fields until the EndColorSpell header, skipping blank lines and any section it
        /// does not know. Reading starts at the stream's current line, so a line the caller has
        /// already read is not seen here.
        /// </summary>
        public ColorSpell(StreamReader file)
		{
			string line;
			string fold = string.Empty;
			
			bool done = false;
			while(!done)
			{
				line = file.ReadLine();
                if (line == null)
                {
                    done = true;
                    break;
                }

				if(line.Count() > 0 )
				{
					if(line[0] == '*')
					{
						fold = line.Replace("*","");
					}
					else
					{
						if(fold == "Name"){Name = line;}
						if(fold == "ID"){ID = line;}
						if(fold == "BackColor" ){BackColor = mt.GetColor(line);}
						if(fold == "TextColor" ){TextColor = mt.GetColor(line);}
					}
				}

				if(fold == "EndColorSpell")
				{
					done = true;
				}	
			}
		}

        /// <summary>
        /// A linear search that returns the first entry with that ID, or null when none matches.
        /// </summary>
        public static ColorSpell GetColorSpell(string id)
        {
            foreach (ColorSpell cs in list)
            {
                if (cs.ID == id)
                    return cs;
            }
            return null;
        }

        /// <summary>
        /// Overwrites the whole file with every entry in list, in list order.
        /// </summary>
        public static void SaveList()
        {
            StreamWriter file = new StreamWriter( Dir.GAMEDATA + "SpellColors.data");
            foreach (ColorSpell cs in list)
            {
                file.WriteLine("**ColorSpell");
                cs.Write(file);
            }
            file.Close();
        }

        /// <summary>
        /// Entries are appended to list, which is not cleared first.
        /// </summary>
        public static void LoadList()
        {
            if (!File.Exists(Dir.GAMEDATA + "SpellColors.data"))
                return;

            StreamReader file = new StreamReader(Dir.GAMEDATA + "SpellColors.data");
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

                if (line.Count() > 0)
                {
                    if (line.Contains("**"))
                    {
                        fold = line.Replace("**", string.Empty);
                        v1 = 0;
                    }
                    else
                    {
                        // The first non-header line after "**ColorSpell" (the "*Name" line) hands
                        // the stream to the constructor. Since that line was already read, the
                        // name value is read here before the rest goes to the constructor.
                        if (fold == "ColorSpell")
                        {
                            string name = line == "*Name" ? file.ReadLine() : null;
                            ColorSpell cs = new ColorSpell(file);
                            if (line == "*Name")
                                cs.Name = name;
                            list.Add(cs);
                        }
                    }
                }

                // fold only ever holds header text with "**" removed, and SaveList writes no
                // closing header in that form, so a saved file is read until ReadLine returns
                // null.
                if (fold == "*EndColorSpell")
                {
                    done = true;
                }
            }
            file.Close();
        }

        public void Write(StreamWriter file)
        {
            file.WriteLine("*Name");
            file.WriteLine(Name);

            file.WriteLine("*ID");
            file.WriteLine(ID);

            file.WriteLine("*BackColor");
            file.WriteLine(mt.GetString(BackColor));

            file.WriteLine("*TextColor");
            file.WriteLine(mt.GetString(TextColor));

            file.WriteLine("*EndColorSpell");
        }

        /// <summary>
        /// Derives TextColor from BackColor by lightening it and then saturating it. The
        /// single-colour constructor uses this when no text colour is given.
        /// </summary>
        public void AutoTextColor()
        {
            TextColor = BackColor.LightenRelative(0.55f).SaturateRelative(0.65f);
        }

        public static List<ColorSpell> list = new List<ColorSpell>();

        public string Name;
        public string ID;
        public Color BackColor;
        public Color TextColor;
    }
}
