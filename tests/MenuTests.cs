// The main menu's jobs (New Party, Load Party, Options, Quit) as a user runs them, and the rules they rest on.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;
using ZaldaLio;

namespace Tests
{
	public class MenuTests
	{
		static string Saves
		{
			get { return Path.Combine(Game.Docs, "Savegames", "CAMP946216"); }
		}

		static string Chars
		{
			get { return Path.Combine(Game.Docs, "Characters"); }
		}

		// A click on a label or at "x y", then the frames the game takes to redraw the portraits it marks.
		static void Click(Scene s, string what)
		{
			s.Do("click " + (Regex.IsMatch(what, @"^\d+ \d+$") ? what : "\"" + what + "\""), "frames 8");
		}

		// The centre of a sprite showing an icon in the step windows (x < 700, left of the party's panels).
		static string Sprite(Scene s, string name)
		{
			Match m = Regex.Match(s.Screen(), @"sprite \[([1-6]?\d\d),([\d.]+) ([\d.]+)x([\d.]+)\] " + name + "\r?\n");
			Assert.True(m.Success, name + " is not on screen");
			float[] v = Enumerable.Range(1, 4).Select(i => float.Parse(m.Groups[i].Value, System.Globalization.CultureInfo.InvariantCulture)).ToArray();
			return (v[0] + v[2] / 2) + " " + (v[1] + v[3] / 2);
		}

		// Focuses the name field, erases what it holds and types a name.
		static void TypeName(Scene s, string name, int erase)
		{
			s.Do("click 400 309");
			for (int i = 0; i < erase; i++) s.Do("key backspace");
			s.Do("type " + name, "frames 2");
		}

		static bool Shows(string screen, string text)
		{
			return screen.Contains("\"" + text + "\"");
		}

		static string Value(string file, string header)
		{
			string[] lines = File.ReadAllLines(file);
			return lines[System.Array.IndexOf(lines, header) + 1];
		}

