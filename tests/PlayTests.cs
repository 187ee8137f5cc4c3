using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using ZaldaLio;

namespace Tests
{
	public class PlayTests
	{
		// A party of five archetypes, written through the game's own code, then "Start game" clicked and the tutorial hints
		// turned off.
		internal static Scene Play(string dataPath = null, bool fresh = true)
		{
			Scene s = Game.Start(fresh, dataPath);
			party.ResetParty(5);
			party.LoadPartyPregen(1);
			party.SaveName = "Savegame01";
			GD.PartyCreated = true;
			s.Do("frames 2", "click \"Start game\"", "frames 200");
			// Z: the camera far, as for exploring, so the places clicked are on the screen and clear of the windows.
			s.Do("click \"Deactivate tutorials\"", "frames 2", "click \"Deactivate tutorials\"", "frames 2", "key z");
			return s;
		}

		// A copy of the data whose first adventure's map gets the lines after its section header.
		internal static string Data(string section, params string[] lines)
		{
			string root = Game.CopyOfData();
			string map = Path.Combine(root, "Gamedata", "Campaigns", "CAMP946216", "ADV767786", "MAP767001.map");
			File.WriteAllText(map, File.ReadAllText(map).Replace(section + "\n", section + "\n" + string.Concat(lines.Select(l => l + "\n"))));
			return root;
		}

		internal static string Saves
		{
			get { return Path.Combine(Game.Docs, "Savegames", "CAMP946216"); }
		}

		// The screen pixel (top-left origin) where the ground at (x, z) is seen.
		internal static string Ground(float x, float z, int button = 0)
		{
			Vector3 p = GD.cam.camera.WorldToScreenPoint(mt.V2toV3(new Vector2(x, z)));
			return "click " + p.x.ToString(System.Globalization.CultureInfo.InvariantCulture) + " " + (1080 - p.y).ToString(System.Globalization.CultureInfo.InvariantCulture) + " " + button;
		}

		internal static bool AllNear(Vector2 p, float d)
		{
			return party.chars.Count > 0 && party.chars.All(a => (a.pos - p).magnitude < d);
		}

		[Fact]
		public void StartGameLoadsTheAdventureAndPlacesThePartyAtStart()
		{
			Scene s = Game.Start();
			party.ResetParty(5);
			party.LoadPartyPregen(1);
			party.SaveName = "Savegame01";
			GD.PartyCreated = true;
			s.Do("frames 2", "click \"Start game\"", "frames 40");
			// The fade reaches black, the adventure starts and the map loader takes over.
			Assert.Equal(1, GD.GameMode);
			Assert.Equal("ADV767786", GD.adventure.ID);
			s.Do("frames 160");
			Assert.Equal("MAP767001", GD.map.ID);
			Assert.True(AllNear(new Vector2(80, 80), 3), string.Join(" ", party.chars.Select(a => a.pos)));
			// The terrain comes from the map's height PNG (one unit over the water line) and its terrain style; the path and
			// sight maps are made.
			Assert.Equal(61f, mt.HeightTer(new Vector2(80, 80)), 2);
			Assert.Equal(61f / 600f, GD.TerData.heights[128, 128], 4);
			Assert.Equal("JungleGround", GD.TerData.splatPrototypes.Single().texture.name);
			Assert.NotNull(GameObject.Find("PathMap"));
			Assert.NotNull(GameObject.Find("SightMap"));
			string screen = s.Screen();
			foreach (string t in new[] { "Map (M)", "Menu (Esc)", "Silver : 1500", "Fast Tutorial", "Game Paused" })
				Assert.Contains("\"" + t + "\"", screen);
			// The map change saved the party, now in the adventure.
			Assert.Contains("**AdventureID\nADV767786", File.ReadAllText(Path.Combine(Saves, "Savegame01.party")).Replace("\r", ""));
			// The fast tutorial's hints: OK shows the next one, Deactivate (confirmed) closes them and the game runs.
			s.Do("click \"OK!\"", "frames 2");
			Assert.DoesNotContain("\"Fast Tutorial\"", s.Screen());
			s.Do("frames 200");
			Assert.Contains("\"Controls\"", s.Screen());
			s.Do("click \"Deactivate tutorials\"", "frames 2");
			Assert.Contains("\"Really Deactivate???\"", s.Screen());
			s.Do("click \"Deactivate tutorials\"", "frames 2");
			screen = s.Screen();
			Assert.DoesNotContain("Deactivate tutorials", screen);
			Assert.DoesNotContain("300x35] \"Game Paused\"", screen);
			Assert.Empty(EngineLoop.Exceptions);
		}

