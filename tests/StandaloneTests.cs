/*
 * Drives each example scene through a Scene object whose Do method takes text commands (frames,
 * key presses, axes, clicks, calls, field sets, moves) and returns the same Scene, so steps chain
 * and state carries across calls in one test. Assertions then read positions, components, the
 * on-screen text from Screen, the written Output, or the static GameLog and Debug entry lists.
 */
using UnityEngine;
using Xunit;

namespace Tests
{
	public class StandaloneTests
	{
		[Fact]
		public void BallSwingsAlongItsLocalZAndTurnsBack()
		{
			// Do returns the Scene, so the run of 60 frames happens before the first position
			// read.
			Scene s = new Scene("balls").Do("frames 60");
			// Turned 90 degrees about y, so local z is world x: 1 s at 2.5 units a second.
			Assert.Equal(2.5f, s.Position("Ball").x, 2);
			// Starts at zero so the loop keeps the largest x the ball reaches over the next 60
			// frames.
			float far = 0f;
			for (int i = 0; i < 60; i++)
				far = Mathf.Max(far, s.Do("frames 1").Position("Ball").x);
			// It turns back on the first frame past 3.5, one step of 2.5/60 at most beyond it.
			Assert.InRange(far, 3.5f, 3.5f + 2.5f / 60f);
			// After those frames it ends more than a unit short of its peak, which shows it turned
			// back rather than stopped.
			Assert.True(s.Position("Ball").x < far - 1f);
		}

		[Fact]
		public void CollapsePullsParticlesTowardTheEmitterInLocalAndWorldSpace()
		{
			Scene s = new Scene("collapse");
			// The two emitters are set up to be read and checked side by side, one with positions
			// local to the emitter and one in world space.
			ParticleSystem local = s.Get<ParticleSystem>("Collapse Local"), world = s.Get<ParticleSystem>("Collapse World");
			// GetParticles fills at most the array's length, so five slots capture the five
			// particles the checks below compare.
			ParticleSystem.Particle[] l0 = new ParticleSystem.Particle[5], w0 = new ParticleSystem.Particle[5];
			local.GetParticles(l0);
			world.GetParticles(w0);
			s.Do("frames 10");
			ParticleSystem.Particle[] l1 = new ParticleSystem.Particle[5], w1 = new ParticleSystem.Particle[5];
			// All five particles must still be alive after ten frames, or the index-by-index
			// comparison would pair different particles.
			Assert.Equal(5, local.GetParticles(l1));
			world.GetParticles(w1);
			// Each frame a particle covers deltaTime * 0.5 of its gap to the emitter.
			float keep = Mathf.Pow(1f - 0.5f / 60f, 10);
			Vector3 emitter = s.Position("Collapse World");
			for (int i = 0; i < 5; i++)
			{
				// Local positions are measured from the emitter, so the expected value is just the
				// old position scaled by keep.
				Assert.True(Vector3.Distance(l0[i].position * keep, l1[i].position) < 1e-4f);
				// World positions shrink their offset from the emitter, which is added back after
				// scaling.
				Assert.True(Vector3.Distance(emitter + (w0[i].position - emitter) * keep, w1[i].position) < 1e-4f);
			}
			// Under a moved parent, the world-space particles still close on the emitter where it stands.
			GameObject pivot = new GameObject("Pivot");
			pivot.transform.position = new Vector3(5f, 0f, 0f);
			// Assigning transform.parent keeps the world position, so the emitter value read
			// earlier still marks where it stands.
			world.transform.parent = pivot.transform;
			world.GetParticles(w0);
			s.Do("frames 10");
			world.GetParticles(w1);
			for (int i = 0; i < 5; i++)
				Assert.True(Vector3.Distance(emitter + (w0[i].position - emitter) * keep, w1[i].position) < 1e-4f);
		}

		[Fact]
		public void GameLogExampleButtonsAddTheirEntries()
		{
			// GameLog.Entries is static and shared between tests, so it is cleared first for the
			// exact-content checks below.
			GameLog.Entries.Clear();
			Scene s = new Scene("gamelog").Do("frames 1");
			Assert.Contains("label [835,25 300x25] \"Press L to activate the Game Log window.\"", s.Screen());
			// The first button writes to the game log only, as the single-entry check after the
			// second click confirms.
			s.Do("click \"Add To Log\"");
			Assert.Equal(new[] { "Log: This is an event being written to the event log." }, GameLog.Entries);
			s.Do("click \"Add To Debug\"");
			Assert.Single(GameLog.Entries);
			// Debug.Entries is not cleared, so only Contains is used on it.
			Assert.Contains("Error: This is an error being written to the Debug log.", Debug.Entries);
		}

