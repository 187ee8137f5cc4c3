// Stand-in for Master Audio's PlaySoundResult (asset-store audio library, not on NuGet): what PlaySound started.
namespace DarkTonic.MasterAudio
{
	public class PlaySoundResult
	{
		// The voice that plays the sound; never null.
		public SoundGroupVariation ActingVariation;

		public PlaySoundResult(SoundGroupVariation actingVariation)
		{
			ActingVariation = actingVariation;
		}
	}
}
