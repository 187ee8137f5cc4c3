// The host's `game` scene: the objects the game's Unity scene held (only those the code looks up or that carry the
// project's scripts), and the prefabs it loads by name. Missing art is a blank placeholder; the prefabs carry the
// components and children the code looks up on them.
using System.Collections.Generic;
using UnityEngine;
using ZaldaLio;

namespace Player
{
	public static class GameScene
	{
		static GameObject Prefab(string name, params System.Type[] components)
		{
			GameObject go = new GameObject(name);
			foreach (System.Type t in components) go.AddComponent(t);
			return go;
		}

		static T Widget<T>(GameObject go, UIWidget.Pivot pivot) where T : UIWidget
		{
			T w = go.AddComponent<T>();
			w.pivot = pivot;
			return w;
		}

		static void Sprite(string name, UIWidget.Pivot pivot, Color color)
		{
			Resources.Register(name, () =>
			{
				GameObject go = new GameObject(name);
				Widget<UISprite>(go, pivot).color = color;
				return go;
			});
		}

		// The GUI prefabs the windows are made of (NGUI widgets under GUIPanel, laid out from the top left).
		static void GuiPrefabs()
		{
			foreach (string name in new[] { "Window4", "BlackPanel64", "Selection", "BasicButton", "BasicButtonColor", "CloseButton", "PlusButton", "MinusButton", "SpriteCorner" })
				Sprite(name, UIWidget.Pivot.TopLeft, Color.white);
			Sprite("SpriteCentered", UIWidget.Pivot.Center, Color.white);
			Sprite("BlackFader", UIWidget.Pivot.TopLeft, Color.black);
			Resources.Register("ButtonLabel", () => { GameObject go = new GameObject("ButtonLabel"); Widget<UILabel>(go, UIWidget.Pivot.Center); return go; });
			Resources.Register("BasicLabel", () => { GameObject go = new GameObject("BasicLabel"); Widget<UILabel>(go, UIWidget.Pivot.TopLeft); return go; });
			foreach (string name in new[] { "ImageTexture", "GlobalMap", "BestiaryImage", "ParticlesImage", "CharacterImage", "CharPartyImage" })
			{
				string n = name;
				Resources.Register(n, () => { GameObject go = new GameObject(n); Widget<UITexture>(go, UIWidget.Pivot.TopLeft); return go; });
			}
			Resources.Register("Input", () =>
			{
				GameObject go = new GameObject("Input");
				go.AddComponent<BoxCollider>();
				go.AddComponent<UIInput>();
				GameObject label = new GameObject("Label");
				label.transform.SetParent(go.transform);
				Widget<UILabel>(label, UIWidget.Pivot.TopLeft);
				GameObject back = new GameObject("Background");
				back.transform.SetParent(go.transform);
				Widget<UISprite>(back, UIWidget.Pivot.TopLeft);
				return go;
			});
		}

		// Prefabs of the world the code loads by name: blank objects with what the code looks up on them.
		static void WorldPrefabs()
		{
			foreach (string name in new[] { "BaseTarget", "GPSelectionBall1", "GPSelectionBall2", "GPcube", "LineSquare", "Location", "MouseBall", "PartyChar", "TravelPointFastTravel", "TravelPointGame", "TravelPointSmall", "TreasureChest", "WaterPlane", "Vegcube", "MapQuad" })
			{
				string n = name;
				Resources.Register(n, () => Prefab(n, typeof(MeshRenderer)));
			}
			Resources.Register("Torchlight", () => Prefab("Torchlight", typeof(Light)));
			Resources.Register("WeaponParticles", () => Prefab("WeaponParticles", typeof(ParticleSystem), typeof(WeaponParticles)));
		}

		static List<Color> Palette(params float[] rgb)
		{
			List<Color> colors = new List<Color>();
			for (int i = 0; i + 2 < rgb.Length; i += 3) colors.Add(new Color(rgb[i], rgb[i + 1], rgb[i + 2]));
			return colors;
		}

		static EquipList List(string name, params string[] items)
		{
			EquipList list = ScriptableObject.CreateInstance<EquipList>();
			list.name = list.Name = name;
			list.EquipNames = new List<string>(items);
			return list;
		}

		static GameObject Cam(string name)
		{
			GameObject go = new GameObject(name);
			go.AddComponent<Camera>();
			return go;
		}

		static GameObject Lit(string name)
		{
			GameObject go = new GameObject(name);
			go.AddComponent<Light>();
			return go;
		}

