// Scripts, dialog, quests, achievements and cut-scenes in play, on a test adventure
// written into a copy of the data in place of ADV767786, the adventure "Start game" starts.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;
using ZaldaLio;

namespace Tests
{
	public class ScriptTests
	{
		readonly ITestOutputHelper log;
		public ScriptTests(ITestOutputHelper log) { this.log = log; }

		static string Lines(params string[] lines) { return string.Join("\n", lines); }

		// A text block as sr.WriteTextToFile writes it: a blank line, the lines, *EndText.
		static string Text(string text) { return text == "" ? "\n*EndText" : "\n" + text + "\n*EndText"; }

		// A script record as Script.Save writes it.
		static string ScriptRec(string name, string id, string objectID, string button, string conditions, string mapID, string actions, string questID = "", bool disabled = false)
		{
			return Lines("*Name", name, "*ID", id, "*ObjectID", objectID, "*IconName", button == "" ? "" : "QM", "*ButtonText", button,
				"*Conditions", Text(conditions), "*MapID", mapID, "*QuestGiver", "False", "*QuestSuccess", "False",
				"*Disabled", disabled ? "True" : "False", "*QuestID", questID, "*Actions", Text(actions), "*EndScript");
		}

		// A map character as Char.Save writes it.
		static string CharRec(string id, string pos, bool enemy = false, string talk = "")
		{
			return Lines("**Char", "", "*ID", id, "*creID", enemy ? "CRE900002" : "CRE900001", "*tag", "x", "*pos", pos, "*rot", "0", "*seed", "1",
				"*Enemy", enemy ? "True" : "False", "*Fights", enemy ? "True" : "False", "*Respawn", "False", "*IgnoreNoise", "False",
				"*Immobile", "True", "*CombatText", Text(""), "*TalkText", Text(talk), "*EndChar");
		}

		// The elder near the start point (80,80), the hermit far away; the elder's script: a talk, a choice
		// and its two branches; the quest of the elder's ring, taken by #givequest, ended by its success script.
		const string Elder = "#talk Welcome, travellers.\n#c I will help *Yes\n#c Not now *No\n#choices Will you help us?\n"
			+ "*Yes\n#var Gold = 5\n#givequest QST900001\n#narrate Then go.\n#end\n*No\n#narrate Come back later.\n#close";

		// The test data: the adventure with the extra records and map characters, and the scene SCN900001.
		static string Data(string records = "", string chars = "", string scene = null)
		{
			string root = Game.CopyOfData();
			string camp = Path.Combine(root, "Gamedata", "Campaigns", "CAMP946216");
			string adv = Path.Combine(camp, "ADV767786");
			File.WriteAllText(Path.Combine(root, "Gamedata", "Villager.parts"), "PartyChar\n");
			File.WriteAllText(Path.Combine(camp, "Elder.creature"), "*Name\nElder\n*ID\nCRE900001\n*PartsModel\nVillager\n*Enemy\nFalse\n*Fights\nFalse\n*EndCreature\n");
			File.WriteAllText(Path.Combine(camp, "Rat.creature"), "*Name\nRat\n*ID\nCRE900002\n*PartsModel\nVillager\n*Stat\n1\n1\n1\n1\n1\n1\n1\n1\n1\n1\n1\n*EndCreature\n");
			File.WriteAllText(Path.Combine(adv, "MAP767001.map"), Lines("*Name", "Jungle Road", "*ID", "MAP767001", "*GlobalMap", "True",
				"*MapParams.ID", "MP347112", "*Coord", "0/0/0", CharRec("CHA900001", "83/80"), CharRec("CHA900002", "140/140") + chars, "*EndMap", ""));
			if (scene != null) File.WriteAllText(Path.Combine(adv, "SCN900001.scn"), scene);
			File.WriteAllText(Path.Combine(adv, "adventure.data"), Lines(
				"**Name", "The Test Road", "**Description", "", "A test.", "*EndText", "**ForLevelMin", "1", "**ForLevelMax", "5",
				"**MapsID", "MAP767001", "**VarList 0", "Gold 0", "leader 1", "**Characters 0", "**Locations 0", "Road 80 80 LOC900001 MAP767001 x 10 1",
				"**TravelPoint", "", "*Name", "Start", "*ID", "TRP767001", "*DestID", "", "*mapID", "MAP767001", "*Condition", "", "*ConditionText", "",
				"*Text", "", "*FastTravel", "False", "*Resurrect", "True", "*Small", "False", "*ToInterior", "False", "*AutoText", "False", "*pos", "80/80", "*EndTravelPoint",
				"**Script", "", ScriptRec("Elder", "SCR900001", "CHA900001", "Talk to Elder", "", "MAP767001", Elder),
				"**Script", "", ScriptRec("Hermit", "SCR900002", "CHA900002", "Talk to Hermit", "", "MAP767001", "#talk Go away.\n#end"),
				"**Quest", "", "*Name", "The Lost Ring", "*ID", "QST900001", "*JournalText", Text("Bring back the elder's ring."),
				"*GiverScript", "", ScriptRec("Giver", "SCR900010", "CHA900001", "", "", "MAP767001", "#talk Find my ring.", "QST900001", true),
				"*SuccessScript", "", ScriptRec("Success", "SCR900011", "CHA900001", "Give the ring", "hasitem Ring", "MAP767001", "#talk My ring! Thank you.\n#loseitem Ring\n#xp 100\n#end", "QST900001"),
				"*SuccessEnd", "True", "*Disabled", "False", "*EndQuest") + records + "\n**EndAdventure\n");
			return root;
		}