		[Fact]
		public void PlaneCheckerLogsTheContactAndTheTriggerAtEachLevel()
		{
			GameLog.Entries.Clear();
			// After 60 frames the player has landed; the three entries come from the contact at
			// each level.
			Scene s = new Scene("plane").Do("frames 60");
			Assert.Equal(0.5f, s.Position("Player").y, 3);
			Assert.Equal(new[] { "Log: Player is standing on Plane", "Warning: Player is standing on Plane", "Error: Player is standing on Plane" }, GameLog.Entries);
			Assert.Contains("Warning: Player is standing on Plane", Debug.Entries);
			// Moving the player to x 20 makes it enter the zone, which adds three more entries,
			// the last being the error one.
			s.Do("frames 30", "move Player 20 0.5 0", "frames 1");
			Assert.Equal(6, GameLog.Entries.Count);
			Assert.Equal("Error: Player has entered Zone", GameLog.Entries[5]);
			Assert.Contains("Log: Player has entered Zone", Debug.Entries);
		}

		[Fact]
		public void CharacterKeysSetTheAnimatorAndAxesMoveItWithGravity()
		{
			// Lifted to y 3 first so gravity has to bring it down to 1 before any movement is
			// checked.
			Scene s = new Scene("character").Do("move Character 0 3 0", "frames 60");
			// Gravity brings it down onto the ground; only then does it move.
			Assert.Equal(1f, s.Position("Character").y, 3);
			Animator anim = s.Get<Animator>("Character");
			s.Do("hold up", "axis Vertical 1", "frames 60");
			Assert.Equal(1, anim.GetInteger("moving"));
			// One second of full Vertical input from z 0 ends near z 6.
			Assert.Equal(6f, s.Position("Character").z, 1);
			// Key 2 sets battle to 1, after which holding up gives moving 2 instead of 1.
			s.Do("release up", "axis Vertical 0", "key 2", "hold up", "frames 1");
			Assert.Equal(1, anim.GetInteger("battle"));
			Assert.Equal(2, anim.GetInteger("moving"));
			s.Do("release up", "hold p", "frames 1");
			Assert.Equal(8, anim.GetInteger("moving"));
			s.Do("release p", "frames 1");
			Assert.Equal(9, anim.GetInteger("moving"));
			s.Do("hold Mouse2", "frames 1");
			Assert.Equal(5, anim.GetInteger("moving"));
			// Holding 1 clears battle back to 0 in the same frame that space sets moving to 7.
			s.Do("release Mouse2", "hold 1", "hold space", "frames 1");
			Assert.Equal(0, anim.GetInteger("battle"));
			Assert.Equal(7, anim.GetInteger("moving"));
			s.Do("release 1", "release space", "axis Horizontal 1", "frames 60");
			// Turning runs at 60 degrees a second.
			Assert.Equal(60f, Player.Runner.Find("Character").transform.eulerAngles.y, 1);
		}

		[Fact]
		public void BeetleAlternatesLandingAndTakeoffAndPlaysItsStates()
		{
			// Each space press alternates the trigger, so three presses give Landing, Takeoff,
			// Landing; j then sets the damage state and the axis feeds mv.
			Scene s = new Scene("beetle").Do("frames 1", "key space", "key space", "key space", "key j", "axis Vertical -0.5", "frames 1");
			Assert.Equal("state=take_damage_1 mv=-0.5 triggers=Landing,Takeoff,Landing", s.Get<Animator>("Beetle").Describe());
		}

		[Fact]
		public void InspectorButtonAddsItemsAndRaisesDataChanged()
		{
			// The call goes straight to AddItem, as the button would, without any frames.
			Scene s = new Scene("inspector").Do("call Inspector AddItem");
			Assert.Contains("inspector: data changed", s.Output.ToString());
			Assert.Contains("AIExample41_IDataChanged: list=4 items", s.Screen());
		}

		[Fact]
		public void MusicStartsInTheZoneAndFadesTheMixer()
		{
			Scene s = new Scene("music").Do("frames 2");
			orchestral_script music = s.Get<orchestral_script>("Music");
			float v;
			// Two frames in, the player is still outside the zone, so nothing has started.
			Assert.False(music.start);
			// The player walks north into the zone, which starts action music with three layers.
			s.Do("axis Vertical 1", "frames 200", "axis Vertical 0");
			Assert.True(music.start && music.action && music.Main_synth && music.Bass1 && music.Percs1);
			// The layers start on the measure clock, two seconds after the start.
			s.Do("frames 200");
			Assert.True(music.orchestral_mixer.GetFloat("Main_synth", out v) && v > -1f);
			music.orchestral_mixer.GetFloat("Add_synth1", out v);
			// A layer that was never started stays at -80, the mixer's floor here.
			Assert.Equal(-80f, v);
			Assert.Contains("AudioSource: playing pitch=1 group=Main_synth", s.Screen());
			// The layer button turns a layer off: its value fades back down.
			s.Do("call Music Main_synth_Stop_onClick", "frames 300");
			music.orchestral_mixer.GetFloat("Main_synth", out v);
			Assert.True(v < -40f);
		}

