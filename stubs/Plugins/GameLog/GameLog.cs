// Stand-in for the "GameLog" asset's log component (asset-store logging package, not on NuGet): it keeps each entry
// with its level and appends it to a log file; the log window is not drawn.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class GameLog : MonoBehaviour
{
	public enum LogLevel
	{
		Log,
		Warning,
		Error
	}

	[Serializable]
	public class Controls
	{
		public KeyCode logKey = KeyCode.L;
	}

	public Controls controls = new Controls();

	// Every entry, oldest first, as "Level: message".
	public static readonly List<string> Entries = new List<string>();

	public static string LogFile
	{
		get { return Path.Combine(Application.persistentDataPath, "GameLog.txt"); }
	}

	public static void AddToLog(string message, LogLevel level)
	{
		string entry = level + ": " + message;
		Entries.Add(entry);
		Directory.CreateDirectory(Application.persistentDataPath);
		File.AppendAllText(LogFile, DateTime.Now.ToString("HH:mm:ss") + " " + entry + Environment.NewLine);
	}

	public string Describe()
	{
		return "key=" + controls.logKey + " entries=" + Entries.Count + (Entries.Count > 0 ? " | " + string.Join(" | ", Entries) : "");
	}
}