		// An achievement record as Achievement.Write writes it, with one rule and one ID.
		static string Achievement(string name, string message, int xp, string rule, string id)
		{
			string r = "";
			foreach (string k in new[] { "KillAll", "Kill", "KillCreature", "Reach", "TalkTo" }) r += "\n*" + k + "\n" + (k == rule ? "True" : "False");
			return Lines("", "**Achievement", "", "*Name", name, "*NameShown", name, "*SuccessMessage", message, "*XP", xp.ToString()) + r
				+ "\n" + Lines("*OneTime", "True", "*DontShow", "False", "*IDs", id, "*EndAchievement");
		}

		// A global script: no object, no map; it runs as soon as its conditions hold.
		static string Global(string id, string conditions, string actions)
		{
			return Lines("", "**Script", "", ScriptRec(id, id, "", "", conditions, "", actions));
		}

		// A talk of a scene step as Talk.Write writes it.
		static string Talk(string charID, string text)
		{
			return Lines("", "", "*charID", charID, "*text", Text(text), "*sound", "", "*anim", "", "*expression", "", "*EndTalk");
		}

		// Start game with a party of five (the first pregenerated party), until it stands at the start point.
		static Scene Play(string data)
		{
			Scene s = Game.Start(dataPath: data);
			party.ResetParty(5);
			party.LoadPartyPregen(1);
			party.SaveName = "Savegame01";
			GD.PartyCreated = true;
			GD.user.TutorialDone = true;
			s.Do("frames 30", "click \"Start game\"");
			for (int i = 0; i < 60 && (GD.map == null || GD.Fading); i++) s.Do("frames 10");
			return s.Do("frames 30");
		}

		// What the screen shows; it and the exceptions the game threw go to the test's log.
		string Shows(Scene s)
		{
			string screen = s.Screen();
			log.WriteLine(screen);
			foreach (Exception e in EngineLoop.Exceptions.Take(3)) log.WriteLine(e.ToString());
			return screen;
		}

		// Runs a script as the active script, through the game's loop.
		static Script Run(Scene s, Script x, int frames = 30)
		{
			x.ActionLines = sr.GetLines(x.Actions);
			x.ConditionLines = new System.Collections.Generic.List<string>();
			Script.CurrentScript = Script.ActiveScript = x;
			s.Do("frames " + frames);
			return x;
		}

