/*
 * Checks that data saved by the game matches what it was loaded from. GD.data, the campaign, an
 * adventure and its first map are each saved back and compared as text with the file read just
 * before. A band with scripts and an interior object then go through a save and a reload. A
 * hand-written terrain style is loaded and saved unchanged. A second test writes seeded random
 * heights to an image and reads them back.
 */
using System.IO;
using System.Linq;
using Xunit;
using ZaldaLio;

namespace Tests
{
	public class DataTests
	{
		[Fact]
		public void DataFilesSaveBackTheSameContent()
		{
			string data = Game.CopyOfData();
			Game.Start(dataPath: data);
			string camp = Path.Combine(data, "Gamedata", "Campaigns", "CAMP946216");
			// The file is read before SaveData, so the assertion compares the save against the
			// content it started from.
			string gd = File.ReadAllText(Path.Combine(data, "Gamedata", "GD.data"));
			GD.SaveData();
			Assert.Equal(gd, File.ReadAllText(Path.Combine(data, "Gamedata", "GD.data")));
			string campaign = File.ReadAllText(Path.Combine(camp, "campaign.data"));
			new Campaign("CAMP946216").Save();
			Assert.Equal(campaign, File.ReadAllText(Path.Combine(camp, "campaign.data")));

			string advFile = Path.Combine(camp, "ADV767786", "adventure.data");
			string mapFile = Path.Combine(camp, "ADV767786", "MAP767001.map");
			string adv = File.ReadAllText(advFile), map = File.ReadAllText(mapFile);
			GD.LoadAdventure("ADV767786");
			GD.adventure.Save();
			GD.adventure.maps[0].Save();
			Assert.Equal(adv, File.ReadAllText(advFile));
			Assert.Equal(map, File.ReadAllText(mapFile));
			// A band's start and end scripts, and a wall between squares, come back from the map file.
			Map m = GD.adventure.maps[0];
			m.Bands.Add(new Band { StartScript = new Script { Name = "Ambush" }, EndScript = new Script { Name = "Flee" } });
			// The x and z have fractions (10.5, 20.25), so the reload shows they are not rounded.
			m.Interior.Add(new obj(10.5f, 0, 20.25f, 1, "INT100001"));
			m.Save();
			// Reloading builds the adventure's maps again, so m is fetched again before the
			// checks.
			GD.LoadAdventure("ADV767786");
			m = GD.adventure.maps[0];
			Assert.Equal("Ambush", m.Bands.Single().StartScript.Name);
			Assert.Equal("Flee", m.Bands.Single().EndScript.Name);
			Assert.Equal(10.5f, m.Interior.Single().x);
			Assert.Equal(20.25f, m.Interior.Single().z);

			string styleFile = Path.Combine(data, "Gamedata", "MapParameters", "MP347112", "Test.terstyle");
			File.WriteAllText(styleFile, "*Cavern\nFalse\n*VegDensity\n0.5\n*TerLayers\n\n*Type\nGround\n*TexName\nGrass\n*scale\n12\n*EndTerrainLayer\n*VegLayers\n*VegObjLayers\n*VegSpots\n*EndTerrainStyle\n");
			TerrainStyle style = new TerrainStyle("Test.terstyle", "MP347112");
			string written = File.ReadAllText(styleFile);
			style.Save(GD.GetMapParameters("MP347112"));
			// The single *TerLayers block up to *EndTerrainLayer gives exactly one layer.
			Assert.Single(style.TerLayers);
			Assert.Equal(written, File.ReadAllText(styleFile));
		}

		[Fact]
		public void TerrainHeightsSavedAsPngReadBackTheSame()
		{
			Game.Start(dataPath: Game.CopyOfData());
			GD.LoadAdventure("ADV767786");
			GD.map = GD.adventure.maps[0];
			ter.ChangeCurrentTerrain();
			ter.PrepareArrays();
			// Seed 3 makes the heights repeatable. They span -60 to 190, so height + 60 stays
			// within 0 to 250.
			System.Random rnd = new System.Random(3);
			float[,] heights = new float[ter.hmax, ter.hmax];
			for (int x = 0; x < ter.hmax; x++)
				for (int z = 0; z < ter.hmax; z++)
					ter.CurTer.Height[x, z] = heights[x, z] = (float)(rnd.NextDouble() * 250 - 60);
			ter.SaveHeightMapImage();
			ter.PrepareArrays();
			// Read back, a height may come out up to a hundredth lower, because only hundredths
			// are kept: 12.347 returns as 12.34.
			ter.LoadHeightMapFromImage();
			// The image keeps hundredths: red the whole part of height + 60, green the hundredths.
			for (int x = 0; x < ter.hmax; x++)
				for (int z = 0; z < ter.hmax; z++)
					Assert.InRange(heights[x, z] - ter.CurTer.Height[x, z], -0.0001f, 0.0101f);
		}
	}
}
