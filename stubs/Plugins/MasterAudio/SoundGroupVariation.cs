// Stand-in for Master Audio's SoundGroupVariation (asset-store audio library, not on NuGet): one playing voice of a
// sound group; it keeps its state and volume.
namespace DarkTonic.MasterAudio
{
	public class SoundGroupVariation
	{
		public string soundGroup;
		public float volume;
		public bool IsPlaying = true;
		public bool isPaused;

		public SoundGroupVariation(string soundGroup, float volume)
		{
			this.soundGroup = soundGroup;
			this.volume = volume;
		}

		public void Stop()
		{
			IsPlaying = false;
			isPaused = false;
			MasterAudio.Playing.Remove(this);
		}

		// Stays among the voices, silent.
		public void Pause()
		{
			if (!MasterAudio.Playing.Contains(this)) return;
			IsPlaying = false;
			isPaused = true;
		}

		// Sets the voice's level.
		public void AdjustVolumeWoC(float newVolume)
		{
			volume = newVolume;
		}

		public override string ToString()
		{
			return soundGroup + " volume " + volume.ToString("0.###", System.Globalization.CultureInfo.InvariantCulture) + (isPaused ? " paused" : IsPlaying ? " playing" : " stopped");
		}
	}
}