		[Fact]
		public void TutorialStartsTheTutorialAdventureWithFiveArchetypes()
		{
			Scene s = Game.Start();
			MenuTests.FinishArchetypeParty(s);
			s.Do("click \"Tutorial\"", "frames 200");
			Assert.Equal(new[] { "Warrior of Light", "Fighter", "Rogue", "Archer", "Mage" }, party.chars.Select(a => a.pc.Name).ToArray());
			Assert.Equal("ADV725314", GD.adventure.ID);
			Assert.Equal("MAP725001", GD.map.ID);
			Assert.True(GD.PlayingTutorial);
			Assert.True(AllNear(new Vector2(80, 80), 3));
			Assert.True(File.Exists(Path.Combine(Saves, "Tutorial.party")));
			// Leaving it and coming back later goes on with the same tutorial party.
			s.Do(Ground(86, 84, 1), "frames 240");
			Vector2 there = party.chars[0].pos;
			s.Do("key escape", "frames 2", "click \"Save & Quit\"", "frames 5");
			Assert.Equal(0, GD.GameMode);
			// The player's own party is back on the menu, and is still the last party after a restart.
			Assert.Equal("Savegame01", party.SaveName);
			Assert.Equal("Knight", party.chars[0].pc.Name);
			Assert.Equal("Savegame01", File.ReadAllLines(Path.Combine(Game.Docs, "Profile.data")).SkipWhile(l => l != "*LastParty").ElementAt(1));
			s.Do("click \"Tutorial\"", "frames 200");
			Assert.Equal("MAP725001", GD.map.ID);
			Assert.True(GD.PlayingTutorial);
			Assert.True((party.chars[0].pos - there).magnitude < 0.5f, party.chars[0].pos + " was " + there);
			Assert.Empty(EngineLoop.Exceptions);
		}

		[Fact]
		public void MenuSaveAndQuitWritesTheSavesAndContinueGoesBackToTheMap()
		{
			Scene s = Play();
			s.Do(Ground(88, 86, 1), "frames 240");
			Vector2[] there = party.chars.Select(a => a.pos).ToArray();
			Assert.True(AllNear(new Vector2(88, 86), 5));
			s.Do("key escape", "frames 2");
			string screen = s.Screen();
			foreach (string t in new[] { "Return", "Help", "Options", "Save & Quit" })
				Assert.Contains("\"" + t + "\"", screen);
			s.Do("click \"Return\"", "frames 2");
			Assert.DoesNotContain("\"Save & Quit\"", s.Screen());
			s.Do("key escape", "frames 2", "click \"Help\"", "frames 2", "click \"Controls\"", "frames 2");
			Assert.Contains("Press X to orient the camera north", s.Screen());
			s.Do("key escape", "frames 2", "click \"Save & Quit\"", "frames 30");
			Assert.Equal(0, GD.GameMode);
			string save = File.ReadAllText(Path.Combine(Saves, "Savegame01.party")).Replace("\r", "");
			Assert.Contains("**AdventureMapID\nMAP767001\n", save);
			Assert.Contains("**EndAdventure", File.ReadAllText(Path.Combine(Saves, "Savegame01_ADV767786.adv")));
			Assert.Equal(128, ExploredMask("Savegame01_MAP767001.exp").width);
			// Back at the main menu (the button reads "Continue" only once the tutorial is done).
			Assert.Contains("\"Start game\"", s.Screen());
			// Another day: the game starts with the last party, and the button continues its adventure where it was.
			s = Game.Start(freshUser: false);
			s.Do("click \"Start game\"", "frames 200");
			Assert.Equal("MAP767001", GD.map.ID);
			for (int i = 0; i < there.Length; i++)
				Assert.True((party.chars[i].pos - there[i]).magnitude < 0.5f, party.chars[i].pos + " was " + there[i]);
			Assert.Empty(EngineLoop.Exceptions);
		}

		static Texture2D ExploredMask(string file)
		{
			Texture2D t = new Texture2D(2, 2);
			t.LoadImage(File.ReadAllBytes(Path.Combine(Saves, file)));
			return t;
		}

