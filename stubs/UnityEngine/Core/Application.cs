// Stand-in for Unity's Application, Screen and Debug (headless engine replacement).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Application
	{
		// The host sets it; Unity's is the project's Assets folder.
		public static string dataPath = "Assets";

		// Where a game keeps its own files; on Linux under the user's config folder.
		public static string persistentDataPath
		{
			get { return System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "unity3d"); }
		}

		public static bool isPlaying
		{
			get { return !EngineLoop.EditMode; }
		}

		public static string streamingAssetsPath
		{
			get { return System.IO.Path.Combine(dataPath, "StreamingAssets"); }
		}

		public static string temporaryCachePath
		{
			get { return System.IO.Path.GetTempPath(); }
		}

		public static RuntimePlatform platform
		{
			get { return RuntimePlatform.LinuxPlayer; }
		}

		public static SystemLanguage systemLanguage
		{
			get { return SystemLanguage.English; }
		}

		public static int targetFrameRate = -1;

		public static void Quit()
		{
			EngineLoop.QuitRequested = true;
		}
	}

	public enum RuntimePlatform
	{
		LinuxPlayer = 13
	}

	public enum SystemLanguage
	{
		English = 10
	}

	public struct Resolution
	{
		public int width { get; set; }
		public int height { get; set; }
	}

	// The host's screen is 1920x1080; a change of resolution is kept but the layout stays at that size.
	public static class Screen
	{
		public static int width = 1920;
		public static int height = 1080;
		public static bool fullScreen = true;
		public static float dpi = 96f;
		public static Resolution currentResolution = new Resolution { width = 1920, height = 1080 };

		public static Resolution[] resolutions
		{
			get
			{
				return new[] { new Resolution { width = 1280, height = 720 }, new Resolution { width = 1600, height = 900 }, new Resolution { width = 1920, height = 1080 } };
			}
		}

		public static void SetResolution(int w, int h, bool full)
		{
			currentResolution = new Resolution { width = w, height = h };
			fullScreen = full;
		}
	}

	public static class QualitySettings
	{
		static int level = 3;

		public static string[] names
		{
			get { return new[] { "Fastest", "Fast", "Simple", "Good", "Beautiful", "Fantastic" }; }
		}

		public static int GetQualityLevel()
		{
			return level;
		}

		public static void SetQualityLevel(int index)
		{
			level = index;
		}
	}

	public enum DeviceType
	{
		Unknown,
		Handheld,
		Console,
		Desktop
	}

	public enum NPOTSupport
	{
		None,
		Restricted,
		Full
	}

	// The machine the host runs on, as far as .NET tells it; no graphics device.
	public static class SystemInfo
	{
		public static DeviceType deviceType { get { return DeviceType.Desktop; } }
		public static string deviceModel { get { return "headless"; } }
		public static string deviceName { get { return Environment.MachineName; } }
		public static string operatingSystem { get { return Environment.OSVersion.ToString(); } }
		public static string processorType { get { return "unknown"; } }
		public static int processorCount { get { return Environment.ProcessorCount; } }
		public static int systemMemorySize { get { return 0; } }
		public static int graphicsDeviceID { get { return 0; } }
		public static string graphicsDeviceName { get { return "none"; } }
		public static string graphicsDeviceVendor { get { return "none"; } }
		public static string graphicsDeviceVersion { get { return "none"; } }
		public static int supportedRenderTargetCount { get { return 0; } }
		public static NPOTSupport npotSupport { get { return NPOTSupport.None; } }
		public static bool supports3DTextures { get { return false; } }
		public static bool supportsAccelerometer { get { return false; } }
		public static bool supportsComputeShaders { get { return false; } }
		public static bool supportsGyroscope { get { return false; } }
		public static bool supportsImageEffects { get { return false; } }
		public static bool supportsInstancing { get { return false; } }
		public static bool supportsLocationService { get { return false; } }
		public static bool supportsRenderTextures { get { return false; } }
		public static bool supportsRenderToCubemap { get { return false; } }
		public static bool supportsShadows { get { return false; } }
		public static int supportsStencil { get { return 0; } }
		public static bool supportsVibration { get { return false; } }
	}

	public static class Debug
	{
		// What was logged, newest last, for the host's screen.
		public static readonly List<string> Entries = new List<string>();

		static void Write(string level, object message)
		{
			string text = level + ": " + message;
			Entries.Add(text);
			Console.Error.WriteLine(text);
		}

		public static void Log(object message) { Write("Log", message); }
		public static void LogWarning(object message) { Write("Warning", message); }
		public static void LogError(object message) { Write("Error", message); }
		public static void LogException(Exception exception) { Write("Exception", exception); }
	}
}