		// Runs lines of the script language.
		static Script Run(Scene s, string actions, int frames = 30)
		{
			return Run(s, new Script { Name = "Test", Actions = actions }, frames);
		}

		[Fact]
		public void ScriptButtonDialogChoicesAndGlobalScripts()
		{
			Scene s = Play(Data(Global("SCR900030", "", "#narrate The road is quiet.\n#end") + Global("SCR900031", "var Gold > 3", "#narrate You feel rich.\n#end")));
			// A global script without conditions runs at once.
			string screen = Shows(s);
			Assert.Contains("\"The road is quiet.\"", screen);
			Assert.DoesNotContain("\"Talk to Elder\"", screen);
			s.Do("click \"Continue\"", "frames 10");
			// The elder is near the party, the hermit is not: only the elder's button shows, with its text.
			screen = Shows(s);
			Assert.Contains("\"Talk to Elder\"", screen);
			Assert.DoesNotContain("\"Talk to Hermit\"", screen);
			Assert.DoesNotContain("\"The road is quiet.\"", screen);

			s.Do("click \"Talk to Elder\"", "frames 10");
			screen = Shows(s);
			Assert.Contains("\"Welcome, travellers.\"", screen);
			Assert.Contains("\"Continue\"", screen);
			s.Do("click \"Continue\"", "frames 10");
			// #choices: the question with the speaker's name, a button a choice, no Continue.
			screen = Shows(s);
			Assert.Contains("\"Elder\"", screen);
			Assert.Contains("\"Will you help us?\"", screen);
			Assert.Contains("\"I will help \"", screen);
			Assert.Contains("\"Not now \"", screen);
			Assert.DoesNotContain("\"Continue\"", screen);

			// The "No" branch: its narration, then #close; the elder can be asked again.
			s.Do("click \"Not now \"", "frames 10");
			Assert.Contains("\"Come back later.\"", Shows(s));
			s.Do("click \"Continue\"", "frames 10");
			screen = Shows(s);
			Assert.DoesNotContain("\"Come back later.\"", screen);
			Assert.Contains("\"Talk to Elder\"", screen);
			Assert.Equal(0, Var.GetValue("Gold"));

			// The "Yes" branch: #var, #givequest, a narration and #end.
			s.Do("click \"Talk to Elder\"", "frames 10", "click \"Continue\"", "frames 10", "click \"I will help \"", "frames 10");
			screen = Shows(s);
			Assert.Contains("\"Then go.\"", screen);
			Assert.DoesNotContain("\"Come back later.\"", screen);
			Assert.Equal(5, Var.GetValue("Gold"));
			s.Do("click \"Continue\"", "frames 10");
			// Gold > 3 now: the global script runs; the elder's script is over, its button gone.
			screen = Shows(s);
			Assert.Contains("\"You feel rich.\"", screen);
			s.Do("click \"Continue\"", "frames 10");
			screen = Shows(s);
			Assert.DoesNotContain("\"You feel rich.\"", screen);
			Assert.DoesNotContain("\"Talk to Elder\"", screen);
			Assert.Contains("SCR900001", party.EndedScripts);
			Assert.Contains("SCR900031", party.EndedScripts);
		}

