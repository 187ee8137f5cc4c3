// The host's `game` scene: the objects the game's Unity scene held (only those the code looks up or that carry the
// project's scripts), and the prefabs it loads by name. Missing art is a blank placeholder; the prefabs carry the
// components and children the code looks up on them.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using ZaldaLio;

namespace Player
{
	public static class GameScene
	{
		const int GroundLayer = 8, MapIconLayer = 9;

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
			foreach (string name in new[] { "BaseTarget", "GPSelectionBall1", "GPSelectionBall2", "Location", "MouseBall", "TravelPointFastTravel", "TravelPointGame", "TravelPointSmall", "TreasureChest", "WaterPlane", "Vegcube", "MapQuadEditor", "EmptyLinkIcon" })
			{
				string n = name;
				Resources.Register(n, () => Prefab(n, typeof(MeshRenderer)));
			}
			// The map window's markers: party circles and their material, travel icons (picked by name on the map cam's ray).
			foreach (string name in new[] { "BaseCircle", "BaseCircle2", "BaseCircle3", "BaseCircle4" })
			{
				string n = name;
				Resources.Register(n, () => Prefab(n, typeof(MeshRenderer)));
			}
			foreach (string name in new[] { "FastTravelIcon", "ToInteriorIcon" })
			{
				string n = name;
				Resources.Register(n, () => { GameObject go = Prefab(n, typeof(MeshRenderer), typeof(BoxCollider)); go.layer = MapIconLayer; return go; });
			}
			Resources.Register("BaseCircleMat", () => new Material(Shader.Find("Unlit/Color")) { name = "BaseCircleMat" });
			// The map window's quad of one map, with its fog quad as first child.
			Resources.Register("MapQuad", () =>
			{
				GameObject go = Prefab("MapQuad", typeof(MeshRenderer));
				Prefab("Fog", typeof(MeshRenderer)).transform.SetParent(go.transform);
				return go;
			});
			// The icons over a script's object: a quest's giver (QM) and success (EM) marks, the default IconName of quest scripts.
			foreach (string name in new[] { "QM", "EM" })
			{
				string n = name;
				Resources.Register(n, () => Prefab(n, typeof(MeshRenderer)));
			}
			// The humanoid model of party members (and of creatures whose parts model names it): a scene's
			// characters are copies of it, played with its Animation, scaled by its ModelSpecials.
			Resources.Register("PartyChar", () => Prefab("PartyChar", typeof(MeshRenderer), typeof(Animation), typeof(ModelSpecials)));
			Resources.Register("LineSquare", () => Prefab("LineSquare", typeof(LineRenderer)));
			// A generation point's cube, coloured with its child.
			Resources.Register("GPcube", () =>
			{
				GameObject go = Prefab("GPcube", typeof(MeshRenderer));
				Prefab("Top", typeof(MeshRenderer)).transform.SetParent(go.transform);
				return go;
			});
			// The ground textures the map parameters' terrain styles name (blank).
			foreach (string name in new[] { "JungleGround", "TundraGround", "DesertGround" })
			{
				string n = name;
				Resources.Register(n, () => new Texture2D(2, 2) { name = n });
			}
			// The editor's rock style (its mesh made from its seed) and the tree models by size (Tree.GetModel), with the
			// capsule the path map measures.
			Resources.Register("BasicRock", () => Prefab("BasicRock", typeof(MeshFilter), typeof(MeshRenderer), typeof(Procedural.ProcRock)));
			foreach (string model in new[] { "Bush", "Spruce", "SmallTree", "AverageTree", "BigTree" })
				for (int i = 1; i <= 6; i++)
				{
					string n = model + i;
					Resources.Register(n, () => Prefab(n, typeof(MeshRenderer), typeof(CapsuleCollider)));
				}
			// The weather's particles, under the camera point: one system for rain, three for a storm (rain, clouds, drops).
			Resources.Register("Rain Basic", () => { GameObject go = Prefab("Rain Basic"); Child(go, "Rain", true, typeof(ParticleSystem)); return go; });
			Resources.Register("Storm1", () =>
			{
				GameObject go = Prefab("Storm1");
				foreach (string n in new[] { "Rain", "Clouds", "Drops" }) Child(go, n, true, typeof(ParticleSystem));
				return go;
			});
			Resources.Register("Torchlight", () => Prefab("Torchlight", typeof(Light)));
			// The blood a blow spills (Damage.DamageParticles sets its emission).
			Resources.Register("HitBlood", () => Prefab("HitBlood", typeof(ParticleSystem)));
			// What shots and spells fly and burst as: the weapons' and abilities' projectiles, those of each damage type
			// and their impacts.
			foreach (string name in new[] { "Arrow", "ArcaneProj", "Magicball" }.Concat(new[] { "Arcane", "Fire", "Frost", "Lightning", "Poison", "Water", "Light", "Shadow" }
				.SelectMany(t => new[] { t + "ProjectileTiny", t + "ImpactTiny" })))
			{
				string n = name;
				Resources.Register(n, () => Prefab(n));
			}
			// The marker over an attacked foe and the trail of a melee weapon.
			Resources.Register("TargetArrow", () => Prefab("TargetArrow", typeof(MeshRenderer)));
			Resources.Register("WeaponTrail", () => Prefab("WeaponTrail"));
			// The particles a weapon's WeaponParticles puts under its mesh: one child system per damage type.
			Resources.Register("WeaponParticles", () =>
			{
				GameObject go = Prefab("WeaponParticles");
				foreach (string type in stat.DamageName) Child(go, type, true, typeof(ParticleSystem));
				return go;
			});
		}