		// Party step, Character, Appearance, Stats, Skills & Abilities, Equipments, Next character; Finish refused
		// with its message and step, then accepted; Exit of a second party keeps its characters only.
		[Fact]
		public void NewPartyIsMadeStepByStep()
		{
			Scene s = Game.Start();
			s.Do("click \"New Party\"", "frames 30");
			Click(s, "CUSTOMIZE PARTY");
			// The party step's window gives way to the character's.
			Assert.DoesNotContain("RANDOM PARTY", s.Screen());
			// Character 1: the Rogue archetype, renamed and saved.
			Click(s, "Rogue");
			TypeName(s, "Ayla", "Rogue".Length);
			Click(s, "Save Character");
			Assert.Equal("Ayla", Value(Path.Combine(Chars, "Ayla.char"), "*Name"));
			Click(s, "Appearance");
			Click(s, "Randomize");
			Click(s, "Female");
			Click(s, "570 336");  // size 5
			Click(s, "228 416");  // hair 3
			Click(s, "259 536");  // eyes 4
			Click(s, "228 616");  // hair colour 3
			Click(s, "197 656");  // eyes colour 2
			Click(s, "Stats");
			Click(s, "408 256");  // Strength -
			Click(s, "366 396");  // Wisdom +
			Click(s, "408 723");  // Speed training -
			Click(s, "366 513");  // Hit Points training +
			string screen = s.Screen();
			Assert.True(Shows(screen, "Trait Pts :              12"), screen);
			Assert.True(Shows(screen, "Stat Pts :            0"));
			Click(s, "Skills & Abilities");
			Click(s, "Add Skill");
			Click(s, "Sprint");
			Assert.True(Shows(s.Screen(), "Skill pts : 1"));
			Click(s, "Equipments");
			s.Do("click " + Sprite(s, "ShortswordIcon"), "frames 8", "click " + Sprite(s, "LeatherJerkinIcon"), "frames 8");
			Click(s, "Rear");
			Click(s, "NEXT CHAR.");
			// Character 2 from scratch: traits and training spent, two abilities, a mace and a jerkin.
			TypeName(s, "Bren", 0);
			Click(s, "Next Step!");
			Click(s, "Next Step!");
			for (int i = 0; i < 6; i++) s.Do("click 366 256", "frames 3");
			for (int i = 0; i < 5; i++) s.Do("click 366 291", "frames 3");
			foreach (int y in new[] { 513, 583, 618 }) s.Do("click 366 " + y, "frames 3");
			screen = s.Screen();
			Assert.True(Shows(screen, "Trait Pts :              36") && Shows(screen, "Stat Pts :            2"), screen);
			Click(s, "Next Step!");
			Click(s, "132 806");
			Click(s, "Quick Strike");
			Click(s, "307 806");
			Click(s, "Rage");
			Click(s, "Next Step!");
			s.Do("click " + Sprite(s, "MaceIcon"), "frames 8", "click " + Sprite(s, "LeatherJerkinIcon"), "frames 8");
			Click(s, "Front");
			Click(s, "NEXT CHAR.");
			// Character 3 loaded from Ayla's file and renamed; 4 and 5 from the Party step's archetypes.
			Click(s, "Load Character");
			Click(s, "Ayla.char");
			TypeName(s, "Cato", "Ayla".Length);
			Click(s, "NEXT CHAR.");
			Click(s, "Party");
			Click(s, "Warrior");
			Click(s, "White Mage");
			Click(s, "FINISH PARTY");
			screen = s.Screen();
			Assert.True(Shows(screen, "Character 2 needs a 3rd Ability"), screen);
			Assert.Equal(4, PartyCreateInterface.PartyStep);
			Assert.False(File.Exists(Path.Combine(Saves, "Savegame01.party")));
			Click(s, "Select");
			Click(s, "Aimed Shot");
			Click(s, "FINISH PARTY");

			screen = s.Screen();
			foreach (string name in new[] { "Ayla", "Bren", "Cato", "Warrior", "White Mage", "Start game" })
				Assert.True(Shows(screen, name), name + " not shown:\n" + screen);
			Assert.Equal(new[] { "Ayla", "Bren", "Cato", "Warrior", "White Mage" }, Directory.GetFiles(Chars).Select(Path.GetFileNameWithoutExtension).OrderBy(n => n));
			string ayla = Path.Combine(Chars, "Ayla.char");
			Assert.Equal("True", Value(ayla, "*Female"));
			Assert.Equal("1.07", Value(ayla, "*size"));
			Assert.Equal("3", Value(ayla, "*Hair"));
			Assert.Equal("4", Value(ayla, "*Eyes"));
			Assert.Equal(mt.GetString(GD.gameparams.HairColors[2]), Value(ayla, "*HairColor"));
			Assert.Equal(mt.GetString(GD.gameparams.EyesColors[1]), Value(ayla, "*EyesColor"));
			Assert.Equal(CombatRank.Rear.ToString(), Value(ayla, "*CombatRank"));
			Assert.Contains("Sprint", File.ReadAllLines(ayla));
			Assert.Equal("Shortsword", Value(ayla, "name"));
			string bren = Path.Combine(Chars, "Bren.char");
			Assert.Equal(new[] { "QuickStrike", "Rage", "AimedShot" }, File.ReadAllLines(bren).SkipWhile(l => l != "*SlotSpells").Skip(1).Take(3));
			Assert.Equal("Mace", Value(bren, "name"));
			Assert.Equal(CombatRank.Front.ToString(), Value(bren, "*CombatRank"));
			string save = Path.Combine(Saves, "Savegame01.party");
			Assert.Equal("**EndParty", File.ReadAllLines(save).Last());
			Assert.Equal("Savegame01", Value(Path.Combine(Game.Docs, "Profile.data"), "*LastParty"));

			// A second new party left by Exit: its characters are written, no party file, the first save stays the last.
			// The screen opens on the step last used (PartyStep is kept); the Character tab is open to a new party.
			s.Do("click \"New Party\"", "frames 30");
			Click(s, "Character");
			TypeName(s, "Dara", 0);
			Click(s, "EXIT");
			Assert.True(File.Exists(Path.Combine(Chars, "Dara.char")));
			Assert.True(File.Exists(Path.Combine(Chars, "Savegame02_2.char")));
			Assert.False(File.Exists(Path.Combine(Saves, "Savegame02.party")));
			Assert.Equal("Savegame01", Value(Path.Combine(Game.Docs, "Profile.data"), "*LastParty"));
			Assert.True(Shows(s.Screen(), "New Party"));
			Assert.Empty(EngineLoop.Exceptions);
		}