		[Fact]
		public void HelpBestiaryAndMapWindowsOpenFromTheirKeys()
		{
			Scene s = Play();
			s.Do("key h", "frames 2", "click \"Interface\"", "frames 2");
			Assert.Contains("To open windows", s.Screen());
			s.Do("key h", "frames 2");
			Assert.DoesNotContain("Get Help on :", s.Screen());
			// The bestiary pauses the game; nothing met yet.
			s.Do("key b", "frames 2");
			string screen = s.Screen();
			Assert.Contains("\"No known creatures\"", screen);
			Assert.Contains("300x35] \"Game Paused\"", screen);
			// The map window shows the world map with its help; the minimap stays in its corner.
			s.Do("key b", "frames 2", "key m", "frames 2");
			screen = s.Screen();
			Assert.Contains("image GlobalMap [510,20 930x930]", screen);
			Assert.Contains("Press M or spacebar to close the Map window.", screen);
			Assert.Contains("window [1610,575 300x300]", screen);
			s.Do("key m", "frames 2");
			Assert.DoesNotContain("image GlobalMap", s.Screen());
			Assert.Empty(EngineLoop.Exceptions);
		}

		// The portraits' selection frames (slots 1 to 5, left column then right), as the screen shows them.
		static string Selected(Scene s)
		{
			string screen = s.Screen();
			string[] frames = { "[18,28 84x84]", "[18,308 84x84]", "[18,588 84x84]", "[1658,28 84x84]", "[1658,308 84x84]" };
			return string.Concat(frames.Select((f, i) => screen.Contains("sprite " + f + " ButtonRectBack2") ? (i + 1).ToString() : ""));
		}

		static string Screen(Vector2 p)
		{
			Vector3 v = GD.cam.camera.WorldToScreenPoint(mt.V2toV3(p));
			return v.x.ToString(System.Globalization.CultureInfo.InvariantCulture) + " " + (1080 - v.y).ToString(System.Globalization.CultureInfo.InvariantCulture);
		}

		[Fact]
		public void SelectCharactersByKeysPortraitsClicksAndLasso()
		{
			Scene s = Play();
			Assert.Equal("12345", Selected(s));
			s.Do("key 2", "frames 1");
			Assert.Equal("2", Selected(s));
			s.Do("hold left shift", "key 4", "release left shift", "frames 1");
			Assert.Equal("24", Selected(s));
			// There is no sixth member: the key changes nothing.
			s.Do("key 6", "frames 1");
			Assert.Equal("24", Selected(s));
			s.Do("key tab", "frames 1");
			Assert.Equal("12345", Selected(s));
			// The portrait of the third (Rogue, bottom left).
			s.Do("click 60 630", "frames 1");
			Assert.Equal("3", Selected(s));
			// A left click on a member selects it and gives no move order.
			Actor mage = party.chars[4];
			Vector2 at = mage.pos;
			s.Do("click " + Screen(mage.pos), "frames 30");
			Assert.Equal("5", Selected(s));
			Assert.Equal(at, mage.pos);
			// A lasso around the whole party.
			Vector2 lo = new Vector2(party.chars.Min(a => a.pos.x) - 2, party.chars.Min(a => a.pos.y) - 2);
			Vector2 hi = new Vector2(party.chars.Max(a => a.pos.x) + 2, party.chars.Max(a => a.pos.y) + 2);
			s.Do("mouse " + Screen(lo), "hold mouse0", "frames 2", "mouse " + Screen(new Vector2((lo.x + hi.x) / 2, (lo.y + hi.y) / 2)), "frames 2", "mouse " + Screen(hi), "frames 2", "release mouse0", "frames 2");
			Assert.Equal("12345", Selected(s));
			Assert.Empty(EngineLoop.Exceptions);
		}

