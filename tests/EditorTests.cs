// The adventure editor (GameMode 2), entered from the main menu with the developer key, on a copy of the data:
// each job done with clicks and keys, then checked in the files that Save writes.
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;
using ZaldaLio;

namespace Tests
{
	public class EditorTests
	{
		readonly ITestOutputHelper log;
		public EditorTests(ITestOutputHelper log) { this.log = log; }

		string data;

		string Adventure(string file = "", string adventure = "ADV767786")
		{
			return Path.Combine(data, "Gamedata", "Campaigns", "CAMP946216", adventure, file);
		}

		// Test data: a goblin and a wolf of the parts model Beast (drawn as PartyChar) in the list Monsters, a band model of
		// both (Pack) and an encounter group of it (Foes).
		void Bestiary()
		{
			string camp = Path.Combine(data, "Gamedata", "Campaigns", "CAMP946216") + "/";
			File.WriteAllText(Path.Combine(data, "Gamedata", "Beast.parts"), "PartyChar\n");
			string[] names = { "Goblin", "Wolf" };
			for (int i = 0; i < 2; i++)
				File.WriteAllText(camp + names[i] + ".creature", string.Join("\n", "*Name", names[i], "*ID", "CRE90000" + (i + 1), "*PartsModel", "Beast",
					"*Trait", "10", "10", "10", "10", "10", "10", "*Weapons", "Dagger", "*Enemy", "True", "*Fights", "True", "*Scale", "1", "*WpnScale", "1", "*EndCreature\n"));
			File.WriteAllText(camp + "Monsters.crelist", "\n*Bestiary\nTrue\n*CreaturesID\nCRE900001\n*CreaturesID\nCRE900002\n*EndCreaturesList\n");
			File.WriteAllText(camp + "Pack.bandmodel", "*Name\nPack\n*ID\nBNDMDL900001\n*Leaders\nCRE900001\n*Creatures\nCRE900001 5\n*Creatures\nCRE900002 5\n*EndBandModel\n");
			File.WriteAllText(camp + "Foes.encountergroup", "*Name\nFoes\n*ID\nENGR900001\n*color\n1/0/0/1\n*BandModels\nBNDMDL900001 5\n*EndEncounterGroup\n");
		}

		// The main menu with a developer's profile (a player's too: done with the tutorials), then Space held: the editor
		// on ADV767786.
		Scene Editor(bool bestiary = false, bool player = false)
		{
			data = Game.CopyOfData();
			if (bestiary) Bestiary();
			// Test data: the art folders the editor's pickers list (ED.init): a grass and a moss texture, a leaf and a spark.
			foreach (string dir in new[] { "Terrain/TerrainTex", "Terrain/Vegetation", "Particles/Prefabs", "Particles/Textures" }
				.Concat(new[] { "Ring", "Small", "Shield", "Cloud", "Particles", "Trail", "Special" }.Select(d => "Particles/Textures/" + d))
				.Concat(new[] { "Projectile", "Explosion", "Aura", "Ground", "Burst", "Object", "Zone", "Special" }.Select(d => "Particles/Prefabs/" + d)))
				Directory.CreateDirectory(Path.Combine(data, dir, "Resources"));
			foreach (string file in new[] { "Terrain/TerrainTex/Resources/Grass.png", "Terrain/TerrainTex/Resources/Moss.png", "Terrain/Vegetation/Resources/Leaf.png", "Particles/Textures/Small/Resources/Spark.png" })
				File.WriteAllBytes(Path.Combine(data, file), new byte[0]);
			// Test data: ferns to paint and a stone floor for interiors (drawn as the vegetation cube).
			File.WriteAllText(Path.Combine(data, "Gamedata", "Ferns.paint"), "*Name\nFerns\n*ID\nPAI900001\n*Objects\nVegcube\n*size\n0.5\n");
			File.WriteAllText(Path.Combine(data, "Gamedata", "Stone.inter"), "**ID\nINS900001\n**BaseScale\n4\n**YScale\n4\n**InteriorType\n\n"
				+ "*Name\nFloor\n*ID\nINT900001\n*PosType\n0\n*GameObjects\nVegcube\n*EndInteriorType\n**EndInteriorStyle\n");
			Directory.CreateDirectory(Game.Docs);
			Tutorial.MakeList();
			File.WriteAllText(Path.Combine(Game.Docs, "Profile.data"), string.Join("\n", new[] { "*UserID", "X100000001", "*Powerplayer", "Welvavel" }
				.Concat(player ? new[] { "*TutorialDone", "True", "*TutoList" }.Concat(Tutorial.Tutorials.Select(t => t.Name)) : new string[0]).Concat(new[] { "*EndUserProfile", "" })));
			return Game.Start(freshUser: false, dataPath: data).Do("hold space", "frames 2", "release space", "frames 2");
		}

		// The editor on a new exterior map, loaded as MapsWin loads it.
		Scene EditorOnNewMap(bool bestiary = false, bool player = false)
		{
			// Then the wheel backs the camera off to 60 to see more of the map.
			return Editor(bestiary, player).Do("click \"New Ext.\"", "frames 2", "click \"Exterior 2\"", "frames 150", "axis \"Mouse ScrollWheel\" -0.2667", "frames 1");
		}

		// Widgets are clicked where they are drawn (their IDs are random; many show no text).
		static string Click(GuiButton b, int button = 0)
		{
			return Px("click", b.ScreenPos.x + b.size.x / 2f, b.ScreenPos.y + b.size.y / 2f) + " " + button;
		}

		static string Click(GuiImage i)
		{
			return Px("click", i.ScreenPos.x + i.size.x / 2f, i.ScreenPos.y + i.size.y / 2f);
		}

		static string Click(GuiInput i)
		{
			return Px("click", i.ScreenPos.x + 5, i.ScreenPos.y + 10);
		}

		// A text field cleared with backspaces, then typed into.
		static string[] Retype(GuiInput i, string text)
		{
			return new[] { Click(i) }.Concat(Enumerable.Repeat("key backspace", i.GetText().Length)).Concat(new[] { "type " + text, "frames 1" }).ToArray();
		}

		// The screen pixel showing the ground point (dx, dz) away from the point the camera looks at.
		static string Ground(string command, float dx, float dz)
		{
			Vector3 p = GD.cam.camera.WorldToScreenPoint(mt.V2toV3(mt.V3toV2(GD.cam.lookvec) + new Vector2(dx, dz)));
			return Px(command, p.x, Screen.height - p.y);
		}

		static string Px(string command, float x, float y)
		{
			return string.Format(CultureInfo.InvariantCulture, "{0} {1} {2}", command, x, y);
		}