		[Fact]
		public void QuestJournalAndSuccess()
		{
			// Once the quest is taken, a global script gives the ring (#getitem opens the reward window).
			Scene s = Play(Data(Global("SCR900032", "quest QST900001", "#getitem Ring\n#end")));
			s.Do("click \"Talk to Elder\"", "frames 10", "click \"Continue\"", "frames 10", "click \"I will help \"", "frames 10");
			string screen = Shows(s);
			Assert.Contains("\"NEW QUEST!\"", screen);
			Assert.Contains("\"The Lost Ring\"", screen);
			Assert.Contains("QST900001", party.QuestsList);

			// Once the quest is taken, the ring comes in the reward window.
			Assert.DoesNotContain("\"Give the ring\"", screen);
			s.Do("click \"Continue\"", "frames 10");
			Assert.Contains("\"Take All (Spacebar)\"", Shows(s));
			s.Do("click \"Take All (Spacebar)\"", "frames 10");
			Assert.True(party.InventoryHasItem("Ring"));

			// The journal (J), once the titles are gone: the quest, its text; then the Tutorials page.
			s.Do("frames 600", "key j", "frames 5", "click \"Quests\"", "frames 5", "click \"The Lost Ring\"", "frames 5");
			screen = Shows(s);
			Assert.Contains("\"Bring back the elder's ring.\"", screen);
			s.Do("click \"Tutorials\"", "frames 5");
			screen = Shows(s);
			Assert.Contains("\"Moving camera\"", screen);
			s.Do("key j", "frames 5");

			// The party has the ring: the success script shows its button.
			Assert.Contains("\"Give the ring\"", Shows(s));
			s.Do("click \"Give the ring\"", "frames 10");
			Assert.Contains("\"My ring! Thank you.\"", Shows(s));
			s.Do("click \"Continue\"", "frames 10");
			screen = Shows(s);
			Assert.Contains("\"Quest Completed!\"", screen);
			Assert.Contains("\"+ 100 XP!\"", screen);
			Assert.False(party.InventoryHasItem("Ring"));
			Assert.Contains("QST900001", party.QuestsOverList);
			Assert.DoesNotContain("QST900001", party.QuestsList);
			// The journal still lists it, among the quests that are over.
			s.Do("key j", "frames 5", "click \"Quests\"", "frames 5");
			Assert.Contains("\"The Lost Ring\"", Shows(s));
		}

		[Fact]
		public void AchievementsGiveTheirMessageAndXPOnce()
		{
			// The road is where the party starts, the bard beside it; the rat stands near.
			Scene s = Play(Data(Achievement("Road", "You reached the road!", 10, "Reach", "LOC900001") + Achievement("Bard", "You met the bard!", 20, "TalkTo", "CHA900003")
				+ Achievement("RatSlayer", "The rat is dead!", 30, "Kill", "CHA900004") + Achievement("Ratcatcher", "A rat was slain!", 40, "KillCreature", "CRE900002"),
				"\n" + CharRec("CHA900003", "80/82", false, "Lovely day.") + "\n" + CharRec("CHA900004", "92/80", true)));
			string seen = Shows(s);
			for (int i = 0; i < 12 && party.AchievementsNames.size < 4; i++)
			{
				if (DialogWin.Visible()) s.Do("click \"Continue\"");
				s.Do("frames 60");
				seen += Shows(s);
			}
			Assert.Contains("\"Lovely day.\"", seen);
			foreach (string m in new[] { "You reached the road!", "You met the bard!", "The rat is dead!", "A rat was slain!" })
				Assert.Contains("\"" + m + "\"", seen);
			Assert.Equal(new[] { "Road", "RatSlayer", "Ratcatcher", "Bard" }.OrderBy(n => n), party.AchievementsNames.ToList().OrderBy(n => n));
			// The XP of each, once: the rat gives none of its own (XP comes after combat, from bands).
			float xp = party.chars[0].pc.XP;
			s.Do("frames 300");
			Assert.Equal(xp, party.chars[0].pc.XP);
			Assert.Equal(100f, xp);
		}

		[Fact]
		public void AClearedMapCountsOnceWhileItsAchievementWaitsOnALocation()
		{
			// Kill all on the map (no bands: cleared at once) and in the road (no bands: never cleared).
			Scene s = Play(Data(Lines("", "**Achievement", "", "*Name", "Clean", "*NameShown", "Clean", "*SuccessMessage", "Clean!", "*XP", "10",
				"*KillAll", "True", "*OneTime", "False", "*DontShow", "False", "*IDs", "MAP767001", "LOC900001", "*EndAchievement")));
			s.Do("frames 300");
			Assert.Equal(10f, party.chars[0].pc.XP);
		}