		[Fact]
		public void MoveTheCameraPauseAndSpeed()
		{
			Scene s = Play();
			// Right click with one selected: a direct move, the others stay.
			s.Do("key 1", "frames 1", Ground(86, 84, 1), "frames 2");
			Assert.Contains("\"Warrior of Light moves\"", s.Screen());
			s.Do("frames 200");
			Assert.True((party.chars[0].pos - new Vector2(86, 84)).magnitude < 0.5f);
			Assert.True(party.chars.Skip(1).All(a => (a.pos - new Vector2(80, 80)).magnitude < 3));
			// Left click with all selected: a group move with AI, in formation around the place.
			s.Do("key tab", "frames 1", Ground(80, 92), "frames 2");
			Assert.Contains("\"Group move with AI active\"", s.Screen());
			s.Do("frames 300");
			Assert.True(AllNear(new Vector2(80, 92), 8), string.Join(" ", party.chars.Select(a => a.pos)));
			// Camera: Q and E turn it, the wheel and A/Z set the distance, a middle drag turns it, X looks north again.
			s.Do("hold q", "frames 10", "release q");
			Assert.True(GD.cam.angleY < -10);
			s.Do("key x", "frames 1");
			Assert.Equal(0, GD.cam.angleY);
			s.Do("hold e", "frames 10", "release e");
			Assert.True(GD.cam.angleY > 10);
			s.Do("key x", "key a", "frames 1");
			Assert.Equal(30, GD.cam.dist);
			s.Do("key z", "frames 1");
			Assert.Equal(70, GD.cam.dist);
			s.Do("axis \"Mouse ScrollWheel\" 0.1", "frames 1", "axis \"Mouse ScrollWheel\" 0", "frames 1");
			Assert.Equal(62, GD.cam.dist);
			Vector3 from = GD.cam.camera.transform.position;
			s.Do("hold mouse2", "axis \"Mouse X\" 1", "frames 5", "axis \"Mouse X\" 0", "release mouse2", "frames 1");
			Assert.True(GD.cam.angleY > 0);
			Assert.NotEqual(from, GD.cam.camera.transform.position);
			// Space pauses (nobody moves) and goes on; + and - set the speed.
			s.Do("key space", "frames 1", Ground(80, 80), "frames 100");
			Assert.Contains("300x35] \"Game Paused\"", s.Screen());
			Assert.True(AllNear(new Vector2(80, 92), 8));
			s.Do("key space", "frames 400");
			Assert.DoesNotContain("300x35] \"Game Paused\"", s.Screen());
			Assert.True(AllNear(new Vector2(80, 80), 8), string.Join(" ", party.chars.Select(a => a.pos)));
			s.Do("key +", "frames 1");
			Assert.Contains("\"Combat Speed : 120 %\"", s.Screen());
			Assert.Equal(1.2f, Time.timeScale, 3);
			s.Do("key -", "key -", "frames 1");
			Assert.Equal(0.8f, Time.timeScale, 3);
			Assert.Empty(EngineLoop.Exceptions);
		}

		internal static string Travel(string name, string id, string dest, string map, string pos, bool fast = false)
		{
			return string.Join("\n", "**TravelPoint", "", "*Name", name, "*ID", id, "*DestID", dest, "*mapID", map, "*Condition", "", "*ConditionText", "", "*Text", "",
				"*FastTravel", fast ? "True" : "False", "*Resurrect", fast ? "True" : "False", "*Small", "False", "*ToInterior", "False", "*AutoText", "False", "*pos", pos, "*EndTravelPoint") + "\n";
		}

		// The first adventure with a second map south of the first (coordinates 0/-1), a road between them and a shrine
		// (a fast-travel and resurrection point) west of the start; units on the first map as given.
		internal static string TwoMaps(params string[] units)
		{
			string root = Data("*Units 0", units);
			string adv = Path.Combine(root, "Gamedata", "Campaigns", "CAMP946216", "ADV767786");
			File.WriteAllText(Path.Combine(adv, "MAP767002.map"), File.ReadAllText(Path.Combine(adv, "MAP767001.map"))
				.Replace("Jungle Road", "Jungle East").Replace("MAP767001", "MAP767002").Replace("*Coord\n0/0/0", "*Coord\n0/-1/0"));
			File.Copy(Path.Combine(adv, "MAP767001_H.png"), Path.Combine(adv, "MAP767002_H.png"));
			string data = File.ReadAllText(Path.Combine(adv, "adventure.data"));
			data = data.Replace("**MapsID\nMAP767001\n", "**MapsID\nMAP767001\nMAP767002\n").Replace("**EndAdventure",
				Travel("East Road", "TRAV767002", "TRAV767003", "MAP767001", "100/80") + Travel("West Road", "TRAV767003", "TRAV767002", "MAP767002", "30/80")
				+ Travel("Shrine", "TRAV767004", "", "MAP767001", "62/80", true) + "**EndAdventure");
			File.WriteAllText(Path.Combine(adv, "adventure.data"), data);
			return root;
		}