		// The map being edited as Save wrote it.
		string MapFile()
		{
			return File.ReadAllText(Adventure(GD.map.ID + ".map"));
		}

		// The mouse moved over the ground in steps of 2, a frame each, as a hand drags it.
		static string[] Drag(float x0, float z0, float x1, float z1)
		{
			int n = (int)System.Math.Ceiling(System.Math.Max(System.Math.Abs(x1 - x0), System.Math.Abs(z1 - z0)) / 2f);
			return Enumerable.Range(1, n).SelectMany(i => new[] { Ground("mouse", x0 + (x1 - x0) * i / n, z0 + (z1 - z0) * i / n), "frames 1" }).ToArray();
		}

		// The lines of one "*Header" section of the saved map.
		string[] Section(string header)
		{
			string map = MapFile().Replace("\r", "");
			return map.Substring(map.IndexOf(header + "\n") + header.Length + 1).Split('*')[0].Split(new[] { '\n' }, System.StringSplitOptions.RemoveEmptyEntries);
		}

		void NoErrors()
		{
			foreach (System.Exception e in EngineLoop.Exceptions) log.WriteLine(e.ToString());
			Assert.Empty(EngineLoop.Exceptions);
		}

		[Fact]
		public void ModesOpenTheirWindowsAndSaveWritesTheAdventure()
		{
			Scene s = EditorOnNewMap(bestiary: true);
			// Each mode button sets the mode and shows its windows (Locations has none); the full-screen ones close with X.
			string[] windows = { "1550,280 360x740", "10,380 360x690", "10,420 420x650", "10,420 360x650", "10,440 360x630", "10,420 360x650",
				"10,460 380x630", "1550,280 360x740", "1490,300 420x750", "5,10 500x1070", "1390,320 520x750", "1070,60 840x960", "530,60 920x960",
				"10,420 420x650", null, "1490,300 420x750", "1450,300 460x750", "450,10 1050x1050", "340,10 1200x1050", "1530,320 400x1060",
				"10,420 400x650", "10,20 1160x1020", "10,5 860x1150", "10,10 1900x1070", "10,10 1900x1070" };
			GuiButton[] close = new GuiButton[25];
			close[EA.xCREA] = CreaturesWin.butclose;
			close[EA.xCRELIST] = CreaturesListsWin.butclose;
			close[EA.xTSTYL] = TerrainStylesWin.butclose;
			close[EA.xPOWERS] = SpellsCreationWin.butclose;
			close[EA.xPARTICLES] = ParticlesWin.butclose;
			for (int i = 0; i < 25; i++)
			{
				s.Do("click \"" + guied.ModeName[i] + "\"", "frames 1");
				Assert.Equal(i, EA.m);
				string screen = s.Screen();
				Assert.Contains("window [10,5 400x380]", screen);
				if (windows[i] != null) Assert.Contains("window [" + windows[i] + "]", screen);
				else Assert.Equal(2, screen.Split('\n').Count(l => l.StartsWith("window")));
				if (close[i] != null)
				{
					s.Do(Click(close[i]), "frames 1");
					Assert.Equal(-1, EA.m);
					Assert.DoesNotContain("window [" + windows[i] + "]", s.Screen());
				}
			}

			// Advent. Params: the adventure's name, levels and a variable; the campaign's party script.
			s.Do("click \"Advent. Params.\"", "frames 1").Do(Retype(AdventureParamsWin.inpName, "The Lost Road"))
				.Do(Retype(AdventureParamsWin.inpLevelMax, "7")).Do(Click(AdventureParamsWin.butAddVar), "frames 1")
				.Do(Retype(AdventureParamsWin.inpVarName[0], "Gold")).Do(Retype(AdventureParamsWin.inpVarValue[0], "12"))
				.Do(Retype(CampaignParamsWin.inpPartyScript, "#xp 10")).Do(Click(CampaignParamsWin.butclose), "frames 1");
			Assert.False(AdventureParamsWin.Visible() || CampaignParamsWin.Visible());
			// Map Params: the desert's parameters, applied to the terrain.
			s.Do("click \"Map Params\"", "frames 1", "click \"MP846712\"", "frames 1", Click(MapParamsWin.butclose), "frames 1");
			Assert.Equal("Desert", ter.TerStyles[0].Name);

			System.DateTime before = System.DateTime.Now;
			s.Do("click \"Save\"", "frames 1");
			string adv = File.ReadAllText(Adventure("adventure.data"));
			Assert.StartsWith("**Name\nThe Lost Road\n", adv.Replace("\r", ""));
			Assert.Contains("**ForLevelMax\n7\n", adv.Replace("\r", ""));
			Assert.Contains("Gold 12", adv);
			Assert.Contains("#xp 10", File.ReadAllText(Path.Combine(data, "Gamedata", "Campaigns", "CAMP946216", "campaign.data")));
			Assert.Contains(GD.map.ID, adv);
			Assert.Contains("*MapParams.ID\nMP846712\n", MapFile().Replace("\r", ""));
			// Every map, the current one's terrain and render, the game's and the campaign's data, the terrain styles: all written.
			string camp = "Gamedata/Campaigns/CAMP946216/";
			foreach (string file in new[] { "", "_H", "_H_MEM", "_Desert_0", "_Desert_0_MEM" }.Select(png => Adventure(GD.map.ID + png + ".png"))
				.Concat(new[] { Adventure("MAP767001.map") }).Concat(new[] { "Gamedata/GD.data", "Gamedata/MapParameters/MP846712/Desert.terstyle", "Gamedata/MapParameters/MP347112/Jungle.terstyle",
					camp + "Goblin.creature", camp + "Monsters.crelist", camp + "Pack.bandmodel", camp + "Foes.encountergroup" }.Select(f => Path.Combine(data, f))))
				Assert.True(File.GetLastWriteTime(file) >= before, file);
			// The profile as the game writes it, the developer key kept.
			Assert.Contains("*GraphicsQuality", File.ReadAllText(Path.Combine(Game.Docs, "Profile.data")));
			Assert.Contains("*Powerplayer\nWelvavel", File.ReadAllText(Path.Combine(Game.Docs, "Profile.data")).Replace("\r", ""));

			// Return to Menu: the main menu again.
			s.Do("click \"Return to Menu\"", "frames 5");
			Assert.Equal(0, GD.GameMode);
			Assert.Contains("\"New Party\"", s.Screen());
			NoErrors();
		}