		// A party finished from five archetypes of the Party step.
		internal static void FinishArchetypeParty(Scene s)
		{
			s.Do("click \"New Party\"", "frames 30");
			foreach (string name in new[] { "Knight", "Swordman", "Assassin", "Ranger", "Healer" }) Click(s, name);
			Click(s, "FINISH PARTY");
		}

		// The next start loads the last party by itself; Load Party lists the saves, refuses a cut one and loads a good one.
		[Fact]
		public void LoadPartyListsTheSavesAndLoadsOne()
		{
			FinishArchetypeParty(Game.Start());
			string good = Path.Combine(Saves, "Savegame01.party");
			File.WriteAllLines(Path.Combine(Saves, "Broken.party"), File.ReadAllLines(good).Where(l => l != "**EndParty"));

			Scene s = Game.Start(freshUser: false);
			string screen = s.Screen();
			Assert.True(Shows(screen, "Knight") && Shows(screen, "Healer") && Shows(screen, "Start game"), screen);
			Click(s, "Load Party");
			screen = s.Screen();
			Assert.True(Shows(screen, "Broken.party") && Shows(screen, "Savegame01.party"), screen);
			Click(s, "Broken.party");
			Assert.True(Shows(s.Screen(), "File error : Save game corrupted"));
			Assert.False(GD.PartyCreated);
			Assert.Equal("", Value(Path.Combine(Game.Docs, "Profile.data"), "*LastParty"));

			Click(s, "Load Party");
			Click(s, "Savegame01.party");
			screen = s.Screen();
			foreach (string shown in new[] { "Knight", "Swordman", "Assassin", "Ranger", "Healer" })
				Assert.True(Shows(screen, shown), shown + " not shown:\n" + screen);
			foreach (string icon in new[] { "LongswordIcon", "ScaleArmorIcon", "LongbowIcon" })
				Assert.Contains("] " + icon + "\n", screen.Replace("\r", ""));
			Assert.True(GD.PartyCreated);
			Assert.Equal("Savegame01", Value(Path.Combine(Game.Docs, "Profile.data"), "*LastParty"));
			Assert.Empty(EngineLoop.Exceptions);
		}

		// Each option the window offers; closing it saves the party under its save name.
		[Fact]
		public void OptionsChangeTheSettingsAndCloseSavesThem()
		{
			Scene s = Game.Start();
			FinishArchetypeParty(s);
			Click(s, "Options");
			Click(s, "1280 x 720");
			Click(s, "Expert");
			Click(s, "60%");
			Click(s, "Fast");
			Click(s, "Windowed");
			Click(s, "1040 734");  // Rain / Weather: Off
			Click(s, "1040 807");  // Day / Night Cycle: Off
			Click(s, "Small (1 side)");
			FTutoWin.Active = false;
			Click(s, "Redo Fast Tutorial");
			Click(s, "1130 564");  // music slider at an eighth: 25%
			Click(s, "1150 640");  // sound slider at a quarter: 50%
			string screen = s.Screen();
			Assert.True(Shows(screen, "25%") && Shows(screen, "50%"), screen);
			Assert.Equal(1280, Screen.currentResolution.width);
			Assert.False(Screen.fullScreen);
			Assert.Equal(1, QualitySettings.GetQualityLevel());
			Assert.True(FTutoWin.Active);
			Click(s, "1320 190");  // close
			Assert.False(Shows(s.Screen(), "Expert"));

			string save = Path.Combine(Saves, "Savegame01.party");
			Assert.Equal("1", Value(save, "**Dif"));
			Assert.Equal("60", Value(save, "**Spd"));
			Assert.Equal("False", Value(save, "**WeatherActive"));
			Assert.Equal("False", Value(save, "**DayNightCycleActive"));
			Assert.Equal("True", Value(save, "**SmallPortraits"));
			Assert.Equal("0.25", Value(save, "**MusicVolume"));
			Assert.Equal("0.5", Value(save, "**SoundVolume"));
			Assert.Equal("1", Value(Path.Combine(Game.Docs, "Profile.data"), "*GraphicsQuality"));
			Assert.Empty(EngineLoop.Exceptions);
		}

