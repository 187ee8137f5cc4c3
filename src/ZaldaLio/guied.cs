/*
 * Creates, shows, refreshes and routes clicks to the editor windows by calling the same static
 * methods on each. init must run first: it fills the mode names and EA mode constants, builds the
 * windows, and hides them. ShowModeWindows then sets visibility from EA.m, and CheckMouseClickAll
 * lets each window handle input. UpdateAll refreshes them all after a larger change, such as a
 * mode switch.
 */
using UnityEngine;

namespace ZaldaLio
{
	public static class guied
	{
		/// <summary>
		/// 40 slots, of which MakeModeNames fills indices 0 to 24; the rest stay null.
		/// </summary>
		public static string[] ModeName = new string[40];

		public static void init()
		{
			// Names come first because ModesWin.init builds its mode buttons from ModeName.
			// Closing comes last, so the editor starts with no window shown.
			MakeModeNames();
			CreateWindows();
			CloseAllWindows();
		}

		public static void CreateWindows()
		{
			ModesWin.init();
			TerrainWin.init();
			MapsWin.init();
			MapParamsWin.init();
			RocksWin.init();
			TreesWin.init();
			UnitsWin.init();
			CharsWin.init();
			WaterWin.init();
			CreatureAppearanceWin.init();
			TerrainStylesWin.init();
			TextureSelectWin.init();
			CreaturesListsWin.init();
			BandModelWin.init();
			CreatureStatsWin.init();
			InteriorsWin.init();
			ScenesWin.init();
			ScriptsWin.init();
			GenPtsWin.init();
			PaintablesWin.init();
			AdventureParamsWin.init();
			TravelPointsWin.init();
			TreasureEditWin.init();
			CampaignParamsWin.init();
			QuestsWin.init();
			AchievementsWin.init();
			CreaturesWin.init();
			BandsWin.init();
			EncounterGroupsWin.init();
			EncountersWin.init();
			SpellsCreationWin.init();
			ParticlesWin.init();
		}

		public static void CloseAllWindows()
		{
			ModesWin.MakeVisible(false);
			TerrainWin.MakeVisible(false);
			MapsWin.MakeVisible(false);
			MapParamsWin.MakeVisible(false);
			RocksWin.MakeVisible(false);
			TreesWin.MakeVisible(false);
			UnitsWin.MakeVisible(false);
			CharsWin.MakeVisible(false);
			WaterWin.MakeVisible(false);
			CreatureAppearanceWin.MakeVisible(false);
			TerrainStylesWin.MakeVisible(false);
			TextureSelectWin.MakeVisible(false);
			CreaturesListsWin.MakeVisible(false);
			BandModelWin.MakeVisible(false);
			CreatureStatsWin.MakeVisible(false);
			InteriorsWin.MakeVisible(false);
			ScenesWin.MakeVisible(false);
			ScriptsWin.MakeVisible(false);
			GenPtsWin.MakeVisible(false);
			PaintablesWin.MakeVisible(false);
			AdventureParamsWin.MakeVisible(false);
			TravelPointsWin.MakeVisible(false);
			TreasureEditWin.MakeVisible(false);
			CampaignParamsWin.MakeVisible(false);
			QuestsWin.MakeVisible(false);
			AchievementsWin.MakeVisible(false);
			MapWin.MakeVisible(false);
			CreaturesWin.MakeVisible(false);
			BandsWin.MakeVisible(false);
			EncounterGroupsWin.MakeVisible(false);
			EncountersWin.MakeVisible(false);
			SpellsCreationWin.MakeVisible(false);
			ParticlesWin.MakeVisible(false);
		}

