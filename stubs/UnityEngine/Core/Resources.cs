// Stand-in for Unity's Resources (headless engine replacement). The host registers what a path holds: a prefab
// builder (missing art becomes a blank placeholder carrying the components the code looks up), or assets for LoadAll.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class AsyncOperation : YieldInstruction
	{
	}

	public static class Resources
	{
		static readonly Dictionary<string, Func<Object>> builders = new Dictionary<string, Func<Object>>();
		static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

		// Host side: what Load(path) gives; a GameObject made by the builder is a prefab, outside the scene.
		public static void Register(string path, Func<Object> builder)
		{
			builders[path] = builder;
			loaded.Remove(path);
		}

		public static Object Load(string path)
		{
			Object o;
			if (loaded.TryGetValue(path, out o) && o) return o;
			Func<Object> build;
			if (!builders.TryGetValue(path, out build)) return null;
			bool was = EngineLoop.BuildingAssets;
			EngineLoop.BuildingAssets = true;
			try { o = build(); }
			finally { EngineLoop.BuildingAssets = was; }
			loaded[path] = o;
			return o;
		}

		public static T Load<T>(string path) where T : Object
		{
			Object o = Load(path);
			if (o == null && (typeof(T) == typeof(Material) || typeof(Texture).IsAssignableFrom(typeof(T))))
			{
				o = (Object)Activator.CreateInstance(typeof(T), true);
				o.name = path;
				loaded[path] = o;
			}
			return o as T;
		}

		// Everything registered under the folder path whose type fits.
		public static Object[] LoadAll(string path, Type systemTypeInstance)
		{
			List<Object> found = new List<Object>();
			foreach (string key in new List<string>(builders.Keys))
				if (key.StartsWith(path + "/"))
				{
					Object o = Load(key);
					if (o != null && systemTypeInstance.IsInstanceOfType(o)) found.Add(o);
				}
			return found.ToArray();
		}

		public static AsyncOperation UnloadUnusedAssets()
		{
			return new AsyncOperation();
		}

		internal static void Reset()
		{
			builders.Clear();
			loaded.Clear();
		}
	}
}