		[Fact]
		public void StartGameWantsAPartyAndQuitEndsTheProgram()
		{
			Scene s = Game.Start();
			Click(s, "Start game");
			Assert.True(Shows(s.Screen(), "Create or load a party first!"));
			Assert.Equal(0, GD.GameMode);
			Click(s, "Quit");
			Assert.True(s.Runner.Ended);
		}

		// VerifyPartyCreation: each unfinished part stops it at its character and step; the limits themselves pass.
		[Fact]
		public void FinishRefusesEachUnfinishedPart()
		{
			Scene s = Game.Start();
			s.Do("click \"New Party\"", "frames 30");
			Click(s, "RANDOM PARTY");
			Assert.True(party.chars.All(c => c.pc.GetTraitPts() <= 50 && c.pc.GetStatPts() <= 2));

			void Refused(int who, int step, string message)
			{
				GD.gamestarted = false;
				Assert.False(PartyCreateInterface.VerifyPartyCreation());
				Assert.True(Shows(s.Do("frames 1").Screen(), "Character " + who + " " + message), message);
				Assert.Equal(who, party.CreateChar);
				Assert.Equal(step, PartyCreateInterface.PartyStep);
				Assert.False(GD.gamestarted);
			}

			// 512 trait points at level 1, a trait at t costs 1 + 2 + ... + t: 51 left is refused, 50 may stay.
			pchar p2 = party.chars[1].pc;
			p2.Trait = new[] { 0, 9, 9, 10, 13, 14, 15 };
			Refused(2, 3, "still has 51 Trait points to use");
			p2.Trait = new[] { 0, 9, 9, 9, 10, 16, 16 };
			Assert.Equal(50, p2.GetTraitPts());
			// 5 stat points at level 1, a first training costs 1: 3 left is refused, 2 may stay.
			pchar p3 = party.chars[2].pc;
			p3.StatTrain = new int[12];
			p3.StatTrain[1] = 1;
			p3.StatTrain[2] = 1;
			Refused(3, 3, "still has 3 Stat points to use");
			p3.StatTrain[3] = 1;
			Assert.Equal(2, p3.GetStatPts());

			pchar p4 = party.chars[3].pc;
			string[] order = { "1st", "2nd", "3rd" };
			for (int slot = 1; slot <= 3; slot++)
			{
				Spell kept = p4.SlotSpell[slot];
				p4.SlotSpell[slot] = null;
				Refused(4, 4, "needs a " + order[slot - 1] + " Ability");
				p4.SlotSpell[slot] = kept;
			}

			Actor a5 = party.chars[4];
			equip weapon = a5.wpn[1, 1], armor = a5.EquipedArmor;
			a5.wpn[1, 1] = null;
			Refused(5, 5, "has no weapon");
			a5.wpn[1, 1] = weapon;
			a5.EquipedArmor = null;
			Refused(5, 5, "has no armor");
			a5.EquipedArmor = armor;

			Assert.True(PartyCreateInterface.VerifyPartyCreation());
			Assert.True(GD.gamestarted);
			Assert.All(party.chars, c => Assert.Equal(3, c.pc.Spells.Count));

			// Each shipped archetype is a finished character with three tier-1 abilities of its class.
			foreach (string name in PartyCreateInterface.ArchetypeName.Take(PartyCreateInterface.archetypesNum))
			{
				party.LoadPregenChar(Path.Combine(Dir.GAMEDATA, name + ".char"), 1, false);
				pchar p = party.chars[0].pc;
				Assert.Equal(name, p.Name);
				Assert.All(p.SlotSpell.Skip(1).Take(3), sp => Assert.True(sp != null && sp.Tier == 1 && p.wclass.spells.Contains(sp), name));
				Assert.True(PartyCreateInterface.VerifyPartyCreation(), name);
			}
		}