		static GameObject Child(GameObject parent, string name, bool active, params System.Type[] components)
		{
			GameObject go = Prefab(name, components);
			go.transform.SetParent(parent.transform);
			go.SetActive(active);
			return go;
		}

		// A unit prefab of GlobalUnitLists: registered by name so it is built as an asset, as Unity's prefabs are.
		static GameObject Unit(string name, System.Func<GameObject> build)
		{
			Resources.Register(name, () => build());
			return (GameObject)Resources.Load(name);
		}

		// The objects the editor places on maps (GlobalUnitLists): blank placeholders carrying the project's components.
		static List<GameObject> MapUnits()
		{
			return new List<GameObject>
			{
				Unit("Lever", () =>
				{
					GameObject go = Prefab("Lever", typeof(Activator), typeof(DistanceActivator));
					Activator a = go.GetComponent<Activator>();
					a.On = Child(go, "On", false, typeof(MeshRenderer));
					a.Off = Child(go, "Off", true, typeof(MeshRenderer));
					return go;
				}),
				Unit("SpikeTrap", () =>
				{
					GameObject go = Prefab("SpikeTrap", typeof(Trap));
					Trap t = go.GetComponent<Trap>();
					t.GOtoActivate = Child(go, "Spikes", false, typeof(MeshRenderer));
					t.Distance = 3;
					t.Difficulty = 100;
					return go;
				}),
				Unit("FirePit", () => Prefab("FirePit", typeof(DamageArea))),
				Unit("FallingRocks", () => Prefab("FallingRocks", typeof(DamageFallingObjects))),
				Unit("Waterfall", () =>
				{
					GameObject go = Prefab("Waterfall", typeof(SoundPlayer));
					go.GetComponent<SoundPlayer>().SoundName = "WaterfallLoop";
					return go;
				}),
				Unit("StoneWall", () =>
				{
					GameObject go = Prefab("StoneWall", typeof(MeshRenderer), typeof(BoxCollider), typeof(SightBlocker));
					go.GetComponent<BoxCollider>().size = new Vector3(12f, 4f, 1f);
					return go;
				}),
				Unit("Pillar", () =>
				{
					GameObject go = Prefab("Pillar", typeof(MeshRenderer), typeof(BoxCollider), typeof(TransparentBlockSight));
					go.GetComponent<TransparentBlockSight>().Distance = 6;
					return go;
				}),
				Unit("StormCloud", () =>
				{
					GameObject go = Prefab("StormCloud", typeof(LightningCreator));
					Child(go, "Bolt", true, typeof(Lightning));
					return go;
				}),
				Unit("MagicSword", () =>
				{
					GameObject go = Prefab("MagicSword", typeof(WeaponParticles));
					WeaponParticles w = go.GetComponent<WeaponParticles>();
					w.meshGO = Child(go, "Blade", true, typeof(MeshRenderer));
					w.particlesGOs = new List<GameObject>();
					return go;
				}),
				Unit("Smoke", () =>
				{
					// DestroyTimer is internal to the game: added by its type name, its DestroyTime set as the inspector does.
					System.Type timer = typeof(Activator).Assembly.GetType("ZaldaLio.DestroyTimer");
					GameObject go = Prefab("Smoke", typeof(ParticleSystem), timer);
					timer.GetField("DestroyTime").SetValue(go.GetComponent(timer), 1f);
					return go;
				}),
				Unit("Statue", () =>
				{
					GameObject go = Prefab("Statue", typeof(ActivateParts), typeof(ModelSpecials));
					Child(go, "Body", true, typeof(MeshRenderer));
					return go;
				}),
			};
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
			// Mouse picking: the ground (the terrain) on its layer; the map window's icons on theirs.
			gp.groundmask = 1 << GroundLayer;
			gp.walkonmask = 1 << GroundLayer;
			gp.objmask = 1;
			gp.sightmask = 1 << MapIconLayer;
			gp.sight2dmask = 1 << 1;
			gp.MapTerrain = new GameObject("MapTerrain") { layer = GroundLayer };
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
			// The map window's camera looks down on the map quads into the 1024-pixel texture the window shows.
			gp.GlobalMapCamGO = Cam("GlobalMapCam");
			gp.GlobalMapCamGO.transform.eulerAngles = new Vector3(90f, 0f, 0f);
			gp.GlobalMapCamGO.GetComponent<Camera>().orthographic = true;
			gp.GlobalMapCamGO.GetComponent<Camera>().targetTexture = new RenderTexture(1024, 1024, 24);
			gp.CharPictureCam = Cam("CharPictureCam");
			gp.PartyCreationCam = Cam("PartyCreationCam");
			gp.PartyCreationCam.GetComponent<Camera>().orthographic = true;
			gp.BestiaryCam = Cam("BestiaryCam");
			gp.BestiaryPos = new GameObject("BestiaryPos");
			gp.TerrainDemo = Prefab("TerrainDemo", typeof(MeshRenderer));
			gp.VegDemo = Prefab("VegDemo", typeof(MeshRenderer));
			gp.VegDemo2 = Prefab("VegDemo2", typeof(MeshRenderer));
			// The circles under the actor or place the mouse points at, and their crossed forms.
			gp.BaseCircleGO = Prefab("BaseCircle", typeof(MeshRenderer));
			gp.BaseCircleXGO = Prefab("BaseCircleX", typeof(MeshRenderer));
			gp.MagicCircleGO = Prefab("MagicCircle", typeof(MeshRenderer));
			gp.MagicCircleXGO = Prefab("MagicCircleX", typeof(MeshRenderer));
			gp.PartyCamRotatorY = new GameObject("PartyCamRotatorY");
			gp.PartyCamRotatorX = new GameObject("PartyCamRotatorX");
			gp.ParticlesEditCam = Cam("ParticlesEditCam");
			gp.ParticlesCamRotatorY = new GameObject("ParticlesCamRotatorY");
			gp.ParticlesCamRotatorX = new GameObject("ParticlesCamRotatorX");
			gp.ParticlesPos = new GameObject("ParticlesPos");
			GlobalUnitLists units = holder.AddComponent<GlobalUnitLists>();
			UnitNamesList unitList = ScriptableObject.CreateInstance<UnitNamesList>();
			unitList.listGO = MapUnits();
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