		[Fact]
		public void MapsWinAddsLoadsPreviewsAndDeletesMaps()
		{
			Scene s = Editor().Do("click \"New Ext.\"", "frames 1", "click \"New Cave\"", "frames 1", "click \"New Int.\"", "frames 1");
			Assert.Contains("\"Interior 4\"", s.Screen());
			Map[] maps = GD.adventure.maps.Skip(1).ToArray();
			Assert.Equal(new[] { "MP347112", "MP846712", "MP523312" }, maps.Select(m => m.MP.ID));
			// A click loads the map (its terrain from its parameters); a right click shows another one in the map window.
			s.Do("click \"Exterior 2\"", "frames 150");
			Assert.Same(maps[0], GD.map);
			Assert.Equal("Exterior 2", MapsWin.inpName.GetText());
			s.Do("click \"Interior 4\"", "frames 150");
			Assert.Same(maps[2], GD.map);
			Assert.Equal("Tundra", ter.TerStyles[0].Name);
			s.Do(Click(MapsWin.butMaps[1], 1), "frames 1");
			Assert.True(MapWin.Visible());
			Assert.Same(maps[1], MapWin.curmap);
			s.Do("key m", "frames 1").Do(Retype(MapsWin.inpName, "Sand Cave")).Do("click \"Save\"", "frames 1");
			Assert.False(MapWin.Visible());
			Assert.Contains("*Name\nSand Cave\n", MapFile().Replace("\r", ""));
			// Shift+R over a map's button deletes it with its files.
			Assert.True(File.Exists(Adventure(maps[1].ID + ".map")));
			s.Do(Px("mouse", MapsWin.butMaps[1].ScreenPos.x + 20, MapsWin.butMaps[1].ScreenPos.y + 10), "hold left shift", "key r", "release left shift", "click \"Save\"", "frames 1");
			Assert.DoesNotContain(maps[1], GD.adventure.maps);
			Assert.Empty(Directory.GetFiles(Adventure(), maps[1].ID + "*"));
			Assert.DoesNotContain(maps[1].ID, File.ReadAllText(Adventure("adventure.data")));
			Assert.Contains(maps[2].ID, File.ReadAllText(Adventure("adventure.data")));
			NoErrors();
		}

		[Fact]
		public void GenPtsPlacesAndLinksPointsOfANewType()
		{
			Scene s = EditorOnNewMap().Do("click \"Gen. Pts\"", "click \"New List\"", Click(GenPtsWin.butList[0])).Do(Retype(GenPtsWin.inpListName, "Roads"))
				.Do("click \"New GP\"", Click(GenPtsWin.butGP[0]), "click \"Modify GP\"").Do(Retype(GenPtsWin.inpGPName, "Crossing"))
				.Do(Click(GenPtsWin.butCloseModify));
			// A click places a point; a shift+click places another and links them; a third is placed and right-clicked away.
			s.Do(Ground("click", 0, 0), "hold left shift", Ground("click", 10, 0), "release left shift", Ground("click", -10, 0), Ground("click", -10, 0) + " 1");
			s.Do("click \"Save\"", "frames 1");
			string map = MapFile().Replace("\r", "");
			string type = EA.CurGPtype.ID;
			string[] gps = map.Split(new[] { "*GPList 0\n" }, 2, System.StringSplitOptions.None)[1].Split('*')[0].Trim().Split('\n');
			Assert.Equal(2, gps.Length);
			Assert.All(gps, g => Assert.Contains(" " + type + " ", g));
			Assert.Contains("*GPLinks 0\n" + gps[0].Split(' ')[0] + " " + gps[1].Split(' ')[0], map);
			string gd = File.ReadAllText(Path.Combine(data, "Gamedata", "GD.data")).Replace("\r", "");
			Assert.Contains("**GPLists", gd);
			Assert.Contains("Roads", gd);
			Assert.Contains("Crossing\n*ID\n" + type, gd);
			NoErrors();
		}

		[Fact]
		public void TerrainRaisesTheGroundAndKeepsANewBrush()
		{
			Scene s = EditorOnNewMap().Do("click \"Terrain\"", "click \"Raise\"", "click \"New Brush\"", "click \"Save\"", "frames 1");
			Assert.Contains("\"D 6 S 40.0\"", s.Screen());
			Texture2D flat = new Texture2D(2, 2);
			flat.LoadImage(File.ReadAllBytes(Adventure(GD.map.ID + "_H.png")));
			// Held down, the left button raises the ground under the mouse a little every frame.
			s.Do(Ground("mouse", 0, 0), "hold Mouse0", "frames 20", "release Mouse0", "frames 1", "click \"Save\"", "frames 1");
			Texture2D raised = new Texture2D(2, 2);
			raised.LoadImage(File.ReadAllBytes(Adventure(GD.map.ID + "_H.png")));
			Vector2 look = mt.V3toV2(GD.cam.lookvec);
			Assert.Equal(flat.GetPixel(10, 10), raised.GetPixel(10, 10));
			// Red holds the height's whole units (plus 60).
			Assert.InRange((raised.GetPixel((int)look.x, (int)look.y).r - flat.GetPixel((int)look.x, (int)look.y).r) * 255, 2, 10);
			Assert.Contains("**BrushList\nD_6_S_40.0 1 6 40", File.ReadAllText(Path.Combine(data, "Gamedata", "GD.data")).Replace("\r", ""));
			NoErrors();
		}

		[Fact]
		public void CharactersArePlacedFromACreatureList()
		{
			Scene s = EditorOnNewMap(bestiary: true).Do("click \"Characters\"", "click \"Monsters\"", "click \"Goblin\"");
			Assert.Equal("CRE900001", EA.CharToPlace);
			// A click places a goblin; a second one is placed and right-clicked away.
			s.Do(Ground("click", 0, 0), Ground("click", 10, 0), Ground("click", 10, 0) + " 1", "click \"Save\"", "frames 1");
			string map = MapFile().Replace("\r", "");
			Assert.Single(GD.map.Chars);
			Assert.Contains("**Char\n\n*ID\n" + GD.map.Chars[0].ID + "\n*creID\nCRE900001\n", map);
			Assert.Contains("*pos\n" + mt.GetString(mt.V3toV2(GD.cam.lookvec)), map);
			NoErrors();
		}

		[Fact]
		public void RocksAndTreesArePlacedAndRemoved()
		{
			// A click places one; Q/E change the size of the next; a right click removes the nearest.
			Scene s = EditorOnNewMap().Do("click \"Rocks\"", Ground("click", 0, 0), "key e", Ground("click", 8, 0), Ground("click", -8, 0), Ground("click", -8, 0) + " 1");
			s.Do("click \"Trees\"", "key q", Ground("click", 0, 8), "click \"Save\"", "frames 1");
			string[] rocks = Section("*Rocks 0");
			Assert.Equal(2, rocks.Length);
			// Sizes vary by a fifth around the chosen one.
			Assert.InRange(GD.map.Rocks[0].size, 1.2f, 1.8f);
			Assert.InRange(GD.map.Rocks[1].size, 1.6f, 2.4f);
			Assert.Single(Section("*Trees 0"));
			Assert.InRange(GD.map.Trees[0].size, 5.6f, 8.4f);
			Assert.Contains("BasicRock", rocks[0]);
			NoErrors();
		}