		// A character file and a party file read back into what was written, equipment included.
		[Fact]
		public void CharacterAndPartyComeBackFromTheirFiles()
		{
			Scene s = Game.Start();
			s.Do("click \"New Party\"", "frames 30");
			party.LoadPregenChar(Path.Combine(Dir.GAMEDATA, "Ranger.char"), 1, false);
			Actor a = party.chars[0];
			a.pc.Name = "Kira";
			a.wpn[2, 1] = new equip(AllEquipments.GetEquipmentModel("Dagger"), 0);
			a.ring[1] = new equip(AllEquipments.GetEquipmentModel("Ring"), 2);
			a.EquipWeapon(2);
			// An empty slot between abilities keeps its place.
			a.pc.SlotSpell[1] = null;
			party.SaveChar(1);
			party.LoadChar(2, "Kira");
			Actor b = party.chars[1];
			Assert.Equal("Kira", b.pc.Name);
			Assert.Equal("Archer", b.pc.wclass.Name);
			Assert.Equal(a.pc.Trait, b.pc.Trait);
			Assert.Equal(a.pc.StatTrain, b.pc.StatTrain);
			Assert.Equal(a.pc.SkillList.Select(k => k.Name + k.Level), b.pc.SkillList.Select(k => k.Name + k.Level));
			Assert.Equal(a.pc.SlotSpell.Take(4), b.pc.SlotSpell.Take(4));
			Assert.Equal(new object[] { a.pc.Female, a.pc.Hair, a.pc.size, a.pc.CombatRank }, new object[] { b.pc.Female, b.pc.Hair, b.pc.size, b.pc.CombatRank });
			Assert.True(a.pc.HairColor == b.pc.HairColor && a.pc.SkinColor == b.pc.SkinColor);
			// The head's material is the one of the character's sex, as the eyes' and the mouth's are.
			Assert.Contains(b.pc.Female ? " HeadF0" : " HeadM0", string.Join("\n", b.pc.GetPartLines()));
			Assert.Equal("Longbow", b.wpn[1, 1].model.Name);
			Assert.Equal("Dagger", b.wpn[2, 1].model.Name);
			Assert.Equal(2, b.UsedWeapon);
			Assert.Same(b.wpn[2, 1], b.EquipedW[(int)slot.Weapon]);
			Assert.Equal("LeatherJerkin", b.EquipedArmor.model.Name);
			Assert.Equal("Ring", b.ring[1].model.Name);
			Assert.Equal(5, party.MaxStep[2]);

			party.LoadPartyPregen(2);
			party.Silver = 777;
			party.AddToInventory(new equip("Ring", 1));
			party.Dif = 2;
			party.Spd = 80;
			party.WeatherActive = false;
			party.AchievementsNames.Add("Road");
			party.Save("Mine");
			List<string> names = party.chars.Select(c => c.pc.Name + " " + c.wpn[1, 1].model.Name + " " + c.EquipedArmor.model.Name + " " + c.pc.SlotSpell[3].Name).ToList();
			string[] inventory = party.inventory.Where(e => e != null).Select(e => e.model.Name + e.Number).ToArray();
			Assert.Equal("**EndParty", File.ReadAllLines(Path.Combine(Saves, "Mine.party")).Last());

			party.ResetParty(5, 10, 1);
			party.Dif = 0;
			party.Spd = 100;
			party.WeatherActive = true;
			party.Load("Mine");
			Assert.True(GD.PartyCreated);
			Assert.Equal("Mine", party.SaveName);
			Assert.Equal(names, party.chars.Select(c => c.pc.Name + " " + c.wpn[1, 1].model.Name + " " + c.EquipedArmor.model.Name + " " + c.pc.SlotSpell[3].Name));
			Assert.Equal(new[] { "Knight", "Swordman", "Assassin", "Ranger", "Healer" }, party.chars.Select(c => c.pc.Name));
			Assert.Equal(inventory, party.inventory.Where(e => e != null).Select(e => e.model.Name + e.Number));
			Assert.Equal(new[] { 777, 2, 80 }, new[] { party.Silver, party.Dif, party.Spd });
			Assert.False(party.WeatherActive);
			Assert.Contains("Road", party.AchievementsNames);
			Assert.Empty(EngineLoop.Exceptions);
		}
	}
}
