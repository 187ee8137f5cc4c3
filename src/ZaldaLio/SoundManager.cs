/*
 * Wraps MasterAudio playback. Each Sound starts its named clip when constructed and keeps the play
 * result, so it can later stop, pause or query it. Its volume is its own base volume times the
 * global sound or music level. snd holds those two levels and reapplies volume to the sounds kept
 * in GD when a level changes.
 */
using UnityEngine;
using DarkTonic.MasterAudio;

namespace ZaldaLio
{
    public class Sound
    {
        private string name;
		private PlaySoundResult psr;
		private bool music;
		private float basevolume = 1f;

        public Sound(string Name, float vol = 1, bool mus = false)
        {
            name = Name;
            // Every method below checks psr for null before using it.
            psr = MasterAudio.PlaySound(Name, vol, null, 0f);
			music = mus;
			basevolume = vol;
			SetVolume(basevolume);
        }

        public void Stop() { if (psr != null) { psr.ActingVariation.Stop(); } }
        public void Pause() { if (psr != null) { psr.ActingVariation.Pause(); } }
        public bool IsPlaying() { if (psr != null) { return psr.ActingVariation.IsPlaying; } return false; }


		public void SetVolume(float v){
			basevolume = v;
			Volume ();
		}

		/// <summary>
		/// Example: base volume 0.5 with MusicVolume 0.8 plays a music sound at 0.4.
		/// </summary>
		public void Volume(){
			float vol = snd.SoundVolume; if (music) { vol = snd.MusicVolume; }
			if (psr != null) { psr.ActingVariation.AdjustVolumeWoC(basevolume * vol); }
		}
    }

    public static class snd
    {
        public static float SoundVolume = 1; 
        public static float MusicVolume = 1;

        public static void init()
        {

        }

		public static void ChangeSoundVolume(float v){
			SoundVolume = v;
			// Only the ambiance loop is updated here; other Sounds take the new level the next
			// time their Volume runs.
			if (GD.AmbianceLoop != null) { GD.AmbianceLoop.Volume(); }
		}

		public static void ChangeMusicVolume(float v){
			MusicVolume = v;
			if (GD.CombatMusic != null) { GD.CombatMusic.Volume(); }
			if (GD.MenuMusic != null) { GD.MenuMusic.Volume(); }
		}

		public static Sound PlayMusic(string Name, float vol = 1){		// generic playback command
			Sound S = new Sound(Name, vol, true);
            return S;
        }

		public static Sound Play(string Name, float vol = 1){			// generic playback command
			// An empty or null name plays nothing and returns null.
			if (Name == string.Empty || Name == null) { return null; }
			Sound S = new Sound(Name, vol);
			return S;
		}

		public static void StopMusic(){
			if (GD.CombatMusic != null) { GD.CombatMusic.Stop(); }
			if (GD.MenuMusic != null) { GD.MenuMusic.Stop(); }
			if (GD.MenuMusic != null) { GD.MenuMusic.Stop(); }
		}

		public static void StopAll(){
			if (GD.gamestarted) { MasterAudio.StopEverything(); }
		}





    }
}
