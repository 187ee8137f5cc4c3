/*
 * Defines one game achievement, which reads itself from a line-based text record, checks its goal
 * against live game state and grants its reward. In the record, a line starting with '*' names a
 * field and the lines after it hold the value, until "*EndAchievement". Check is meant to be
 * called repeatedly: it matches pending IDs in IDstoCheckInMap against party positions, location
 * bands, the current map and the party's kill and talk lists. Each call records at most one
 * completed ID in party.AchievementIDsDone, then shows the message and adds XP. Success runs the
 * same reward steps for a completion found elsewhere, and AllDone caches that every ID in IDs is
 * recorded.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using System.Xml.Serialization;
using Vectrosity;
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using JsonSpace;
namespace ZaldaLio
{
    public class Achievement
    {
        //необходимо выполнить хотя бы одно из правил
        public bool KillAll;//нужно убить всех в одной из локаций из списка
        public bool KillCreature;//нужно убить все монстров из списка
        public bool Kill;//нужно убить кого-то непосредственно одного из списка
        public bool Reach;//нужно посетить одну из локаций
        public bool TalkTo;//нужно поговорить с кем-то из списка
        public bool OneTime;//можно получить только 1 раз и умрёт навсегда, сработает и при перепрохождении
        public bool DontShow;//не показывать выполнение
        public bool AllDone;//если все из списка выполнены то больше не проверять
        public int XP;
        /// <summary>
        /// The full target list: GetXP multiplies by its count, and AllDone is true only once every
        /// entry is in party.AchievementIDsDone.
        /// </summary>
        public BetterList<string> IDs = new BetterList<string>();
        /// <summary>
        /// The IDs still pending. Check returns at once while it is empty, and completed IDs are
        /// removed from it; the record format neither reads nor writes it.
        /// </summary>
        public BetterList<string> IDstoCheckInMap = new BetterList<string>();
        public string Name = string.Empty;
        public string NameShown = string.Empty;
        public string SuccessMessage = string.Empty;

        public Achievement()
        {

        }
        /// <summary>
        /// Reads from the reader's current position. Unknown header names make their value lines be
        /// ignored, and AllDone is not part of the format.
        /// </summary>
        public Achievement(StreamReader file)
        {
            IDs = new BetterList<string>();
            IDstoCheckInMap = new BetterList<string>();
            Name = string.Empty;
            NameShown = string.Empty;
            SuccessMessage = string.Empty;
            string aNextLine;
            string aType = string.Empty;
            bool aRead = false;
            do
            {
                aNextLine = file.ReadLine();
                // End of stream ends the record even without the end marker.
                if (aNextLine == null) { aRead = true;  break; }
                
                // Replace strips every '*' in the line, so "*XP" sets aType to "XP", and a
                // following "25" is then passed to mt.GetInt.
                if (aNextLine.Count() > 0 && aNextLine[0] == '*') { aType = aNextLine.Replace("*", string.Empty); }
                else
                {
                    if (aType == "Name") { Name = aNextLine; }
                    if (aType == "NameShown") { NameShown = aNextLine; }
                    if (aType == "SuccessMessage") { SuccessMessage = aNextLine; }
                    if (aType == "XP") { XP = mt.GetInt(aNextLine); }
                    if (aType == "KillAll") { KillAll = mt.GetBool(aNextLine); }
                    if (aType == "Kill") { Kill = mt.GetBool(aNextLine); }
                    if (aType == "KillCreature") { KillCreature = mt.GetBool(aNextLine); }
                    if (aType == "Reach") { Reach = mt.GetBool(aNextLine); }
                    if (aType == "TalkTo") { TalkTo = mt.GetBool(aNextLine); }
                    if (aType == "OneTime") { OneTime = mt.GetBool(aNextLine); }
                    if (aType == "DontShow") { DontShow = mt.GetBool(aNextLine); }
                    // Under "*IDs" every line up to the next header is added, including empty
                    // lines.
                    if (aType == "IDs") { IDs.Add(aNextLine); }

                }

                // Tested after the header line sets aType, so reading stops on the marker line
                // itself and leaves the reader at the next record.
                if (aType == "EndAchievement") { aRead = true; }
            } while (!aRead);


        }
        /// <summary>
        /// Totals the XP over all targets: XP 50 with 3 IDs returns 150, while Check and Success
        /// add XP once per completion.
        /// </summary>
        public int GetXP()
        {
            int aget = 0;
            aget = XP * IDs.size;
            return aget;
        }

        public void Check()
        {
            if (AllDone) { return; }
            string aDone = null;
            if (IDstoCheckInMap.size == 0) { return; }
            // While a dialog is open no goal is matched, but the AllDone recount below still runs.
            if (!DialogWin.Visible())
            {
                if (Reach)
                {
                    foreach (string aID in IDstoCheckInMap)
                    {
                        //локации для проверки Reach
                        if (aID.StartsWith("LOC"))
                        {
                            Location aLoc3 = GD.GetLocation(aID, GD.map);//ищем локацию
                            if (aLoc3 != null)
                            {
                                foreach (Actor aA in party.chars)
                                {
                                    // If several party members or IDs match, the last match
                                    // assigned to aDone wins.
                                    if (aA.InsideLocation(aLoc3)) { aDone = aID; }
                                }
                            }
                        }
                        //чары для проверки Reach
                        if (aID.StartsWith("CHA"))
                        {
                            Char aChar = GD.GetCharInMap(aID);//ищем ведь могли переместить чара
                            if (aChar != null)
                            {
                                foreach (Actor aA in party.chars)
                                {
                                    // Counts as reached when any party member is closer than 10 by
                                    // mt.Distance to that character's actor.
                                    if (mt.Distance(aA.pos, aChar.actor.pos) < 10) { aDone = aID; }

                                }
                            }
                        }
                    }
                }

                if (KillAll)
                {
                    foreach (string aID in IDstoCheckInMap)
                    {
                        if (aID.StartsWith("LOC"))//уничтожить всех мобов в одной из этих локаций
                        {
                            bool aDead = true;
                            Location aLoc2 = GD.GetLocation(aID, GD.map);
                            // A location with no bands does not count as cleared.
                            if (aLoc2.BandsInside.size == 0) { aDead = false; }
                            foreach (Band aB in aLoc2.BandsInside)
                            {
                                if (aB.Action != -1) { aDead = false; }//action -1 мёртв
                            }
                            if (aDead) { aDone = aID; }
                        }
                    }
                    // Map IDs are taken from IDs rather than IDstoCheckInMap; a map already
                    // recorded as done is skipped.
                    foreach (string aID in IDs)
                    {
                        if (aID.StartsWith("MAP") && !party.AchievementIDsDone.Contains(aID))//все на карте
                        {
                            // Only the currently loaded map can be evaluated. Unlike a location, a
                            // map with no bands counts as cleared.
                            if (GD.map.ID == aID)
                            {
                                bool aDead2 = true;
                                foreach (Band aB in GD.map.Bands)
                                {
                                    if (aB.Action != -1) { aDead2 = false; }
                                }
                                if (aDead2) { aDone = aID; }
                            }
                        }
                    }
                }
                if (Kill || KillCreature)
                {
                    // Only one ID is completed per call; other matches stay pending for later
                    // calls. KillCreature IDs are creature IDs, which the kill list holds too.
                    foreach (string aID in party.KillsForAchievementsCheckList)
                    {
                        // The last listed ID that is also pending is completed; the party's kill
                        // list is not changed here.
                        if (IDstoCheckInMap.Contains(aID)) { aDone = aID; }
                    }
                }

                if (TalkTo)
                {
                    foreach (string aID in party.TalkForAchievementsCheckList)
                    {
                        // Same matching as for kills, using the party's talk list.
                        if (IDstoCheckInMap.Contains(aID)) { aDone = aID; }
                    }
                }
            }
            if (aDone != null)
            {
                party.AchievementIDsDone.Add(aDone);
                // Removing the ID keeps later calls from matching and rewarding it again.
                IDstoCheckInMap.Remove(aDone);

                // DontShow suppresses the XP as well as the message.
                if (!DontShow)
                {
                    new GuiTitleText(SuccessMessage, 400, 300, col.yellow, "Win");
                    if (XP > 0) { party.AddXP(XP); }
                }
                // The achievement name is listed once, however many of its IDs complete.
                if (!party.AchievementsNames.Contains(Name)) { party.AchievementsNames.Add(Name); }
                // Name goes into the same done list as target IDs and serves as the permanent flag
                // tested below.
                if (OneTime) { party.AchievementIDsDone.Add(Name); }
            }
            // Recomputed on every call that gets this far; with an empty IDs list it stays true.
            AllDone = true;
            foreach (string aID in IDs)
            {
                if (!party.AchievementIDsDone.Contains(aID)) { AllDone = false; }
            }
            
            // A OneTime achievement stops checking after its first completion, even if IDs remain.
            if (OneTime && party.AchievementIDsDone.Contains(Name)) { AllDone = true; }
        }
        /// <summary>
        /// With a null ID nothing is recorded or removed, but the message, XP and name are still
        /// applied. AllDone is not recalculated here.
        /// </summary>
        public void Success( string aDone = null)
        {
            if (aDone != null)
            {
                party.AchievementIDsDone.Add(aDone);
                IDstoCheckInMap.Remove(aDone);

            }
            if (!DontShow)
            {
                new GuiTitleText(SuccessMessage, 400, 300, col.yellow, "Win");
                if (XP > 0) { party.AddXP(XP); }
            }
            if (!party.AchievementsNames.Contains(Name)) { party.AchievementsNames.Add(Name); }
            if (OneTime) { party.AchievementIDsDone.Add(Name); }
        }
        /// <summary>
        /// Writes fields in the order the constructor reads them, using mt.GetString for XP and
        /// mt.GetBoolString for flags. The leading blank line is skipped on reading because aType
        /// is still empty.
        /// </summary>
        public void Write(StreamWriter file)
        {
            file.WriteLine();
            file.WriteLine("*Name");
            file.WriteLine(Name);
            file.WriteLine("*NameShown");
            file.WriteLine(NameShown);
            file.WriteLine("*SuccessMessage");
            file.WriteLine(SuccessMessage);
            file.WriteLine("*XP");
            file.WriteLine(mt.GetString(XP));
            
            file.WriteLine("*KillAll");
            file.WriteLine(mt.GetBoolString(KillAll));
            file.WriteLine("*Kill");
            file.WriteLine(mt.GetBoolString(Kill));
            file.WriteLine("*KillCreature");
            file.WriteLine(mt.GetBoolString(KillCreature));
            file.WriteLine("*Reach");
            file.WriteLine(mt.GetBoolString(Reach));
            file.WriteLine("*TalkTo");
            file.WriteLine(mt.GetBoolString(TalkTo));

            file.WriteLine("*OneTime");
            file.WriteLine(mt.GetBoolString(OneTime));
            file.WriteLine("*DontShow");
            file.WriteLine(mt.GetBoolString(DontShow));
            file.WriteLine("*IDs");
            // One ID per line, so an ID must not begin with '*' or it would be read back as a
            // header.
            foreach (string aID in IDs) { file.WriteLine(aID); }
            // Ends the record so the constructor stops here and a following record can be read
            // next.
            file.WriteLine("*EndAchievement");
        }

    }
}
