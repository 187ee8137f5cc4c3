/*
 * Defines the parts of a scripted scene: the characters it casts, where each stands, how the
 * camera is framed and what is said. Character, Placement and CamMove each save to one
 * space-separated line. Their string constructors read the words back by position, so the word
 * order in each Write must match the reader. Talk instead reads and writes a tagged block on a
 * stream that ends at *EndTalk. Placements and talks point at a Character through its ID string;
 * the live references ch and chr are set only by the constructors that are given a Character.
 */
using System;
using System.Linq;
using System.Text;
using UnityEngine;

namespace ZaldaLio
{
    [Serializable]
    public class Character
    {
        public string Name;
        public string ID;
        /// <summary>
        /// ID of the linked Creature, copied from cre.ID so the link survives in the saved line,
        /// where cre itself is not written.
        /// </summary>
        public string creID;
        /// <summary>
        /// Party slot, with 1 for the leader; when a line is read back it is recovered from the
        /// name, not stored.
        /// </summary>
        public int partypos;
        public Placement place;
        public Placement objective;
        public Vector2 pos;
        public Creature cre;
        public GameObject mainGO;
        public GameObject AnimGO;
        /// <summary>Reference to right arm bone</summary>
        public Transform BoneWeaponR;
        /// <summary>Reference to left arm bone</summary>
        public Transform BoneWeaponL;
        public bool visible;
        public bool moving;
        public float spd;
        public float rot;

        public Character() { }

        /// <summary>
        /// Casts an existing creature: its name is copied, a fresh CHR ID is generated and partypos
        /// stays 0.
        /// </summary>
        public Character(Creature c)
        {
            Name = c.Name;
            ID = GD.GenerateID("CHR");
            cre = c;
            creID = cre.ID;
        }

        /// <summary>
        /// Makes a party slot whose name encodes the slot: par 3 gives "Party 3", which the string
        /// constructor turns back into partypos 3.
        /// </summary>
        public Character(int par)
        {
            if (par == 1) Name = "Leader"; else Name = "Party " + par.ToString();
            ID = GD.GenerateID("CHR");
            partypos = par;
        }

       /// <summary>
       /// Reads a line made by Write: words[0] is the name with underscores for spaces, words[1]
       /// the ID and the optional words[2] the creature ID. Only Format 0 is handled; any other
       /// value leaves every field at its default.
       /// </summary>
       public Character(string line, int Format = 0)
        {
            var words = sr.WordsFromLine(line);

            if (Format == 0)
            {
                Name = words[0].Replace("_", " ");
                ID = words[1];
                if (words.Count > 2) creID = words[2];

                // Example: "Party_3" becomes "Party 3" and mt.GetInt gets "3"; "Leader" is checked
                // on its own and gives slot 1.
                if (Name.Contains("Party")) partypos = mt.GetInt(Name.Replace("Party ", string.Empty));
                if (Name == "Leader") { partypos = 1; }

            }
        }

        public string Write()
        {
            // Underscores keep a name with spaces as one word for the reader; a null creID is
            // written as nothing.
            return Name.Replace(" ", "_") + " " + ID + " " + creID;
        }
    }

    /// <summary>
    /// Where one character stands and faces in a scene step, plus the action and animation it plays
    /// there.
    /// </summary>
    public class Placement
    {
        public string charID;
        public Vector2 pos;
        public float rot;

        /// <summary>
        /// "x" keeps action and animation from being written as empty words, since the reader takes
        /// them as words 4 and 5.
        /// </summary>
        public string action = "x";
        public string animation = "x";

        /// <summary>
        /// Live link, set only by the Character constructor; a placement read from text has only
        /// charID.
        /// </summary>
        [NonSerialized]
        public Character ch;

        public Placement(Character c, Vector2 p, float r)
        {
            ch = c;
            charID = c.ID;
            pos = p;
            rot = r;
        }

        /// <summary>
        /// Reads the six words in the order Write emits them: ID, x, y, rotation, action,
        /// animation.
        /// </summary>
        public Placement(string line, int Format = 0)
        {
            var words = sr.WordsFromLine(line);
            // read first ver 
            if (Format == 0)
            {
                charID = words[0];
                pos = new Vector2(mt.GetNum(words[1]), mt.GetNum(words[2]));
                rot = mt.GetNum(words[3]);
                action = words[4];
                animation = words[5];
            }
        }

