// The host's start: Player.exe [--edit] SCENE, then commands on standard input, one a line.
using System;

namespace Player
{
	public static class Program
	{
		public static int Main(string[] args)
		{
			bool edit = args.Length > 0 && args[0] == "--edit";
			string scene = args.Length > (edit ? 1 : 0) ? args[edit ? 1 : 0] : "";
			if (!Scenes.Exists(scene))
			{
				Console.Error.WriteLine("usage: Player.exe [--edit] SCENE   (scenes: " + string.Join(", ", Scenes.Names) + ")");
				return 2;
			}
			Runner runner = Runner.Start(scene, edit, Console.Out);
			string line;
			while (!runner.Ended && (line = Console.In.ReadLine()) != null)
				runner.Execute(line);
			return 0;
		}
	}
}