		[Fact]
		public void ATravelPointWantsEveryLivingMemberNearAndLoadsItsDestination()
		{
			Scene s = Play(TwoMaps());
			Assert.DoesNotContain("\"Travel East\"", s.Screen());
			s.Do("key 1", "frames 1", Ground(98, 80, 1), "frames 300");
			Assert.True((party.chars[0].pos - new Vector2(100, 80)).magnitude < 12);
			Assert.DoesNotContain("\"Travel East\"", s.Screen());
			// The first goes back and falls (as a fight would leave him); the four living walk to the road: now the button shows.
			s.Do(Ground(80, 80, 1), "frames 300");
			party.chars[0].HP = 0;
			s.Do("frames 2");
			Assert.True(party.chars[0].Dead);
			// A death brings a tutorial hint, which pauses the game until OK.
			s.Do("frames 100");
			Assert.Contains("\"Use life orb to resurrect character\"", s.Screen());
			s.Do("click \"OK!\"", "frames 1");
			Assert.DoesNotContain("300x35] \"Game Paused\"", s.Screen());
			s.Do("key tab", "frames 1", Ground(96, 80, 1), "frames 300");
			Assert.Contains("\"Travel East\"", s.Screen());
			File.Delete(Path.Combine(Saves, "Savegame01.party"));
			s.Do("click \"Travel East\"", "frames 200");
			Assert.Equal("MAP767002", GD.map.ID);
			Assert.True(party.chars.All(a => (a.pos - new Vector2(30, 80)).magnitude < 3));
			// The map change saved the party.
			Assert.True(File.Exists(Path.Combine(Saves, "Savegame01.party")));
			Assert.Empty(EngineLoop.Exceptions);
		}

		[Fact]
		public void AFastTravelPointIsDiscoveredThenReachedFromTheMapWindow()
		{
			Scene s = Play(TwoMaps());
			float xp = party.chars[0].pc.XP;
			s.Do(Ground(68, 80, 1), "frames 200");
			string screen = s.Screen();
			Assert.Contains("\"Travel Point Discovered\"", screen);
			Assert.Contains("\"New Resurrection Point\"", screen);
			Assert.Equal(xp + 175 + 25 * party.BestLevel(), party.chars[0].pc.XP);
			Assert.Equal("TRAV767004", party.ResurrectPoint);
			s.Do(Ground(90, 80, 1), "frames 300");
			Assert.True(AllNear(new Vector2(90, 80), 4));
			// M opens the map; a right click on the shrine's icon takes the party there.
			s.Do("key m", "frames 2");
			Assert.Contains("image GlobalMap [510,20 930x930]", s.Screen());
			Vector3 v = MapWin.GlobalCam.WorldToViewportPoint(GameObject.Find("TRAV767004").transform.position);
			s.Do("click " + (510 + v.x * 930) + " " + (20 + (1 - v.y) * 930) + " 1", "frames 2");
			Assert.DoesNotContain("image GlobalMap", s.Screen());
			Assert.True(AllNear(new Vector2(62, 80), 3), string.Join(" ", party.chars.Select(a => a.pos)));
			// Shift+T goes to the nearest travel point of the map (the start, from near it); Alt+Shift+R leaves for the
			// map south of the world's first (0/-1), at the travel point nearest its north-east.
			s.Do(Ground(76, 80, 1), "frames 200", "hold left shift", "key t", "release left shift", "frames 2");
			Assert.True(AllNear(new Vector2(80, 80), 3), string.Join(" ", party.chars.Select(a => a.pos)));
			s.Do("hold left alt", "hold left shift", "key r", "release left shift", "release left alt", "frames 200");
			Assert.Equal("MAP767002", GD.map.ID);
			Assert.True(AllNear(new Vector2(100, 80), 3), string.Join(" ", party.chars.Select(a => a.pos)));
			Assert.Empty(EngineLoop.Exceptions);
		}

		[Fact]
		public void APathGoesAroundABlockingWallAndNeverThroughIt()
		{
			// A wall 12 wide, 1 deep across the way north.
			Scene s = Play(Data("*Units 0", "UNIT001 StoneWall 80 90 0 1 1 False"));
			Actor a = party.chars[0];
			s.Do("key 1", "frames 1", Ground(80, 100, 1), "frames 1");
			Assert.True(a.path.Count > 1, string.Join(" ", a.path));
			for (int f = 0; f < 400; f++)
			{
				s.Do("frames 1");
				Assert.False(a.pos.x > 74 - 0.2f && a.pos.x < 86 + 0.2f && a.pos.y > 89.5f - 0.2f && a.pos.y < 90.5f + 0.2f, "in the wall at " + a.pos);
			}
			Assert.True((a.pos - new Vector2(80, 100)).magnitude < 0.5f, a.pos.ToString());
			Assert.Empty(EngineLoop.Exceptions);
		}

		// The game started with a profile of the developer switch (Shift+W makes the hours go).
		internal static Scene PlayAsDeveloper(string dataPath = null)
		{
			if (Directory.Exists(Game.Docs)) Directory.Delete(Game.Docs, true);
			Directory.CreateDirectory(Game.Docs);
			File.WriteAllText(Path.Combine(Game.Docs, "Profile.data"), "*UserID\nX100000001\n*Powerplayer\nWelvavel\n*EndUserProfile\n");
			return Play(dataPath, false);
		}

