/*
 * Holds the editor's shared static state: the current selections (creature, part, parts model,
 * water point, band model), option flags and name lists of terrain, vegetation and particle
 * assets. init must run first. It initializes stat, creates the mouse and GP selection ball
 * objects, and fills the name lists through GD. MakePartsLists loads every parts file from
 * Dir.GAMEDATA into partsmodel objects, which GetPart later searches by model, type and name.
 * EditorDrawAll redraws the loaded map and adventure only while GD.GameMode is 2, and SaveMapAll
 * writes the map and then the terrain maps.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using FullSerializer;
using JsonFx.Json;
using UnityEngine;

namespace ZaldaLio
{
	public static class ED
	{
		public static GameObject MouseBall;

		public static GameObject GPSelectionBall1;

		public static GameObject GPSelectionBall2;

		public static int CharactersLevel = 1;

		public static int BandsLevel = 1;

		public static bool CharAll = true;

		public static string CharGroupName;

		public static bool CharBoss;

		public static int CharPlus;

		public static int TravPlus;

		public static CreaturesList CharCreaturesList;

		public static int ResetTer = 0;

		public static partsmodel CurPartsModel;

		public static string CurPartType;

		public static string PrevMaterial;

		public static wColor prevColor;

		public static wColor prevColor2;

		public static part CurPart;

		public static Creature CurCreature;

		public static CreaturesList CurCreaturesList;

		public static BandModel CurBandModel2;

		public static Water CurWater;

		public static int CurWaterPoint;

		public static part CurCrePart;

		public static part PrevCrePart;

		public static string prevPartModel;

		public static List<part> prevPartList;

		public static string CurCreListName;

		public static bool exitmodel = false;

		public static bool savemodel = true;

		public static Dictionary<string, float> TerrainTextureScales = new Dictionary<string, float>();

		public static bool BandCreatureBase = false;

		public static bool PrivateMode = false;

		/// <summary>
		/// Filled by init from a Resources folder under Application.dataPath; it keeps this empty
		/// list when that folder check fails.
		/// </summary>
		public static List<string> TerTexList = new List<string>();

		public static List<string> VegTexList = new List<string>();

		public static List<string> PartGOList = new List<string>();

		public static List<string> PartMatList = new List<string>();

		public static List<string> PartTexList = new List<string>();

		public static List<string> PartTexRingList = new List<string>();

		public static List<string> PartTexSmallList = new List<string>();

		public static List<string> PartTexShieldList = new List<string>();

		public static List<string> PartTexCloudList = new List<string>();

		public static List<string> PartTexTrailList = new List<string>();

		public static List<string> PartTexParticlesList = new List<string>();

		public static List<string> PartTexSpecialList = new List<string>();

		public static List<string> PartTexyList = new List<string>();

		public static List<string> PartTypProjectileList = new List<string>();

		public static List<string> PartTypExplosionList = new List<string>();

		public static List<string> PartTypAuraList = new List<string>();

		public static List<string> PartTypGroundList = new List<string>();

		public static List<string> PartTypBurstList = new List<string>();

		public static List<string> PartTypObjectList = new List<string>();

		public static List<string> PartTypZoneList = new List<string>();

		public static List<string> PartTypSpecialList = new List<string>();

		public static bool remcolor = false;

		public static bool cavemode = false;

		public static bool vegstylemode = false;

		public static void init()
		{
			stat.init();
			// Each marker is a fresh instance of a prefab loaded by name from Resources, and it
			// stays in the scene for the session.
			MouseBall = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("MouseBall"));
			GPSelectionBall1 = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("GPSelectionBall1"));
			GPSelectionBall2 = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("GPSelectionBall2"));

            // Only the terrain texture folder is tested. When it is absent, none of the lists
            // below are rebuilt and each keeps its empty initial list.
            if (Directory.Exists(Application.dataPath + "/Terrain/TerrainTex/Resources"))
			{
                // The second argument is the same empty string for every folder. Texture folders
                // use MakeNamesListTex and prefab folders use MakeNamesListGO.
                TerTexList = GD.MakeNamesListTex(Application.dataPath + "/Terrain/TerrainTex/Resources", string.Empty);
                VegTexList = GD.MakeNamesListTex(Application.dataPath + "/Terrain/Vegetation/Resources", string.Empty);
                PartGOList = GD.MakeNamesListGO(Application.dataPath + "/Particles/Prefabs/Resources", string.Empty);
                PartTexRingList = GD.MakeNamesListTex(Application.dataPath + "/Particles/Textures/Ring/Resources", string.Empty);
                PartTexSmallList = GD.MakeNamesListTex(Application.dataPath + "/Particles/Textures/Small/Resources", string.Empty);
                PartTexShieldList = GD.MakeNamesListTex(Application.dataPath + "/Particles/Textures/Shield/Resources", string.Empty);
                PartTexCloudList = GD.MakeNamesListTex(Application.dataPath + "/Particles/Textures/Cloud/Resources", string.Empty);
                PartTexParticlesList = GD.MakeNamesListTex(Application.dataPath + "/Particles/Textures/Particles/Resources", string.Empty);
                PartTexTrailList = GD.MakeNamesListTex(Application.dataPath + "/Particles/Textures/Trail/Resources", string.Empty);
                PartTexSpecialList = GD.MakeNamesListTex(Application.dataPath + "/Particles/Textures/Special/Resources", string.Empty);
                PartTypProjectileList = GD.MakeNamesListGO(Application.dataPath + "/Particles/Prefabs/Projectile/Resources", string.Empty);
                PartTypExplosionList = GD.MakeNamesListGO(Application.dataPath + "/Particles/Prefabs/Explosion/Resources", string.Empty);
                PartTypAuraList = GD.MakeNamesListGO(Application.dataPath + "/Particles/Prefabs/Aura/Resources", string.Empty);
                PartTypGroundList = GD.MakeNamesListGO(Application.dataPath + "/Particles/Prefabs/Ground/Resources", string.Empty);
                PartTypBurstList = GD.MakeNamesListGO(Application.dataPath + "/Particles/Prefabs/Burst/Resources", string.Empty);
                PartTypObjectList = GD.MakeNamesListGO(Application.dataPath + "/Particles/Prefabs/Object/Resources", string.Empty);
                PartTypZoneList = GD.MakeNamesListGO(Application.dataPath + "/Particles/Prefabs/Zone/Resources", string.Empty);
                PartTypSpecialList = GD.MakeNamesListGO(Application.dataPath + "/Particles/Prefabs/Special/Resources", string.Empty);
                PartTexList = GD.MakeNamesListTex(Application.dataPath + "/Particles/Textures/Resources", string.Empty);
            }
		}

		public static void MakePartsLists()
		{
			// Dir.GAMEDATA is joined directly to the file name when the reader is opened, so it
			// must end with a path separator.
			DirectoryInfo directoryInfo = new DirectoryInfo(Dir.GAMEDATA);
			FileInfo[] files = directoryInfo.GetFiles();
			FileInfo[] array = files;
			foreach (FileInfo fileInfo in array)
			{
				string text = fileInfo.Name;
				// A file counts when its name contains ".parts" anywhere and not ".meta". This
				// skips Unity sidecars such as "Goblin.parts.meta". "Goblin.parts" yields a model
				// named "Goblin", because Replace removes every ".parts".
				if (text.Contains(".parts") && !text.Contains(".meta"))
				{
					StreamReader streamReader = new StreamReader(Dir.GAMEDATA + fileInfo.Name);
					// The file's first line goes to the partsmodel constructor; only the lines
					// after it are read as parts.
					partsmodel partsmodel = new partsmodel(fileInfo.Name.Replace(".parts", string.Empty), streamReader.ReadLine());
					while (!streamReader.EndOfStream)
					{
						string text2 = streamReader.ReadLine();
						// Blank lines are skipped. Every other line becomes one part built with a
						// second argument of 0.
						if (text2 != string.Empty)
						{
							part part = new part(text2, 0);
							partsmodel.Parts.Add(part);
							// types collects each distinct part type once, in the order it first
							// appears in the file.
							if (!partsmodel.types.Contains(part.type))
							{
								partsmodel.types.Add(part.type);
							}
						}
					}
					// Nothing in this method clears listcre, so calling it again adds every model
					// a second time.
					partsmodel.listcre.Add(partsmodel);
					streamReader.Close();
				}
			}
		}

		/// <summary>
		/// Finds the model through partsmodel.GetPartsModelCre and returns the first part whose
		/// type and name both match exactly, with case counting. It returns null when the model is
		/// unknown or no part matches.
		/// </summary>
		public static part GetPart(string PMname, string type, string name)
		{
			partsmodel partsModelCre = partsmodel.GetPartsModelCre(PMname);
			if (partsModelCre != null)
			{
				foreach (part parts in partsModelCre.Parts)
				{
					if (type == parts.type && name == parts.name)
					{
						return parts;
					}
				}
			}
			return null;
		}

		/// <summary>
		/// Does nothing when no map is loaded; otherwise the map saves itself before the terrain
		/// maps are saved.
		/// </summary>
		public static void SaveMapAll()
		{
			if (GD.map != null)
			{
				GD.map.Save();
				ter.SaveMaps();
			}
		}

		/// <summary>
		/// Returns at once unless an adventure and a map are loaded and GameMode is 2. Characters
		/// use Show and bands use ShowInEditor(true), while every other kind uses Draw.
		/// </summary>
		public static void EditorDrawAll()
		{
			if (GD.adventure == null || GD.map == null || GD.GameMode != 2)
			{
				return;
			}
			foreach (obj item in GD.map.Interior)
			{
				item.Draw();
			}
			foreach (Unit unit in GD.map.Units)
			{
				unit.Draw();
			}
			foreach (Rock rock in GD.map.Rocks)
			{
				rock.Draw();
			}
			foreach (Tree tree in GD.map.Trees)
			{
				tree.Draw();
			}
			foreach (Water water in GD.map.Waters)
			{
				water.Draw();
			}
			foreach (PaintInst paintInstance in GD.map.PaintInstances)
			{
				paintInstance.Draw();
			}
			// CheckLinks runs on each GP before it is drawn.
			foreach (GP gP in GD.map.GPList)
			{
				gP.CheckLinks();
				gP.Draw();
			}
			// Locations and travel points belong to the adventure, not the map, so only those
			// whose mapID equals the current map's ID are drawn.
			foreach (Location location in GD.adventure.Locations)
			{
				if (location.mapID == GD.map.ID)
				{
					location.Draw();
				}
			}
			foreach (Char @char in GD.map.Chars)
			{
                @char.Show();
            }
			foreach (Treasure treasure in GD.map.Treasures)
			{
				treasure.Draw();
			}
			foreach (TravelPoint travelPoint in GD.adventure.TravelPoints)
			{
				if (travelPoint.mapID == GD.map.ID)
				{
					travelPoint.Draw();
				}
			}
			foreach (Band band in GD.map.Bands)
			{
				band.ShowInEditor(true);
			}
			foreach (EncounterZone encounterZone in GD.map.EncounterZones)
			{
				encounterZone.Draw();
			}
			// Runs once for the whole map after every object has been drawn, followed by the
			// selected GP.
			GD.map.RedrawLinks();
			GP.DrawselGP();
		}

		public static void QuestMode()
		{
		}

		/// <summary>
		/// Only GO is checked for null, so CurCreature itself must be set. GO becomes a child of
		/// BestiaryPos with zero local position and rotation, which puts it exactly on that spot.
		/// </summary>
		public static void PlaceGOatCreatureSpot()
		{
			if (CurCreature.GO != null)
			{
				CurCreature.GO.transform.parent = GD.gameparams.BestiaryPos.transform;
				CurCreature.GO.transform.localPosition = default(Vector3);
				CurCreature.GO.transform.localEulerAngles = default(Vector3);
			}
		}
	}
}
