using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;
using ZaldaLio;

namespace Tests
{
	public class DataTests
	{
		[Fact]
		public void EachValueFormatReadsBackWhatItWrites()
		{
			foreach (float f in new[] { 0f, 0.1f, -3.25f, 1e-7f, 123456.789f, 1f / 3f })
			{
				Assert.DoesNotContain(" ", mt.GetString(f));
				Assert.Equal(f, mt.GetNum(mt.GetString(f)));
			}
			Assert.Equal(-42, mt.GetInt(mt.GetString(-42)));
			Color c = new Color(0.1f, 0.25f, 1f / 3f, 0.5f);
			Assert.Equal(c, mt.GetColor(mt.GetString(c)));
			wColor w = new wColor(0.7f, 0.2f, 0.05f, 0.9f);
			wColor back = mt.GetwColor(mt.GetString(w));
			Assert.Equal(new[] { w.r, w.g, w.b, w.a }, new[] { back.r, back.g, back.b, back.a });
			Vector2 v2 = new Vector2(12.5f, -40.125f);
			Assert.Equal(v2, mt.GetVector2(mt.GetString(v2)));
			Vector3 v3 = new Vector3(1.5f, 60.25f, -0.001f);
			Assert.Equal(v3.ToString(), mt.GetVector3(mt.GetString(v3)).ToString());
			Assert.True(mt.GetVector3(mt.GetString(v3)) == v3);
			Assert.True(mt.GetBool(mt.GetBoolString(true)));
			Assert.False(mt.GetBool(mt.GetBoolString(false)));
		}

		[Fact]
		public void SeededNumbersRepeatForASeedAndKeepToTheirBounds()
		{
			List<int> first = new List<int>(), second = new List<int>();
			HashSet<int> seen = new HashSet<int>();
			mt.SetSeed(5);
			for (int i = 0; i < 200; i++)
			{
				first.Add(mt.srnd(0, 3));
				// Plain numbers in between do not disturb the seeded sequence.
				mt.rnd(0, 100);
			}
			mt.SetSeed(5);
			for (int i = 0; i < 200; i++) second.Add(mt.srnd(0, 3));
			Assert.Equal(first, second);
			seen.UnionWith(first);
			Assert.Equal(new HashSet<int> { 0, 1, 2, 3 }, seen);
			mt.SetSeed(6);
			List<int> other = new List<int>();
			for (int i = 0; i < 200; i++) other.Add(mt.srnd(0, 3));
			Assert.NotEqual(first, other);
			for (int i = 0; i < 200; i++) Assert.InRange(mt.rndf(2f, 3f), 2f, 3f);
		}

		[Fact]
		public void DataFilesSaveBackTheSameContent()
		{
			string data = Game.CopyOfData();
			Game.Start(dataPath: data);
			string camp = Path.Combine(data, "Gamedata", "Campaigns", "CAMP946216");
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

			string styleFile = Path.Combine(data, "Gamedata", "MapParameters", "MP347112", "Test.terstyle");
			File.WriteAllText(styleFile, "*Cavern\nFalse\n*VegDensity\n0.5\n*TerLayers\n\n*Type\nGround\n*TexName\nGrass\n*scale\n12\n*EndTerrainLayer\n*VegLayers\n*VegObjLayers\n*VegSpots\n*EndTerrainStyle\n");
			TerrainStyle style = new TerrainStyle("Test.terstyle", "MP347112");
			string written = File.ReadAllText(styleFile);
			style.Save(GD.GetMapParameters("MP347112"));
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
			System.Random rnd = new System.Random(3);
			float[,] heights = new float[ter.hmax, ter.hmax];
			for (int x = 0; x < ter.hmax; x++)
				for (int z = 0; z < ter.hmax; z++)
					ter.CurTer.Height[x, z] = heights[x, z] = (float)(rnd.NextDouble() * 250 - 60);
			ter.SaveHeightMapImage();
			ter.PrepareArrays();
			ter.LoadHeightMapFromImage();
			// The image keeps hundredths: red the whole part of height + 60, green the hundredths.
			for (int x = 0; x < ter.hmax; x++)
				for (int z = 0; z < ter.hmax; z++)
					Assert.InRange(heights[x, z] - ter.CurTer.Height[x, z], -0.0001f, 0.0101f);
		}
	}
}