		[Fact]
		public void TimeBringsWeatherAndNightAndRestBringsTheMorning()
		{
			Scene s = PlayAsDeveloper();
			float hour = Nature.Hour;
			Quaternion sun = Nature.dirlight.transform.rotation;
			s.Do("frames 60");
			Assert.True(Nature.Hour > hour);
			Assert.NotEqual(sun, Nature.dirlight.transform.rotation);
			// R in the day does nothing.
			s.Do("key r", "frames 60");
			Assert.True(Nature.Hour > 0.34f);
			// Held Ctrl soon calls the weather: rain or storm, with its particles and sound.
			s.Do("hold left ctrl", "frames 60", "release left ctrl", "frames 1");
			Assert.NotNull(Nature.curw);
			Assert.NotNull(Nature.curw.pGO);
			// Night falls (Shift+W) and a hint tells of rest.
			s.Do("hold left shift", "hold w", "frames 130", "release w", "release left shift", "frames 100");
			Assert.True(Nature.Hour > 0.71f, Nature.Hour.ToString());
			Assert.Contains("\"Rest for the Night with R key\"", s.Screen());
			// R: the screen fades to black, and it is morning.
			s.Do("click \"OK!\"", "frames 1", "key r", "frames 10");
			Assert.True(GD.Fading && gui.FadePanel.GetAlpha() > 0);
			s.Do("frames 100");
			Assert.Equal(0.32f, Nature.Hour, 2);
			Assert.False(GD.Fading);
			Assert.Empty(EngineLoop.Exceptions);
		}

		[Fact]
		public void TheUnitPrefabsComponentsRunOnAMapThatPlacesThem()
		{
			Scene s = Play(Data("*Units 0", "UNIT001 Lever 84 80 0 1 1 False", "UNIT002 SpikeTrap 80 80 0 1 1 False", "UNIT003 FallingRocks 80 80 0 1 1 False",
				"UNIT004 Waterfall 80 85 0 1 1 False", "UNIT005 StoneWall 80 70 0 1 1 False", "UNIT006 Pillar 76 84 0 1 1 False", "UNIT007 StormCloud 90 90 0 1 1 False",
				"UNIT008 MagicSword 88 76 0 1 1 False", "UNIT009 Smoke 86 86 0 1 1 False", "UNIT010 Statue 72 80 0 1 1 False", "UNIT011 FirePit 78 80 0 1 1 False"));
			float[] hp = party.chars.Select(a => a.HP).ToArray();
			s.Do("frames 150");
			GameObject units = GameObject.Find("MapObjects");
			GameObject Unit(string n) { return units.GetComponentsInChildren<Transform>(true).First(t => t.name == n + "(Clone)").gameObject; }
			// The lever's DistanceActivator turns it on with the party within 20; the trap springs at 3.
			Assert.True(Unit("Lever").GetComponent<ZaldaLio.Activator>().On.activeSelf);
			Assert.False(Unit("Lever").GetComponent<ZaldaLio.Activator>().Off.activeSelf);
			Assert.True(Unit("SpikeTrap").GetComponent<Trap>().GOtoActivate.activeSelf);
			Assert.Contains("UNIT002", party.TunredOnList);
			// The falling rocks and the fire pit hurt whoever stands by them.
			Assert.Contains(party.chars, a => a.HP < hp[party.chars.IndexOf(a)]);
			// The waterfall sounds while the camera looks near it; the storm cloud struck once, with thunder.
			Assert.Contains(DarkTonic.MasterAudio.MasterAudio.Playing, v => v.soundGroup == "WaterfallLoop");
			Assert.NotNull(Unit("StormCloud").GetComponentInChildren<LineRenderer>());
			Assert.Contains(DarkTonic.MasterAudio.MasterAudio.Playing, v => v.soundGroup == "LightningThunder");
			// The wall blocks sight on the sight map; the pillar near the party turns see-through.
			Assert.Contains(GD.map.pathmap.obstacles, o => o.baseGO == Unit("StoneWall") && o.BlockSight);
			Assert.Equal("Transparent/Diffuse", Unit("Pillar").GetComponent<Renderer>().material.shader.name);
			// The sword's particles wait under its hidden blade; the smoke stopped after its second.
			WeaponParticles sword = Unit("MagicSword").GetComponent<WeaponParticles>();
			Assert.False(sword.meshGO.GetComponent<Renderer>().enabled);
			Assert.Equal(stat.DamageName.Length, sword.particlesGOs.Count);
			Assert.Contains(Unit("Smoke"), GD.DestroyList);
			Assert.Empty(EngineLoop.Exceptions);
		}

