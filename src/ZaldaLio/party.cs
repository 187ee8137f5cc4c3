/*
 * Keeps the party's state in static fields and moves it between memory, the save folders and the
 * game's windows. Load and PartyfromCampaignScript start from ResetParty, which resets characters,
 * lists, silver, starting potions and the explored grid before the file or script fills them
 * again. Save writes a .party file of '**' headed sections, then SaveAdventure writes the
 * adventure's .adv file and the explored-map PNG. Load and LoadAdventureData read those sections
 * back by the same header names, so both sides must match. The alive, melee and ranged lists are
 * derived from chars and must be rebuilt by MakeAliveList and MakeMeleeRangedLists before the
 * range, camera and formation checks read them. Character slots are 1-based in GetActor, SaveChar,
 * MaxStep and CreateChar but 0-based in chars itself.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace ZaldaLio
{
    public static class party
    {
        static public string SaveName; // character filename
        static public string OldSaveName;  // for copying exploration after leveting screen
        static public string AdventureID = null;       // adventure filename
        /// <summary>
        /// Map the party was on, written to the .party file only while AdventureID is set;
        /// ContinueAdventure loads it if the adventure still lists it.
        /// </summary>
        static public string AdventureMapID = null;
        /// <summary>
        /// Travel point ID that ContinueAdventure falls back to when the saved map isn't part of
        /// the adventure; it is set when a fast travel point with Resurrect is discovered and is
        /// saved in the .adv file.
        /// </summary>
        static public string ResurrectPoint = String.Empty;
        static public string CampaignID; 
        static public PlayerAction playeraction;

        //PartyWIN
        static public List<Actor> chars = new List<Actor>();
        /// <summary>
        /// Living members of chars, rebuilt only by MakeAliveList; the nearness checks and camera
        /// averaging read it, so it is stale until that runs again after a death or revival.
        /// </summary>
        static public List<Actor> alive = new List<Actor>();
        /// <summary>
        /// Filled by MakeMeleeRangedLists with living characters split by Ranged;
        /// CheckIfCombatPositionReady walks this list and the ranged one.
        /// </summary>
        static public List<Actor> melee = new List<Actor>();
        static public List<Actor> ranged = new List<Actor>();

        /// <summary>
        /// Filled by Load from the Nature.curw sections, which Save writes only while a weather is
        /// current.
        /// </summary>
        static public string WeatherName;
        static public float WeatherTime;


        static public int FDif = 0; static public int FSpd = 100;
        static public int Dif = 0; static public int Number = 5;
        static public int Spd = 100;

        /// <summary>
        /// Saved and loaded with the party; ResetParty sets it back to 0.
        /// </summary>
        static public int battlescount = 0;
        static public int HairNum = 5;
        static public int FrontHairNum = 5;
        static public int MouthNum = 1;
        static public int HeadNum = 1;
        static public int EyesNum = 8;
        static public int EyebrowsNum = 8;
        static public int SizeNum = 5, BodyTypesNum = 1;
        /// <summary>
        /// Side length in cells of the explored grid and of the mask texture; MakeExploredImage and
        /// ReadExploredImage index MaskColors as y * expixels + x, so the texture must hold
        /// expixels * expixels pixels.
        /// </summary>
        static public int expixels = 128;
        static public Texture2D exploretex;
        /// <summary>
        /// World units per explored cell in CheckExploreMap; CenterExplored works with cells 2
        /// units wide.
        /// </summary>
        static public int exdist = 2;

        public static bool ActionMode = false;
        public static bool RankedForCombat = false;
        public static bool exInCombat = false;
        public static bool SmallPortraits = false;
        public static bool TutorialsActivated = true;
        public static bool DayNightCycleActive = true;
        public static bool WeatherActive = true;
        /// <summary>
        /// True where a cell has been seen; sized 129 by 129 so CheckExploreMap can mark indexes 0
        /// to 128, while the image code reads only the first expixels rows and columns.
        /// </summary>
        static public bool[,] Explored = new bool[128+1, 128+1];
        /// <summary>
        /// Pixel buffer shared by MakeExploredImage and ReadExploredImage; alpha 0 marks an
        /// explored cell and 255 an unexplored one.
        /// </summary>
        static public Color32[] MaskColors = new Color32[128 * 128];

        public static float combattime = 0f;
        public static float CamAnglex = 45f;
        public static float CamAngley = 180f;
        public static float CamDist = 30f;
        public static float MusicVolume = 1f;
        public static float SoundVolume = 1f;
        public static float GameTime;

        /// <summary>
        /// Indexed by 1-based slot, 1 to 5; ResetParty sets each created slot to 0, and LoadChar
        /// and LoadPregenChar set a loaded slot to 5.
        /// </summary>
        static public int[] MaxStep = new int[6];


        public static Vector2 SpotRanged;
        public static Vector2 SpotMelee;
        /// <summary>
        /// Target point stored by FindMovementSpots and FindMovementSpotsFinal and used by
        /// CheckIfCombatPositionReady for the second leg of a move.
        /// </summary>
        public static Vector2 SpotDestination;
        public static Vector2 campos;
        public static bool DelayAchievements = false;
        public static int AdjustLevel=0;
        /// <summary>
        /// 0 when idle, 1 after FindMovementSpots placed the group and 2 once
        /// CheckIfCombatPositionReady sent it on; an Action of 3 or a call to
        /// FindMovementSpotsFinal puts it back to 0.
        /// </summary>
        public static int CombatMovement = 0;

        /// <summary>
        /// Slots are addressed by index and may be null; the loops here cover slots 0 to 99, and
        /// WriteInventory saves each filled slot with its index so gaps survive a save.
        /// </summary>
        public static equip[] inventory = new equip[101];
        public static equip[] items = new equip[21];
        public static int Silver;

        public static int cbt;
        public static int dragspellchar;
        public static float Fame;
        public static bool InAdventure;
        public static bool Died;
        public static bool LeaveAdventure;
        public static equip dragequip;
        public static GuiButton dragspellicon;
        public static Spell dragspell;
        public static Spell dragbuyspell;
        /// <summary>
        /// 1-based slot the party creation screens fill next; Pregen loads into it and
        /// LoadPregenChar moves it on, wrapping from 5 back to 1.
        /// </summary>
        public static int CreateChar;
        public static int CreateCharLast;


        /// <summary>
        /// Saved in the .adv file and cleared by each ResetLists call, whatever its argument.
        /// </summary>
        public static BetterList<string> TunredOnList = new BetterList<string>();
        public static BetterList<string> DisabledList = new BetterList<string>();
        /// <summary>
        /// Rebuilt from the .adv Vars section by LoadAdventureData and cleared by each ResetLists
        /// call.
        /// </summary>
        public static List<Var> AdventureVars = new List<Var>();
        public static List<Var> CampaignVars = new List<Var>();

        public static Merchant WeaponMerchant;
        public static Merchant ArmorMerchant;
        public static Merchant ItemMerchant;

        /// <summary>
        /// Treasures of the current map not yet in TreasuresFound, rebuilt by MakeTreasuresList;
        /// CheckIfTreasureInRange removes the ones that are looted.
        /// </summary>
        public static BetterList<Treasure> MapTreasures = new BetterList<Treasure>();
        /// <summary>
        /// Travel points on the current map whose condition held when MakeTravelPointsList last
        /// ran.
        /// </summary>
        public static BetterList<TravelPoint> MapTravelPoints = new BetterList<TravelPoint>();

        public static BetterList<string> AchievementIDsDone = new BetterList<string>();
        public static BetterList<string> AchievementsNames = new BetterList<string>();

        /// <summary>
        /// Archetype names already used in the team being built; Pregen refuses a name found here,
        /// which keeps duplicates out and makes the random loops in LoadPartyPregen try again.
        /// </summary>
        public static BetterList<string> GenChars = new BetterList<string>();

        public static BetterList<string> EndedScripts = new BetterList<string>();
        public static BetterList<string> EndedCombatTalks = new BetterList<string>();
        /// <summary>
        /// IDs of looted treasures; MakeTreasuresList skips these so they aren't drawn again.
        /// </summary>
        public static BetterList<string> TreasuresFound = new BetterList<string>();
        public static BetterList<string> ChangesList = new BetterList<string>(); //ids of characters moved to another position
        /// <summary>
        /// Band IDs: MakeKnownCreaturesList passes each entry to GD.GetBand.
        /// </summary>
        public static BetterList<string> KillsList = new BetterList<string>();
        public static BetterList<string> KnownCreatures = new BetterList<string>();

        /// <summary>
        /// A quest ID sits here while active and moves to QuestsOverList through CompleteQuest;
        /// IsQuestTaken counts a quest found in this list, QuestsCompletedList or QuestsOverList.
        /// </summary>
        public static BetterList<string> QuestsList = new BetterList<string>();
        /// <summary>
        /// Quests waiting to be offered; CheckIfNewQuestInRange and TakeQuest remove an ID once it
        /// moves to QuestsList.
        /// </summary>
        public static BetterList<string> QuestsNotTakenList = new BetterList<string>();
        public static BetterList<string> QuestsCompletedList = new BetterList<string>();
        public static BetterList<string> QuestsOverList = new BetterList<string>();
        public static BetterList<string> ObjectivesCompleted = new BetterList<string>();
        public static BetterList<string> KillObjectivesCheckList = new BetterList<string>();
        /// <summary>
        /// Objective IDs tested by CheckQuestFindObjectives on each call and rebuilt by
        /// GD.MakeQuestObjectivesCheckList.
        /// </summary>
        public static BetterList<string> FindObjectivesCheckList = new BetterList<string>();

        public static BetterList<string> AdventureJournal = new BetterList<string>();
        public static BetterList<string> CampaignJournal = new BetterList<string>();
        public static BetterList<string> ScriptLines = new BetterList<string>();

        public static BetterList<string> DiscoveredFastTravelPts = new BetterList<string>();

        public static BetterList<string> RewardedAchievements = new BetterList<string>();
        public static BetterList<string> KillsForAchievementsCheckList = new BetterList<string>();
        public static BetterList<string> TalkForAchievementsCheckList = new BetterList<string>();
        /// <summary>
        /// Matched by HasPartySkill and GetPartySkillLevel without regard to case or spaces.
        /// </summary>
        public static BetterList<string> PartySkills = new BetterList<string>();
        /// <summary>
        /// Archetype pools for LoadPartyPregen's random team; each name must match a file in
        /// Dir.GAMEDATA, because Pregen loads Dir.GAMEDATA + name + '.char'.
        /// </summary>
        public static List<string> Warriors = new List<string>() {  "Warrior", "Berzerker","Warrior of Light", "Brute" , "Knight"   };
        public static List<string> Fighters = new List<string>() { "Fighter", "Magic Fighter" , "Swordman" };

        public static List<string> Rogues = new List<string>() { "Rogue",  "Assassin" };
        public static List<string> Archers = new List<string>() {  "Archer" ,  "Ranger" };

        /// <summary>
        /// 'Mage' is in both mage pools; GenChars stops it being picked twice for one team.
        /// </summary>
        public static List<string> WhiteMages = new List<string>() { "White Mage", "Healer" , "Mage" };
        public static List<string> BlackMages = new List<string>() { "Black Mage", "Elementalist", "Mage" };

        //F5 reset party with basic class
        static public void ResetParty(int charnum = 0, int silver = 1500, int potions = 10)
        {
            // The old characters' game objects are destroyed before chars is replaced, so none are
            // left in the scene. With the default charnum of 0 the party ends empty for a loader
            // to fill; charnum must be at most 5, as MaxStep[n + 1] has room only for slots 1 to
            // 5.
            battlescount = 0;
            CreateCharLast = 0;
            OrdersWin.SetActive(true);
            GD.PartyCreated = false;
            foreach (Actor c in chars)
            {
                MonoBehaviour.Destroy(c.mainGO);
            }
            chars = new List<Actor>();
            for (int n = 0; n < charnum; n++)
            {
                MaxStep[n+1] = 0;
                Actor c = new Actor();
                // CombatRank -1 means not decided yet; FindMovementSpots asks GetCombatRank for it
                // the first time the actor moves in formation.
                c.pc = new pchar(c); c.ActType = 3; c.pc.RankDecided = false; c.pc.CombatRank = -1;
                c.PartyCharModel();
                c.RecountStats();
                chars.Add(c);
                c.PortraitDone = false;
            }
            RankedForCombat = false;

            // Merchants are rebuilt and restocked on each reset, so their stock doesn't carry over
            // from the previous party.
            CreateMerchantList();
            GameTime = 0f;
            ResurrectPoint = string.Empty;
            // Passes false, so the campaign-wide lists are cleared along with the adventure ones.
            ResetLists(false);
            RestoreAll();
            AdventureID = null;
            AdventureMapID = null;
            Silver = silver;
            for (int i = 0; i < 70; i++)  inventory[i] = null;
            // Each starting item goes through AddToInventory, which tries to stack it before
            // taking the first empty slot.
            AddToInventory(new equip("HealthPotion", potions));
            AddToInventory(new equip("EnergyPotion", potions));
            AddToInventory(new equip("LifeOrb", potions));

            Portraits.Update();
            SpellsWin.Update();
            EquipmentWin.Update();
            ResetExplored();
        }


        /// <summary>
        /// onlyadventure true keeps campaign-wide progress (achievements, campaign journal, known
        /// creatures, ended combat talks) and clears only what belongs to the current adventure;
        /// TunredOnList, DisabledList and AdventureVars are cleared either way.
        /// </summary>
        public static void ResetLists(bool onlyadventure)
        {
            DiscoveredFastTravelPts.Clear();
            TreasuresFound.Clear();
            ChangesList.Clear();
            FindObjectivesCheckList.Clear();
            EndedScripts.Clear();
            KillObjectivesCheckList.Clear();
            KillsList.Clear();
            QuestsNotTakenList.Clear();
            QuestsList.Clear();
            QuestsCompletedList.Clear();
            QuestsOverList.Clear();
            AdventureJournal.Clear();
            ObjectivesCompleted.Clear();

            if (!onlyadventure)
            {
                AchievementIDsDone.Clear();
                AchievementsNames.Clear();
                CampaignJournal.Clear();
                KnownCreatures.Clear();
                EndedCombatTalks.Clear();

            }

            TunredOnList.Clear();
            DisabledList.Clear();
            AdventureVars.Clear();
        }

        static public void PartyfromCampaignScript() //F5 reset party with pregenerated team
        {
            // ResetParty() with its defaults leaves chars empty with 1500 silver and 10 of each
            // starting potion; the script then adds members and items on top, and a 'silver' line
            // replaces the amount.
            ResetParty();
            foreach (string line in sr.GetLines(GD.campaign.PartyScript))
            {
                List<string> words = sr.WordsFromLine(line);
                // Script lines read as 'add <creature> <level>', 'silver <amount>', 'inv <item>
                // <count>' and 'potions' followed by counts; the first word picks the action and a
                // line with any other first word is ignored.
                if (words[0] == "add")
                {
                    Actor ac = new Actor();
                    ac.pc = new pchar(GD.GetCreatureFromName(words[1]));
                    // The pchar is built from a creature rather than from the actor, so its back
                    // link to the actor is set here by hand.
                    ac.pc.actor = ac;
                    ac.EquipmentFromCreature(ac.pc.cre);

                    ac.MakeCharacterAndPortrait();
                    // The level comes from the third word and is set after the character and
                    // portrait are made.
                    ac.pc.LevelXP = mt.GetInt(words[2]);
                    chars.Add(ac);
                }
                if (words[0] == "silver") { Silver = mt.GetInt(words[1]); }

                if (words[0] == "inv") { AddToInventory(new equip(words[1], mt.GetInt(words[2]))); }
                if (words[0] == "potions")
                {
                    AddToInventory(new equip("HealthPotion", mt.GetInt(words[1])));
                    AddToInventory(new equip("EnergyPotion", mt.GetInt(words[2])));
                    AddToInventory(new equip("LifeOrb", mt.GetInt(words[3])));
                    AddToInventory(new equip("TravelOrb", mt.GetInt(words[3])));
                }
            }
            RestoreAll();
            Portraits.Update();
            SpellsWin.Update();
            EquipmentWin.Update();
            GD.PartyCreated = true;
        }
        /// <summary>
        /// Saves each member under its 1-based slot number, which SaveChar uses both for GetActor
        /// and for the fallback file name.
        /// </summary>
        static public void SaveChars()
        {
            int n = 0;
            foreach (Actor c in chars)
            {
                n++;
                SaveChar(n);
            }
        }


        static public void SaveChar(int c)
        {
            Actor ch = GetActor(c);
            string path;

            // Holding Ctrl and Alt writes to Dir.GAMEDATA, the folder PreviewArchetype and Pregen
            // read archetypes from, instead of Dir.CHARS. A character with an empty name is saved
            // as <SaveName>_<slot>.char, for example Heroes_3.char for slot 3 of a party saved as
            // Heroes.
            if (input.ctrl && input.alt)
            {
                if (ch.pc.Name != string.Empty) path = Dir.GAMEDATA + ch.pc.Name + ".char"; else path = Dir.GAMEDATA + SaveName + "_" + c + ".char";
            }
            else  if (ch.pc.Name != string.Empty) path = Dir.CHARS + ch.pc.Name + ".char"; else path = Dir.CHARS + SaveName + "_" + c + ".char";

            // The character block is followed straight by its equipment, the order PreviewChar and
            // LoadChar read them back in.
            StreamWriter file = new StreamWriter(path);
            ch.pc.WriteChar(file); ch.WriteEquipment(file);
            file.Close();
        }

        /// <summary>
        /// Returns null when Name is already the current preview, so callers must keep the actor
        /// they have. Name here is the whole file name, since no '.char' is added to the path.
        /// </summary>
        static public Actor PreviewChar(string Name)
        {
            if (PartyCreateInterface.CurrentPreview == Name) return null;
            Actor Char = new Actor();
            Char.pc = new pchar(Char);

            string path = Dir.CHARS + Name;

            StreamReader file = new StreamReader(path);
            Char.pc.ReadChar(file, Char); Char.ReadEquipment(file);
            file.Close();
            PartyCreateInterface.CurrentPreview = Name;
            return Char;
        }
        /// <summary>
        /// Works as PreviewChar does, but reads Dir.GAMEDATA + Name + '.char' and passes no actor
        /// to ReadChar.
        /// </summary>
        static public Actor PreviewArchetype(string Name)
        {
            if (PartyCreateInterface.CurrentPreview == Name) return null;
            Actor Char = new Actor();
            Char.pc = new pchar(Char);

            string path = Dir.GAMEDATA + Name + ".char";

            StreamReader file = new StreamReader(path);
            Char.pc.ReadChar(file, null); Char.ReadEquipment(file);
            file.Close();
             PartyCreateInterface.CurrentPreview = Name;
            return Char;
        }


        //F5 Load char file
        static public void LoadChar(int c, string Name)
        {
            Actor ch = GetActor(c);
            string path = Dir.CHARS + Name + ".char";

            StreamReader file = new StreamReader(path);
            ch.pc.ReadChar(file, ch); ch.ReadEquipment(file);
            file.Close();
            // The slot's actor must already exist, as GetActor(c) is read into in place; MaxStep
            // for the slot is then set to 5, as LoadPregenChar does.
            MaxStep[c] = 5;
        }

        public static void RemoveSave(string name)
        {
            // Matching is by file-name prefix; requiring '.' right after the name keeps a save
            // called A from removing AB.party.
            string[] diskFiles = Directory.GetFiles(Dir.SAVES, "*.*");
            foreach (string a in diskFiles)
            {
                // Only this save's own files are deleted: <name>.party and its _ADV and _MAP files.
                string f = Path.GetFileName(a);
                if (f.StartsWith(name + ".") || f.StartsWith(name + "_ADV") || f.StartsWith(name + "_MAP"))
                {
                    File.Delete(a);
                }
            }
        }

        ///////////////////////////F5 SAVE GAME 

        static public void Save(string sn = "")
        {
            // With no argument the current SaveName is used; a party whose SaveName is null isn't
            // saved at all.
            if (sn == string.Empty) { sn = SaveName; if (sn == null) return; }
            if (!GD.PlayingTutorial)
            ///////// CAREFUL
            {
                if (sn == "." || SaveName == ".") return;
            }

            // The tutorial always saves under 'Tutorial', whatever name was passed, and
            // SaveAdventure uses the same name.
            if (GD.PlayingTutorial) sn = "Tutorial";
            System.IO.StreamWriter file = new System.IO.StreamWriter(Dir.SAVES + sn + ".party");

            mt.d("Save " + sn);

            foreach (Actor c in chars)
            {
                // Each member is a '**Character' block followed by an '**Equipment' block; Load
                // pairs them by order, so an Equipment block applies to the Character read just
                // before it.
                file.WriteLine("**Character");
                c.pc.WriteChar(file);
                file.WriteLine("**Equipment");
                c.WriteEquipment(file);
            }

            // The blank line after the header is what Load's loop reads to enter the Inventory
            // stage, so ReadInventory then starts at the first slot index instead of that line
            // being lost.
            file.WriteLine("**Inventory"); file.WriteLine(); WriteInventory(file);

            file.WriteLine("**Silver"); file.WriteLine(Silver);

            file.WriteLine("**ActionMode"); file.WriteLine(mt.GetBoolString(ActionMode));
            file.WriteLine("**TutorialsActivated"); file.WriteLine(mt.GetBoolString(TutorialsActivated));
            file.WriteLine("**DayNightCycleActive"); file.WriteLine(mt.GetBoolString(DayNightCycleActive));
            file.WriteLine("**WeatherActive"); file.WriteLine(mt.GetBoolString(WeatherActive));
            file.WriteLine("**GD.ActiveSpells"); file.WriteLine(mt.GetBoolString(GD.ActiveSpells));
            file.WriteLine("**GD.ActivePause"); file.WriteLine(mt.GetBoolString(GD.ActivePause));
            file.WriteLine("**GD.ActivePotions"); file.WriteLine(mt.GetBoolString(GD.ActivePotions));
            file.WriteLine("**GD.ActiveWindows"); file.WriteLine(mt.GetBoolString(GD.ActiveWindows));
            file.WriteLine("**GD.ActiveTreasures"); file.WriteLine(mt.GetBoolString(GD.ActiveTreasures));
            file.WriteLine("**GD.ActiveAutoSpells"); file.WriteLine(mt.GetBoolString(GD.ActiveAutoSpells));
            file.WriteLine("**GD.ActiveSelection"); file.WriteLine(mt.GetBoolString(GD.ActiveSelection));
            // GD.tuto is written as a float string and read back with mt.GetInt.
            file.WriteLine("**GD.tuto"); file.WriteLine(mt.GetString((float)GD.tuto));

            file.WriteLine("**OrdersWin.Open"); file.WriteLine(mt.GetBoolString(OrdersWin.Open));

            file.WriteLine("**Dif"); file.WriteLine(Dif);

            file.WriteLine("**Spd"); file.WriteLine(Spd);
            file.WriteLine("**battlescount"); file.WriteLine(battlescount);
            // Volumes are saved from snd and restored through snd.ChangeMusicVolume and
            // snd.ChangeSoundVolume.
            file.WriteLine("**MusicVolume"); file.WriteLine(mt.GetString(snd.MusicVolume));
            file.WriteLine("**SoundVolume"); file.WriteLine(mt.GetString(snd.SoundVolume));
            // Written under the short header 'GT'; Load accepts both 'GT' and 'GameTime'.
            file.WriteLine("**GT"); file.WriteLine(mt.GetString(GameTime));
            file.WriteLine("**SmallPortraits"); file.WriteLine(mt.GetBoolString(SmallPortraits));

            // List sections run until the next '**' line, one entry per line; Load skips
            // duplicates when adding them back.
            file.WriteLine("**KnownCreatures");
            foreach (string c in KnownCreatures) file.WriteLine(c);
            file.WriteLine("**AchievementsID");
            foreach (string c in AchievementIDsDone) file.WriteLine(c);

          file.WriteLine("**AchievementsNames");
            foreach (string c in AchievementsNames) file.WriteLine(c);
            
            file.WriteLine("**CampaignJournal");
            foreach (string c in CampaignJournal) file.WriteLine(c);

           // Positions and weather are written only while an adventure is running, so a party
           // saved between adventures has no Actor rows.
           if (AdventureID != null)
           {
               file.WriteLine("**AdventureID"); file.WriteLine(AdventureID);
               file.WriteLine("**AdventureMapID"); file.WriteLine(AdventureMapID);
               file.WriteLine("**Actor 1");
               foreach (Actor c in chars) 
               {
                   // One row per member in chars order: HP, EP, Injuries, a literal 0, position
                   // and weapon index. Load reads the words by index, so mt.GetString(c.pos) must
                   // stay a single word or every later field shifts.
                   file.WriteLine(mt.GetString(c.HP) + " " + mt.GetString(c.EP) + " " + c.Injuries + " 0 " + mt.GetString(c.pos) + " " + c.UsedWeapon);
               }
               
               file.WriteLine("**Nature.Hour"); file.WriteLine(mt.GetString(Nature.Hour));
               file.WriteLine("**Nature.Intensity"); file.WriteLine(mt.GetString(Nature.Intensity));
               file.WriteLine("**Nature.Time"); file.WriteLine(mt.GetString(Nature.Time));
               // The weather section appears only with a current weather; Load then fills
               // WeatherName and WeatherTime from it.
               if (Nature.curw != null)
               {
                   file.WriteLine("**Nature.curw.Name"); file.WriteLine(Nature.curw.Name);
                   file.WriteLine("**Nature.curw.time"); file.WriteLine(Nature.curw.time);
               }
           }
            // Load treats the file as good only when it reaches this marker.
            file.WriteLine("**EndParty");

            file.Close();

            // Writes the adventure file and explored map; does nothing when AdventureID is null.
            SaveAdventure();

            mt.d("Party saved");

            // The tutorial's party is never the user's last party.
            if (!GD.PlayingTutorial) GD.user.LastParty = SaveName;
            GD.user.Save();
            MainWin.Update();
        }

       

        public static void SaveAdventure()
        {
            // Only an adventure in progress has progress to save.
            if (AdventureID == null) return;

            string sn = string.Empty;
            if (GD.PlayingTutorial) sn = "Tutorial";else sn = SaveName;
            // The file is <save>_<AdventureID>.adv, the name LoadAdventureData rebuilds from
            // SaveName and AdventureID.
            System.IO.StreamWriter file = new System.IO.StreamWriter(Dir.SAVES + sn + "_" + AdventureID + ".adv");

            file.WriteLine("**ResurrectPoint");
            file.WriteLine(ResurrectPoint);
                                     file.WriteLine("**KillsList");
            foreach (string c in KillsList) file.WriteLine(c);
                                     file.WriteLine("**TreasuresFound");
            foreach (string c in TreasuresFound) file.WriteLine(c);
                                     file.WriteLine("**ChangesList");
            foreach (string c in ChangesList) file.WriteLine(c);
                                     file.WriteLine("**EndedScripts");
            foreach (string c in EndedScripts) file.WriteLine(c);
                                    file.WriteLine("**EndedCombatTalks");
            foreach (string c in EndedCombatTalks) file.WriteLine(c);

            // Achievements are written here as well as in the .party file; reading both back adds
            // nothing twice, because each add skips IDs already present.
            file.WriteLine("**AchievementsID");
            foreach (string c in AchievementIDsDone) file.WriteLine(c);

            file.WriteLine("**AchievementsNames");
            foreach (string c in AchievementsNames) file.WriteLine(c);

                               file.WriteLine("**Vars");
            foreach (Var c in AdventureVars) file.WriteLine( c.PartyWrite());
                             file.WriteLine("**AdventureJournal");
            foreach (string c in AdventureJournal) file.WriteLine(c);
                                     file.WriteLine("**QuestsList");
            foreach (string c in QuestsList) file.WriteLine(c);
                                     file.WriteLine("**QuestsCompletedList");
            foreach (string c in QuestsCompletedList) file.WriteLine(c);
                                     file.WriteLine("**QuestsOverList");
            foreach (string c in QuestsOverList) file.WriteLine(c);
                                     file.WriteLine("**ObjectivesCompleted");
            foreach (string c in ObjectivesCompleted) file.WriteLine(c);
                                     file.WriteLine("**DiscoveredFastTravelPts");
            foreach (string c in DiscoveredFastTravelPts) file.WriteLine(c);
                                    file.WriteLine("**DisabledList");
            foreach (string c in DisabledList) file.WriteLine(c);
                                    file.WriteLine("**TunredOnList");
            foreach (string c in TunredOnList) file.WriteLine(c);


            // End marker that stops LoadAdventureData's loop.
            file.WriteLine("**EndAdventure");
            file.Close();
            // The explored grid is saved along with the adventure, under the current map's ID.
            SaveExplored();

            if (GD.PlayingTutorial) GD.user.Save();
        }

        //F5 LOAD GAME

        static public void Load(string name)
        {
            // When the file is missing nothing happens: SaveName and the current party stay as
            // they were.
            string filename = name + ".party";

            bool fileok = File.Exists(Dir.SAVES + filename);
            if (!fileok) return;
            SaveName = name; OldSaveName = name;
            
            // ResetParty(0) clears the current party and also resets lists, silver and the
            // starting potions before the file's sections are applied.
            ResetParty(0);
            Actor ac = null;

            ActionMode = false;


            StreamReader file = new StreamReader(Dir.SAVES + filename);
            mt.d("Load " + filename);

            string line; string stage = string.Empty; bool EOL = false;
            int n = 0;
            ItemsBarWin.MakeVisible(false); ItemsBarWin.ButtonsVisible(false);
            bool filegood = false;
            while (!EOL)
            {
                // Each line is either a '**' header, which sets stage, or data for the current
                // stage; the multi-line blocks hand the stream to ReadChar, ReadEquipment or
                // ReadInventory, which read on past their own lines before this loop continues.
                line = file.ReadLine();
                if (line == null) { EOL = true; break; }
                if (line.Count() > 0 && line.StartsWith("**"))
                {
                    stage = line.Replace("**", string.Empty);
                }
                else
                {

                    if (stage == "Character")
                    {
                        // The loop has already taken the first line after the header, so ReadChar
                        // carries on from the line after that one.
                        ac = new Actor();
                        ac.pc = new pchar(ac);
                        ac.pc.ReadChar(file, ac);
                        ac.RecountStats();
                        ac.ActType = 3;

                        chars.Add(ac);

                    }
                    if (stage == "Equipment")
                    {
                        // ac is the actor from the preceding Character block; an Equipment section
                        // with no Character before it would find ac null.
                        ac.ReadEquipment(file);
                        ac.PartyCharModel();
                        ac.RecountStats();
                    }
                    if (stage == "Inventory") { ReadInventory(file); }


                    if (stage == "Silver") { Silver = int.Parse(line); }


                    // Accepts the header 'ArcadeMode' as well; the value read is then replaced by
                    // false, so a loaded party always starts with ActionMode off.
                    if (stage == "ActionMode" || stage == "ArcadeMode") { ActionMode = mt.GetBool(line); ActionMode = false; }
                    if (stage == "TutorialsActivated") { TutorialsActivated = mt.GetBool(line); }
                    if (stage == "DayNightCycleActive") { DayNightCycleActive = mt.GetBool(line); }
                    if (stage == "WeatherActive") { WeatherActive = mt.GetBool(line); }
                    if (stage == "GD.ActiveSpells") { GD.ActiveSpells = mt.GetBool(line); }
                    if (stage == "GD.ActivePause") { GD.ActivePause = mt.GetBool(line); }
                    if (stage == "GD.ActivePotions") { GD.ActivePotions = mt.GetBool(line); }
                    if (stage == "GD.ActiveWindows") { GD.ActiveWindows = mt.GetBool(line); }
                    if (stage == "GD.ActiveTreasures") { GD.ActiveTreasures = mt.GetBool(line); }
                    if (stage == "GD.ActiveAutoSpells") { GD.ActiveAutoSpells = mt.GetBool(line); }
                    if (stage == "GD.ActiveSelection") { GD.ActiveSelection = mt.GetBool(line); }
                    if (stage == "GD.tuto") { GD.tuto = mt.GetInt(line); }
                    if (stage == "OrdersWin.Open") { OrdersWin.Open = mt.GetBool(line); }

                      if (stage == "Spd") { Spd = int.Parse(line); }
                    if (stage == "Dif") { Dif = int.Parse(line); }
                    if (stage == "battlescount") { battlescount = int.Parse(line); }
                    if (stage == "MusicVolume") { snd.ChangeMusicVolume(mt.GetNum(line)); }
                    if (stage == "SoundVolume") { snd.ChangeSoundVolume(mt.GetNum(line)); }
                    if (stage == "GameTime" || stage == "GT") { GameTime = mt.GetNum(line); }
                    if (stage == "SmallPortraits") { SmallPortraits = mt.GetBool(line); }

                    // Duplicates are skipped, so a list never holds the same ID twice even when
                    // the file repeats it.
                    if (stage == "KnownCreatures") { if (!KnownCreatures.Contains(line)) KnownCreatures.Add(line); }
                    if (stage == "CampaignJournal") { if (!CampaignJournal.Contains(line)) CampaignJournal.Add(line); }
                    if (stage == "AchievementsID") { if (!AchievementIDsDone.Contains(line)) AchievementIDsDone.Add(line); }
                    if (stage == "AchievementsNames") { if (!AchievementsNames.Contains(line)) AchievementsNames.Add(line); }

                    ///////////////////////////  ADVENTURE STUFF
                    if (stage == "AdventureID") { AdventureID = line; }
                    if (stage == "AdventureMapID") { AdventureMapID = line; }

                    // Rows under 'Actor' carry one more leading word than 'Actor 1' rows, so each
                    // field sits one index later. n counts rows under both headers and matches
                    // them to chars in the order the Character blocks loaded them: the fourth row
                    // goes to chars[3].
                    if (stage == "Actor")
                    {

                        List<string> words = sr.WordsFromLine(line);
                        chars[n].HP = mt.GetNum(words[1]); chars[n].EP = mt.GetNum(words[2]); chars[n].Injuries = int.Parse(words[3]);
                        chars[n].pos = mt.GetVector2(words[5]);
                        chars[n].UsedWeapon = int.Parse(words[6]);
                        n++;
                    }
                    if (stage == "Actor 1")
                    {
                        List<string> words = sr.WordsFromLine(line);
                        chars[n].HP = mt.GetNum(words[0]); chars[n].EP = mt.GetNum(words[1]); chars[n].Injuries = int.Parse(words[2]);
                        chars[n].pos = mt.GetVector2(words[4]);
                        chars[n].UsedWeapon = int.Parse(words[5]);
                        n++;

                    }

                    if (stage == "Nature.Hour") { Nature.Hour = mt.GetNum(line); }
                    if (stage == "Nature.Intensity") { Nature.Intensity = mt.GetNum(line); }
                    if (stage == "Nature.Time") { Nature.Time = mt.GetNum(line); }
                    if (stage == "Nature.curw.Name") { WeatherName = line; }
                    if (stage == "Nature.curw.time") { WeatherTime = mt.GetNum(line); }
                }


                // Checked for every line, so the loop stops as soon as the EndParty header is
                // read; reaching the end of the file without it leaves filegood false.
                if (stage == "EndParty") { EOL = true; filegood = true; }
            }

           

            file.Close();

            if (filegood)
            {

                // SaveName must be set before LoadAdventureData, which builds the .adv file name
                // from it and the AdventureID just read.
                SaveName = filename.Replace(".party", string.Empty);
                LoadAdventureData();

                CharCustomWin.inpPartyName.SetText(SaveName);

                CharCustomWin.Update();
                CharCustomWin.RemakeImage = true;
                GD.PartyCreated = true;
                PartyCreateInterface.Update();
                ItemsBarWin.Update();
                MainWin.Update();
                Portraits.Update();
                StatsWin.Update();
                InventoryWin.Update();
               
                EquipmentWin.Update();
                SpellsWin.Update();
                JournalWin.Update();
                ItemsBarWin.Update();
                CharCustomWin.Update();
                PartyShowWin.MakePortraits();
                PartyShowWin.Update();
             
                mt.d("Load complete");
                // CreateCharLast gets 5, the value LoadPartyPregen also ends with.
                CreateCharLast = 5;

                // PortraitDone is cleared on each member, as ResetParty and LoadPregenChar do for
                // new actors.
                foreach (Actor c in chars) c.PortraitDone = false;
            }
            else
            {
                 // A file without EndParty is reported as corrupt, and LastParty is cleared and
                 // saved so the user data no longer names this party.
                 new GuiTitleText("File error : Save game corrupted", 400, 80f, col.red);
                GD.user.LastParty = string.Empty;
                GD.user.Save();
                GD.PartyCreated = false;
                MainWin.Update();
            }

          
        }


        static public void LoadAdventureData()
        {
            // Must run after AdventureID and SaveName are set; without a matching file the
            // adventure lists stay as ResetLists left them.
            string filename = SaveName + "_" + AdventureID + ".adv";
            bool fileok = File.Exists(Dir.SAVES + filename);
            if (!fileok) return;
          
           
            StreamReader file = new StreamReader(Dir.SAVES + filename);
            mt.d("Load adventure " + filename);

            string line; string stage = string.Empty; bool EOL = false;
            while (!EOL)
            {
                line = file.ReadLine();
                if (line == null) { EOL = true; break; }
                // Same header-and-stage scheme as Load, except that every section here is one
                // entry per line.
                if (line.Count() > 0 && line.StartsWith("**"))
                {
                    stage = line.Replace("**", string.Empty);
                }
                else
                {

                    if (stage == "ResurrectPoint") { ResurrectPoint = line; }

                    if (stage == "KillsList") { if (!KillsList.Contains(line)) KillsList.Add(line); }
                    if (stage == "TreasuresFound") { if (!TreasuresFound.Contains(line)) TreasuresFound.Add(line);  }
                    if(stage == "ChangesList") { if (!ChangesList.Contains(line)) ChangesList.Add(line);  }
                    if (stage == "EndedScripts") { if (!EndedScripts.Contains(line)) EndedScripts.Add(line);  }
                    if (stage == "EndedCombatTalks") { if (!EndedCombatTalks.Contains(line)) EndedCombatTalks.Add(line); }
                    if (stage == "AdventureJournal") { if (!AdventureJournal.Contains(line)) AdventureJournal.Add(line);  }

                    if (stage == "AchievementsID") { if (!AchievementIDsDone.Contains(line)) AchievementIDsDone.Add(line); }
                    if (stage == "AchievementsNames") { if (!AchievementsNames.Contains(line)) AchievementsNames.Add(line); }

                    // Each Vars line holds a name at word 1 and an integer at word 2, as
                    // Var.PartyWrite wrote it; the adventure's vars are made here (Var.Set needs
                    // them made), and Var.CopyAdventureList keeps these values at the start of play.
                    if (stage == "Vars") { AdventureVars.Add(new Var(null, sr.Word(line, 1), mt.GetInt(sr.Word(line, 2)))); }
                  
                    if (stage == "QuestsList") { if (!QuestsList.Contains(line)) QuestsList.Add(line);  }
                    if (stage == "QuestsCompletedList") { if (!QuestsCompletedList.Contains(line)) QuestsCompletedList.Add(line);  }
                    if (stage == "QuestsOverList") { if (!QuestsOverList.Contains(line)) QuestsOverList.Add(line);  }
                    if (stage == "ObjectivesCompleted") { if (!ObjectivesCompleted.Contains(line)) ObjectivesCompleted.Add(line);  }
                    if (stage == "DiscoveredFastTravelPts") { if (!DiscoveredFastTravelPts.Contains(line)) DiscoveredFastTravelPts.Add(line);  }
                    
                    
                    if (stage == "DisabledList") { if (!DisabledList.Contains(line)) DisabledList.Add(line);  }
                    if (stage == "TunredOnList") { if (!TunredOnList.Contains(line)) TunredOnList.Add(line);  }


                }


                if (stage == "EndAdventure") { EOL = true; }
            }
            file.Close();
        }

        static public void SaveAdventure(string name)
        {
        }

        static public void ContinueAdventure()
        {
            // Loads the saved adventure, then picks the map: the saved AdventureMapID if the
            // adventure still lists it, otherwise the map of the resurrection point, where
            // TravelTo queues the map load and the arrival position.
            GD.LoadAdventure(AdventureID);
            GD.InitiateGamePlay(true);

            if (GD.adventure.MapsID.Contains(AdventureMapID))
            {
                GD.MapToLoad = GD.GetMap(AdventureMapID);
            }
            else
            {
                TravelPoint tr = GD.GetTravelPoint(ResurrectPoint);
                if (tr != null)
                {
                    TravelTo(tr.pos, tr.GetMap());
                }
            }

            GD.LoadingMap = true; GD.cam.blocked = false;
        }

        //F5 LOAD GAME CHARACTERS
        static public void LoadGame1(string name)
        {

            JournalEntry jen = new JournalEntry();
            Load(name);
       
            bool fileok = File.Exists(Dir.SAVES + name+".WoC");
            // Without a .WoC file the method ends here, so the steps after the file loop (known
            // creatures, window updates, weapon equipping) run only when one exists.
            if (!fileok) return;
            StreamReader file = new StreamReader(Dir.SAVES + name+".WoC");
            string line; string stage = string.Empty;

            while (!file.EndOfStream)
            {
                line = file.ReadLine();
                if (line.Count() == 0)
                {
                }
                else
                    if (line.Count() > 0 && line.StartsWith("**"))
                    {
                        stage = line.Replace("**", string.Empty);
                    }
                    else
                    {
                       
                      
                    }
            }
            file.Close();
            // An empty KnownCreatures list is rebuilt from the kill list.
            if (KnownCreatures.size == 0) MakeKnownCreaturesList();

      
            Portraits.Update();
            StatsWin.Update(); InventoryWin.Update();  EquipmentWin.Update(); SpellsWin.Update();JournalWin.Update();
            ItemsBarWin.Update();CharCustomWin.Update();
            // Equips each member's weapon index as read from the Actor rows.
            foreach(Actor c in chars)
                c.EquipWeapon(c.UsedWeapon);

            HelpWin.ControlsHelp();

        }


        //F5 send save when described in adventure script
        static public void SendTimedSave(string sub="")
        {

            // Save runs first, so the .party file sent is the one just written.
            Save();
            GD.user.Save();
            FileTransfer.Instance.SendFile(Dir.SAVES + SaveName + ".party", string.Empty, false , string.Empty , false );
        }
        //F5 LOAD default party
        //load reference party - pregenerated characters
        static public void LoadPartyPregen(int num=0)
        {
            // Starts a fresh team list; chars must already hold five actors, since LoadPregenChar
            // writes into chars[CreateChar - 1] while CreateChar runs from 1 to 5.
            GenChars = new BetterList<string>();
            CreateChar = 1;

            // Values 1 to 4 load fixed teams in slot order and 0 builds a random team; any other
            // value loads nothing.
            if (num == 1)
            {
                Pregen("Warrior of Light");
                Pregen("Fighter");
                Pregen("Rogue");
                Pregen("White Mage");
                Pregen("Black Mage");
            }

            if ( num == 2)
            {
                Pregen("Knight");
                Pregen("Swordman");
                Pregen("Assassin");
                Pregen("Ranger");
                Pregen("Healer");
            }

            if (num == 3)
            {
                Pregen("Berzerker");
                Pregen("Warrior of Light");
                Pregen("Assassin");
                Pregen("Archer");
                Pregen("White Mage");
            }

            if (num == 4)
            {
                Pregen("Warrior of Light");
                Pregen("Swordman");
                Pregen("Assassin");
                Pregen("Ranger");
                Pregen("Healer");
            }

            if (num == 0)
            {

                // Each loop fills one slot and repeats until Pregen accepts a name not yet used in
                // this team. The value from mt.rnd weights the pools: in this first slot 1 to 3
                // choose a Warrior archetype and 4 a Fighter.
                int aa;
                bool done = false;
                while (!done)
                {
                    aa = mt.rnd(1, 4);
                    if (aa == 1 || aa == 2 || aa == 3) done = Pregen(GetArchetype(Warriors));
                    if (aa == 4) done = Pregen(GetArchetype(Fighters));
                }

                done = false;
                while (!done)
                {
                    aa = mt.rnd(1, 4);
                    if (aa == 1) done = Pregen(GetArchetype(Warriors));
                    if (aa == 2 || aa == 3 || aa == 4) done = Pregen(GetArchetype(Fighters));
                }

                // This slot leans to Rogues, with values 2 to 5, and 1 gives a Fighter.
                done = false;
                while (!done)
                {
                    aa = mt.rnd(1, 5);
                    if (aa == 1) done = Pregen(GetArchetype(Fighters));
                    if (aa == 2 || aa == 3 || aa == 4 || aa == 5) done = Pregen(GetArchetype(Rogues));
                }
                

                // The last two slots mix Archers and both mage pools with different weights;
                // 'Mage' can come from either mage pool, but GenChars keeps it to one.
                done = false;
                while (!done)
                {
                    aa = mt.rnd(1, 8);
                    if (aa == 1 || aa == 2) done = Pregen(GetArchetype(Archers)); 
                    if (aa == 3 || aa == 4 || aa == 5 || aa == 6) done = Pregen(GetArchetype(WhiteMages));
                    if (aa == 7 || aa == 8) done = Pregen(GetArchetype(BlackMages));
                }

                done = false;
                while (!done)
                {
                    aa = mt.rnd(1, 8);
                    if (aa == 1 || aa == 2 || aa == 3) done = Pregen(GetArchetype(Archers));
                    if (aa == 4 || aa == 5) done = Pregen(GetArchetype(WhiteMages));
                    if (aa == 6 || aa == 7 || aa == 8) done =   Pregen(GetArchetype(BlackMages));
                }

            }
            CreateCharLast = 5;
        }
        static public string GetArchetype(List<string> list)
        {
            int i = mt.rnd(0, list.Count-1);
            return list[i];
        }
        static public void LoadPregenChar(string path, int pos, bool next = true)
        {
            StreamReader file = new StreamReader(path);
            Actor ac = chars[pos-1];
            ac.pc.ReadChar(file, ac);
            ac.ReadEquipment(file);
         ac.RecountStats();
            MaxStep[CreateChar] = 5;

            ac.PortraitDone = false;
            // Created() is the actor at CreateChar, which equals pos when called from Pregen, so
            // the portrait is remade for the character just loaded.
            Created().MakeCharacterAndPortrait();
            PartyCreateInterface.Update();
            file.Close();
            // next false leaves the cursor on this slot; after slot 5 the cursor wraps to 1.
            if (next) CreateChar++;
            if (CreateChar > 5) CreateChar = 1;
        }

        static public bool Pregen(string name, bool next = true)
        {
            // Returns false, loading nothing, for a name already in this team; LoadPartyPregen's
            // random loops rely on that to try again.
            if (GenChars.Contains(name)) return false;
            LoadPregenChar(Dir.GAMEDATA + name + ".char", CreateChar, next);
            GenChars.Add(name);
                return true;
        }

        static public void AddXP(int XPeach)
        {
            new GuiTitleText("+ " + XPeach + " XP!", 700, 300, col.yellow);
            // Every member gets the full XPeach, not a share of it, and the loop doesn't skip dead
            // ones.
            foreach (Actor c in chars)
            {
                c.pc.AddXP(XPeach);
            }
        }

        static public void RestoreAll(bool deadtoo = true)
        {

            foreach (Actor c in chars)
            {
                // deadtoo, true by default, restores dead members as well; false skips them.
                if (deadtoo || !c.Dead) c.RestoreFull();
                
            }
            Portraits.Update();
        }
        static public void BeginCombat()
        {
            // Combat music starts only if none is playing, so repeated calls don't stack tracks.
            if (GD.CombatMusic == null) GD.CombatMusic = snd.PlayMusic("CombatMusic", 0.4f);
            foreach (Actor c in chars)
            {
                c.BeginCombat();
            }
        }

        static public void EndCombat()
        {
            if (GD.CombatMusic != null)
            {
                GD.CombatMusic.Stop();
                GD.CombatMusic = null;
            }

            foreach (Actor c in chars)
            {
                if (c.TrailGO != null) c.SetTrailActive( false);
            }

            // Without active potions the party is fully restored after each fight, dead members
            // included.
            if (!GD.ActivePotions) RestoreAll();

            // Effects flagged completecombat end with the fight on every actor in CD.ActorsList,
            // not only the party.
            foreach (Actor a in CD.ActorsList)
            {
                foreach (Effect ef in a.effects)
                {
                   if (ef.GetEffectType().completecombat)
                   {
                       a.RemoveEffect(ef, true);
                   }
                }
             
            }

            // Achievements are held back until the killed bands' XP and rewards are given after the
            // fight (GameProgram's staged timer, which only runs when a band was killed).
            DelayAchievements = CD.KilledBandsForReward.size > 0;
        }

        static public void UpdateCharWins()
        {
            CharCustomWin.Update();
            Portraits.UpdateSelect();
            // The stats window shows the first living selected member, or chars[0] when none is
            // selected.
            StatsWin.ShownActor = FirstSelectedNotDead(true);
            StatsWin.Update();

        }

        public static void TravelTo(Vector2 pos, Map map = null)
        {
            // A different map isn't entered at once: the target map and position are stored and
            // the map load picks them up. On the same map, or with no map given, each member is
            // placed with mt.FindAccessibleV2 around pos and all moves stop.
            if (map != null && map != GD.map)
            {
                GD.MapToLoad = map;
                GD.LoadingMap = true;
                GD.travelpos = pos;
                return;
            }


            foreach (Actor c in chars)
            {
                c.pos = mt.FindAccessibleV2(pos, 2f, 0f);
            }
            StopMoves();

        
        }

        /// <summary>
        /// True when any living member is closer than dist; it reads alive, so MakeAliveList must
        /// be current.
        /// </summary>
        public static bool CheckIfCharNear(Vector2 p, float dist)
        {
            foreach (Actor c in alive)
            {
                if (mt.Distance(c.pos, p) < dist)
                {
                    return true;
                }
            }
            return false;
        }

        public static void CheckIfTreasureInRange()
        {
            Treasure t = null;
            // The loot button is turned off first and turned on again only while a living member
            // is within 5 of some treasure outside combat, so it reflects the latest call.
            gui.deactivateTreasureButton();
            foreach (Treasure tr in MapTreasures)
            {
                if (CheckIfCharNear(tr.pos, 5) && !InCombat())
                {
                    gui.ActivateTreasureButton("Loot");

                    // A click on the button loots this one treasure: it goes into the shared
                    // GD.CurrentReward, is recorded in TreasuresFound so MakeTreasuresList won't
                    // draw it again, and its object is removed.
                    if (input.mc1 && gui.ButtonOver == gui.TreasureButton.ID)
                    {
                        if (GD.CurrentReward == null) GD.CurrentReward = new Reward();
                        GD.CurrentReward.AddToReward(tr);
                        GD.CurrentReward.OpenReward();
                        TutoWin.TutoDelay("EquipmentsLevel", 100f);
                        TreasureWin.Update();
                        t = tr;
                        TreasuresFound.Add(tr.ID);
                        tr.RemoveGO();
                        break;
                    }
                }
            }
            // The looted treasure leaves MapTreasures after the loop rather than while the list is
            // being walked.
            if (t != null)
                MapTreasures.Remove(t);
        }

        public static void Rest(int fat=2)
        {
        }
        public static void CheckIfTravelPointInRange()
        {
            gui.deactivateTravelButton();
            foreach (TravelPoint tr in MapTravelPoints)
            {
                //read new fast travel points
                if (tr.FastTravel && !DiscoveredFastTravelPts.Contains(tr.ID) && CheckIfCharNear(tr.ID, 12))
                {
                    // Discovery XP grows with the best level: with BestLevel 4 each member gets
                    // 175 + 25 * 4 = 275.
                    int extra = 175 + 25 * BestLevel();
                    TutoWin.TutoDelay("FastTravelPoints", 300);
                    DiscoveredFastTravelPts.Add(tr.ID);

                    new GuiTitleText("Travel Point Discovered", 400, 250, col.yellow, "Win");
                    new GuiTitleText("Fast travel there in Map (M key) by right clicking on icon.",900,350, col.yellow, "Win");

                    // A resurrection point also replaces ResurrectPoint, which ContinueAdventure
                    // falls back to.
                    if (tr.Resurrect)
                    {
                        ResurrectPoint = tr.ID;
                        new GuiTitleText("New Resurrection Point", 500, 250, col.orange);
                    }
                    AddXP(extra);
                }

                // Only points whose DestID resolves to a travel point can be used; the change-map
                // tutorial triggers within 50 outside combat.
                if (GD.GetTravelPoint(tr.DestID) != null )
                {

                    if (!InCombat() && CheckIfCharNear(tr.ID, 50))
                    {
                        TutoWin.TutoDelay("ChangeMap", 100);
                    }
                    

                    // The travel button needs every living member near the point: within 12, or
                    // within 7 for small points.
                    if ( (!tr.Small && CheckIfAllCharNear(tr.ID, 12)) || (tr.Small && CheckIfAllCharNear(tr.ID, 7)) )
                        {
                            gui.ActivateTravelButton(tr.GetText());
                            if (input.mc1 && gui.ButtonOver == gui.TravelButton.ID)
                            {
                                TravelPoint d = GD.GetTravelPoint(tr.DestID);
                                // TravelTo queues the map load when the destination is on another
                                // map; the return stops the loop so one click fires one point
                                // only.
                                TravelTo(d.pos, GD.GetMap(d.mapID));

                                if(tr.ToInterior && !DiscoveredFastTravelPts.Contains(tr.ID) && CheckIfCharNear(tr.ID, 12) ) 
                                    DiscoveredFastTravelPts.Add(tr.ID);
                                
                                
                                return;
                            }

                        }
                }
            }
        }

        public static void AverageCameraPosition()
        {
            int n = 0;
            campos = new Vector2();
            // Melee members count twice and ranged ones once, pulling the camera toward the front
            // line: melee at (0,0) and ranged at (6,0) give (0*2 + 6) / 3 = (2,0).
            foreach (Actor c in alive)
            {
                if (!c.Ranged)
                {
                    campos += c.pos * 2; n += 2;
                }
                else
                { 
                    campos += c.pos*1; n ++;
                }
            }
            campos /= (float)n;

            // When only part of the living party is selected and the first selected member is more
            // than 18 from that centre, the camera follows the selection instead.
            if (CountSelected()<alive.Count && mt.Distance(FirstSelectedNotDead(true).pos, campos) >18.0f)
            {
                
                CameraFollowFirstSelected();
                return;
            }
            // The look point is raised 1.9 on the y axis above the computed centre.
            GD.cam.lookvec = mt.V2toV3C(campos) + new Vector3(0, 1.9f, 0);
           

        }

        public static Vector2 AveragePartyPosition()
        {
            int n = 0;
            Vector2 v;
            v = new Vector2();
            // Plain mean of the living members' positions, each counted once.
            foreach (Actor c in alive)
            {
                {
                    v += c.pos * 1; n++;
                }
            }
            v /= (float)n;
            return v;
        }

        public static void MakeMeleeRangedLists(bool sel =true)
        {
            ranged.Clear();
            melee.Clear();
            
            foreach (Actor c in chars)
            {

                // sel true keeps only selected members; dead members never enter either list.
                if ( c.selected || !sel)
                {
                    if (!c.Dead)
                    {

                        if (c.Ranged)
                            ranged.Add(c);
                        else
                            melee.Add(c);
                    }
                }
            }
        }

        public static void FindMovementSpots(Vector2 Dest)
        {
            // Sends each selected living member toward a spot in a formation built around the
            // first selected member and turned toward Dest, then stores CombatMovement 1 and
            // SpotDestination for CheckIfCombatPositionReady's second leg.
            if (CountSelected() == 0) return;

            // Local spot: x from mt.rndf(-2.5, 2.5) and y = -(dist2 + rank * zdist) = 6 - 4 *
            // rank, so rank 0 sits at y 6, rank 1 at 2 and rank 2 at -2.
            float distx = 2.5f; float dist2 = -6f; float zdist = 4.0f;
            Vector2 Front = FirstSelectedNotDead(true).pos;
            float aangle = mt.GetAngle(Dest, Front);

            List<Vector2> posit = new List<Vector2>();
            foreach (Actor c in AllSelected())
            {
                Vector2 position;  position = new Vector2();
                Vector2 newpos; newpos = new Vector2();
                position.x = mt.rndf(-distx, distx);
                if (c.pc.CombatRank == -1) c.pc.CombatRank = c.GetCombatRank();
              
                position.y = - ( dist2 + (float)c.pc.CombatRank * zdist);
               
               
                // Up to five passes draw a new x whenever mt.Distance(v, position, 1.3f) holds
                // against a spot already taken, spreading the members; after the fifth pass the
                // last x is kept as it is.
                for (int n = 0; n < 5; n++ )
                foreach (Vector2 v in posit)
                {
                    if (mt.Distance(v, position, 1.3f))
                    {
                        position.x = mt.rndf(-distx, distx); 
                    }
                }

                posit.Add(position);
                // The local spot is rotated by the angle between Dest and Front and moved to
                // Front; a blocked spot is replaced by an accessible point nearby.
                newpos = mt.Rotate(position, new Vector2(), aangle);
                newpos += Front;

                if (!pf.PointAccessible(newpos))
                {
                    newpos = mt.FindAccessibleV2(newpos, 2f, 0.5f);
                }
                c.FindPath(newpos);

                c.Control = false;
            }
             
            CombatMovement = 1;

            SpotDestination = Dest;
        }

        public static void FindMovementSpotsFinal(Vector2 Dest)
        {
            // Builds the same formation as FindMovementSpots with freshly drawn x values, but
            // leaves CombatMovement at 0.
            if (CountSelected() == 0) return;

            float distx = 2.5f; float dist2 = -6f; float zdist = 4.0f;
            Vector2 Front = FirstSelectedNotDead(true).pos;
            float aangle = mt.GetAngle(Dest, Front);

            List<Vector2> posit = new List<Vector2>();
            foreach (Actor c in AllSelected())
            {
                Vector2 position; position = new Vector2();
                Vector2 newpos; newpos = new Vector2();
                position.x = mt.rndf(-distx, distx);
                if (c.pc.CombatRank == -1) c.pc.CombatRank = c.GetCombatRank();

                position.y = -(dist2 + (float)c.pc.CombatRank * zdist);


                for (int n = 0; n < 5; n++)
                    foreach (Vector2 v in posit)
                    {
                        if (mt.Distance(v, position, 1.3f))
                        {
                            position.x = mt.rndf(-distx, distx);
                        }
                    }

                posit.Add(position);
                newpos = mt.Rotate(position, new Vector2(), aangle);
                newpos += Front;

                if (!pf.PointAccessible(newpos))
                {
                    newpos = mt.FindAccessibleV2(newpos, 2f, 0.5f);
                }
                c.FindPath(newpos);

                c.Control = false;
            }

            CombatMovement = 0;

            SpotDestination = Dest;
        }

        public static void CheckIfCombatPositionReady()
        {
            Vector2 Middle;
            Middle = new Vector2();
            foreach (Actor c in AllSelected())
            {
                Middle += c.pos;
                
            }
            // Middle is the mean position of the selected living members.
            Middle /= (float)CountSelected(); 
            bool NowCombatMode = true;
            // While any selected member is still busy (Action not 0) the group waits; an Action of
            // 3 cancels the formation move by setting CombatMovement to 0.
            foreach (Actor c in melee)
            {
                if (c.selected && c.Action != 0)
                {
                    NowCombatMode = false;
                    if (c.Action == 3)
                    {
                        CombatMovement = 0;
                        return;
                    }
                }
            }

            foreach (Actor c in ranged)
            {
                if (c.selected && c.Action != 0)
                {
                    NowCombatMode = false;
                    if (c.Action == 3)
                    {
                        CombatMovement = 0;
                        return;
                    }
                }
            }

            // Once all are idle, each keeps its offset from Middle around SpotDestination: Middle
            // (10,10), a member at (12,8) and destination (50,50) give (52,48). Each gets
            // AdaptSpeed set to the actor GetSlowestChar returns, and CombatMovement becomes 2.
            if (NowCombatMode)
            {
                foreach (Actor c in melee)
                {
                    if (c.selected)
                    {
                        c.AdaptSpeed = GetSlowestChar();

                        Vector2 newpos = SpotDestination + c.pos - Middle;
                        c.FindPath(mt.FindAccessibleV2(newpos, 1f, 0.1f));
                        c.Control = false;
                    }
                }
                foreach (Actor c in ranged)
                {
                    if (c.selected)
                    {
                        c.AdaptSpeed = GetSlowestChar();
                        Vector2 newpos = SpotDestination + c.pos - Middle;
                        c.FindPath(mt.FindAccessibleV2(newpos, 1f, 0.1f));
                        c.Control = false;
                    }
                }
                CombatMovement = 2;
            }
            
        }

        public static void StopMoves()
        {
            foreach (Actor c in chars)
            {
                // Move is set to the current position and the path and target cleared, so nothing
                // resumes the old order.
                c.Action = 0; c.Move = c.pos;
                c.Target = null;
                c.path.Clear();
                c.StopAllAnimations();
            }
        }


        public static void CreateMerchantList()
        {

            // Weapon, armour and item merchants take lists 0, 1 and 2 of
            // GD.gameparams.MerchantsEQLists, so that array needs at least three entries.
            WeaponMerchant = new Merchant(GD.gameparams.MerchantsEQLists[0]);
            WeaponMerchant.MultiLevel = 0.7f;
            ArmorMerchant = new Merchant(GD.gameparams.MerchantsEQLists[1]);
            ArmorMerchant.MultiLevel = 0.7f;
            ItemMerchant = new Merchant(GD.gameparams.MerchantsEQLists[2]);
            ItemMerchant.MultiLevel = 0.4f;
            WeaponMerchant.Restock();
            ArmorMerchant.Restock();
            ItemMerchant.Restock();
        }

        public static void MakeKnownCreaturesList()
        {
            // Each killed band's creature IDs become known; kill IDs with no matching band are
            // skipped.
            foreach (string c in KillsList)
            {
                Band b = GD.GetBand(c);
                if (b != null)
                {
                    foreach (string id in b.creIDs)
                    {
                        if (!KnownCreatures.Contains(id)) KnownCreatures.Add(id);
                    }
                }
            }
        }

        public static void MakeTreasuresList()
        {
            // Replaces the list for the current map and draws only treasures not yet found.
            MapTreasures = new BetterList<Treasure>();
            foreach (Treasure tr in GD.map.Treasures)
            {
                if (!TreasuresFound.Contains(tr.ID))
                {
                    MapTreasures.Add(tr);
                    tr.Draw();
                }
            }
        }

        public static void MakeTravelPointsList()
        {
            // Keeps the adventure's points on the current map whose CheckCondition passes at this
            // moment; a point whose condition changes later appears only after this runs again.
            MapTravelPoints = new BetterList<TravelPoint>();
            foreach (TravelPoint tr in GD.adventure.TravelPoints)
            {
                if (tr.mapID == GD.map.ID && tr.CheckCondition())
                {
                    MapTravelPoints.Add(tr);
                    tr.Draw();
                }
            }
        }
        public static void MakeAliveList()
        {
            alive.Clear();
            foreach (Actor c in chars)
            {
                if (!c.Dead)
                {
                    alive.Add(c);
                    
                }
            }
        }

        public static void AddKnownCreature(Creature cre)
        {

            if (!KnownCreatures.Contains(cre.ID))
            {
                KnownCreatures.Add(cre.ID);
            }
        }

        public static bool IsQuestTaken(Quest q)
        {
            if (QuestsList.Contains(q.ID) || QuestsCompletedList.Contains(q.ID) || QuestsOverList.Contains(q.ID)) return true;
            return false;
        }
        public static bool IsQuestTaken(string id)
        {
            if (QuestsList.Contains(id) || QuestsCompletedList.Contains(id) || QuestsOverList.Contains(id)) return true;
            return false;
        }

        public static void CheckIfNewQuestInRange()
        {
            // No quest is offered while any window is open.
            if (gui.AnyWindowVisible()) return;
            string remove = string.Empty;
            foreach (string s in QuestsNotTakenList)
            {
                Quest q = GD.GetQuest(s);
                // Offered when a living member is within 4 of the giver script's object and no
                // title text is showing; at most one quest is taken per call, and its ID leaves
                // QuestsNotTakenList after the loop.
                if (CheckIfCharNear(q.GiverScript.ObjectID, 4) && gui.TitleTextsList.size == 0)
                {
                    new GuiTitleText("NEW QUEST!",200,400, col.orange);
                    new GuiTitleText(q.Name, 400, 400, col.lightgrey);
                    GuiTitleText gt= new GuiTitleText("Press J to view quest details", 500, 400, col.orange);
                    gt.label.FontSize = 26;

                    remove = q.ID;
                    QuestsList.Add(q.ID);
                    JournalWin.Update();
                    GD.MakeQuestObjectivesCheckList();
                    break;
                }
            }
            if (remove != string.Empty) QuestsNotTakenList.Remove(remove);
        }

        public static void CheckQuestFindObjectives()
        {
            foreach (string s in FindObjectivesCheckList)
            {
                // Any living member within 4 of an objective's ID completes it, after which the
                // check list is rebuilt.
                if (CheckIfCharNear(s, 4))
                {
                    CompleteQuestObjective(s);
                    GD.MakeQuestObjectivesCheckList();
                }
            }
        }

        public static void CheckQuestKillObjectives(string ID)
        {
        }

        public static void CompleteQuestObjective(string ID)
        {
        }
       

        public static void TakeQuest(string id)
        {
            Quest q = GD.GetQuest(id);
            string remove = string.Empty;
            // The giver script ends even when the quest was already taken; only a quest not yet
            // taken is announced and added to QuestsList.
            if(q != null && q.GiverScript!=null)
            {
                q.GiverScript.Over = true;
                EndedScripts.Add(q.GiverScript.ID);
            }

            if (q != null) Debug.Log("Quest Found! " + q.Name); else Debug.Log("Quest Not Found! ");
            if (q != null && !IsQuestTaken(q))
            {
                new GuiTitleText("NEW QUEST!", 200, 400, col.orange);
                new GuiTitleText(q.Name, 400, 400, col.lightblue);
                GuiTitleText gt = new GuiTitleText("Press J to view quest details", 500, 400, col.orange);
                gt.label.FontSize = 26;

                remove = q.ID;
                QuestsList.Add(q.ID);
                JournalWin.Update();
                GD.MakeQuestObjectivesCheckList();
            }
            if (remove != string.Empty) QuestsNotTakenList.Remove(remove);
           
        }

        public static void CompleteQuest(string id)
        {
            // id must name a quest with both a giver and a success script; both scripts end, and
            // the quest moves from the active or completed list to QuestsOverList.
            Quest q = GD.GetQuest(id);
            new GuiTitleText("Quest Completed!", 350, 200, col.red, "Win");
            new GuiTitleText(q.Name, 600, 200, col.lightblue);
            q.GiverScript.Over = true;
            EndedScripts.Add(q.GiverScript.ID);

            q.SuccessScript.Over = true;
            EndedScripts.Add(q.SuccessScript.ID);

            QuestsList.Remove(id);
            QuestsCompletedList.Remove(id);
            QuestsOverList.Add(id);
        }

        /// <summary>
        /// 1-based slot of a, or 0 when a isn't in chars.
        /// </summary>
        public static int GetPos(Actor a)
        {
            int n = 0;
            foreach (Actor c in chars)
            {
                n++;
                if (a == c) return n;
            }
            return 0;
        }

        /// <summary>
        /// pos is 1-based; 0 or a value past the party size gives null.
        /// </summary>
        public static Actor GetActor(int pos)
        {
            int n = 0;
            foreach (Actor c in chars)
            {
                n++;
                if (n == pos) return c;
            }
            return null;
        }

        /// <summary>
        /// Highest LevelXP in the party, 0 for an empty party.
        /// </summary>
        public static int BestLevel()
        {
            int l = 0;
            foreach (Actor c in chars)
            {
                if (c.pc.LevelXP > l) l = c.pc.LevelXP;
            }
            return l;
        }

        public static int AverageLevel()
        {
            float l = 0;
            foreach (Actor c in chars)
            {
                l += c.pc.LevelXP;
            }
            l = mt.RoundNearest( l / chars.Count, 1);
            return (int)l;
        }

        public static bool AllDead()
        {
            foreach (Actor c in chars)
            {
                if (!c.Dead) return false;
            }
            return true;
        }

        public static bool InCombat()
        {
            foreach (Actor a in CD.ActiveList)
            {
                // True when any living actor in CD.ActiveList has a target and Action 2 or 3, on
                // whichever side it fights.
                if (!a.Dead && (a.Action == 2 || a.Action == 3) && a.Target!=null) return true;
            }
            return false;
        }

        public static Actor GetLeader()
        {
            // The 'leader' adventure var holds a 1-based slot; without it the first member leads.
            if (Var.GetPartyAdventureVar("leader") == null) return GetActor(1);
            int i = Var.GetPartyAdventureVar("leader").value;
            return GetActor(i);
            
        }
        public static Actor GetSceneRank(int p)
        {
                return GetActor(p);
        }

        public static int GetResurrectionCost ()
        {
            int t = 0;
            foreach (Actor c in chars)
            {
                // Each dead member adds the LifeOrb price scaled by GetItemValueMultiplier and
                // 1.3, cut to an int per member: price 100 at multiplier 1.2 gives about 156 each.
                if (c.Dead) t+=(int)(AllEquipments.GetEquipmentModel("LifeOrb").SilverValue * GetItemValueMultiplier()*1.3f);
            }
            return t;
        }

        public static bool CheckIfAllCharNear(string s, float dist)
        {
            Vector2 p; p = new Vector2();
            bool found = false;

            // The ID of the current map counts as near for everyone.
            if (s == GD.map.ID) return true; //Current map

            // The ID's prefix picks what it names: CHA a map character, LOC a location, UNIT a
            // unit, TRAV a travel point on this map. An ID with no match gives false.
            if (s.StartsWith("CHA"))
            {
                Char c = GD.GetCharInMap(s, null);
                if (c != null) { p = c.pos; found = true; }
            }

            if (s.StartsWith("LOC"))
            {
                Location lo = GD.GetLocation(s, GD.map);
                // A location replaces dist with its own size.
                if (lo != null) { p = lo.pos; dist = lo.size; found = true; }
            }
            if (s.StartsWith("UNIT"))
            {
                Unit u = GD.GetUnit(s);
                if (u != null) { p = u.pos;  found = true; }
            }
            if (s.StartsWith("TRAV"))
            {
                TravelPoint t = GD.GetTravelPoint(s);
                if (t != null  && t.mapID == GD.map.ID ) { p = t.pos;  found = true; }
            }

            if (!found) return false;

            // Fails on the first living member farther than dist; a distance equal to dist still
            // counts as near, and with no living members the result is true.
            foreach (Actor c in alive)
            {
                if (mt.Distance(c.pos, p) > dist) return false;
            }

            return true;
        }
        public static bool CheckIfCharNear(string s, float dist)
        {
            Vector2 p; p = new Vector2();
            bool found = false;

            if (s == GD.map.ID) return true; //Current map

            if (s.StartsWith("CHA"))
            {
                Char c = GD.GetCharInMap(s, null);
                // Unlike CheckIfAllCharNear, a map character with an actor is measured at the
                // actor's position.
                if (c != null) { if (c.actor != null) p = c.actor.pos; else p = c.pos; found = true; }
            }

            if (s.StartsWith("LOC"))
            {
                Location lo = GD.GetLocation(s, GD.map);
                if (lo != null) { p = lo.pos; dist = lo.size; found = true; }
            }
            if (s.StartsWith("UNIT"))
            {
                Unit u = GD.GetUnit(s);
                if (u != null) { p = u.pos; found = true; }
            }
            if (s.StartsWith("TRAV"))
            {
                TravelPoint t = GD.GetTravelPoint(s);
                if (t != null && t.mapID == GD.map.ID) { p = t.pos; found = true; }
            }

            if (!found) return false;
            
            // True for the first living member strictly closer than dist.
            foreach (Actor c in alive)
            {
                if (mt.Distance(c.pos, p) < dist) return true;
            }

            return false;
        }

        public static int CountSelected()
        {
            int n = 0;
            foreach (Actor c in chars)
            {
                if (!c.Dead && c.selected)
                {
                    n++;
                }
            }
            return n;
        }

        public static Actor GetSlowestChar()
        {
            // Only speeds below 100 count; the result is null when no member is slower than that.
            float speed = 100.0f;
            Actor slow=null;
            foreach (Actor c in chars)
            {
                if (c.MoveSpeed < speed)
                {
                    slow = c;
                    speed = c.MoveSpeed;
                }
            }
            return slow;
        }

        /// <summary>
        /// The actor at the 1-based CreateChar slot; a CreateChar of 0 or below falls back to the
        /// first member.
        /// </summary>
        public static Actor Created()
        {
            if (CreateChar > 0)
            {
                return chars[CreateChar-1];
            }
            return chars[0];
        }

        public static bool PartyVisible(Actor a)
        {
            // Party members always count as visible; anyone else needs a living member who CanSee
            // them and must not be Buried.
            if (chars.Contains(a)) return true;
            foreach (Actor c in chars)
            {
                if (!c.Dead && !a.Buried && c.CanSee(a)) return true;
            }
            return false;
        }
        public static bool PartyVisible(Vector2 v)
        {
            foreach (Actor c in chars)
            {
                if (!c.Dead && c.CanSee(v)) return true;
            }
            return false;
        }

        public static bool KnownCreature(int g, int c)
        {
            if (KnownCreatures.Contains(GD.campaign.CreaturesLists[g].CreaturesID[c]))
                return true;
            return false;
        }

        public static bool KnownGroup(CreaturesList gr)
        {
            foreach (string s in gr.CreaturesID)
            {
                if (KnownCreatures.Contains(s)) return true;
            }
            return false;
        }

        #region inventory
        public static void StackItem(equip eqp,int pos)
        {
           
            if (inventory[pos] == null) return;

            // Merges only into a slot holding the same name, up to MaxStack: a slot of 8 plus an
            // incoming 5 with MaxStack 10 leaves the slot at 10 and 3 in eqp for the next slot.
            if (inventory[pos].name == eqp.name)
            {
                if (inventory[pos].Number + eqp.Number <= eqp.model.item.MaxStack)
                {
                    inventory[pos].Number += eqp.Number;
                    eqp.Number = 0;
                }
                else
                {
                    eqp.Number -= (eqp.model.item.MaxStack - inventory[pos].Number);
                    inventory[pos].Number = eqp.model.item.MaxStack;

                }
            }
        }

        public static bool ConsumeItem(string Name)
        {
            for (int n = 0; n < 100; n++)
            {
                // Takes one unit from the first slot with that name; a slot that reaches 0 is
                // emptied. Returns false when no such slot is found.
                if (inventory[n] != null && inventory[n].name == Name && inventory[n].Number > 0)
                {
                    inventory[n].Number--;

                    if (inventory[n].Number <= 0)
                    {
                        inventory[n] = null;
                        InventoryWin.Update();
                    }
                    ItemsBarWin.Update();
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Sums counts across all slots, since one item may be split into several stacks.
        /// </summary>
        public static int CountItems(string Name)
        {
            int n = 0;
            for (int c = 0; c < 100; c++)
            {
                if (inventory[c] != null && inventory[c].name == Name)
                {
                    n += inventory[c].Number;
                }
            }
            return n;
        }

        public static void ClearInventory()
        {
            for (int aa = 0; aa < 100; aa++)
            {
                inventory[aa] = null;
            }
        }
        public static void WriteInventory(StreamWriter file)
        {
            // Each filled slot is written as its index line followed by what WriteEquip writes;
            // 'Close' ends the section.
            for (int n = 0; n < 100; n++)
            {
                if (inventory[n] != null)
                {
                    file.WriteLine(n);
                    inventory[n].WriteEquip(file);
                }
            }
            file.WriteLine("Close");
        }
      

        public static void ReadInventory(StreamReader file)
        {
            // Reads pairs of index and equip until 'Close'; equip(file) must take exactly the
            // lines WriteEquip wrote, or the next index is misread.
            ClearInventory();
            string line; 
            int pos=0; bool EOF = false;
            while (!EOF)
            {
                line = file.ReadLine();

                if (line == "Close") { EOF = true; pos = -1; }
                else
                { pos = int.Parse(line); }
                if (pos > -1)
                {
                    inventory[pos] = new equip(file); 
                }
            }
        }


        public static void AddToInventory(equip eqp, int pos = -1)
        {
          
            if (eqp == null) return;
            // Adding an equip whose model names an achievement completes that achievement.
            if (eqp.model.Achievement != null && eqp.model.Achievement != string.Empty)
            {
                GD.GetAchievement(eqp.model.Achievement).Success();
            }

            // Items without a set slot are first spread over matching stacks; if all units fit,
            // nothing else is placed.
            if (eqp.IsItem() && pos == -1)
            {
                for (int n = 0; n < 100; n++)
                {
                    StackItem(eqp, n); if (eqp.Number == 0) { InventoryWin.Update(); ItemsBarWin.Update(); return; }
                }
            }

            // An explicit slot is overwritten, whatever it held.
            if (pos >= 0)
            {
                inventory[pos] = eqp;
                InventoryWin.Update();
                ItemsBarWin.Update();
                
                return;
            }

            // Otherwise the first empty slot takes what is left; with all 100 slots filled the
            // equip isn't stored.
            for (int n = 0; n < 100; n++)
            {
                if (inventory[n] == null)
                {
                    inventory[n] = eqp;
                    InventoryWin.Update();
                    ItemsBarWin.Update();
                    return;
                }
            }
        }

        static public float GetItemValueMultiplier(int lv = 0)
        {
            // lv 0 means the party's best level. The result is 1 plus 0.1 for each level above 1:
            // level 5 gives about 1.4, and levels of 1 or lower give 1.
            if (lv == 0) lv=BestLevel();

            float res = 1.0f;
            for (int n = 1; n < lv; n++)
            {
                res += 0.1f;
            }
            return res;
        }

        public static int GetInventoryLowestLevel(int typ)
        {
            // 100 is the none-found mark and is returned as -1; only slots 0 to 69 are searched.
            int lev = 100;
            for (int n = 0; n < 70; n++)
            {
                if (inventory[n] != null && inventory[n].model.type == typ && inventory[n].TotalLevel < lev)
                    lev = inventory[n].TotalLevel;
            }
            if (lev == 100) lev = -1;
            return lev;
        }

        /// <summary>
        /// Matches either the model's Name or its GroupName, so a group name finds any item of that
        /// group.
        /// </summary>
        public static bool InventoryHasItem(string name)
        {
       
            for (int n = 0; n < 100; n++)
            {
                if (inventory[n] != null && inventory[n].model.Name == name)
                {
                    return true;
                }
                if (inventory[n] != null && inventory[n].model.GroupName == name)
                {
                    return true;
                }
            }
            return false;
        }

        public static bool HasPartySkill(string name)
        {
            foreach (string s in PartySkills)
            {
                // The comparison ignores case and spaces: 'Fast Travel' matches 'fasttravel'.
                if (s.ToLower().Replace(" ",string.Empty) == name.ToLower().Replace( " ", string.Empty))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// The level is 1 when the skill is held and 0 otherwise.
        /// </summary>
        public static int GetPartySkillLevel(string name)
        {
            foreach (string s in PartySkills)
            {
                if (s.ToLower().Replace(" ", string.Empty) == name.ToLower().Replace(" ", string.Empty))
                {
                    return 1;
                }
            }
            return 0;
        }
        #endregion

        #region selectmove
        //selecting
        public static Actor FirstSelectedNotDead(bool first)
        {
            // Null for an empty party; with first true and no living member selected, chars[0] is
            // returned even if dead.
            if (chars.Count == 0) return null;
            foreach (Actor c in chars)
            {
                if (c.selected && !c.Dead) return c;
            }
            if (first) return chars[0];
            return null;
        }
        /// <summary>
        /// Counts dead members as well, and falls back to chars[0].
        /// </summary>
        public static Actor FirstSelected()
        {
            if (chars.Count == 0) return null;
            foreach (Actor c in chars)
            {
                if (c.selected) return c;
            }
            return chars[0];
        }

        public static List<Actor> AllSelected()
        {
            List<Actor> acs = new List<Actor>();
            // An empty party gives null rather than an empty list; otherwise the living selected
            // members in slot order.
            if (chars.Count == 0) return null;
            foreach (Actor c in chars)
            {
                if (c.selected && !c.Dead) acs.Add(c);
            }
              return acs;
        }
        public static void SelectOnly(int pos)
        {
            // pos is 1-based and must not exceed Number; nothing changes while GD.ActiveSelection
            // is off. On the party creation screen the chosen slot also becomes CreateChar.
            if (Number < pos) return;
            if (GD.ActiveSelection)
            {
                UnselectAll(); Select(chars[pos - 1]); UpdateWinsFromSelection();
                if (PartyCreateInterface.Visible()) CreateChar = pos;
            }
            
        }
        public static void Select(Actor a)
        {
            if (GD.ActiveSelection)
            {
                a.selected = true;
            }
        }
        public static void XSelect(int pos)
        {
            if (Number < pos) return;
            if (GD.ActiveSelection)
            {
                // Toggles the slot's selection; a member that becomes selected is shown in the
                // stats window.
                GetActor(pos).selected =  !GetActor(pos).selected;
                if (GetActor(pos).selected)  StatsWin.ShownActor=chars[pos - 1];
                if(CharCustomWin.Visible())
                    CharCustomWin.RemakeImage = true;
                UpdateCharWins();
            }
        }

        public static void XSelect(Actor a)
        {
            if (GD.ActiveSelection)
            {
                a.selected = !a.selected;
                if (a.selected) StatsWin.ShownActor = a;
                if (CharCustomWin.Visible())
                    CharCustomWin.RemakeImage = true;
                UpdateCharWins();
            }
        }

        public static void UnselectAll(bool update = true)
        {
            if (GD.ActiveSelection)
            {
                foreach (Actor c in chars)
                {
                    c.selected = false;
                }
                if (update) UpdateCharWins();
            }
        }

        public static void SelectAll(bool update = true)
        {
                // Unlike UnselectAll, this doesn't check GD.ActiveSelection.
                foreach (Actor c in chars)
                {
                    c.selected = true;
                }
                if (update) UpdateCharWins();
        }

        public static void UpdateWinsFromSelection()
        {
            // With the customisation window open, the first selected member's model and portrait
            // are remade.
            if (CharCustomWin.Visible())
            {
                FirstSelected().MakeCharacterAndPortrait();
                CharCustomWin.RemakeImage = true;
                CharCustomWin.Update();
            }

            UpdateCharWins();
        }
        #endregion

        public static void CameraFollowFirstSelected()
        {
            // Follows the first living selected member, else the first living member, else
            // chars[0].
            foreach (Actor c in chars)
            {
                if (c.selected && !c.Dead)
                {
                    c.CameraFollow();
                    return;
                }
            }
            if (alive.Count > 0)
            {
                alive[0].CameraFollow();
            }
            else chars[0].CameraFollow();
        }

        public static void ResetExplored()
        {
            // Marks every cell in the first expixels rows and columns unexplored and redraws the
            // mask.
            for (int x = 0; x < expixels; x++)
            {
                for (int y = 0; y < expixels; y++)
                {
                    Explored[x,y] = false;
                }
            }
           
            MakeExploredImage();
           
        }

        public static void SaveExplored()
        {
            // Needs a map and a mask texture; the grid is drawn into the texture first so the PNG
            // matches the current Explored state, and the file <SaveName>_<map ID>.exp is the one
            // ReadExploredImage looks for.
            if (GD.map == null || MapWin.mapmask.texture == null) return;
            
            MakeExploredImage();
            if (MapWin.mapmask.texture == null) return;
            

            byte[] imageBytes = MapWin.mapmask.texture.EncodeToPNG();
            
            File.WriteAllBytes(Dir.SAVES + SaveName + "_" + GD.map.ID + ".exp", imageBytes);
        }
       static public void CopyExplored(string oldsavename)
        {
            DirectoryInfo dir = new DirectoryInfo(Dir.SAVES);
            FileInfo[] files = dir.GetFiles();
            foreach (FileInfo f in files)
            {
                string s = f.Name;
                // Copies the old save's .exp files to the same names under the current SaveName,
                // skipping any that already exist; only names holding '<old>_MAP' and '.exp' and
                // not '.meta' qualify.
                if (s.Contains(oldsavename + "_MAP") && s.Contains(".exp") && !s.Contains(".meta")
                    && !File.Exists(f.FullName.Replace(oldsavename, SaveName)))
                {
                    File.Copy(f.FullName, f.FullName.Replace(oldsavename, SaveName));
                }
            }
        }

        public static void EraseExplored()
        {
            DirectoryInfo dir = new DirectoryInfo(Dir.SAVES);
            FileInfo[] files = dir.GetFiles();
            foreach (FileInfo f in files)
            {
                string s = f.Name;
                // Any .exp file whose name contains SaveName is deleted.
                if (s.Contains(SaveName) && s.Contains(".exp") && !s.Contains(".meta") )
                {
                    File.Delete(f.FullName);
                }
            }
        }
        
        static public void MakeExploredImage()
        {
            Texture2D exptex= MapWin.mapmask.texture;
            if (exptex == null) return;
          
                for (int y = 0; y < expixels; y++)
                {
                    for (int x = 0; x < expixels; x++)
                    {
                        // Row-major index: cell (5, 2) is pixel 2 * 128 + 5 = 261. Explored cells
                        // get alpha 0 and the rest alpha 255.
                        int n = y * expixels + x;
                        if (Explored[x, y])
                                    MaskColors[n] = new Color32(0, 0, 0, 0);
                        else
                                MaskColors[n] = new Color32(0, 0, 0, 255);

                    }
                }
            exptex.SetPixels32(MaskColors);
            exptex.Apply();
            // The same texture goes to the minimap and into exploretex, so one redraw updates all
            // three.
            MinimapWin.mapmask.texture = exptex;
            exploretex = exptex;

        }

        static public void ReadExploredImage()
        {
            string path = Dir.SAVES + SaveName + "_" + GD.map.ID + ".exp";
            Debug.Log("Loading explored " + path);
            if (File.Exists(path))
            {
                WWW www = new WWW("file://" + path); 
                Debug.Log("Found");
                // When a saved .exp exists its PNG replaces the mask texture; otherwise the
                // texture's current pixels are used.
                MapWin.mapmask.texture.LoadImage(File.ReadAllBytes(path));
                          
               
            }

            MaskColors=MapWin.mapmask.texture.GetPixels32(0);

                for (int y = 0; y < expixels; y++)
                {
                    for (int x = 0; x < expixels; x++)
                    {
                        int n = y * expixels + x;
                        // Alpha above 128 reads as unexplored, the inverse of MakeExploredImage's
                        // 0 and 255; the image is then redrawn from the grid.
                        if (MaskColors[n].a >128) 
                        Explored[x, y] = false;
                        else 
                               Explored[x, y] = true;
                        
                    }
                }
                MakeExploredImage();
        }

        static public Vector2 CenterExplored(int x, int y)
        {
            // Centre of a 2-unit cell: cell (3, 4) is at (7, 9).
            return new Vector2(x * 2 + 1, y * 2 + 1);
        }
        static public void CheckExploreMap()
        {
            foreach (Actor c in chars)
            {
                // The member's cell is its position divided by exdist and cut to an int: with
                // exdist 2, position (20.5, 7) is cell (10, 3).
                int xpos = (int) (c.pos.x / exdist);
                int ypos = (int)(c.pos.y / exdist);
                int extrad = 32;
                // A square of 34 cells each way is scanned and cells outside 0 to 128 are skipped;
                // a cell is marked when mt.Distance from the member to its centre is under extrad,
                // in world units. Marks are never cleared here.
                for (int x = xpos - extrad-2; x <= xpos + extrad+2; x++)
                {
                    for (int y = ypos - extrad-2; y <= ypos + extrad+2; y++)
                    {
                        if (x < 0 || x > 128 || y < 0 || y > 128) continue;
                        else
                        if (!Explored[x, y] && mt.Distance(c.pos, CenterExplored(x, y)) < extrad)
                        {
                            Explored[x, y] = true;
                        }
                    }
                }
            }
            // The mask is redrawn once, after all members are processed.
            MakeExploredImage();
        }
    }
}