		/// <summary>
		/// Each editor frame: the modes and maps panels, and the panels of the current mode EA.m
		/// (a close button sets EA.m to -1). Scripts and quests hide while picking on the map; the
		/// scenes' right panel takes the maps panel's corner.
		/// </summary>
		public static void ShowModeWindows()
		{
			// No panel is tied to EA.xLOC, so that mode shows only the modes and maps panels. The
			// parameter windows, TextureSelectWin and MapWin are not set here, so they keep their
			// visibility across mode changes.
			ModesWin.MakeVisible(true);
			MapsWin.MakeVisible(EA.m != EA.xSCENE);
			GenPtsWin.MakeVisible(EA.m == EA.xGENPTS);
			TerrainWin.MakeVisible(EA.m == EA.xTER);
			RocksWin.MakeVisible(EA.m == EA.xROCK);
			TreesWin.MakeVisible(EA.m == EA.xTREE);
			WaterWin.MakeVisible(EA.m == EA.xWATER);
			UnitsWin.MakeVisible(EA.m == EA.xUNIT);
			PaintablesWin.MakeVisible(EA.m == EA.xPAINTABLE);
			InteriorsWin.MakeVisible(EA.m == EA.xINTER);
			CreaturesWin.MakeVisible(EA.m == EA.xCREA);
			// The creatures mode shows either the appearance panel or the stats panel, chosen by
			// CreaturesWin.stats, never both.
			CreatureAppearanceWin.MakeVisible(EA.m == EA.xCREA && !CreaturesWin.stats);
			CreatureStatsWin.MakeVisible(EA.m == EA.xCREA && CreaturesWin.stats);
			BandsWin.MakeVisible(EA.m == EA.xBAND);
			BandModelWin.MakeVisible(EA.m == EA.xMODBAND);
			// The character panel stays open for the band and band-model modes as well as for its
			// own mode.
			CharsWin.MakeVisible(EA.m == EA.xCHAR || EA.m == EA.xBAND || EA.m == EA.xMODBAND);
			EncounterGroupsWin.MakeVisible(EA.m == EA.xENCOUNTERGRP);
			EncountersWin.MakeVisible(EA.m == EA.xENCOUNTERS);
			TreasureEditWin.MakeVisible(EA.m == EA.xTREA);
			TravelPointsWin.MakeVisible(EA.m == EA.xTRAV);
			ScriptsWin.MakeVisible(EA.m == EA.xSCRIPT && EA.ScriptPick != 1);
			QuestsWin.MakeVisible(EA.m == EA.xQUEST && EA.QuestPick != 1);
			AchievementsWin.MakeVisible(EA.m == EA.xACHIEV);
			ScenesWin.MakeVisible(EA.m == EA.xSCENE);
			CreaturesListsWin.MakeVisible(EA.m == EA.xCRELIST);
			TerrainStylesWin.MakeVisible(EA.m == EA.xTSTYL);
			SpellsCreationWin.MakeVisible(EA.m == EA.xPOWERS);
			ParticlesWin.MakeVisible(EA.m == EA.xPARTICLES);
		}

		public static void CheckMouseClickAll()
		{
			// Order matters within a frame. ModesWin can change EA.m and open the parameter
			// windows before the others are checked. The close button of AdventureParamsWin hides
			// CampaignParamsWin before that window is checked, so the campaign window skips the
			// frame.
			ModesWin.CheckMouseClick();
			TerrainWin.CheckMouseClick();
			MapsWin.CheckMouseClick();
			MapParamsWin.CheckMouseClick();
			RocksWin.CheckMouseClick();
			TreesWin.CheckMouseClick();
			UnitsWin.CheckMouseClick();
			CharsWin.CheckMouseClick();
			WaterWin.CheckMouseClick();
			CreatureAppearanceWin.CheckMouseClick();
			TerrainStylesWin.CheckMouseClick();
			TextureSelectWin.CheckMouseClick();
			CreaturesListsWin.CheckMouseClick();
			BandModelWin.CheckMouseClick();
			CreatureStatsWin.CheckMouseClick();
			InteriorsWin.CheckMouseClick();
			ScenesWin.CheckMouseClick();
			ScriptsWin.CheckMouseClick();
			GenPtsWin.CheckMouseClick();
			PaintablesWin.CheckMouseClick();
			AdventureParamsWin.CheckMouseClick();
			TravelPointsWin.CheckMouseClick();
			TreasureEditWin.CheckMouseClick();
			CampaignParamsWin.CheckMouseClick();
			QuestsWin.CheckMouseClick();
			AchievementsWin.CheckMouseClick();
			CreaturesWin.CheckMouseClick();
			BandsWin.CheckMouseClick();
			EncounterGroupsWin.CheckMouseClick();
			EncountersWin.CheckMouseClick();
			SpellsCreationWin.CheckMouseClick();
			ParticlesWin.CheckMouseClick();
		}