		internal static string Lines(params string[] lines)
		{
			return string.Concat(lines.Select(l => l + "\n"));
		}

		// A map with one of each thing a map holds: a unit, a rock, a tree, a water, a bush (paintable), an interior wall, a
		// wolf standing alone (character), a band of two wolves, a treasure; and a road (travel point) in the adventure.
		internal static string RichMap()
		{
			string root = TwoMaps("UNIT001 Statue 90 80 0 1 1 False");
			string data = Path.Combine(root, "Gamedata"), adv = Path.Combine(data, "Campaigns", "CAMP946216", "ADV767786");
			File.WriteAllText(Path.Combine(data, "Bushes.paint"), Lines("*Name", "Bushes", "*ID", "PNT100001", "*Objects", "Bush1", "*ScaleMin", "0.8", "*ScaleMax", "1.2", "*Block", "True", "*size", "2"));
			File.WriteAllText(Path.Combine(data, "Stone.inter"), Lines("**ID", "INS100001", "**BaseScale", "4", "**AdjustRnd", "False", "**YScale", "1", "**InteriorType", "",
				"*Name", "Wall", "*ID", "INT100001", "*RandomSide", "False", "*PosType", "1", "*Scale", "4", "*YScale", "1", "*GameObjects", "StoneWall", "*EndInteriorType", "**EndInteriorStyle"));
			File.WriteAllText(Path.Combine(data, "Beast.parts"), Lines("PartyChar"));
			File.WriteAllText(Path.Combine(data, "Campaigns", "CAMP946216", "Wolf.creature"), Lines("*Name", "Wolf", "*ID", "CRE100001", "*PartsModel", "Beast", "*Enemy", "False", "*EndCreature"));
			string map = Path.Combine(adv, "MAP767001.map");
			string text = File.ReadAllText(map)
				.Replace("*Rocks 0\n", Lines("*Rocks 0", "BasicRock 95 70 0 7 2 False"))
				.Replace("*Trees 0\n", Lines("*Trees 0", "SmallTree1 65 92 0 3 8 False"))
				.Replace("*Waters 0\n", Lines("*Waters 0", "50 100 60 110 0 60.5 150"))
				.Replace("*PaintInst 0\n", Lines("*PaintInst 0", "PNT100001 70 70 5 False"))
				.Replace("*Interior 1\n", Lines("*Interior 1", "100 0 100 1 INT100001 5"))
				.Replace("*EndMap", Lines("**Char", "", "*ID", "CHA100001", "*creID", "CRE100001", "*tag", "", "*pos", "90/96", "*rot", "0", "*seed", "1", "*Enemy", "False", "*Fights", "False",
					"*Respawn", "False", "*IgnoreNoise", "False", "*Immobile", "True", "*CombatText", "", "*EndText", "*TalkText", "", "*EndText", "*EndChar",
					"**Band", "", "*ID", "BAND100001", "*pos", "150/150", "*Formation", "0", "*Respawn", "False", "*Camp", "False", "*UseScripts", "False", "*LeaderID", "CRE100001",
					"*creIDs", "CRE100001", "*CombatText", "", "*EndText", "*EndBand",
					"**Treasure", "", "*ID", "TRE100001", "*pos", "76/88", "*level", "1", "*NumMagObj", "0", "*NumPartyMagObj", "0", "*size", "1", "*eqlist", "", "*OnlyScript", "False",
					"*Skill", "", "*Picklock", "False", "*script", "", "*EndText", "*EndTreasure") + "*EndMap");
			File.WriteAllText(map, text);
			return root;
		}

