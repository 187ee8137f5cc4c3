// Runs a scene through the host's own scene builders and command runner, as a person would.
using System.IO;
using Player;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
	public class Scene
	{
		public readonly StringWriter Output = new StringWriter();
		public readonly Runner Runner;

		// The repository's Assets folder, whatever folder the tests run in.
		public static readonly string Assets = Path.GetFullPath(Path.Combine(Path.GetDirectoryName(Here()), "..", "Assets"));

		static string Here([System.Runtime.CompilerServices.CallerFilePath] string path = "")
		{
			return path;
		}

		public Scene(string name, bool edit = false, string dataPath = null)
		{
			Runner = Runner.Start(name, edit, Output, dataPath ?? Assets);
		}

		public Scene Do(params string[] commands)
		{
			foreach (string c in commands) Runner.Execute(c);
			return this;
		}

		public T Get<T>(string objectName) where T : Component
		{
			return Runner.Find(objectName).GetComponent<T>();
		}

		public Vector3 Position(string objectName)
		{
			return Runner.Find(objectName).transform.position;
		}

		public string Screen()
		{
			Output.GetStringBuilder().Clear();
			Runner.Execute("screen");
			return Output.ToString();
		}
	}
}