		[Fact]
		public void SceneFromAScriptPlaysItsStepsAndGivesControlBack()
		{
			// Two steps: the elder greets at the start point, then walks on and the leader answers.
			string scene = Lines("*Name", "Arrival", "*mapID", "MAP767001", "*characterlist 0", "Elder CHR900001 CRE900001", "*characterlist 0", "Leader CHR900002 ",
				"*Steps", "", "*campos 0", "83 0 80 45 0 20", "*placements 0", "CHR900001 83 80 0 x x", "CHR900002 80 80 90 x x",
				"*talks" + Talk("CHR900001", "Welcome to the village."), "*scripts", "*EndStep",
				"*Steps", "", "*campos 0", "90 0 90 60 90 30", "*placements 0", "CHR900001 86 84 0 x x",
				"*talks" + Talk("CHR900002", "Thank you."), "*scripts", "*EndStep", "*EndScene", "");
			Scene s = Play(Data(Global("SCR900033", "", "#scene Arrival\n#narrate The elder smiles.\n#end"), "", scene));
			string screen = Shows(s);
			Assert.True(scn.Playing);
			Assert.Contains("\"Elder\"", screen);
			Assert.Contains("\"Welcome to the village.\"", screen);
			// The portraits and the items bar hide while the scene plays; the camera and the characters are placed.
			Assert.DoesNotContain("\"Journal (J)\"", screen);
			Assert.Equal(new Vector3(83, 0, 80), GD.cam.lookvec);
			Character elder = scn.CurScene.Characters[0], leader = scn.CurScene.Characters[1];
			Assert.Equal(new Vector3(83, 0, 80), Flat(elder.mainGO.transform.position));
			Assert.Equal(new Vector3(80, 0, 80), Flat(leader.mainGO.transform.position));
			Assert.Equal(party.chars[0].Name, leader.Name);

			// Step 2: the camera moves, the elder runs to his new place, the leader speaks.
			s.Do("click \"Continue\"", "frames 120");
			screen = Shows(s);
			Assert.Equal(1, scn.CurStepNum);
			Assert.Equal(new Vector3(90, 0, 90), GD.cam.lookvec);
			Assert.Equal(new Vector3(86, 0, 84), Flat(elder.mainGO.transform.position));
			Assert.Contains("\"Thank you.\"", screen);

			// The end: control comes back, and the script goes on.
			s.Do("click \"Continue\"", "frames 120");
			screen = Shows(s);
			Assert.False(scn.Playing);
			Assert.Contains("\"The elder smiles.\"", screen);
			Assert.Contains("\"Journal (J)\"", screen);
			Assert.True(elder.mainGO == null);
			s.Do("click \"Continue\"", "frames 10");
			Assert.Null(Script.ActiveScript);
			Assert.False(Script.Paused);
		}

		static Vector3 Flat(Vector3 v) { return new Vector3(Mathf.Round(v.x * 100) / 100, 0, Mathf.Round(v.z * 100) / 100); }

		[Fact]
		public void VarsAreSavedInTheAdvFileAndLoadAgain()
		{
			string data = Data();
			Scene s = Play(data);
			s.Do("click \"Talk to Elder\"", "frames 10", "click \"Continue\"", "frames 10", "click \"I will help \"", "frames 10", "click \"Continue\"", "frames 10");
			Assert.Equal(5, Var.GetValue("Gold"));
			// Menu, Save & Quit: the adventure's file holds the vars.
			s.Do("key escape", "frames 5", "click \"Save & Quit\"", "frames 30");
			Assert.Equal(0, GD.GameMode);
			string adv = File.ReadAllText(Path.Combine(Game.Docs, "Savegames", "CAMP946216", "Savegame01_ADV767786.adv"));
			Assert.Contains("**Vars\r\nGold 5\r\nleader 1\r\n", adv.Replace("\r\n", "\n").Replace("\n", "\r\n"));

			// A new launch loads the last party with its .adv file; Continue goes back with the vars as saved.
			s = Game.Start(freshUser: false, dataPath: data);
			Assert.Empty(EngineLoop.Exceptions);
			Assert.Equal(5, Var.GetValue("Gold"));
			s.Do("click \"Continue\"", "frames 300");
			Assert.Equal(1, GD.GameMode);
			Assert.Equal(5, Var.GetValue("Gold"));
			Assert.Equal(1, Var.GetValue("leader"));
			Assert.DoesNotContain("\"Talk to Elder\"", Shows(s));
		}