		[Fact]
		public void WaterPlanesAreDrawnAndRaised()
		{
			// A click starts a plane and dragging sets its far corner; Ctrl+drag raises the water.
			Scene s = EditorOnNewMap().Do("click \"Water\"", Ground("mouse", -5, -5), "hold Mouse0", "frames 1", Ground("mouse", 5, 5), "frames 2", "release Mouse0", "frames 1");
			float level = GD.map.Waters.Single().waterlevel;
			s.Do("hold left ctrl", Ground("mouse", 5, 5), "hold Mouse0", "frames 1", Ground("mouse", 5, 6), "frames 1", "release Mouse0", "release left ctrl", "click \"Save\"", "frames 1");
			Water w = GD.map.Waters.Single();
			Vector2 look = mt.V3toV2(GD.cam.lookvec);
			Assert.True(mt.Distance(look + new Vector2(-5, -5), w.pos1) < 0.01f);
			Assert.True(mt.Distance(look + new Vector2(5, 5), w.pos2) < 0.01f);
			Assert.True(w.waterlevel > level);
			Assert.Single(Section("*Waters 0"));
			NoErrors();
		}

		[Fact]
		public void ObjectsArePlacedTurnedAndRemoved()
		{
			Scene s = EditorOnNewMap().Do("click \"Objects\"", Click(UnitsWin.butX[0]), "click \"Lever\"");
			// A press places the object and dragging turns it toward the mouse; a right click removes the nearest.
			s.Do(Ground("mouse", 0, 0), "hold Mouse0", "frames 1", Ground("mouse", 5, 0), "frames 1", "release Mouse0", "frames 1");
			s.Do(Ground("click", -10, 0), Ground("click", -10, 0) + " 1", "click \"Save\"", "frames 1");
			Unit lever = GD.map.Units.Single();
			Assert.Equal("Lever", lever.ModelName);
			Assert.Equal(-90f, lever.r, 1);
			Assert.Equal(lever.Write(), Section("*Units 0").Single());
			NoErrors();
		}

		[Fact]
		public void PaintablesArePaintedAndErased()
		{
			// Held down, the left button scatters ferns around the mouse; the right button erases them around it.
			Scene s = EditorOnNewMap().Do("click \"Paintables\"", "click \"Ferns\"", Ground("mouse", 0, 0), "hold Mouse0", "frames 10", "release Mouse0");
			s.Do(Ground("mouse", 20, 0), "hold Mouse0", "frames 10", "release Mouse0");
			Vector2 near = mt.V3toV2(GD.cam.lookvec), far = near + new Vector2(20, 0);
			int first = GD.map.PaintInstances.Count(p => mt.Distance(p.pos, near) < 5), painted = GD.map.PaintInstances.Count(p => mt.Distance(p.pos, far) < 5);
			s.Do(Ground("click", 20, 0) + " 1", "click \"Save\"", "frames 1");
			string[] ferns = Section("*PaintInst 0");
			Assert.Equal(GD.map.PaintInstances.Count, ferns.Length);
			Assert.All(ferns, f => Assert.StartsWith("PAI900001 ", f));
			Assert.True(first > 0);
			Assert.Equal(first, GD.map.PaintInstances.Count(p => mt.Distance(p.pos, near) < 5));
			Assert.InRange(GD.map.PaintInstances.Count(p => mt.Distance(p.pos, far) < 5), 0, painted - 1);
			NoErrors();
		}

		[Fact]
		public void InteriorsLayFloorTiles()
		{
			// Held down over the ground, the left button lays a tile in each square it passes.
			Scene s = EditorOnNewMap().Do("click \"Interiors\"", "click \"Stone\"", "click \"Floor\"", Ground("mouse", 1, 1), "hold Mouse0", "frames 2", Ground("mouse", 5, 1), "frames 2", "release Mouse0");
			s.Do("click \"Save\"", "frames 1");
			string[] tiles = Section("*Interior 1");
			Assert.Equal(2, tiles.Length);
			Assert.All(tiles, t => Assert.Contains(" INT900001 ", t));
			NoErrors();
		}

		[Fact]
		public void CreaturesAreDuplicatedTrainedAndRenamed()
		{
			string camp = "Gamedata/Campaigns/CAMP946216/";
			Scene s = EditorOnNewMap(bestiary: true).Do("click \"Creatures\"", Click(CreaturesWin.butCreaturesLists[0]), "click \"Goblin\"", "click \"Duplicate\"", "click \"Goblin copy\"");
			// Its stats: one more in the first trait; then a new name (X), and everything saved.
			s.Do("click \"Stats\"", Click(CreatureStatsWin.butTraitPlus[1])).Do(Retype(CreaturesWin.inpName, "Orc")).Do(Click(CreaturesWin.butChangeName), "click \"SaveAll\"", "frames 1");
			string orc = File.ReadAllText(Path.Combine(data, camp + "Orc.creature")).Replace("\r", "");
			Assert.Contains("*Name\nOrc\n", orc);
			Assert.Contains("*Trait\n11\n10\n", orc);
			Assert.DoesNotContain("CRE900001", orc);
			Assert.False(File.Exists(Path.Combine(data, camp + "Goblin copy.creature")));
			Assert.Contains("*Trait\n10\n10\n", File.ReadAllText(Path.Combine(data, camp + "Goblin.creature")));
			string list = File.ReadAllText(Path.Combine(data, camp + "Monsters.crelist"));
			Assert.Contains("CRE900001", list);
			Assert.Contains(ED.CurCreature.ID, list);
			// X clears the resist adjustments, but not while it is typed into the drop field.
			s.Do(Click(CreatureStatsWin.butResPlus[1]), Click(CreatureStatsWin.inpDrop), "key x");
			Assert.Equal(1, ED.CurCreature.ResistAdjust[1]);
			s.Do("key return", "key x");
			Assert.Equal(0, ED.CurCreature.ResistAdjust[1]);
			Assert.Equal("0", CreatureStatsWin.ResNum[1].text);
			// Paste before any Copy leaves the stats as they are.
			s.Do(Click(CreatureStatsWin.butPasteStats), "frames 1");
			// X closes the creatures' windows.
			s.Do(Click(CreaturesWin.butclose), "frames 1");
			Assert.False(CreaturesWin.Visible() || CreatureStatsWin.Visible());
			NoErrors();
		}