		[Fact]
		public void TheMapLoaderDrawsEverythingTheMapHolds()
		{
			Scene s = Play(RichMap());
			Map m = GD.map;
			Assert.Equal(1, m.Units.Count);
			Assert.Equal("MapObjects", m.Units[0].GO.transform.parent.name);
			Assert.True(m.Rocks[0].GO.GetComponent<MeshFilter>().mesh.vertexCount > 0);
			Assert.NotNull(m.Trees[0].GO);
			Assert.NotNull(m.Waters[0].GO);
			Assert.Single(GameObject.Find("Paintables").GetComponentsInChildren<MeshRenderer>());
			Assert.NotNull(m.Interior[0].GO);
			Assert.NotNull(m.Chars[0].actor);
			// The band waits for the party to come near to take the field.
			Assert.Equal("CRE100001", m.Bands.Single().LeaderID);
			Assert.NotNull(m.Treasures[0].GO);
			Assert.Equal(new[] { "TravelPointGame(Clone)", "TravelPointFastTravel(Clone)" }, m == GD.map ? GD.adventure.TravelPoints.Where(t => t.GO != null).Select(t => t.GO.name).ToArray() : null);
			// The path map: the rock, the tree, the bush and the interior wall (which also blocks sight) are obstacles.
			Vector2[] at = m.pathmap.obstacles.Select(o => (Vector2)o.pmGO.transform.position).ToArray();
			foreach (Vector2 p in new[] { new Vector2(95, 70), new Vector2(65, 92), new Vector2(70, 70), new Vector2(100, 100) })
				Assert.Contains(at, o => (o - p).magnitude < 0.5f);
			Assert.Contains(m.pathmap.obstacles, o => o.baseGO == m.Interior[0].GO && o.BlockSight);
			Assert.Empty(EngineLoop.Exceptions);
		}

		[Fact]
		public void TheGameAutosavesAndWhenAllDieTheyReturnToTheResurrectionPoint()
		{
			Scene s = PlayAsDeveloper(TwoMaps());
			s.Do(Ground(68, 80, 1), "frames 200");
			Assert.Equal("TRAV767004", party.ResurrectPoint);
			s.Do(Ground(90, 80, 1), "frames 250");
			// Ultra-fast mode (Shift+Tab) brings the autosave soon.
			string save = Path.Combine(Saves, "Savegame01.party");
			File.Delete(save);
			s.Do("hold left shift", "key tab", "release left shift", "frames 120", "hold left shift", "key tab", "release left shift", "frames 1");
			Assert.True(File.Exists(save));
			// All fall (as a lost fight would leave them): back at the shrine, alive, for a price.
			int silver = party.Silver, cost = 0;
			foreach (Actor a in party.chars) a.HP = 0;
			s.Do("frames 5");
			string screen = s.Screen();
			Assert.Contains("\"Returning to Resurrection Point...\"", screen);
			cost = party.GetResurrectionCost();
			Assert.Contains("\"Resurrection cost : " + cost + "\"", screen);
			Assert.Equal(silver - cost, party.Silver);
			s.Do("frames 100", "click \"OK!\"", "frames 250");
			Assert.True(AllNear(new Vector2(62, 80), 3), string.Join(" ", party.chars.Select(a => a.pos)));
			Assert.True(party.chars.All(a => !a.Dead && a.HP > 0));
			Assert.Empty(EngineLoop.Exceptions);
		}

		[Fact]
		public void TheExploredFogIsSavedAndReadBack()
		{
			// Far east, a few steps at a time in ultra-fast mode (a developer's Shift+Tab).
			Scene s = PlayAsDeveloper();
			s.Do("hold left shift", "key tab", "release left shift");
			for (int x = 95; x <= 140; x += 15)
				s.Do(Ground(x, 80, 1), "frames 30");
			s.Do("hold left shift", "key tab", "release left shift", "frames 1");
			Assert.True(AllNear(new Vector2(138, 78), 8), string.Join(" ", party.chars.Select(a => a.pos)));
			// Explored: the start (cell 40, 40) and here (70, 40); not the far east (110, 40).
			Assert.True(party.Explored[40, 40] && party.Explored[70, 40] && !party.Explored[110, 40]);
			Assert.Equal(0, ((Texture2D)MinimapWin.mapmask.texture).GetPixel(40, 40).a);
			s.Do("key escape", "frames 2", "click \"Save & Quit\"", "frames 5");
			Texture2D mask = ExploredMask("Savegame01_MAP767001.exp");
			Assert.Equal(0f, mask.GetPixel(40, 40).a);
			Assert.Equal(0f, mask.GetPixel(70, 40).a);
			Assert.Equal(1f, mask.GetPixel(110, 40).a);
			// Next time the map is read back with its fog: the start, far behind, is still explored.
			s = Game.Start(freshUser: false);
			s.Do("click \"Start game\"", "frames 200");
			Assert.True(AllNear(new Vector2(138, 78), 8), string.Join(" ", party.chars.Select(a => a.pos)));
			Assert.True(party.Explored[40, 40], "start");
			Assert.False(party.Explored[110, 40], "east");
			Assert.Empty(EngineLoop.Exceptions);
		}

	}
}
