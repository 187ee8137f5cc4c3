// Starts the game scene through the host, with a fresh user folder ($HOME/ZaldaLio) unless told to keep it.
using System;
using System.IO;
using ZaldaLio;

namespace Tests
{
	public static class Game
	{
		public static string Docs
		{
			get { return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments), "ZaldaLio"); }
		}

		// A copy of the shipped data, for jobs that write into it (the editor's Save).
		public static string CopyOfData()
		{
			string root = Path.Combine(Path.GetTempPath(), "zaldalio-data-" + Guid.NewGuid().ToString("N"));
			foreach (string dir in Directory.GetDirectories(Scene.Assets, "*", SearchOption.AllDirectories))
				Directory.CreateDirectory(dir.Replace(Scene.Assets, root));
			foreach (string file in Directory.GetFiles(Scene.Assets, "*", SearchOption.AllDirectories))
				File.Copy(file, file.Replace(Scene.Assets, root));
			return root;
		}

		public static Scene Start(bool freshUser = true, string dataPath = null)
		{
			if (freshUser && Directory.Exists(Docs))
			{
				// The tests wipe the user's folder: only under a temporary HOME, as the README's test command sets.
				if (!Path.GetFullPath(Docs).StartsWith(Path.GetFullPath(Path.GetTempPath())))
					throw new InvalidOperationException("set HOME to a temporary folder to run the game's tests");
				Directory.Delete(Docs, true);
			}
			// The same rolls on every run, so that what a test clicks is where it was when the test was written.
			UnityEngine.Random.InitState(1);
			return new Scene("game", dataPath: dataPath).Do("frames 60");
		}
	}
}