		[Fact]
		public void BandsGatherCreaturesAndMove()
		{
			// Each creature picked joins the band at the camera's point; Alt+drag moves the band.
			Scene s = EditorOnNewMap(bestiary: true).Do("click \"Bands\"", "click \"Monsters\"", Click(CharsWin.butX[0]), Click(CharsWin.butX[0]));
			s.Do(Ground("mouse", 0, 0), "hold left alt", "hold Mouse0", "frames 1").Do(Drag(0, 0, 10, 0)).Do("release Mouse0", "release left alt", "click \"Save\"", "frames 1");
			Band band = GD.map.Bands.Single();
			// The first is the leader, the others its members.
			Assert.Equal("CRE900001", band.LeaderID);
			Assert.Equal(new[] { "CRE900001" }, band.creIDs);
			string map = MapFile().Replace("\r", "");
			Assert.Contains("**Band\n\n*ID\n" + band.ID + "\n*pos\n" + mt.GetString(mt.V3toV2(GD.cam.lookvec) + new Vector2(10, 0)) + "\n", map);
			Assert.Contains("*LeaderID\nCRE900001\n*creIDs\nCRE900001\n*CombatText", map);
			// Ctrl+click splits the band in two, each with its one marker.
			s.Do("hold left ctrl", Ground("click", -10, 0), "release left ctrl", "frames 1");
			Assert.Equal(2, GD.map.Bands.Count);
			Assert.Equal(2, GD.BandsGO.transform.childCount);
			NoErrors();
		}

		[Fact]
		public void BandModelsAreMadeNamedAndPlaced()
		{
			// New, named with X; a goblin and a wolf as members (click) and the goblin as leader (Ctrl+click); then a click on the
			// map places a band of it.
			Scene s = EditorOnNewMap(bestiary: true).Do("click \"Band Models\"", "click \"New\"").Do(Retype(BandModelWin.inpName, "Goblin Pack"))
				.Do(Click(BandModelWin.butChangeName), "click \"Monsters\"", Click(CharsWin.butX[0]), Click(CharsWin.butX[1]), "hold left ctrl", Click(CharsWin.butX[0]), "release left ctrl");
			s.Do(Ground("click", 0, 0), "click \"Save\"", "frames 1");
			string model = File.ReadAllText(Path.Combine(data, "Gamedata/Campaigns/CAMP946216/Goblin Pack.bandmodel")).Replace("\r", "");
			Assert.Contains("*Name\nGoblin Pack\n*ID\n" + EA.CurBandModel.ID + "\n", model);
			Assert.Contains("*Leaders\nCRE900001\n*Creatures\nCRE900001", model);
			Assert.Contains("*Creatures\nCRE900002", model);
			Assert.Equal(5, EA.CurBandModel.Creatures["CRE900001"]);
			Band band = GD.map.Bands.Single();
			Assert.NotEmpty(band.creIDs);
			Assert.Contains("**Band\n\n*ID\n" + band.ID + "\n*pos\n" + mt.GetString(mt.V3toV2(GD.cam.lookvec)) + "\n", MapFile().Replace("\r", ""));
			// Pack renamed next moves its own file, not the one renamed before.
			s.Do("click \"Pack\"").Do(Retype(BandModelWin.inpName, "Old Pack")).Do(Click(BandModelWin.butChangeName), "frames 1");
			string camp = Path.Combine(data, "Gamedata/Campaigns/CAMP946216/");
			Assert.True(File.Exists(camp + "Goblin Pack.bandmodel") && File.Exists(camp + "Old Pack.bandmodel"));
			Assert.False(File.Exists(camp + "Pack.bandmodel"));
			// A model of the wolf alone, with no leader, gives an example band.
			s.Do("click \"New\"", Click(CharsWin.butX[1]));
			Assert.True(Task.Run(() => s.Do("click \"Gen. Example\"", "frames 1")).Wait(30000));
			Assert.Equal("Wolf", BandModelWin.txtExampleBand[0].text);
			NoErrors();
		}

		[Fact]
		public void EncounterGroupsAreMadeOfBandModels()
		{
			// New, named with X, the band model Pack added twice (5 each), a random colour; then Save.
			Scene s = EditorOnNewMap(bestiary: true).Do("click \"Encoun. Grp.\"", "click \"New\"").Do(Retype(EncounterGroupsWin.inpName, "Jungle Foes"))
				.Do(Click(EncounterGroupsWin.butChangeName), "click \"Pack\"", "click \"Pack\"", "click \"Random Col.\"", "click \"Save\"", "frames 1");
			string group = File.ReadAllText(Path.Combine(data, "Gamedata/Campaigns/CAMP946216/Jungle Foes.encountergroup")).Replace("\r", "");
			Assert.Contains("*Name\nJungle Foes\n*ID\n" + EA.CurEncounterGroup.ID + "\n*color\n" + mt.GetString(EA.CurEncounterGroup.color) + "\n", group);
			Assert.Contains("*BandModels\nBNDMDL900001 10\n", group);
			// Foes renamed next moves its own file, not the one renamed before.
			s.Do("click \"Foes\"").Do(Retype(EncounterGroupsWin.inpName, "Old Foes")).Do(Click(EncounterGroupsWin.butChangeName), "frames 1");
			string camp = Path.Combine(data, "Gamedata/Campaigns/CAMP946216/");
			Assert.True(File.Exists(camp + "Jungle Foes.encountergroup") && File.Exists(camp + "Old Foes.encountergroup"));
			Assert.False(File.Exists(camp + "Foes.encountergroup"));
			NoErrors();
		}

		[Fact]
		public void EncounterZonesAreDrawnForAGroup()
		{
			// The group picked, a press and a drag draw a zone from corner to corner.
			Scene s = EditorOnNewMap(bestiary: true).Do("click \"Encounters\"", Click(EncountersWin.butColorEG[0]), Ground("mouse", -5, -5), "hold Mouse0", "frames 1")
				.Do(Drag(-5, -5, 5, 5)).Do("release Mouse0", "frames 1", "click \"Save\"", "frames 1");
			EncounterZone zone = GD.map.EncounterZones.Single();
			Assert.Equal("ENGR900001", zone.EncGrID);
			Assert.Contains("**EncounterZone\n\n", MapFile().Replace("\r", ""));
			Assert.Contains(mt.GetString(zone.pos2), MapFile());
			Assert.True(mt.Distance(zone.pos2, mt.V3toV2(GD.cam.lookvec) + new Vector2(5, 5)) < 0.01f);
			NoErrors();
		}