		public static void UpdateAll()
		{
			// Calls each window's Update whether or not it is visible. ModesWin.Update returns at
			// once, and MapParamsWin and CampaignParamsWin skip their work when GD.map or
			// GD.campaign is null.
			ModesWin.Update();
			TerrainWin.Update();
			MapsWin.Update();
			MapParamsWin.Update();
			RocksWin.Update();
			TreesWin.Update();
			UnitsWin.Update();
			CharsWin.Update();
			WaterWin.Update();
			CreatureAppearanceWin.Update();
			TerrainStylesWin.Update();
			TextureSelectWin.Update();
			CreaturesListsWin.Update();
			BandModelWin.Update();
			CreatureStatsWin.Update();
			InteriorsWin.Update();
			ScenesWin.Update();
			ScriptsWin.Update();
			GenPtsWin.Update();
			PaintablesWin.Update();
			AdventureParamsWin.Update();
			TravelPointsWin.Update();
			TreasureEditWin.Update();
			CampaignParamsWin.Update();
			QuestsWin.Update();
			AchievementsWin.Update();
			CreaturesWin.Update();
			BandsWin.Update();
			EncounterGroupsWin.Update();
			EncountersWin.Update();
			SpellsCreationWin.Update();
			ParticlesWin.Update();
		}

		public static void MakeModeNames()
		{
			// -1 means no mode is selected, so at start ShowModeWindows shows only the modes and
			// maps panels.
			EA.m = -1;
			// Each name's slot is also stored as its mode constant, so reordering these lines
			// renumbers the modes and their buttons together. For example, Scenes takes slot 20,
			// so EA.xSCENE is 20.
			int i = 0;
			ModeName[i] = "Gen. Pts"; EA.xGENPTS = i; i++;
			ModeName[i] = "Terrain"; EA.xTER = i; i++;
			ModeName[i] = "Characters"; EA.xCHAR = i; i++;
			ModeName[i] = "Rocks"; EA.xROCK = i; i++;
			ModeName[i] = "Trees"; EA.xTREE = i; i++;
			ModeName[i] = "Water"; EA.xWATER = i; i++;
			ModeName[i] = "Objects"; EA.xUNIT = i; i++;
			ModeName[i] = "Paintables"; EA.xPAINTABLE = i; i++;
			ModeName[i] = "Interiors"; EA.xINTER = i; i++;
			ModeName[i] = "Creatures"; EA.xCREA = i; i++;
			ModeName[i] = "Bands"; EA.xBAND = i; i++;
			ModeName[i] = "Band Models"; EA.xMODBAND = i; i++;
			ModeName[i] = "Encoun. Grp."; EA.xENCOUNTERGRP = i; i++;
			ModeName[i] = "Encounters"; EA.xENCOUNTERS = i; i++;
			ModeName[i] = "Locations"; EA.xLOC = i; i++;
			ModeName[i] = "Treasures"; EA.xTREA = i; i++;
			ModeName[i] = "Travel pts"; EA.xTRAV = i; i++;
			ModeName[i] = "Scripts"; EA.xSCRIPT = i; i++;
			ModeName[i] = "Quests"; EA.xQUEST = i; i++;
			ModeName[i] = "Achiev."; EA.xACHIEV = i; i++;
			ModeName[i] = "Scenes"; EA.xSCENE = i; i++;
			ModeName[i] = "Cre. Lists"; EA.xCRELIST = i; i++;
			ModeName[i] = "Ter. Styles"; EA.xTSTYL = i; i++;
			ModeName[i] = "Powers"; EA.xPOWERS = i; i++;
			ModeName[i] = "Particles"; EA.xPARTICLES = i; i++;
		}

	}

}
