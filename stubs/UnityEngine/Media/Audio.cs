// Stand-in for Unity's audio (headless engine replacement): nothing is heard; sources keep what they were told, the
// mixer keeps its exposed values, and the DSP clock advances with the frames.
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace UnityEngine
{
	public class AudioClip : Object
	{
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float pitch = 1f;
		public bool loop;
		public Audio.AudioMixerGroup outputAudioMixerGroup;
		public bool isPlaying { get; private set; }

		public void PlayScheduled(double time)
		{
			isPlaying = true;
		}

		public void Stop()
		{
			isPlaying = false;
		}
	}

	public static class AudioSettings
	{
		internal static double dspTimeValue;

		public static double dspTime
		{
			get { return dspTimeValue; }
		}
	}
}

namespace UnityEngine.Audio
{
	public class AudioMixerGroup : Object
	{
	}

	public class AudioMixer : Object
	{
		readonly List<AudioMixerGroup> groups = new List<AudioMixerGroup>();
		readonly SortedDictionary<string, float> values = new SortedDictionary<string, float>();

		// The host builds a mixer asset with its groups.
		public AudioMixer(params string[] groupNames)
		{
			foreach (string g in groupNames) groups.Add(new AudioMixerGroup { name = g });
		}

		public bool SetFloat(string name, float value)
		{
			values[name] = value;
			return true;
		}

		public bool GetFloat(string name, out float value)
		{
			return values.TryGetValue(name, out value);
		}

		public AudioMixerGroup[] FindMatchingGroups(string subPath)
		{
			return groups.FindAll(g => g.name.StartsWith(subPath)).ToArray();
		}

		public string Describe()
		{
			StringBuilder sb = new StringBuilder();
			foreach (KeyValuePair<string, float> v in values)
				sb.Append(string.Format(CultureInfo.InvariantCulture, "{0}={1:0.##} ", v.Key, v.Value));
			return sb.ToString().TrimEnd();
		}
	}
}