		[Fact]
		public void LocationsAreMarkedWithTheirRadius()
		{
			// A press marks a location; dragging sets its radius; a second one is right-clicked away.
			Scene s = EditorOnNewMap().Do("click \"Locations\"", Ground("mouse", 0, 0), "hold Mouse0", "frames 1").Do(Drag(0, 0, 6, 0)).Do("release Mouse0", "frames 1");
			s.Do(Ground("click", 30, 0), Ground("click", 30, 0) + " 1", "click \"Save\"", "frames 1");
			Location loc = GD.adventure.Locations.Single();
			Assert.Equal(6f, loc.size, 1);
			Assert.Equal(GD.map.ID, loc.mapID);
			Assert.Contains("**Locations 0\n" + loc.Write() + "\n", File.ReadAllText(Adventure("adventure.data")).Replace("\r", ""));
			// A right click there takes this map's location away, not another map's at the same spot.
			Location other = new Location(loc.pos, GD.map) { size = 6f, mapID = "MAP767001" };
			s.Do(Ground("click", 0, 0) + " 1", "frames 1");
			Assert.Equal(new[] { other }, GD.adventure.Locations.ToArray());
			NoErrors();
		}

		[Fact]
		public void TreasuresArePlacedSetAndMoved()
		{
			// A click places a chest; PickLock is ticked; Alt+drag moves it; a second one is right-clicked away.
			Scene s = EditorOnNewMap().Do("click \"Treasures\"", Ground("click", 0, 0), "click \"PickLock\"", Ground("mouse", 0, 0), "hold left alt", "hold Mouse0", "frames 1")
				.Do(Drag(0, 0, 0, 6)).Do("release Mouse0", "release left alt", Ground("click", 20, 0), Ground("click", 20, 0) + " 1", "click \"Save\"", "frames 1");
			Treasure chest = GD.map.Treasures.Single();
			Assert.True(chest.Picklock);
			string map = MapFile().Replace("\r", "");
			Assert.True(mt.Distance(chest.pos, mt.V3toV2(GD.cam.lookvec) + new Vector2(0, 6)) < 0.01f);
			Assert.Contains("**Treasure\n\n*ID\n" + chest.ID + "\n*pos\n" + mt.GetString(chest.pos) + "\n", map);
			Assert.Contains("*Picklock\nTrue\n", map);
			NoErrors();
		}

		[Fact]
		public void TravelPointsArePlacedNamedAndLinked()
		{
			// A click places a point; it is named, then linked both ways with Jungle Road's Start.
			Scene s = EditorOnNewMap().Do("click \"Travel pts\"", Ground("click", 0, 0)).Do(Retype(TravelPointsWin.inpName, "Gate"))
				.Do("click \"Jungle Road\"", "click \"Start\"", "click \"Save\"", "frames 1");
			TravelPoint gate = GD.adventure.TravelPoints.Single(t => t.mapID == GD.map.ID);
			Assert.Equal("Gate", gate.Name);
			string start = GD.adventure.TravelPoints.Single(t => t.Name == "Start").ID;
			string adv = File.ReadAllText(Adventure("adventure.data")).Replace("\r", "");
			Assert.Contains("*Name\nGate\n*ID\n" + gate.ID + "\n*DestID\n" + start + "\n*mapID\n" + GD.map.ID + "\n", adv);
			Assert.Contains("*Name\nStart\n*ID\n" + start + "\n*DestID\n" + gate.ID + "\n", adv);
			Assert.Contains("Destination : Jungle Road - Start", s.Screen());
			// A map with more points than the 15 buttons shows the first 15, and they link.
			string road = GD.GetTravelPoint(start).mapID;
			for (int i = 0; i < 15; i++) GD.adventure.TravelPoints.Add(new TravelPoint("Post" + i, new Vector2(i, 0), GD.GetMap(road)));
			s.Do("click \"Jungle Road\"", "click \"Post8\"");
			Assert.Equal("Post8", GD.GetTravelPoint(gate.DestID).Name);
			NoErrors();
		}

		[Fact]
		public void ScriptsAreWrittenAndTiedToAnObject()
		{
			// A goblin on the map; then a new script, named, with its button text and actions, picked onto the goblin.
			Scene s = EditorOnNewMap(bestiary: true).Do("click \"Characters\"", "click \"Monsters\"", "click \"Goblin\"", Ground("click", 0, 0));
			s.Do("click \"Scripts\"", "click \"New Script\"").Do(Retype(ScriptsWin.inpName, "Greet")).Do(Retype(ScriptsWin.inpButtonText, "Talk"))
				.Do(Retype(ScriptsWin.inpActions, "#talk Hello")).Do("click \"Pick object\"", "frames 1");
			// While picking, the window steps aside for the map.
			Assert.False(ScriptsWin.Visible());
			s.Do(Ground("click", 0.5f, 0), "frames 1", "click \"Save\"", "frames 1");
			Assert.True(ScriptsWin.Visible());
			string adv = File.ReadAllText(Adventure("adventure.data")).Replace("\r", "");
			Assert.Contains("**Script\n\n*Name\nGreet\n*ID\n" + EA.CurScript.ID + "\n*ObjectID\n" + GD.map.Chars[0].ID + "\n", adv);
			Assert.Contains("*ButtonText\nTalk\n", adv);
			Assert.Contains("*MapID\n" + GD.map.ID + "\n", adv);
			Assert.Contains("#talk Hello", adv);
			// Show Disabled before any tag is picked.
			s.Do("click \"Show Disabled\"", "frames 1");
			NoErrors();
		}

		[Fact]
		public void QuestsGetAGiverOnTheMap()
		{
			// A goblin placed in the strip that neither the characters' nor the quests' windows cover; a new quest named, its
			// giver script picked onto the goblin there.
			Scene s = EditorOnNewMap(bestiary: true).Do("click \"Characters\"", "click \"Monsters\"", "click \"Goblin\"", "click 1565 700");
			s.Do("click \"Quests\"", "click \"New Quest\"").Do(Retype(QuestsWin.inpName, "Find the Goblin")).Do("click \"Giver Script\"", "click \"Pick object\"", "click 1565 700", "click \"Save\"", "frames 1");
			Quest quest = GD.adventure.Quests.Single();
			Assert.Equal(GD.map.Chars[0].ID, quest.GiverScript.ObjectID);
			string adv = File.ReadAllText(Adventure("adventure.data")).Replace("\r", "");
			Assert.Contains("**Quest\n\n*Name\nFind the Goblin\n*ID\n" + quest.ID + "\n", adv);
			Assert.Contains("*GiverScript\n\n*Name\n\n*ID\n" + quest.GiverScript.ID + "\n*ObjectID\n" + GD.map.Chars[0].ID + "\n", adv);
			NoErrors();
		}

