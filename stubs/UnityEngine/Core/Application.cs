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

		public static void Quit()
		{
			EngineLoop.QuitRequested = true;
		}
	}

	public static class Screen
	{
		public static int width = 1920;
		public static int height = 1080;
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
