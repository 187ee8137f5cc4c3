// The host's scenes: the objects each Unity scene would hold, made in code (only those the scripts are attached to
// or look up).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using AdvancedInspector;
using Procedural;
using UnityEngine;
using UnityEngine.Audio;

namespace Player
{
	public static class Scenes
	{
		static readonly Dictionary<string, Action<TextWriter>> builders = new Dictionary<string, Action<TextWriter>>
		{
			{ "game", o => GameScene.Build() },
			{ "balls", o => Balls() },
			{ "collapse", o => Collapse() },
			{ "gamelog", o => GameLogScene() },
			{ "plane", o => Plane() },
			{ "character", o => Character() },
			{ "music", o => Music() },
			{ "beetle", o => Beetle() },
			{ "rock", o => Rock() },
			{ "inspector", o => Inspector(o) },
			{ "extensions", Extensions.Run },
		};

		public static IEnumerable<string> Names
		{
			get { return builders.Keys; }
		}

		public static bool Exists(string name)
		{
			return builders.ContainsKey(name);
		}

		public static void Build(string name, TextWriter output)
		{
			builders[name](output);
		}

		static GameObject Make(string name, Vector3 position)
		{
			GameObject go = new GameObject(name);
			go.transform.position = position;
			return go;
		}

		static BoxCollider Box(GameObject go, Vector3 size)
		{
			BoxCollider box = go.AddComponent<BoxCollider>();
			box.size = size;
			return box;
		}

		static void Balls()
		{
			GameObject ball = Make("Ball", Vector3.zero);
			ball.transform.eulerAngles = new Vector3(0f, 90f, 0f);
			ball.AddComponent<Balls_Moving_SC>();
		}

		// One emitter simulating in local space and one in world space, each with particles around it.
		static void Collapse()
		{
			UnityEngine.Random.InitState(1);
			GameObject local = Make("Collapse Local", Vector3.zero);
			local.AddComponent<ParticleSystem>().Emit(5);
			local.AddComponent<DAX_PP_Collapse_Full>();
			GameObject world = Make("Collapse World", new Vector3(10f, 0f, 0f));
			ParticleSystem ps = world.AddComponent<ParticleSystem>();
			ps.simulationSpace = ParticleSystemSimulationSpace.World;
			ps.Emit(5);
			world.AddComponent<DAX_PP_Collapse_Full>();
		}

		static void GameLogScene()
		{
			GameLog log = Make("Game Log", Vector3.zero).AddComponent<GameLog>();
			Make("Example", Vector3.zero).AddComponent<GameLogExample>().gameLog = log;
		}

		// A body falls onto the plane; moving it into the zone enters a trigger.
		static void Plane()
		{
			Box(Make("Plane", Vector3.zero), new Vector3(10f, 0f, 10f));
			Box(Make("Zone", new Vector3(20f, 0.5f, 0f)), new Vector3(4f, 1f, 4f)).isTrigger = true;
			GameObject player = Make("Player", new Vector3(0f, 3f, 0f));
			Box(player, Vector3.one);
			player.AddComponent<Rigidbody>();
			player.AddComponent<PlaneChecker>();
		}

		static GameObject Walker(string name, Vector3 position)
		{
			GameObject go = Make(name, position);
			go.AddComponent<Animator>();
			go.AddComponent<CharacterController>();
			go.AddComponent<MR_ctrl>();
			return go;
		}

		static void Character()
		{
			Box(Make("Ground", new Vector3(0f, -0.1f, 0f)), new Vector3(200f, 0.2f, 200f));
			Walker("Character", new Vector3(0f, 1f, 0f));
		}

		static readonly string[] moods = { "action", "tension", "church", "panic" };

		// The music object with its mixer, the player who walks (MR_ctrl), enemies, and a trigger zone ahead.
		static void Music()
		{
			foreach (string mood in moods)
				for (int i = 1; i <= 9; i++)
				{
					string clip = mood + "/" + mood + "_" + i;
					Resources.Register(clip, () => new AudioClip { name = clip });
				}
			Box(Make("Ground", new Vector3(0f, -0.1f, 0f)), new Vector3(200f, 0.2f, 200f));
			GameObject player = Walker("Player", new Vector3(0f, 1f, 0f));
			orchestral_script music = Make("Music", Vector3.zero).AddComponent<orchestral_script>();
			music.orchestral_mixer = new AudioMixer("Main_synth", "Add_synth1", "Add_synth2", "Add_synth3", "Add_synth4", "Bass1", "Bass2", "Percs1", "Percs2") { name = "orchestral_mixer" };
			music.Player = player.transform;
			music.Enemy1 = Make("Enemy1", new Vector3(0f, 1f, 60f)).transform;
			music.Enemy2 = Make("Enemy2", new Vector3(80f, 1f, 0f)).transform;
			GameObject zone = Make("Zone", new Vector3(0f, 1f, 20f));
			Box(zone, new Vector3(10f, 2f, 4f)).isTrigger = true;
			orchestral_triggers t = zone.AddComponent<orchestral_triggers>();
			t.orchestral_script_object = music;
			t.action_music = true;
			t.Main_synth_play = t.Bass1_play = t.Percs1_play = true;
			t.Main_synth_filter = t.Bass1_filter = 22000f;
			t.tempo_fast = true;
			t.fast_fade_speed = true;
		}

		static void Beetle()
		{
			GameObject beetle = Make("Beetle", Vector3.zero);
			beetle.AddComponent<Animator>();
			beetle.AddComponent<rhino_beetle_anim>();
		}

		// A rock with each modifier and the physics generator; its mesh is built by the rock's own LateUpdate.
		static void Rock()
		{
			GameObject rock = Make("Rock", Vector3.zero);
			rock.AddComponent<ProcRock>();
			rock.AddComponent<ProcModNoise>();
			rock.AddComponent<ProcModSkew>();
			rock.AddComponent<ProcModSpherify>();
			rock.AddComponent<ProcModTwist>();
			rock.AddComponent<ProcModMelt>();
			rock.AddComponent<ProcGenPhys>();
		}

		// The inspector listens to a component that tells it its data changed, and redraws.
		static void Inspector(TextWriter output)
		{
			AIExample41_IDataChanged example = Make("Inspector", Vector3.zero).AddComponent<AIExample41_IDataChanged>();
			example.OnDataChanged += () => output.WriteLine("inspector: data changed, redrawing Inspector");
		}
	}
}
