// Stand-in for Master Audio's MasterAudio (asset-store audio library, not on NuGet): plays sound groups by name;
// nothing is heard, the voices started and their volumes are kept for the host to print.
using System.Collections.Generic;

namespace DarkTonic.MasterAudio
{
	public static class MasterAudio
	{
		// The voices started and not stopped, oldest first (there are no clips, so a sound plays until it is stopped).
		public static readonly List<SoundGroupVariation> Playing = new List<SoundGroupVariation>();

		// Null when there is no group name.
		public static PlaySoundResult PlaySound(string soundGroup, float volume = 1f, float? pitch = null, float delay = 0f)
		{
			if (string.IsNullOrEmpty(soundGroup)) return null;
			SoundGroupVariation voice = new SoundGroupVariation(soundGroup, volume);
			Playing.Add(voice);
			return new PlaySoundResult(voice);
		}

		public static void StopEverything()
		{
			foreach (SoundGroupVariation voice in Playing.ToArray())
				voice.Stop();
		}
	}
}