		[Fact]
		public void EachConditionHoldsAndFails()
		{
			// The adventure loaded and its vars copied, as Start game does.
			Game.Start(dataPath: Data());
			GD.LoadAdventure("ADV767786");
			Var.CopyAdventureList();
			Script x = new Script();
			Func<string, bool> holds = x.CheckConditionLine;

			Assert.True(holds("nocombat"));
			Actor fighter = new Actor { Action = 2, Target = new Actor() };
			CD.ActiveList.Add(fighter);
			Assert.False(holds("nocombat"));
			CD.ActiveList.Remove(fighter);

			Assert.False(holds("turnedon LEVER1"));
			Assert.True(holds("turnedoff LEVER1"));
			party.TunredOnList.Add("LEVER1");
			Assert.True(holds("turnedon LEVER1"));
			Assert.False(holds("turnedoff LEVER1"));

			// Gold is 0.
			Assert.True(holds("var Gold = 0"));
			Assert.False(holds("var Gold = 1"));
			Assert.True(holds("var Gold != 1"));
			Assert.False(holds("var Gold != 0"));
			Assert.True(holds("var Gold < 1"));
			Assert.False(holds("var Gold < 0"));
			Assert.True(holds("var Gold > -1"));
			Assert.False(holds("var Gold > 0"));

			Assert.False(holds("ach Road"));
			party.AchievementsNames.Add("Road");
			Assert.True(holds("ach Road"));

			// A quest not taken, taken, then over (still taken).
			Assert.False(holds("quest QST900001"));
			Assert.True(holds("!quest QST900001"));
			party.TakeQuest("QST900001");
			Assert.True(holds("quest QST900001"));
			Assert.False(holds("!quest QST900001"));
			Assert.False(holds("questover QST900001"));
			party.CompleteQuest("QST900001");
			Assert.True(holds("questover QST900001"));
			Assert.True(holds("quest QST900001"));

			Assert.False(holds("hasitem Ring"));
			party.AddToInventory(new equip("Ring", 1));
			Assert.True(holds("hasitem Ring"));

			Assert.False(holds("kill BAN900001"));
			party.KillsList.Add("BAN900001");
			Assert.True(holds("kill BAN900001"));

			// A script's conditions: every line must hold; a script over or disabled never holds.
			x.ConditionLines = sr.GetLines("var Gold = 0\nhasitem Ring");
			Assert.True(x.CheckConditions());
			x.ConditionLines = sr.GetLines("var Gold = 0\nhasitem Dagger");
			Assert.False(x.CheckConditions());
			x.ConditionLines = sr.GetLines("var Gold = 0");
			x.Disabled = true;
			Assert.False(x.CheckConditions());
			x.Disabled = false;
			x.Over = true;
			Assert.False(x.CheckConditions());
		}