		public static void Build()
		{
			GuiPrefabs();
			WorldPrefabs();

			GameObject holder = new GameObject("GameParameters") { tag = "GameParameters" };
			GameParameters gp = holder.AddComponent<GameParameters>();
			gp.HairColors = Palette(0.1f, 0.07f, 0.05f, 0.35f, 0.2f, 0.1f, 0.75f, 0.6f, 0.3f, 0.6f, 0.15f, 0.05f, 0.5f, 0.5f, 0.5f, 0.95f, 0.95f, 0.9f);
			gp.EyesColors = Palette(0.3f, 0.2f, 0.1f, 0.2f, 0.4f, 0.8f, 0.2f, 0.6f, 0.3f, 0.5f, 0.5f, 0.5f);
			gp.SkinColors = Palette(1f, 0.86f, 0.75f, 0.9f, 0.72f, 0.6f, 0.7f, 0.5f, 0.35f, 0.45f, 0.3f, 0.2f);
			gp.BaseColors = Palette(0.6f, 0.1f, 0.1f, 0.1f, 0.3f, 0.6f, 0.2f, 0.5f, 0.2f, 0.5f, 0.4f, 0.2f, 0.3f, 0.3f, 0.3f, 0.8f, 0.7f, 0.3f);
			gp.EquipLists = new List<EquipList> { List("Equipments", "Dagger", "Shortsword", "Longsword", "Mace", "Bow", "Staff", "LeatherJerkin", "ChainMail", "Ring", "HealthPotion", "EnergyPotion") };
			gp.MerchantsEQLists = new[]
			{
				List("Weapons", "Dagger", "Shortsword", "Longsword", "Mace", "Handaxe", "Shortbow", "Bow", "Staff"),
				List("Armors", "MageRobe", "LeatherJerkin", "ChainMail", "ScaleMail"),
				List("Goods", "HealthPotion", "EnergyPotion", "LifeOrb", "Ring")
			};
			gp.groundmask = 1;
			gp.walkonmask = 1;
			gp.objmask = 1;
			gp.sightmask = 1;
			gp.sight2dmask = 1 << 1;
			gp.MapTerrain = new GameObject("MapTerrain");
			gp.MapTerrain.AddComponent<Terrain>();
			gp.InteriorBase = new GameObject("InteriorBase");
			gp.InteriorBaseBlack = new GameObject("InteriorBaseBlack");
			gp.CamPoint = new GameObject("CamPoint");
			gp.DirectionalLightGO = Lit("DirectionalLight");
			gp.InteriorLightGO = Lit("InteriorLight");
			gp.PosCharImage = new GameObject("PosCharImage");
			gp.CharTexCam = Cam("CharTexCam");
			gp.MapCam = Cam("MapCam");
			gp.MapCam.AddComponent<CameraRenderToPng>().sz = 1024;
			gp.GlobalMapCamGO = Cam("GlobalMapCam");
			gp.CharPictureCam = Cam("CharPictureCam");
			gp.PartyCreationCam = Cam("PartyCreationCam");
			gp.PartyCreationCam.GetComponent<Camera>().orthographic = true;
			gp.BestiaryCam = Cam("BestiaryCam");
			gp.BestiaryPos = new GameObject("BestiaryPos");
			gp.TerrainDemo = Prefab("TerrainDemo", typeof(MeshRenderer));
			gp.VegDemo = Prefab("VegDemo", typeof(MeshRenderer));
			gp.VegDemo2 = Prefab("VegDemo2", typeof(MeshRenderer));
			gp.PartyCamRotatorY = new GameObject("PartyCamRotatorY");
			gp.PartyCamRotatorX = new GameObject("PartyCamRotatorX");
			gp.ParticlesEditCam = Cam("ParticlesEditCam");
			gp.ParticlesCamRotatorY = new GameObject("ParticlesCamRotatorY");
			gp.ParticlesCamRotatorX = new GameObject("ParticlesCamRotatorX");
			gp.ParticlesPos = new GameObject("ParticlesPos");
			GlobalUnitLists units = holder.AddComponent<GlobalUnitLists>();
			UnitNamesList unitList = ScriptableObject.CreateInstance<UnitNamesList>();
			unitList.listGO = new List<GameObject>();
			units.lists = new List<UnitNamesList> { unitList };

			GameObject main = Cam("MainCamera");
			main.tag = "MainCamera";
			new GameObject("GUIPanel");
			new GameObject("MapLoader").AddComponent<MapLoader>();
			new GameObject("GameSaver").AddComponent<GameSaver>();
			new GameObject("FailAdventure").AddComponent<FailAdventure>();
			new GameObject("FileTransfer").AddComponent<FileTransfer>();
			new GameObject("GameProgram").AddComponent<GameProgram>();
		}
	}
}