        public string Write()
        {
            return charID + " " + mt.GetString(pos.x) + " " + mt.GetString(pos.y) + " " + mt.GetString(rot) + " " + action + " " + animation;
        }

        public void Show()
        {
        }
    }

    /// <summary>
    /// Camera framing made of a look-at point, two angles and a distance.
    /// </summary>
    [Serializable]
    public class CamMove
    {
        public Vector3 lookvec;
        public Vector3 camvec;
        public float angleY;
        public float angleX;
        public float dist;

        public CamMove(){}

        /// <summary>
        /// The angle arguments come Y first, while the text format stores X before Y.
        /// </summary>
        public CamMove(Vector3 look, float angY, float angX, float dst)
        {
            lookvec = look;
            angleX = angX;
            angleY = angY;
            dist = dst;
        }

        /// <summary>
        /// Words 0 to 2 are the look-at point, then angleX, angleY and dist, matching Write.
        /// </summary>
        public CamMove(string line, int Format = 0)
        {
            var words = sr.WordsFromLine(line);
            // read first ver 
            if (Format == 0)
            {
                lookvec = new Vector3(mt.GetNum(words[0]), mt.GetNum(words[1]), mt.GetNum(words[2]));
                angleX = mt.GetNum(words[3]);
                angleY = mt.GetNum(words[4]);
                dist = mt.GetNum(words[5]);
            }
        }

        /// <summary>
        /// Builds camvec from lookvec with angleY and dist, then applies angleX around lookvec.
        /// camvec is never written, so it must be rebuilt after loading.
        /// </summary>
        public void Update()
        {
            camvec = mt.MultiplyAngleY(lookvec, angleY, dist);
            camvec = mt.MultiplyAngleX(camvec, lookvec, angleX);
        }

        /// <summary>
        /// Copies the framing onto the shared GD.cam and lets it recompute, so the live camera
        /// adopts this move.
        /// </summary>
        public void Place()
        {
            GD.cam.lookvec = lookvec;
            GD.cam.angleX = angleX;
            GD.cam.angleY = angleY;
            GD.cam.dist = dist;
            GD.cam.Update();
        }

        public void ShowPos()
        {
            Debug.Log("CamMove lookvec " + lookvec);
        }

        public string Write()
        {
            return mt.GetString(lookvec.x) + " " + mt.GetString(lookvec.y) + " " + mt.GetString(lookvec.z) + " " + mt.GetString(angleX) + " " + mt.GetString(angleY) + " " + mt.GetString(dist)  ;
        }
    }

    [Serializable]
    public class Talk
    {
        public string charID;
        public string text;
        public string sound;
        public string anim;
        public string expression;
        public Character chr;

        public Talk() { }

        public Talk(Character c, string t = "")
        {
            // With no character, charID is an empty string and chr is null.
            if (c != null) charID = c.ID; else charID = string.Empty;
            chr = c;
            text = t;
        }

        /// <summary>
        /// Reads tagged sections, where a line starting with '*' names the section, until *EndTalk
        /// or end of stream.
        /// </summary>
        public Talk(System.IO.StreamReader file)
        {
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
                    // Both "ID" and "charID" tags fill charID; Write emits only "charID".
                    if (type == "ID") charID = line;
                    if (type == "charID") charID = line;
                    // sr.GetTextFromFile reads the text from the stream itself; clearing type
                    // stops later untagged lines from being read as text again.
                    if (type == "text") { text = sr.GetTextFromFile(file); type = string.Empty; }
                    if (type == "sound") sound = line;
                    if (type == "anim") anim = line;
                    if (type == "expression") expression = line;
                }
                if (type == "EndTalk") quit = true;
            }
        }

        public void Write(System.IO.StreamWriter file)
        {
            // The leading blank line is the untagged line that makes a reader in the "talks"
            // section start a new Talk.
            file.WriteLine();
            file.WriteLine("*charID");
            file.WriteLine(charID);
            file.WriteLine("*text");
            sr.WriteTextToFile(file,text);
            file.WriteLine("*sound");
            file.WriteLine(sound);
            file.WriteLine("*anim");
            file.WriteLine(anim);
            file.WriteLine("*expression");
            file.WriteLine(expression);

            file.WriteLine("*EndTalk");
        }
    }
}