		[Fact]
		public void GoLabelsLineConditionsAndQuestEnds()
		{
			Scene s = Play(Data());
			// #go jumps past its label; a condition in brackets guards its line, alone on a line it guards
			// the lines up to the next condition.
			Run(s, Lines("#go *B", "#var Gold = 1", "*B", "(var Gold = 0) #var Gold + 2", "(var Gold = 9) #var Gold + 100",
				"(var Gold = 5)", "#var Gold + 1000", "(var Gold = 2)", "#var Gold + 10", "(var Gold = 0)", "#var Gold + 1000"));
			Assert.Null(Script.ActiveScript);
			Assert.Equal(12, Var.GetValue("Gold"));
			// The failed condition that ended the last script does not hold back the next one.
			Run(s, "#var Gold - 2");
			Assert.Equal(10, Var.GetValue("Gold"));
			// #go back to a label above repeats the lines in between.
			Run(s, Lines("*L", "#var Gold + 1", "(var Gold = 11) #go *L"));
			Assert.Equal(12, Var.GetValue("Gold"));

			// A quest giver script gives its quest when it ends; a success script ends it only with SuccessEnd.
			Quest q = GD.GetQuest("QST900001");
			Script giver = new Script { QuestGiver = true, QuestID = q.ID, Actions = "#xp 1", ConditionLines = new System.Collections.Generic.List<string>() };
			Script success = new Script { QuestSuccess = true, QuestID = q.ID, Actions = "#xp 1", ConditionLines = new System.Collections.Generic.List<string>() };
			Assert.True(giver.CheckConditions());
			Assert.False(success.CheckConditions());
			Run(s, giver);
			Assert.Contains(q.ID, party.QuestsList);
			Assert.True(q.GiverScript.Over);
			Assert.False(giver.CheckConditions());
			Assert.True(success.CheckConditions());
			q.SuccessEnd = false;
			Run(s, success);
			Assert.Contains(q.ID, party.QuestsList);
			q.SuccessEnd = true;
			Run(s, success);
			Assert.DoesNotContain(q.ID, party.QuestsList);
			Assert.Contains(q.ID, party.QuestsOverList);
			// A quest over brings no scripts to the map any more.
			Script.MakeMapScripts();
			Assert.DoesNotContain(q.SuccessScript, GD.MapScripts.ToList().Concat(GD.MapBlockedScripts.ToList()));
		}

		[Fact]
		public void WorldActionsChangeWhatScriptCsSays()
		{
			Scene s = Play(Data());
			int silver = party.Silver;
			float xp = party.chars[0].pc.XP;
			// A fade holds the next line back until it is over.
			Run(s, Lines("#fadeout", "#var Gold = 3", "#fadein"), 5);
			Assert.True(GD.Fading && GD.FadeToBlack);
			Assert.Equal(0, Var.GetValue("Gold"));
			s.Do("frames 120");
			Assert.False(GD.Fading);
			Assert.Equal(3, Var.GetValue("Gold"));

			Run(s, Lines("#var Gold + 4", "#var Gold - 2", "#xp 25", "#light 3", "#turnon LEVER1", "#turnon LEVER2", "#turnoff LEVER1",
				"#disable DOOR1", "#disableall Crate", "#loseitem LifeOrb", "#sellitems HealthPotion 10 5", "#place", "#turnHostile CHA900002"));
			Assert.Null(Script.ActiveScript);
			Assert.Equal(5, Var.GetValue("Gold"));
			Assert.Equal(3, GD.LightLevel);
			Assert.Equal(new[] { "LEVER2" }, party.TunredOnList.ToList());
			Assert.Equal(new[] { "DOOR1" }, party.DisabledList.ToList());
			Assert.Equal(0, party.CountItems("LifeOrb"));
			Assert.Equal(0, party.CountItems("HealthPotion"));
			Assert.Equal(silver + 100, party.Silver);
			Assert.Equal(xp + 25 + 50, party.chars[0].pc.XP);
			Assert.Contains(" for 100 silver! (10 each)\"", Shows(s));
			// The hermit turns hostile, then friendly again; the lines are kept for the save.
			Actor hermit = GD.GetCharInMap("CHA900002").actor;
			Assert.True(hermit.Enemy && hermit.Fights);
			Run(s, "#turnFriendly CHA900002", 5);
			Assert.False(hermit.Enemy || hermit.Fights);
			Assert.Equal(new[] { "#turnHostile CHA900002", "#turnFriendly CHA900002" }, party.ScriptLines.ToList());
		}