		[Fact]
		public void MusicFollowsTheNearestEnemyDistance()
		{
			// Fast fading and distance mode are set before 600 frames, so the level has settled
			// before it is first read.
			Scene s = new Scene("music").Do("call Music Fade_Fast_onClick", "call Music Main_synth_onClick", "set Music use_player_distance true", "frames 600");
			orchestral_script music = s.Get<orchestral_script>("Music");
			float far, near;
			Assert.True(music.start);
			music.orchestral_mixer.GetFloat("Main_synth", out far);
			// The nearest enemy is 59 away; moving next to it makes the music louder.
			s.Do("move Enemy1 0 1 5", "frames 600");
			music.orchestral_mixer.GetFloat("Main_synth", out near);
			// The message shows both levels when the check fails.
			Assert.True(near > far + 5f, far + " -> " + near);
		}

		[Fact]
		public void RockMeshIsBuiltInPlayModeAndFollowsItsSettings()
		{
			Scene s = new Scene("rock").Do("frames 1");
			Mesh mesh = s.Get<MeshFilter>("Rock").mesh;
			Assert.Equal("Rock Mesh", mesh.name);
			// 2304 triangle indices make 768 triangles.
			Assert.Equal(1536, mesh.vertexCount);
			Assert.Equal(2304, mesh.triangles.Length);
			// Realtime update rebuilds on a change; without it, only bUpdate does.
			s.Do("set Rock widthSegments 4", "frames 2");
			Assert.Equal(1024, mesh.vertexCount);
			s.Do("set Rock bRealtimeUpdate false", "set Rock widthSegments 8", "frames 2");
			// With realtime update off, the change to 8 segments is not applied yet.
			Assert.Equal(1024, mesh.vertexCount);
			s.Do("set Rock bUpdate true", "frames 1");
			// bUpdate rebuilds with 8 segments, giving back the first count of 1536.
			Assert.Equal(1536, mesh.vertexCount);
		}

		[Fact]
		public void RockToolsRebuildAndAddCollisionInEditMode()
		{
			// Runs the scene in edit mode, where the rock tools respond to field sets.
			Scene s = new Scene("rock", edit: true).Do("frames 2");
			Mesh mesh = s.Get<MeshFilter>("Rock").mesh;
			// Taken after the first build so later changes can be compared against it.
			Vector3 before = mesh.vertices[0];
			s.Do("set Rock widthSegments 4", "frames 1");
			Assert.Equal(1024, mesh.vertexCount);
			// A modifier's change marks the rock for rebuild.
			s.Do("set Rock ProcModSpherify.spherify 0.5", "frames 2");
			Vector3 spherified = mesh.vertices[0];
			s.Do("set Rock ProcModTwist.twist 0,1,0", "frames 2");
			// Twist changes the vertex again after spherify, so each modifier's change caused its
			// own rebuild.
			Assert.NotEqual(spherified, mesh.vertices[0]);
			Assert.NotEqual(before, spherified);
			s.Do("set Rock bRigidbody true", "set Rock bGenerate true", "frames 1");
			MeshCollider collider = s.Get<MeshCollider>("Rock");
			Assert.True(collider.convex);
			// This comes to 384 vertices, far fewer than the render mesh's 1024, which stays as it
			// was.
			Assert.Equal(((4 * 4) * 3) * 8, collider.sharedMesh.vertexCount);
			Assert.NotNull(s.Get<Rigidbody>("Rock"));
			Assert.Equal(1024, mesh.vertexCount);
			// bRemove takes off both the collider and the rigidbody that bGenerate added.
			s.Do("set Rock bRemove true", "frames 1");
			Assert.Null(s.Get<MeshCollider>("Rock"));
			Assert.Null(s.Get<Rigidbody>("Rock"));
		}

		[Fact]
		public void ExtensionsExampleCallsEachMethod()
		{
			Scene s = new Scene("extensions");
			string o = s.Output.ToString();
			Assert.Contains("PGExtensions.Contains([A, B], B) = True", o);
			Assert.Contains("PGExtensions.Sum((1, 2, 3.5)) = 6.5", o);
			Assert.Contains("PGExtensions.InFrustum(camera, (0, 0, -10)) = False", o);
			// Remove drops every equal element, not only the first.
			Assert.Contains("ArrayExt.Remove(.., 2) = [1, 3, 5, 6]", o);
			Assert.Contains("ArrayExt.RemoveAt(.., 0) = [5]", o);
		}
	}
}