		[Fact]
		public void AchievementsCountKillsOfAPickedCreature()
		{
			// A goblin on the map; a new achievement named, worth 500 XP, Kill Creature, its creature picked on the map.
			Scene s = EditorOnNewMap(bestiary: true).Do("click \"Characters\"", "click \"Monsters\"", "click \"Goblin\"", Ground("click", 0, 0));
			s.Do("click \"Achiev.\"", "click \"New Achievement\"").Do(Retype(AchievementsWin.inpName, "Goblin Slayer")).Do(Retype(AchievementsWin.inpXP, "500"))
				.Do("click \"Kill Creature\"", "click \"Pick Creature\"", Ground("click", 0.5f, 0), "click \"Save\"", "frames 1");
			Achievement a = GD.adventure.Achievements.Single();
			Assert.Equal(new[] { "CRE900001" }, a.IDs);
			string adv = File.ReadAllText(Adventure("adventure.data")).Replace("\r", "");
			Assert.Contains("**Achievement\n\n*Name\nGoblin Slayer\n", adv);
			Assert.Contains("*XP\n500\n", adv);
			Assert.Contains("*KillCreature\nTrue\n", adv);
			Assert.Contains("*IDs\nCRE900001\n", adv);
			NoErrors();
		}

		[Fact]
		public void ScenesPlaceTheirCastAndPlayTheirTalks()
		{
			// A new scene named; its first step: the camera as it is, a goblin placed on the map, and a line for it.
			Scene s = EditorOnNewMap(bestiary: true).Do("click \"Scenes\"", "click \"New Scene\"").Do(Retype(ScenesWin.inpName, "Ambush"))
				.Do("click \"Place Camera\"", "click \"Add Creature\"", "click \"Monsters\"", "click \"Goblin\"", Ground("click", 0, 0), "click \"Add Talk\"")
				.Do(Retype(ScenesWin.inpTalkText, "Halt!")).Do("click \"Save\"", "frames 1");
			string scene = File.ReadAllText(Adventure(scn.CurScene.ID + ".scn")).Replace("\r", "");
			Assert.StartsWith("*Name\nAmbush\n*mapID\n" + GD.map.ID + "\n*characterlist 0\n", scene);
			Assert.Contains("Halt!", scene);
			Vector2 look = mt.V3toV2(GD.cam.lookvec);
			Assert.Contains("*placements 0\n" + scn.CurScene.Characters[0].ID + " " + mt.GetString(look.x) + " " + mt.GetString(look.y) + " ", scene);
			// Alt+click moves the selected goblin; a right click with no one near removes nothing.
			s.Do("hold left alt", Ground("click", 12, 0), "release left alt", Ground("click", 12, -20) + " 1");
			Assert.True(mt.Distance(look + new Vector2(12, 0), scn.CurStep.placements.Single().pos) < 0.01f);
			// Test Scene! plays it: the talk shows in the dialog window.
			s.Do("click \"Test Scene!\"", "frames 90");
			Assert.True(scn.Playing);
			Assert.Contains("Halt!", s.Screen());
			NoErrors();
		}

		[Fact]
		public void CreatureListsAreMadeAndFilled()
		{
			// New List, named, the wolf added; closed with X, then saved.
			Scene s = EditorOnNewMap(bestiary: true).Do("click \"Cre. Lists\"", "click \"New List\"").Do(Retype(CreaturesListsWin.inpListName, "Wolves"))
				.Do("click \"Wolf\"", Click(CreaturesListsWin.butclose), "click \"Save\"", "frames 1");
			Assert.Equal("\n*Bestiary\nTrue\n*CreaturesID\nCRE900002\n*EndCreaturesList\n",
				File.ReadAllText(Path.Combine(data, "Gamedata/Campaigns/CAMP946216/Wolves.crelist")).Replace("\r", ""));
			NoErrors();
		}

		[Fact]
		public void TerrainStylesGetLayersAndAreApplied()
		{
			// New style, named, a terrain layer picked in the texture window (the first of the grass and the moss); applied to the terrain, then saved.
			Scene s = EditorOnNewMap().Do("click \"Ter. Styles\"", "click \"New Ter. Style\"").Do(Retype(TerrainStylesWin.inpName, "Swamp"))
				.Do("click \"Add New Terrain Layer\"", "frames 1");
			Assert.True(TextureSelectWin.Visible());
			s.Do(Click(TextureSelectWin.imgTexture[0]), "click \"Apply to Terrain\"", "click \"Save Ter. Style\"", "frames 1");
			Assert.False(TextureSelectWin.Visible());
			Assert.Equal(new[] { "Jungle", "Swamp" }, ter.TerStyles.Select(t => t.Name));
			Assert.Equal(2, ter.NumTextures);
			Assert.Contains("*TerLayers\n\n*Type\n\n*TexName\n" + ED.TerTexList[0] + "\n", File.ReadAllText(Path.Combine(data, "Gamedata/MapParameters/MP347112/Swamp.terstyle")).Replace("\r", ""));
			Assert.True(File.Exists(Adventure(GD.map.ID + "_Swamp_0.png")));
			NoErrors();
		}

		[Fact]
		public void PowersAreMadeForAClassAndSaved()
		{
			// The warriors' "New" slot (after their powers): named, its shown name from the name (A), a description; SaveAll.
			Scene s = EditorOnNewMap().Do("click \"Powers\"", Click(SpellsCreationWin.butSpell[0, GD.charclass[0].spells.Count()]))
				.Do(Retype(SpellsCreationWin.inpName, "Shield Bash")).Do(Click(SpellsCreationWin.butUpdateDisplayName))
				.Do(Retype(SpellsCreationWin.inpDescription, "A stunning blow.")).Do("click \"SaveAll\"", "frames 1");
			string power = File.ReadAllText(Path.Combine(data, "Gamedata/Powers/" + GD.charclass[0].Name + "/Shield_Bash.power")).Replace("\r", "");
			Assert.StartsWith("*Name\nShield_Bash\n*ShownName\nShield Bash\n*Tier\n", power);
			Assert.Contains("A stunning blow.", power);
			// SaveAll writes the colour schemes back under their names.
			Assert.Contains("*Name\nSteel\n", File.ReadAllText(Path.Combine(data, "Gamedata/SpellColors.data")).Replace("\r", ""));
			NoErrors();
		}