		[Fact]
		public void DialogActionsNameTheirSpeakers()
		{
			Scene s = Play(Data());
			Run(s, Lines("#talkparty We should rest.", "#talkcreature Elder Hello there.", "#talkleader Follow me.", "#chparty", "#choicevar Gold", "#narrate Done."), 5);
			string screen = Shows(s);
			Assert.Contains("\"We should rest.\"", screen);
			Assert.Contains(party.chars.Select(a => a.Name), n => screen.Contains("\"" + n + "\""));
			s.Do("click \"Continue\"", "frames 5");
			screen = Shows(s);
			Assert.Contains("\"Elder\"", screen);
			Assert.Contains("Hello there.\"", screen);
			s.Do("click \"Continue\"", "frames 5");
			// The leader is the party member the var leader names (1: the first).
			screen = Shows(s);
			Assert.Contains("\"" + party.chars[0].Name + "\"", screen);
			Assert.Contains("\"Follow me.\"", screen);
			s.Do("click \"Continue\"", "frames 5");
			// A choice a party member; the var gets the number of the one chosen.
			screen = Shows(s);
			foreach (Actor a in party.chars) Assert.Contains("\"" + a.Name + "\"", screen);
			Assert.DoesNotContain("\"Continue\"", screen);
			s.Do("click \"" + party.chars[1].Name + "\"", "frames 5");
			Assert.Equal(2, Var.GetValue("Gold"));
			Assert.Contains("\"Done.\"", Shows(s));
		}

		[Fact]
		public void ShopAndTreasureActionsOpenTheirWindows()
		{
			// The merchant is made at the adventure's load from a #merchant line of its scripts.
			Scene s = Play(Data(Lines("", "**Script", "", ScriptRec("Smith", "SCR900040", "", "", "", "MAP767001", "#merchant Smith Equipments 1", "", true))));
			Run(s, Lines("#merchant Smith", "#spellteacher 1", "#treasure 1 50", "#end"), 10);
			Assert.True(MerchantWin.Visible());
			// Each window waits for the player; closing it (Space) lets the script go on.
			s.Do("key space", "frames 10");
			Assert.False(MerchantWin.Visible());
			Assert.True(SpellTeacherWin.Visible());
			s.Do("key space", "frames 10");
			Assert.False(SpellTeacherWin.Visible());
			Assert.True(TreasureWin.Visible());
			Assert.Contains("\"Take All (Spacebar)\"", Shows(s));
			Assert.Contains(GD.CurrentReward.Equip, e => e != null);
			Assert.Null(Script.ActiveScript);
		}

		[Fact]
		public void TutorialActionsAndQuitAdventure()
		{
			Scene s = Play(Data());
			GD.PlayingTutorial = true;
			Run(s, Lines("#tutorial", "#tuto 3"), 10);
			Assert.Equal(3, GD.tuto);
			Assert.False(GD.ActiveSpells || GD.ActivePause || GD.ActiveWindows || GD.ActivePotions);
			Assert.DoesNotContain("\"Journal (J)\"", Shows(s));
			Run(s, "#activate spells pause windows", 10);
			Assert.True(GD.ActiveSpells && GD.ActivePause && GD.ActiveWindows);
			Assert.False(GD.ActivePotions);
			Assert.Contains("\"Journal (J)\"", Shows(s));

			// Finishing the tutorial: all on, the profile says so, the tutorial's save is gone.
			string saves = Path.Combine(Game.Docs, "Savegames", "CAMP946216");
			File.WriteAllText(Path.Combine(saves, "Tutorial.party"), "**EndParty");
			GD.user.TutorialDone = false;
			Run(s, "#finishtutorial", 10);
			Assert.Equal(-1, GD.tuto);
			Assert.True(GD.ActivePotions && GD.ActiveTreasures && GD.ActiveAutoSpells && GD.ActiveSelection);
			Assert.False(GD.PlayingTutorial);
			Assert.False(File.Exists(Path.Combine(saves, "Tutorial.party")));
			Assert.Contains("*TutorialDone\r\nTrue", File.ReadAllText(Path.Combine(Game.Docs, "Profile.data")).Replace("\r\n", "\n").Replace("\n", "\r\n"));

			// Quitting the adventure: saved, back to the main menu, to continue later.
			Run(s, "#quitadventure", 30);
			Assert.Equal(0, GD.GameMode);
			Assert.Contains("\"Continue\"", Shows(s));
			Assert.True(File.Exists(Path.Combine(saves, "Savegame01.party")));
		}
	}
}
