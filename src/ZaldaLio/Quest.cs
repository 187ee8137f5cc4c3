/*
 * Models a quest as a giver script and a success script sharing the quest's ID, plus a name,
 * journal text and two flags. Both constructors first build the same defaults: a "#talk" giver
 * script and a success script that also grants "#treasure 3 1" and "#xp 1000". The stream
 * constructor then replaces these defaults from tagged sections until *EndQuest. Write emits the
 * sections in the order the reader expects, and GetXP totals the XP of both scripts.
 */
using System;
using System.Linq;
using System.IO;

namespace ZaldaLio
{
    public class Quest
    {
        public string ID;
        public string Name = string.Empty;
        public string JournalText = string.Empty;
        public Script GiverScript;
        public Script SuccessScript;
        public bool SuccessEnd = true;
        /// <summary>
        /// New quests start disabled and with SuccessEnd on, unless the file says otherwise.
        /// </summary>
        public bool Disabled = true;

        public Quest()
        {
            ID = GD.GenerateID("QST");

            GiverScript = new Script();
            GiverScript.QuestGiver = true;
            GiverScript.QuestID = ID;
            GiverScript.IconName = "QM";
            GiverScript.ButtonText = "Talk";
            GiverScript.Actions = "#talk ";

            SuccessScript = new Script();
            SuccessScript.QuestSuccess = true;
            SuccessScript.QuestID = ID;
            SuccessScript.IconName = "EM";
            SuccessScript.ButtonText = "Talk";
            SuccessScript.Actions = "#talk " + "\r\n" + "#treasure 3 1" + "\r\n" + "#xp 1000";
        }

        public Quest(System.IO.StreamReader file)
        {
            Name = string.Empty;
            JournalText = string.Empty;
            SuccessEnd = true;
            Disabled = true;

            // A generated ID is only a placeholder; an "ID" section in the file replaces it.
            ID = GD.GenerateID("QST");

            GiverScript = new Script();
            GiverScript.QuestGiver = true;
            GiverScript.QuestID = ID;
            GiverScript.IconName = "QM";
            GiverScript.ButtonText = "Talk";
            GiverScript.Actions = "#talk ";

            SuccessScript = new Script();
            SuccessScript.QuestSuccess = true;
            SuccessScript.QuestID = ID;
            SuccessScript.IconName = "EM";
            SuccessScript.ButtonText = "Talk";
            SuccessScript.Actions = "#talk " + "\r\n" + "#treasure 3 1" + "\r\n" + "#xp 1000";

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
                    // Write puts ID before both scripts, so the scripts read later take the loaded
                    // ID as their QuestID.
                    if (type == "ID") ID = line;

                    if (type == "JournalText") JournalText = sr.GetTextFromFile(file);

                    if (type == "GiverScript")
                    {
                        // The script reads its own lines from the stream; its QuestID and role
                        // flag are then set again from this quest.
                        GiverScript = new Script(file);
                        GiverScript.QuestID = ID;
                        GiverScript.QuestGiver = true;
                    }
                    if (type == "SuccessScript")
                    {
                        SuccessScript = new Script(file);
                        SuccessScript.QuestID = ID;
                        SuccessScript.QuestSuccess = true;
                    }

                    if (type == "SuccessEnd")
                    {
                        SuccessEnd = mt.GetBool(line);
                    }

                    if (type == "Disabled")
                    {
                        Disabled = mt.GetBool(line);
                    }
                }
                if (type == "EndQuest") quit = true;
            }
        }

        public void Write(System.IO.StreamWriter file)
        {
            file.WriteLine();

            file.WriteLine("*Name");
            file.WriteLine(Name);

            file.WriteLine("*ID");
            file.WriteLine(ID);

            file.WriteLine("*JournalText");
            sr.WriteTextToFile(file, JournalText);

            file.WriteLine("*GiverScript");
            // This blank line is the untagged line that triggers reading the script after its tag.
            file.WriteLine();
            GiverScript.QuestGiver = true;
            GiverScript.Save(file);

            file.WriteLine("*SuccessScript");
            file.WriteLine();
            SuccessScript.QuestSuccess = true;
            SuccessScript.Save(file);

            file.WriteLine("*SuccessEnd");
            file.WriteLine(mt.GetBoolString(SuccessEnd));

            file.WriteLine("*Disabled");
            file.WriteLine(mt.GetBoolString(Disabled));

            file.WriteLine("*EndQuest");
        }

        /// <summary>
        /// Sums the XP from both scripts, e.g. 0 from the default giver and whatever "#xp 1000"
        /// yields in the default success script.
        /// </summary>
        public int GetXP()
        {
            int Xp = 0;
            Xp += GiverScript.GetXP();
            Xp += SuccessScript.GetXP();

            return Xp;
        }
    }
}