		[Fact]
		public void ParticlesAreMadeNamedAndSaved()
		{
			// New, named with X (which saves it), then Save All.
			Scene s = EditorOnNewMap().Do("click \"Particles\"", "click \"New\"").Do(Retype(ParticlesWin.inpName, "Sparks")).Do(Click(ParticlesWin.butChangeName), "click \"Save All\"", "frames 1");
			Assert.StartsWith("**Name\nSparks\n", File.ReadAllText(Path.Combine(data, "Gamedata/Particles/Sparks.particles")).Replace("\r", ""));
			Assert.Contains("\"Sparks\"", s.Screen());
			NoErrors();
		}

		[Fact]
		public void EditorKeysMoveTheViewAndTheSelection()
		{
			Scene s = EditorOnNewMap(bestiary: true);
			Vector3 look = GD.cam.lookvec;
			float yaw = GD.cam.angleY;
			// D pans the camera sideways; dragging with the middle button turns it (the mouse moves each frame).
			s.Do("hold d", "frames 10", "release d", "hold Mouse2").Do(Enumerable.Repeat(new[] { "axis \"Mouse X\" 1", "frames 1" }, 3).SelectMany(c => c).ToArray()).Do("release Mouse2", "frames 1");
			Assert.True(GD.cam.lookvec.x > look.x + 1);
			Assert.Equal(yaw + 30, GD.cam.angleY, 1);

			// A lever; Q+drag selects it, E+drag moves it 6 along x, R+drag turns it.
			s.Do("click \"Objects\"", Click(UnitsWin.butX[0]), "click \"Lever\"", Ground("click", 0, 0));
			Unit lever = GD.map.Units.Single();
			Vector2 placed = lever.pos;
			s.Do("hold q", Ground("mouse", -3, -3), "frames 1", "hold Mouse0", "frames 1", Ground("mouse", 3, 3), "frames 1", "release Mouse0", "frames 1", "release q");
			Assert.Equal(new[] { lever }, EA.SelUnits);
			s.Do("hold e", Ground("mouse", 0, 0), "frames 1", "hold Mouse0", "frames 1").Do(Drag(0, 0, 6, 0)).Do("release Mouse0", "frames 1", "release e");
			Assert.True(mt.Distance(placed + new Vector2(6, 0), lever.pos) < 0.01f);
			float r = lever.r;
			s.Do("hold r", Px("mouse", 900, 700), "frames 1", "hold Mouse0", "frames 1", Px("mouse", 940, 700), "frames 1", "release Mouse0", "frames 1", "release r");
			Assert.NotEqual(r, lever.r, 1);

			// M opens and closes the map window.
			s.Do("key m", "frames 1");
			Assert.True(MapWin.Visible());
			s.Do("key m", "frames 1");
			Assert.False(MapWin.Visible());

			// Y makes bands of the fighting characters standing together.
			s.Do("click \"Characters\"", "click \"Monsters\"", "click \"Goblin\"", Ground("click", -10, 5), Ground("click", -8, 5), "key y");
			Assert.Empty(GD.map.Chars);
			Assert.Single(GD.map.Bands);

			// R places the map's encounters in its zones: a zone of Foes, and the count slider clicked at its end (9).
			s.Do("click \"Encounters\"", Click(EncountersWin.butColorEG[0]), Ground("mouse", -15, -15), "hold Mouse0", "frames 1").Do(Drag(-15, -15, 15, 15)).Do("release Mouse0", "frames 1");
			s.Do(Px("click", EncountersWin.sldEncounters.ScreenPos.x + EncountersWin.sldEncounters.size.x - 1, EncountersWin.sldEncounters.ScreenPos.y + 10), "key r", "frames 1");
			Assert.Equal(9, GD.map.NumEncounters);
			Assert.NotEmpty(GD.map.Encounters);

			s.Do("click \"Save\"", "frames 1");
			Assert.Equal(lever.Write(), Section("*Units 0").Single());
			Assert.Contains("*NumEncounters\n9\n", MapFile().Replace("\r", ""));
			Assert.Contains("**Band\n", MapFile().Replace("\r", ""));
			NoErrors();
		}

		[Fact]
		public void AnAdventureMadeInTheEditorIsPlayedFromTheMainMenu()
		{
			// A new map: a gate linked with Jungle Road's Start, a chest, and a friendly goblin with a greeting.
			Scene s = EditorOnNewMap(bestiary: true, player: true).Do(Retype(MapsWin.inpName, "Goblin Camp"));
			s.Do("click \"Travel pts\"", Ground("click", 0, 0)).Do(Retype(TravelPointsWin.inpName, "Gate")).Do("click \"Jungle Road\"", "click \"Start\"");
			s.Do("click \"Treasures\"", Ground("click", 0, 3));
			s.Do("click \"Characters\"", "click \"Monsters\"", "click \"Goblin\"", "click \"Enemy\"", Ground("click", 2, 0));
			s.Do("click \"Scripts\"", "click \"New Script\"").Do(Retype(ScriptsWin.inpName, "Greet")).Do(Retype(ScriptsWin.inpButtonText, "Talk"))
				.Do(Retype(ScriptsWin.inpActions, "#talk Welcome, travellers.")).Do("key return", "type #end", "frames 1", "click \"Pick object\"", Ground("click", 2, 0));
			s.Do("click \"Save\"", "frames 1", "click \"Return to Menu\"", "frames 30");
			Assert.Single(Directory.GetFiles(Adventure(), "MAP*.map"), f => File.ReadAllText(f).Replace("\r", "").Contains("*Name\nGoblin Camp\n"));

			// From the main menu: a party of five archetypes, Start game; GO at Start takes it through the gate to the new map.
			s.Do("click \"New Party\"", "frames 30");
			foreach (string c in new[] { "Warrior of Light", "Fighter", "Rogue", "White Mage", "Black Mage", "FINISH PARTY" })
				s.Do("click \"" + c + "\"", "frames 8");
			s.Do("click \"Start game\"", "frames 240");
			Assert.Equal("Jungle Road", GD.map.Name);
			s.Do("click \"GO\"", "frames 300");
			Assert.Equal("Goblin Camp", GD.map.Name);
			Assert.False(GD.map.Chars[0].Enemy);
			// Near the goblin its greeting runs at once (the script has no icon) and ends for good (#end); then the chest is looted.
			Assert.Contains("Welcome, travellers.", s.Screen());
			s.Do("click \"Continue\"", "frames 5", "click \"Loot\"", "frames 5");
			Assert.False(DialogWin.Visible());
			Assert.Contains(GD.map.Treasures[0].ID, party.TreasuresFound);
			Assert.True(TreasureWin.Visible());
			NoErrors();
		}
	}
}
