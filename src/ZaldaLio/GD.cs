/*
 * Holds the game's global state as static fields (scene objects, the loaded campaign, adventure
 * and map, lookup lists and level tables) together with the routines that fill, save and clear it.
 * init runs once: it builds the level tables and static lists, binds Unity scene objects, defines
 * classes and spells, scans data folders and GD.data, then loads the user profile. LoadCampaign
 * and LoadAdventure fill campaign and adventure from disk, InitiateGamePlay starts play,
 * DrawAllGame builds the current map's objects and QuitAdventure clears adventure and map. Most
 * Get methods are linear searches that return the first match or null, and they need adventure,
 * campaign or map to be set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Xml.Linq;
using System.Text;
using UnityEngine;
using Vectrosity;
 
namespace ZaldaLio
{
	/// <summary>
	/// All members are static, so a value set during one adventure stays until some method
	/// overwrites it; QuitAdventure resets map, adventure and GameMode, and LoadCampaign replaces
	/// Adventures and the campaign's creature data.
	/// </summary>
	public static class GD
	{
		public static bool Initiated, PartyCreated, CombatFeedback, SaveIsSent, SceneMode, gamestarted, LoadingGame, FadeToBlack, Fading, endprog, UltraFastMode, FastMode, LoadingMap, UserInterface;
		public static GameObject linesGO, WaterPlane, portraitGO, portraitGOchar, GPGO, CreaturesGO, PartyGO, BandsGO, UnitsGO, TreesGO, RocksGO, BigRocksGO, WatersGO, LocationsGO, VegGO, InteriorsGO, PaintablesGO, CombinedGO;
		/// <summary>
		/// Set to 1 by InitiateGamePlay and back to 0 by QuitAdventure.
		/// </summary>
		public static int GameMode = 0;
		public static GlobalUnitLists Gunitslist;
		public static GameParameters gameparams;
		public static Campaign campaign;
		public static Adventure adventure;
		/// <summary>
		/// Map currently in play; QuitAdventure sets it to null, and GetUnit(string),
		/// GetLocationsList(), GetWaterPlane and GetWaterPoint read its members directly, so they
		/// need a loaded map.
		/// </summary>
		public static Map map;
		public static Vector2 travelpos;
		public static UserProfile user;
		public static TerrainData TerData;
		public static Cam cam;
		public static Sound MenuMusic, CombatMusic, AmbianceLoop, PartyCreationMusic;
		public static VectorLine vecline;
		public static Merchant CurrentMerchant;
		public static Reward CurrentReward;
		public static Quest CurrentQuest;
		public static EquipList RandomTreasure;
		public static bool CombatMode = false, PlayingTutorial = false;
		public static Map MapToLoad = null;
		/// <summary>
		/// CheckUnitsUsed adds to this set and does not clear it, so names gathered in earlier
		/// calls stay for later ones.
		/// </summary>
		public static BetterList<string> unitsused = new BetterList<string>();
		
		public static BetterList<Campaign> Campaigns = new BetterList<Campaign>();
		public static BetterList<Adventure> Adventures = new BetterList<Adventure>();
		public static BetterList<Color> colorsCre = new BetterList<Color>();
		public static BetterList<Color> colorsVeg = new BetterList<Color>();
		public static BetterList<Color> colorsInt = new BetterList<Color>();
		public static BetterList<Color> colorsPar = new BetterList<Color>();
		public static BetterList<Brush> BrushList = new BetterList<Brush>();
		public static BetterList<Script> MapScripts = new BetterList<Script>();
		public static BetterList<Script> MapBlockedScripts = new BetterList<Script>();
		public static BetterList<Script> GlobalScripts = new BetterList<Script>();
		public static BetterList<Noise> NoiseList = new BetterList<Noise>();
		public static BetterList<Class> charclass = new BetterList<Class>();
		public static BetterList<Merchant> MerchantsList = new BetterList<Merchant>();
		public static BetterList<MapParameters> MapParams = new BetterList<MapParameters>();
		public static BetterList<InteriorStyle> IntStyles = new BetterList<InteriorStyle>();
		public static BetterList<Paintable> Paintables = new BetterList<Paintable>();
		public static BetterList<GPList> GPLists = new BetterList<GPList>();
		public static BetterList<GameObject> DestroyList = new BetterList<GameObject>();
		public static BetterList<TransparentBlockSight> TBSlist = new BetterList<TransparentBlockSight>();
		public static BetterList<TransparentBlockSight> TBSlistTemp = new BetterList<TransparentBlockSight>();
		/// <summary>
		/// Every ID handed out by GenerateID; new candidates are checked against it to avoid
		/// repeats.
		/// </summary>
		public static BetterList<string> UsedID = new BetterList<string>();
		/// <summary>
		/// Cumulative XP per level, filled by InitWoCData for indexes 2 to 29; indexes 0, 1 and 30
		/// to 100 stay 0.
		/// </summary>
		public static int[] XpForLevel = new int[101];
		public static int[] StatPts = new int[101];
		public static int[] StatTrain = new int[101];
		public static GameObject[,] PaintableParent = new GameObject[8, 8];
		public static bool ActiveSpells = true, ActivePause = true, ActivePotions = true, ActiveWindows = true, ActiveTreasures = true, ActiveAutoSpells = true, ActiveSelection = true;
		/// <summary>
		/// -1 turns off the staged tutorials in CheckTutorials; a value n of 0 or more enables
		/// every stage from 0 up to n.
		/// </summary>
		public static int tuto = -1;
		public static bool ContinueAdventure = false;
		public static string LoadingAdventure = null;
		public static int RestStep = 0;
        public static float LightLevel = -1; //used for time change



		//UNITS USED
		
		public static void CheckUnitsUsed()
		{
			// First pass: collect each model name used by a unit on any map of the loaded
			// adventure, so adventure must be set.
			foreach(Map m in adventure.maps) {
				foreach(Unit u in m.Units) {
					if(!unitsused.Contains(u.ModelName)) { unitsused.Add(u.ModelName); };
				}
			}

			// Second pass: for each unit list, count prefabs whose name is not in unitsused and
			// pass each one to mt.d.
			foreach (UnitNamesList l in Gunitslist.lists) {
				mt.d("*********************************************************  "+l.name+"  *********************************************************");
				int num = 0;
				foreach(GameObject u in l.listGO) {
					if(!unitsused.Contains(u.name)) {
						mt.d("Unit unused: "+u.name);
						num++;
					}
				}

				// When no prefab of the list matched, the banner goes to mt.d; an empty list also
				// gets it, since 0 equals a count of 0.
				if(num == l.listGO.Count) {
					mt.d("--------------");
					mt.d("--------------");
					mt.d("--------------");
					mt.d("!!!!!!-------------------------------------------------------            LIST UNUSED            ------------------------------------------------------!!!!!!!!!!!!!!!!!!");
					mt.d("--------------");
					mt.d("--------------");
					mt.d("--------------");
				}
			}
		}
			
		//INIT
		
		public static void init()
		{
			// Initiated is set only after the last step, so an exception part way leaves it false
			// and a later call starts again from the first step.
			if(Initiated)
				return;

			// Order matters: Dir.init inside InitWoCData comes before LoadGameData reads Dir
			// paths, and InitUnityData sets gameparams and cam before the later steps run.
			InitWoCData();
			InitUnityData();
			InitWoCData2();
			LoadGameData();
			user = new UserProfile();
			user.Load();

			Initiated = true;
		}
		
		//INIT 1 --------------------------------
		
		public static void InitWoCData()
		{
			Dir.init();
			stat.init();
			AllEquipments.init();
			time.init();
			Skill.MakeSkillsList();
			ED.MakePartsLists();
			
			// XP table: XPa grows by a at each level (i%1 is 0 for every i), a doubles when i+2 is
			// a multiple of 4, num sums the XPa values and each level adds num to the previous
			// total. Trace: i=2 gives XPa 2000, a 500, total 2000; i=3 gives XPa 2500, num 4500,
			// total 6500; i=4 total 14000; i=5 total 25000; i=6 doubles a to 1000 and gives total
			// 40000.
			int num = 0;
			int XPa = 1750;
			int a = 250;
			for(int i=2; i<30; i++) {
				if(i%1 == 0) {
					XPa += a;
				}
				
				if((i+2)%4 == 0) {
					a *= 2;
				}
				num += XPa;
				XpForLevel[i] = XpForLevel[i-1]+num;
				mt.d("LEVEL "+i+" :  "+XpForLevel[i]+" XP           AUG = "+num+"  "+XPa+"   "+a);
			}

			// StatPts[i] adds i plus a bonus that drops with level: 3 up to 6, 2 for 7 to 10, 1
			// for 11 to 14, 0 for 15 to 18, -1 from 19 to 30. Starting at 1: [1]=5, [2]=10,
			// [3]=16, [6]=40, [7]=49. StatTrain holds i(i+1)/2, e.g. [4]=10; both stay 0 above
			// index 30.
			StatPts[0] = 1;

			for(int i=1; i<31; i++) {
				int add = 3;
				if(i <= 6) {
					add = 3;
				}
				if(i > 6) {
					add = 2;
				}
				if(i > 10) {
					add = 1;
				}
				if(i > 14) {
					add = 0;
				}
				if(i > 18) {
					add = -1;
				}
				StatPts[i] = StatPts[i-1]+add+i;


				StatTrain[i] = StatTrain[i-1]+i;
			}

			ColorSpell.LoadList();
			EffectType.MakeList();
			Tutorial.MakeList();
        }
		
		//INIT 2 (unity objects) -----------------------------

		public static void InitUnityData()
		{
			// Needs an object tagged GameParameters in the loaded scene; with none, the lookup
			// yields null and GetComponent on it throws.
			gameparams = GameObject.FindGameObjectWithTag("GameParameters").GetComponent<GameParameters>();
			portraitGO = GameObject.Find("portraitpos");
			TerData = gameparams.MapTerrain.GetComponent<Terrain>().terrainData;
			cam = new Cam(new Vector3(120, 0, 120), 0, 45, 230, 35, 1, GameObject.Find("MainCamera").GetComponent<Camera>());
			gameparams.CharPictureCam.GetComponent<Camera>().enabled = false;


			GameObject go = GameObject.Find("LinksLines");
			// LinksLines may be absent, hence the null check; InitiateGamePlay destroys it later.
			if(go != null) go.SetActive(false);

			Gunitslist = gameparams.gameObject.GetComponent<GlobalUnitLists>();

			// Null when gameparams.EquipLists has no list named Equipments.
			RandomTreasure = GetEquipList("Equipments");
			CD.MakeTargetBase();
		}


		//INIT 3 ------------------------------

		public static void InitWoCData2()
		{
			Nature.init(); //DEFINING ORDER OF NATURE;
			MakeClasses();
			Spell.LoadList();
		}
		
		//LOAD MENU INFOS
		
		public static void LoadGameData()
		{
			// Each subfolder of Dir.CAMPAIGNS becomes one Campaign; all lists here are appended
			// to, not cleared, so they rely on init calling this once.
			DirectoryInfo d = new DirectoryInfo(Dir.CAMPAIGNS);
			DirectoryInfo[] Fis = d.GetDirectories();
			foreach (DirectoryInfo f in Fis) {
				string name = f.Name;
				Campaigns.Add(new Campaign(f.Name));
			}
			
			// d is reassigned inside the loop, but Fis was read beforehand, so the outer loop
			// still visits every map-parameter folder.
			d = new DirectoryInfo(Dir.MAPPARAMS);
			Fis = d.GetDirectories();
			foreach (DirectoryInfo f in Fis) {
				string name = f.Name;
				MapParameters mp = new MapParameters(f.Name);
				MapParams.Add(mp);
				d = new DirectoryInfo(Dir.MAPPARAMS+f.Name+"/");
				FileInfo[] finfo = d.GetFiles();
				foreach (FileInfo fi in finfo) {
					name = fi.Name;
					// Substring tests: a name holding .terstyle counts unless it also holds .meta,
					// which skips Unity's sidecar files.
					if(name.Contains(".terstyle") && !name.Contains(".meta")) {
						mp.TerStyles.Add(new TerrainStyle(fi.Name, mp.Name));
					}
				}
			}
			
			
			d = new DirectoryInfo(Dir.GAMEDATA);
			FileInfo[] file = d.GetFiles();
			foreach (FileInfo f in file) {
				string name = f.Name;
				if(name.Contains(".paint") && !name.Contains(".meta")) {
					Paintables.Add(new Paintable(f.Name));
				}
			}
			
			foreach (FileInfo f in file) {
				string name = f.Name;
				if(name.Contains(".inter") && !name.Contains(".meta")) {
					IntStyles.Add(new InteriorStyle(f.Name));
				}
			}
			
			d = new DirectoryInfo(Dir.PARTICLES);
			file = d.GetFiles();
			foreach (FileInfo f in file) {
				string name = f.Name;
				// A file named exactly .particles is skipped, as are .meta files.
				if(name.Contains(".particles") && !name.Contains(".meta") && name != ".particles") {
					Particles.list.Add(new Particles(f.Name));
				}
			}
			
			// GD.data is a run of sections: a line containing ** sets the current section name,
			// and each following line belongs to that section until the next header. Colours and
			// brushes take one value per line, while GPLists and TerrainTextureScales read further
			// lines from the same reader.
			StreamReader file2 = new StreamReader (Dir.GAMEDATA+"GD.data");
            string line;
            string text = string.Empty;
            bool end = false;
            while (!end) {
                line = file2.ReadLine();
				if(line == null) {
					end = true;
					break;
				}

				// A header line only switches text and is never parsed as data.
				if(line.Length > 0 && line.Contains("**")) { text = line.Replace("**", string.Empty); }
				else {
					// The line that triggers ReadDictionary is itself discarded; WriteDictionary
					// writes an empty line there so no pair is lost.
					if(text == "TerrainTextureScales") {
						ED.TerrainTextureScales = ReadDictionary(file2);
					}

					// GPList reads its own lines from file2, continuing after the line already
					// taken by this loop.
					if(text == "GPLists") {
						GPLists.Add(new GPList(file2));
					}

					if(text == "colorsCre") {
						colorsCre.Add(mt.GetColor(line));
					}

					if(text == "colorsPar") {
						colorsPar.Add(mt.GetColor(line));
					}

					if(text == "BrushList") {
						BrushList.Add(new Brush(line));
					}
				}
				//-------------------------------
				if(text == "EndGameData")   { end = true; }
			}
			
			file2.Close();
		}
		
		//SAVE MENU Infos
		
		public static void SaveData()
		{
			// campaign must be loaded; it is saved first, then GD.data is rewritten in the layout
			// LoadGameData reads.
			campaign.Save();
			
			StreamWriter file = new StreamWriter (Dir.GAMEDATA+"GD.data");
			
			// Each colour gets its own header line; the reader accepts this because a repeated
			// header just keeps the same section.
			foreach(Color c in colorsCre) {
				file.WriteLine("**colorsCre");
				file.WriteLine(mt.GetString(c));
			}
			
			foreach(Color c in colorsPar) {
				file.WriteLine("**colorsPar");
				file.WriteLine(mt.GetString(c));
			}
			
			foreach(GPList gpl in GPLists) {
				file.WriteLine("**GPLists");
				gpl.Write(file);
			}

			foreach(Brush b in BrushList) {
				file.WriteLine("**BrushList");
				file.WriteLine(b.GetLine());
			}
			
			// Written last before the end marker; the single asterisk of *EndDictionary keeps it
			// from matching the ** header test.
			file.WriteLine("**TerrainTextureScales");
			WriteDictionary(file, ED.TerrainTextureScales);
			file.WriteLine("**EndGameData");
			
			
			file.Close();
			
			// After GD.data come the particle definitions, then the campaign's creatures, lists,
			// band models and encounter groups, then the user profile.
			foreach(Particles p in Particles.list) { p.Save(); }
			
			foreach(Creature c in campaign.Creatures) c.Save();
			foreach(CreaturesList cl in campaign.CreaturesLists) cl.Save();
			foreach(BandModel bm in campaign.BandModels) bm.Save();
			foreach(EncounterGroup eg in campaign.EncounterGroups) eg.Save();
			
			user.Save();

		}
		
		/// <summary>
		/// Lists file names in dir that contain txt (the default empty string matches every name),
		/// skipping .meta, .prefab and .mat files and stripping .png and .psd, so grass.png and
		/// rock.psd give grass and rock.
		/// </summary>
		public static List<string> MakeNamesListTex(string dir, string txt = "")
		{
			List<string> ListTex = new List<string>();
			DirectoryInfo d = new DirectoryInfo(dir);
			FileInfo[] file = d.GetFiles();
			
			foreach (FileInfo f in file) {
				string name = f.Name;
				if(name.Contains(txt)&& !name.Contains(".meta") && !name.Contains(".prefab") && !name.Contains(".mat")) {
					name = f.Name; name = name.Replace(".png", string.Empty); name = name.Replace(".psd", string.Empty); name = name.Replace(".prefab", string.Empty);
					ListTex.Add(name);
				}
			}
			
			return ListTex;
		}
		
		/// <summary>
		/// Same scan for prefabs: .meta and .mat are skipped and .prefab is stripped, so
		/// tree.prefab gives tree; other extensions stay in the name.
		/// </summary>
		public static List<string> MakeNamesListGO(string dir, string txt = "")
		{
			List<string> ListGO = new List<string>();
			DirectoryInfo d = new DirectoryInfo(dir);
			FileInfo[] file = d.GetFiles();
			
			foreach (FileInfo f in file) {
				string name = f.Name;
				if(name.Contains(txt) && !name.Contains(".meta") && !name.Contains(".mat")) {
					name = f.Name; name = name.Replace(".prefab", string.Empty);
					ListGO.Add(name);
				}
			}
			return ListGO;
		}
		
		/// <summary>
		/// Same scan for materials: .meta and .prefab are skipped and .mat is stripped, so
		/// stone.mat gives stone.
		/// </summary>
		public static List<string> MakeNamesListMat(string dir, string txt = "")
		{
			List<string> ListMat = new List<string>();
			DirectoryInfo d = new DirectoryInfo(dir);
			FileInfo[] file = d.GetFiles();
			
			foreach (FileInfo f in file) {
				string name = f.Name;
				if(name.Contains(txt) && !name.Contains(".meta") && !name.Contains(".prefab")) {
					name = f.Name; name = name.Replace(".mat", string.Empty);
					ListMat.Add(name);
				}
			}
			return ListMat;
		}
		
		//PARTY CREATION``````````````````````````````````````````````````````````
		
		public static void InitPartyCreation(int num = 5)
		{
			// Resets the party, takes the first free save name under Dir.SAVES, shows the creation
			// interface and builds the model and portrait of chars[0].
			party.ResetParty(5, 1500, 10);
			RenderSettings.ambientLight = col.creationlight;
			party.SaveName = Dir.FirstFileFree(Dir.SAVES, "Savegame", "party");
			CharCustomWin.inpPartyName.SetText(party.SaveName);
			PartyCreateInterface.MakeVisible(true);


			party.CreateChar = 1;
			PartyCreateInterface.Update();
			party.chars[0].MakeCharacterAndPortrait();
			
			PartyShowWin.MakePortraits();
			PartyShowWin.Update();
			
			snd.StopMusic();

		}
		
		//UPDATE PARTY CREATION **********************************************************
		
		public static void PartyCreationLoop()
		{
			MainWin.MakeVisible(false);
			if(SkillsWin.Visible()) {
				// A skill picked in SkillsWin is added at level 1 to the character being created,
				// then the interface is refreshed.
				Skill s = SkillsWin.ChooseSkill(party.Created());
				if(s != null) {
					s.Level = 1; party.Created().SkillList.Add(s); 
					PartyCreateInterface.Update();
				}
			}
			// Keeps the main camera parked away while the creation screen is open, without the
			// loading title.
			SendCameraFar(false);
		}
		
		//````

		public static void SendCameraFar(bool LoadingText = true)
		{
			
			// Moves the main camera to a fixed point far off and marks cam inactive; with
			// LoadingText true an orange Loading... title is also shown.
			cam.camera.transform.position = new Vector3(800, 800, -800);
			cam.Active = false;
			if(LoadingText) new GuiTitleText("Loading...", 500, 300, col.orange, null);
		}

		//``````````````
		
		public static void CheckTutorials()
		{
			//FULL TUTORIAL***********

			TutoWin.Update(); FTutoWin.Update();



			// Full tutorial: general topics are queued only while scripts are not paused, and
			// combat topics only during combat.
			if(FTutoWin.Active) {
				if(!Script.Paused) {
					FTutoWin.TutoDelay("Presentation", 70);
					FTutoWin.TutoDelay("Controls", 50);
					FTutoWin.TutoDelay("Pause", 180);
				}
				if(party.InCombat()) {
					FTutoWin.TutoDelay("SelectionActions", 70);
					FTutoWin.TutoDelay("Abilities", 100);
					FTutoWin.TutoDelay("Injuries", 400);
					FTutoWin.TutoDelay("UseYourAbilities", 150);
					FTutoWin.TutoDelay("UsingPotions", 70);
					FTutoWin.TutoDelay("VSWindow", 120);

					FTutoWin.TutoDelay("PlayFullTutorial", 200);
				}
			}




			// Staged tutorial: stages add up, so tuto=2 queues the topics of stages 0, 1 and 2.
			// Topics outside combat also need scripts unpaused and TutoWin.tutoActivated.
			if(tuto != -1) {
				if(!Script.Paused && TutoWin.tutoActivated && !party.InCombat()) {
					if(tuto >= 0) {
						TutoWin.TutoDelay("Presentation", 20);
						TutoWin.TutoDelay("Presentation2", 20);
						TutoWin.TutoDelay("DeactivatedOptions", 30);
						TutoWin.TutoDelay("Camera", 40);
						
						TutoWin.TutoDelay("AdvanceOnRoad", 200);
					}
					if(tuto >= 1) {
						TutoWin.TutoDelay("HealedForTutorial", 50);
						TutoWin.TutoDelay("SpellsActivated", 150);
						TutoWin.TutoDelay("OrdersList", 150);
						TutoWin.TutoDelay("LeftClickForCombatMove", 150);
					}
					if(tuto >= 2) {
						TutoWin.TutoDelay("SelectionActivated", 50);
					}
					if(tuto >= 3) {
						TutoWin.TutoDelay("AutosaveGame", 120);
					}
					if(tuto >= 4) {
						TutoWin.TutoDelay("AutomateSpells", 120);
						TutoWin.TutoDelay("WindowsActivated", 300);
					}
					if(tuto >= 5) {
						TutoWin.TutoDelay("CombatDetails", 150);
					}
				}

				// The combat list has no stage 4 topics, so tuto=4 queues the same combat topics
				// as tuto=3.
				if(party.InCombat() && TutoWin.tutoActivated) {
					if(tuto >= 0) {
						TutoWin.TutoDelay("HPandEP", 100);
						TutoWin.TutoDelay("TimeToAttack1", 240);
						TutoWin.TutoDelay("TimeToAttack2", 50);
						TutoWin.TutoDelay("DamageTexts", 400);
						TutoWin.TutoDelay("Injuries1", 300);
						TutoWin.TutoDelay("Injuries2", 100);
						TutoWin.TutoDelay("PassCursorOverEnemies", 600);
					}
					if(tuto >= 1) {
						TutoWin.TutoDelay("PauseCombat", 150);
						TutoWin.TutoDelay("CastingSpells", 120);
						TutoWin.TutoDelay("SpellDescriptions", 200);
						TutoWin.TutoDelay("HitSpells", 450);
						TutoWin.TutoDelay("EmpoweringSpells1", 450);
						TutoWin.TutoDelay("EmpoweringSpells2", 60);
						TutoWin.TutoDelay("HealingDamageSpells", 600);
						TutoWin.TutoDelay("UsefulInformations", 400);
					}
					if(tuto >= 2) {
						TutoWin.TutoDelay("Selection", 150);
						TutoWin.TutoDelay("Rightclick", 150);
						TutoWin.TutoDelay("BackstabEnemies", 320);
						TutoWin.TutoDelay("DisplayEnemy", 150);
						TutoWin.TutoDelay("EnemiesTargetNearby", 450);
					}
					if(tuto >= 3) {
						TutoWin.TutoDelay("HealthPotions", 160);
						TutoWin.TutoDelay("EnergyPotions", 130);
					}
					if(tuto >= 5) {
						TutoWin.TutoDelay("AttackSpeed", 150);
						TutoWin.TutoDelay("HitChances", 220);
						TutoWin.TutoDelay("Damage1", 150);
						TutoWin.TutoDelay("Damage2", 50);
					}
				}
			}
			//********************
			
			foreach(Actor ch in party.chars) {
				// These hints run whatever tuto holds: for a dead character while potions are
				// active, or a character whose pc.LevelXP reaches 4.
				if(ActivePotions && ch.Dead) {
					TutoWin.TutoDelay("ResurrectCharacters", 30);
				}
				if(ch.pc.LevelXP >= 4) {
					TutoWin.TutoDelay("Level4SpellSlot", 30);
				}
			}
			
			if(StatsWin.Visible() && party.BestLevel() > 1) {
				TutoWin.TutoDelay("LevelUp", 50);
			}
		
		}
		//TUTORIALS ``````````````
		
		public static void InitiateGamePlay(bool Continue)
		{
			// Selects the whole party and sets GameMode to 1 before windows and the world are set
			// up.
			party.SelectAll(true);
			gamestarted = true;
			GameMode = 1;

			//DESACTIVATE SCRIPTS ALREADY DONE
			
			foreach(string s in party.EndedScripts) {
				// Scripts named in party.EndedScripts are marked Over; names with no matching
				// script are ignored.
				Script x = Script.GetScript(s);
				if(x != null) {
					x.Over = true;
				}
			}
			

			//----------------
			gui.CloseAllWindows();
			guied.CloseAllWindows();
			gui.BackWinsVisible(true);
			ItemsBarWin.Update();
			Portraits.Update();
			GameObject.DestroyImmediate(GameObject.Find("LinksLines"));
			BestiaryWin.NextCreature();
			BestiaryWin.Update();
			cam.camera.enabled = true;
			cam.camera.farClipPlane = 150;
			
			//---------- Init Nature
			Nature.init();
			
			Var.CopyAdventureList();
			
			MapWin.PlaceMapQuads();
			
			// A fresh start sets the hour to 0.35 and sends the party to the travel point named
			// Start, or to (80, 80) on the first map when there is none, which needs at least one
			// map.
			if(!Continue) {
				Nature.Hour = 0.35f;
				
				if(GetTravelPointByName("Start") != null) {
					party.TravelTo(GetTravelPointByName("Start").pos, GetMap(GetTravelPointByName("Start").mapID));
				}
				else {
					party.TravelTo(new Vector2(80, 80), adventure.maps[0]);
				}
			}
			
			// Every creature of the campaign is initialised each time play begins.
			foreach(Creature cre in campaign.Creatures) {
				cre.Init();
			}
			
			MakeQuestObjectivesCheckList();
			
		}
		
		////--------------------------
		
		public static void LoadCampaign(string id, bool resetparty = true)
		{
			// Adventures is emptied and rebuilt from the subfolders of Dir.CAMPAIGN; Dir.Update
			// runs after campaign is assigned and before that path is read.
			Adventures.Clear();
			// GetCampaign gives null for an unknown id, and the Clear calls below would then
			// throw, so id must match a loaded campaign's name or ID.
			campaign = GetCampaign(id);
			if(resetparty) {
				party.ResetParty(0, 1500, 10);
			}

			Dir.Update();
			DirectoryInfo d = new DirectoryInfo(Dir.CAMPAIGN);
			DirectoryInfo[] Fis = d.GetDirectories();
			foreach (DirectoryInfo f in Fis) {
				string name = f.Name;
				Adventures.Add(new Adventure(f.Name));
			}
			
			FileInfo[] file = d.GetFiles();
			// The four campaign lists are cleared before refilling, so loading again replaces
			// their contents instead of duplicating them.
			campaign.Creatures.Clear();
			campaign.CreaturesLists.Clear();
			campaign.BandModels.Clear();
			campaign.EncounterGroups.Clear();
			
			foreach (FileInfo f in file) {
				string name = f.Name;
				// Files are sorted by extension into creatures, creature lists, band models and
				// encounter groups; a bare .creature name is skipped.
				if(name.Contains(".creature") && !name.Contains(".meta") && name != ".creature") {
					campaign.Creatures.Add(new Creature(f.Name));
				}
			}
			
			foreach (FileInfo f in file) {
				string name = f.Name;
				if(name.Contains(".crelist") && !name.Contains(".meta")) {
					campaign.CreaturesLists.Add(new CreaturesList(f.Name));
				}
			}

			foreach (FileInfo f in file) {
				string name = f.Name;
				if(name.Contains(".bandmodel") && !name.Contains(".meta")) {
					campaign.BandModels.Add(new BandModel(f.Name));
				}
			}

			foreach (FileInfo f in file) {
				string name = f.Name;
				if(name.Contains(".encountergroup") && !name.Contains(".meta")) {
					campaign.EncounterGroups.Add(new EncounterGroup(f.Name));
				}
			}
			
			
			MainWin.Update();
		}
		
		public static void LoadAdventure(string ID)
		{
			// Dir.SCENARIO points to the adventure folder inside the current campaign and is
			// created when missing.
			Dir.SCENARIO = Dir.CAMPAIGN+ID+"/";
			if (!Directory.Exists(Dir.SCENARIO)) {
				Directory.CreateDirectory(Dir.SCENARIO);
			}
			adventure = new Adventure(ID);
			party.AdventureID = ID;
			Script.CreateMerchantList();
			DirectoryInfo d = new DirectoryInfo(Dir.SCENARIO);
			FileInfo[] file = d.GetFiles();
			int totalexp = 0;
			List<string> toremove = new List<string>();
			
			// Each ID in MapsID loads ID.map; a map whose Name is null is left out of
			// adventure.maps, and totalexp only feeds the mt.d line.
			foreach(string map in adventure.MapsID) {
				Map m = new Map(map+".map");
				if(m.Name != null) {
					adventure.maps.Add(m);
					totalexp += m.GetXP();
				}
				mt.d("XP in "+m.Name+" : "+m.GetXP()+"     Total :"+totalexp);

			}

			foreach(string k in toremove) {
				adventure.MapsID.Remove(k);
			}
			
			// Links are remade in a second pass, once every map is in adventure.maps.
			foreach(Map m in adventure.maps) {
				m.RemakeLinks();
			}

			// .scn files become the adventure's scenes.
			foreach (FileInfo f in file) {
				string name = f.Name;
				if(name.Contains(".scn") && !name.Contains(".meta")) {
					adventure.Scenes.Add(new Scene(f.Name));
				}
			}

		}
		
		//----------------------------
		
		public static void RenderCamerasActivation()
		{
			// Each render camera's wanted state starts false and is turned on by the windows that
			// need it; SetActive is called only when it differs from activeSelf. The bestiary
			// camera serves EA.m == EA.xCREA, CharCustomWin and BestiaryWin, and
			// PartyCreateInterface turns on both the creation and character-picture cameras.
			var actBe = false;
			var be = gameparams.BestiaryCam.activeSelf;
			
			var actMa = false;
			var ma = gameparams.GlobalMapCamGO.activeSelf;

			var actBo = false;
			var bo = gameparams.CharPictureCam.activeSelf;

			var actDi = false;
			var di = gameparams.CharTexCam.activeSelf;

			var actCr = false;
			var cr = gameparams.PartyCreationCam.activeSelf;

			if(EA.m == EA.xCREA) actBe = true;
			if(CharCustomWin.Visible()) actBe = true;
			if(DialogWin.Visible()) actDi = true;
			if(PartyCreateInterface.Visible()) actCr = true;
			if(PartyCreateInterface.Visible()) actBo = true;
			if(MapWin.Visible()) actMa = true;
			if(BestiaryWin.Visible()) actBe = true;
			
			if(actBe != be) gameparams.BestiaryCam.SetActive(actBe);
			if(actMa != ma) gameparams.GlobalMapCamGO.SetActive(actMa);
			if(actBo != bo) gameparams.CharPictureCam.SetActive(actBo);
			if(actDi != di) gameparams.CharTexCam.SetActive(actDi);
			if(actCr != cr) gameparams.PartyCreationCam.SetActive(actCr);

		}

		
		//KILLS ON LOCATIONS CHECK		
		
		public static void MakeKillsListForLocations()
		{
			
		}
		
		public static void MakeQuestObjectivesCheckList()
		{
			
		}
		
		//QUIT ADVENTURE--------
		
		public static void QuitAdventure(bool ContinueLater)
		{
			// Teardown order: windows, weather and sound stop first, the party is restored only
			// when the adventure will not be continued, then map, adventure and GameMode are
			// cleared and MapParent destroyed before the party is saved.
			guied.CloseAllWindows();
			gui.CloseAllWindows();
			gui.BackWinsVisible(false);
			Nature.StopWeather(false);
			snd.StopAll();
			
			gui.HideAllHpPanels();
			
			if(!ContinueLater) {
				party.RestoreAll(true);
			}
			PlayingTutorial = false;
			time.Unpause();
			map = null;
			GameMode = 0;
			adventure = null;

			if(GameObject.Find("MapParent") != null)
				GameObject.Destroy(GameObject.Find("MapParent"));
			MainWin.Update();

			// Saved after the reset above, so quitting without ContinueLater stores the restored
			// party.
			party.Save();
			PartyShowWin.Update();
			Portraits.Update();

		}
		
		public static void ResetScenario()
		{
			
		}
		
		
		//EDITOR----------
		public static void EditorSaveAll()
		{
			// Editor save: adventure, every map, GD.data and campaign data through SaveData, each
			// terrain style under its MapParameters, and the current map's render when a map is
			// open.
			adventure.Save();
			foreach(Map m in adventure.maps) m.Save();
			SaveData();
			
			foreach(MapParameters mp in MapParams) {
				foreach(TerrainStyle ts in mp.TerStyles) {
					ts.Save(mp);
				}
			}
			
			if(map != null) map.SaveMapRender();
		}
		
		//LOAD SCENE - MAP GAMEOBJECTS***
		
		public static void DrawAllGame()
		{
			// Nothing is built without a current map.
			if(map == null) 
				return;
			foreach(obj i in map.Interior) {
				i.Draw();
			}

			foreach(Unit u in map.Units) {
				u.Draw();
			}

			// Chars build actors instead of calling Draw.
			foreach(Char c in map.Chars)  c.MakeActor();

			

			foreach(Rock r in map.Rocks) {
				r.Draw();
			}
			
			foreach(Tree t in map.Trees) {
				t.Draw();
			}
			
			foreach(Water w in map.Waters) {
				w.Draw();
			}

			foreach(PaintInst p in map.PaintInstances) { p.Draw(); }

			party.MakeTreasuresList();
			party.MakeTravelPointsList();



		// Runs after every object of the map is created, so the batch covers all of them; the
		// result is kept in CombinedGO for DestroyParentGOs.
		CombinedGO = RuntimeMeshBatcher.CombineMeshes(true, "Batcher", false, 0, false, false, false, MeshBatcherGridType.Grid2D);



		}

		public static void DestroyParentGOs()
		{

			// DestroyList entries use Destroy, which Unity defers to the end of the frame; the
			// combined mesh and parent objects go at once through DestroyImmediate.
			foreach(GameObject g in DestroyList) {
				GameObject.Destroy(g);
			}

			GameObject.DestroyImmediate(CombinedGO);


		GameObject.DestroyImmediate(PaintablesGO);
		GameObject.DestroyImmediate(GPGO);
		GameObject.DestroyImmediate(LocationsGO);
		GameObject.DestroyImmediate(BandsGO);
		GameObject.DestroyImmediate(VegGO);
		GameObject.DestroyImmediate(RocksGO);
		GameObject.DestroyImmediate(BigRocksGO);
		GameObject.DestroyImmediate(TreesGO);
		GameObject.DestroyImmediate(WatersGO);
		GameObject.DestroyImmediate(UnitsGO);
		GameObject.DestroyImmediate(InteriorsGO);
		}

		public static void MakeParentGOs()
		{
			// Each call creates new root objects and overwrites these references, so the previous
			// ones must be removed first with DestroyParentGOs or they stay in the scene.
			CreaturesGO = new GameObject("Creatures");
			GPGO = new GameObject("GP");
			PaintablesGO = new GameObject("Paintables");
			LocationsGO = new GameObject("Locations");
			BandsGO = new GameObject("Bands");
			UnitsGO = new GameObject("MapObjects");
			RocksGO = new GameObject("MapRocks");
			BigRocksGO = new GameObject("BigRocks");
			TreesGO = new GameObject("MapTrees");
			WatersGO = new GameObject("MapWaters");
			VegGO = new GameObject("VegGO");
			InteriorsGO = new GameObject("Interiors");
			
		}
		
		
		//GET UNITS/P NAME -- overall functions**		
		
		public static Campaign GetCampaign(string txt)
		{
			// Matches the display name or the ID; the first campaign in list order wins.
			foreach(Campaign m in Campaigns) {
				if(m.Name == txt || m.ID == txt)
					return m;
			}
			return null;
		}
		
		public static Map GetMap(Vector2 c)
		{
			return GetMap(c.x, c.y);
		}

		/// <summary>
		/// Exact float comparison, so a coordinate such as 2.5 matches only a map stored at exactly
		/// 2.5.
		/// </summary>
		public static Map GetMap(float x, float y)
		{
			foreach(Map m in adventure.maps) {
				if(m.Coord.x == x && m.Coord.y == y) {
					return m;
				}
			}
			return null;
		}
		
		public static Map GetMap(string txt)
		{
			foreach(Map m in adventure.maps) {
				if(m.ID == txt)
					return m;
			}
			return null;
		}
		
		public static MapParameters GetMapParameters(string txt)
		{
			foreach(MapParameters m in MapParams) {
				if(m.ID == txt || m.Name == txt)
					return m;
			}
			return null;
		}
		
		
		//---get text--------
		public static string GetTraitStrength(int x)
		{
			// Above 18 is Legendary, each value from 18 down to 6 has its own label with 11 and 12
			// both Average, and 5 or less is Useless.
			if(x > 18) return "Legendary";
			else if(x == 18) return "Heroic";
			else if(x == 17) return "Powerful";
			else if(x == 16) return "Great";
			else if(x == 15) return "Excellent";
			else if(x == 14) return "Very good";
			else if(x == 13) return "Good";
			else if(x == 12) return "Average";
			else if(x == 11) return "Average";
			else if(x == 10) return "Low";
			else if(x == 9) return "Very low";
			else if(x == 8) return "Weak";
			else if(x == 7) return "Very weak";
			else if(x == 6) return "Super weak";
			else return "Useless";
		}

		public static string GetStatStrength(int x)
		{
			// Bands are three points wide from 17 up: 40 falls in 38 to 40 and reads Good, 32 to
			// 37 are all Average, 56 or more is Legendary and below 17 is Useless.
			if(x >= 56) return "Legendary";
			else if(x >= 53) return "Heroic";
			else if(x >= 50) return "Powerful";
			else if(x >= 47) return "Great";
			else if(x >= 44) return "Excellent";
			else if(x >= 41) return "Very good";
			else if(x >= 38) return "Good";
			else if(x >= 35) return "Average";
			else if(x >= 32) return "Average";
			else if(x >= 29) return "Low";
			else if(x >= 26) return "Very low";
			else if(x >= 23) return "Weak";
			else if(x >= 20) return "Very weak";
			else if(x >= 17) return "Super weak";
			else return "Useless";
		}

		//----------------------
		
		public static GP GetGP(Map map, string id)
		{
			foreach(GP gp in map.GPList) {
				if(gp.ID == id)
					return gp;
			}
			return null;
		}

		public static Unit GetUnit(Map map, string id)
		{
			foreach(Unit u in map.Units) {
				if(u.ID == id)
					return u;
			}
			return null;
		}

		public static Unit GetUnit(string id)
		{
			// Searches only the current map, unlike the overload that takes a map.
			foreach(Unit u in map.Units) {
				if(u.ID == id)
					return u;
			}
			return null;
		}
		
		public static Band GetBand(string id)
		{
			// Searches each map's bands, then its encounters, in adventure map order.
			foreach(Map m in adventure.maps) {
				foreach(Band b in m.Bands) {
					if(b.ID == id)
						return b;
				}

				foreach(Band b in m.Encounters) {
					if(b.ID == id)
						return b;
				}
			}
			return null;
		}

		public static EncounterPoint GetEncounterPoint(string id)
		{
			foreach(Map m in adventure.maps) {
				foreach(EncounterPoint b in m.EncounterPoints) {
					if(b.ID == id)
						return b;
				}
			}
			return null;
		}

		public static Location GetLocation(string txt, Map m)
		{
			// A null m falls back to the current map.
			foreach(Location l in (m ?? map).Locations) {
				if((l.ID == txt))
					return l;
			}
			return null;
		}
		
		public static Location GetLocation(string txt)
		{
			foreach(Location l in adventure.Locations) {
				if((l.ID == txt))
					return l;
			}
			return null;
		}
		
		public static Quest GetQuest(string txt)
		{
			foreach(Quest q in adventure.Quests) {
				if((q.Name == txt || q.ID == txt))
					return q;
			}
			return null;
		}
		
		public static Char GetCharInMap(string txt, Map m = null)
		{
			if(m == null) { m = map; }
			foreach(Char c in m.Chars) {
				if(c.ID == txt)
					return c;
			}
			return null;
		}

		public static Band GetBandInMap(string txt, Map m = null)
		{
			if(m == null) { m = map; }
			foreach(Band b in m.Bands) {
				if(b.ID == txt)
					return b;
			}
			return null;
		}
		
		public static Char GetChar(string txt)
		{
			foreach(Map m in adventure.maps) {
				foreach(Char c in m.Chars) {
					if(c.ID == txt)
						return c;
				}
			}
			return null;
		}
		
		public static string GetCreatureName(string id)
		{
			foreach(Creature c in campaign.Creatures) {
				if(c.ID == id)
					if(c != null)
						return c.Name;
					else return string.Empty;
			}
			return null;
		}
		
		public static Creature GetCreature(string id)
		{
			foreach(Creature c in campaign.Creatures) {
				if(c.ID == id)
					return c;
			}
			return null;
		}
		
		public static BandModel GetBandModel(string id)
		{
			foreach(BandModel c in campaign.BandModels) {
				if(c.ID == id)
					return c;
			}
			return null;
		}
		
		public static EncounterGroup GetEncounterGroup(string id)
		{
			foreach(EncounterGroup c in campaign.EncounterGroups) {
				if(c.ID == id)
					return c;
			}
			return null;
		}
		
		public static Creature GetCreatureFromName(string txt)
		{
			foreach(Creature c in campaign.Creatures) {
				if(c.Name == txt)
					return c;
			}
			return null;
		}

		public static Paintable GetPaintable(string txt)
		{
			foreach(Paintable c in Paintables) {
				if(c.ID == txt || c.Name ==  txt)
					return c;
			}
			return null;
		}


		public static TravelPoint GetTravelPoint(string txt)
		{
			foreach(TravelPoint c in adventure.TravelPoints) {
				if(c.ID == txt)
					return c;
			}
			return null;
		}

		public static TravelPoint GetTravelPointByName(string txt)
		{
			foreach(TravelPoint c in adventure.TravelPoints) {
				if(c.Name == txt)
					return c;
			}
			return null;
		}

		public static EquipList GetEquipList(string name)
		{
			foreach(EquipList o in gameparams.EquipLists) {
				if(o.name == name)
					return o;
			}
			return null;
		}
		
		public static Actor GetActor(string txt)
		{
			foreach(Actor c in CD.ActorsList) {
				if(c.charID == txt || c.Name == txt)
					return c;
			}
			
			return null;
		}
		
		public static List<Location> GetLocationsList(int type, Map map)
		{
			List<Location> l = new List<Location>();
			// Collects adventure locations whose mapID equals map.ID, in adventure order.
			foreach(Location o in adventure.Locations) {
				if(map.ID == o.mapID)
					l.Add(o);
			}
			return l;
		}
		
		public static List<Location> GetLocationsList()
		{
			List<Location> l = new List<Location>();
			foreach(Location o in adventure.Locations) {
				if(map.ID == o.mapID)
					l.Add(o);
			}
			return l;
		}
		
		public static Merchant GetMerchant(string unitID)
		{
			foreach(Merchant o in MerchantsList) {
				if(o.UnitID == unitID)
					return o;
			}
			return null;
		}
		
		public static Water GetWaterPlane(Vector2 p)
		{
			foreach(Water w in map.Waters) {
				// A water matches when mt.Distance from p is below 2 for either end point or for
				// the midpoint of pos1 and pos2; the first water in map order that passes wins.
				Vector2 mid = mt.MidPoint(w.pos1, w.pos2);
				if(mt.Distance(p, w.pos1) < 2) { return w; }
				if(mt.Distance(p, w.pos2) < 2) { return w; }
				if(mt.Distance(p, mid) < 2) { return w; }
			}
			return null;
		}
		
		public static int GetWaterPoint(Vector2 p)
		{
			foreach(Water w in map.Waters) {
				// Reports which point of the first close water matched: 1 for pos1, 2 for pos2, 3
				// for w.pos, 0 when none; pos1 is tested first, so a point near both ends gives 1.
				if(mt.Distance(p, w.pos1) < 2) { return 1; }
				if(mt.Distance(p, w.pos2) < 2) { return 2; }
				if(mt.Distance(p, w.pos) < 2) { return 3; }
			}
			return 0;
		}

		public static partsmodel GetPartsModel(string txt)
		{
			foreach(partsmodel c in partsmodel.listcre) {
				if(c.name == txt)
					return c;
			}

			return null;
		}
		
		public static Map GetMapInDirection(string dir)
		{
			if(map == null) return null;
			// Coordinates are cut to whole numbers before stepping; N and S change y by +1 and -1,
			// E and W change x. From map (2,3), E looks up (3,3) and returns null when no map is
			// there, as does any other direction string.
			float x = (float)(int)map.Coord.x;
			float y = (float)(int)map.Coord.y;
			
			if(dir == "N" && GetMap(x, (y+1)) != null) { return GetMap(x, y+1); }
			else if(dir == "S" && GetMap(x, (y-1)) != null) { return GetMap(x, y-1); }
			else if(dir == "E" && GetMap((x+1), y) != null) { return GetMap(x+1, y); }
			else if(dir == "W" && GetMap((x-1), y) != null) { return GetMap(x-1, y); }
			else return null;
		}

		
		public static Skill GetSkill(string name)
		{
			// Names are rewritten before matching: four alternative names map to the list names
			// and any LV1 to LV5 suffix is removed, so Spell speed LV3 becomes Mental speed.
			// Matching ignores case and checks player skills before enemy skills.
			name = name.Replace("Large Spell Effects", "Large Effect Area");
			name = name.Replace("Efficient caster", "Concentration");
			name = name.Replace("Spell memory", "Memory");
			name = name.Replace("Spell speed", "Mental speed");
			name = name.Replace(" LV1", string.Empty).Replace(" LV2", string.Empty).Replace(" LV3", string.Empty).Replace(" LV4", string.Empty).Replace(" LV5", string.Empty);
			foreach(Skill s in Skill.SkillsList) {
				if(name.ToLower() == s.Name.ToLower())
					return s;
			}
			foreach(Skill s in Skill.EnemySkillsList) {
				if(name.ToLower() == s.Name.ToLower())
					return s;
			}
			return null;
		}

		public static Achievement GetAchievement(string s)
		{
			foreach(Achievement a in adventure.Achievements) {
				if(a.Name == s)
					return a;
			}

			return null;
		}
		
		public static Class GetClass(string Name)
		{
			foreach(Class s in charclass) {
				if(s.Name == Name)
					return s;
			}
			return null;
		}

		public static CreaturesList GetCreaturesList(string name)
		{
			foreach(CreaturesList s in campaign.CreaturesLists) {
				if(s.Name == name)
					return s;
			}
			return null;
		}
		
		/// <summary>
		/// Gets the map number in the adventure;
		/// </summary>
		/// <returns>The map number.</returns>
		/// <param name="ID">ID of the map looked for.</param>
		public static int GetMapNum(string ID)
		{
			// Zero-based index in adventure.maps, or -1 when no map has that ID.
			int num = 0;
			foreach(Map m in adventure.maps) {
				if(m.ID == ID) {
					return num;
				}
				num++;
			}
			return -1;
		}
		
		public static int CountCharsOfCreature(string creID)
		{
			int i = 0;
			foreach(Map m in adventure.maps) {
				foreach(Char c in m.Chars) {
					if(c.creID == creID)
						i++;
				}
			}
			return i;
		}

		public static int CountCharsOfGroup(string groupName)
		{
			int i = 0;
			// groupName must name an existing list, since cl.CreaturesID is read directly. Each
			// creature ID in the group is counted on every map, so an ID listed twice counts its
			// chars twice.
			CreaturesList cl = GetCreaturesList(groupName);
			foreach(Map m in adventure.maps) {
				foreach(string cre in cl.CreaturesID) {
					foreach(Char c in m.Chars) {
						if(c.creID == cre)
							i++;
					}
				}
			}
			return i;
		}

		//CREATURE LEVEL
		
		public static int LevelFromPower(float pow)
		{
			int num = (int)((pow - 125)/25);
			return 0;
		}
		
		//NOISES--------
		
		public static void UpdateNoises()
		{
			List<Noise> ToRemove = new List<Noise>();
			// Each call subtracts time.AppSpeed from every noise; expired ones are gathered first
			// and removed after the loop, so NoiseList is not changed while it is enumerated.
			foreach(Noise n in NoiseList) {
				n.time -= time.AppSpeed;
				if(n.time < 0) ToRemove.Add(n);
			}
			
			foreach(Noise n in ToRemove) { NoiseList.Remove(n); }
		}
		
		public static void DeactivateAllBands()
		{
		}

		public static void MakeClasses()
		{
			// Cleared first, so calling again yields the same seven classes in the same order
			// instead of duplicates.
			charclass.Clear();
			Class g = new Class("Warrior", 2, 1);
			charclass.Add(g);
			
			g = new Class("Fighter", 1, 3);
			charclass.Add(g);
			
			g = new Class("Rogue", 4, 3);
			charclass.Add(g);
			
			g = new Class("Archer", 3, 5);
			charclass.Add(g);
			
			g = new Class("White Mage", 5, 6);
			charclass.Add(g);
			
			g = new Class("Black Mage", 6, 5);
			charclass.Add(g);
			
			g = new Class("No Class", 1, 1);
			charclass.Add(g);

		}

		public static void WriteDictionary(StreamWriter file, Dictionary<string, float> Dict)
		{
			// Layout: an empty line, then key and value on alternate lines, then *EndDictionary;
			// LoadGameData consumes that empty line before calling ReadDictionary.
			file.WriteLine(); //Emplacement
			foreach(var pair in Dict) {
				file.WriteLine(pair.Key);
				file.WriteLine(pair.Value);
			}
			file.WriteLine("*EndDictionary");
		}

		public static Dictionary<string, float> ReadDictionary(StreamReader file)
		{
			var Dict = new Dictionary<string, float>();
			var end = false;
			while(!end) {
				var x = file.ReadLine();

				// Reads key and value line pairs until *EndDictionary, so the marker must be
				// present; a repeated key makes Dictionary.Add throw.
				if(x != "*EndDictionary") {
					var y = x;
					var z = mt.GetNum(file.ReadLine());
					Dict.Add(y, z);
				}
				else { end = true; }
			}
			return Dict;
		}

		public static string GenerateID(string prefix)
		{
			int count;
			string b;
			// Joins prefix with the value from mt.rnd(100000, 999999) and retries while the result
			// is already in UsedID; the accepted ID is recorded so later calls skip it.
			do {
				count = 0;
				int a = mt.rnd(100000, 999999);
				int a2 = mt.rnd(1000, 9999);
				b = prefix+a.ToString();
				foreach(string s in UsedID) { if(s == b) { count = 1; } }
			} while(count == 1);
			UsedID.Add(b);
			return b;
		}
	}
}
