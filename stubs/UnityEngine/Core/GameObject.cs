// Stand-in for Unity's GameObject (headless engine replacement): name, tag, layer, active state, components.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool activeSelfValue = true;
		// True for prefabs that Resources holds: they are not in the scene and get no messages.
		internal bool isAsset;
		Transform transformValue;

		public string tag = "Untagged";
		public int layer;

		public GameObject() : this("New Game Object")
		{
		}

		public GameObject(string name) : this(name, false)
		{
			EngineLoop.Register(this);
		}

		internal GameObject(string name, bool unregistered)
		{
			this.name = name;
			isAsset = EngineLoop.BuildingAssets;
			transformValue = new Transform();
			transformValue.gameObjectValue = this;
			components.Add(transformValue);
		}

		public Transform transform
		{
			get { return transformValue; }
		}


		public bool activeSelf
		{
			get { return activeSelfValue; }
		}

		public bool activeInHierarchy
		{
			get
			{
				for (Transform t = transformValue; t != null; t = t.parent)
					if (!t.gameObject.activeSelfValue) return false;
				return true;
			}
		}

		public void SetActive(bool value)
		{
			if (activeSelfValue == value) return;
			List<Behaviour> before = EngineLoop.LiveBehaviours(this);
			activeSelfValue = value;
			EngineLoop.ActiveChanged(this, before);
		}

		public Component GetComponent(Type type)
		{
			foreach (Component c in components)
				if (!c.destroyed && type.IsInstanceOfType(c)) return c;
			return null;
		}

		public T GetComponent<T>()
		{
			return (T)(object)GetComponent(typeof(T));
		}

		public T[] GetComponents<T>()
		{
			List<T> found = new List<T>();
			foreach (Component c in components)
				if (!c.destroyed && c is T t) found.Add(t);
			return found.ToArray();
		}

		public T GetComponentInChildren<T>()
		{
			T[] all = GetComponentsInChildren<T>();
			return all.Length > 0 ? all[0] : default(T);
		}

		public T[] GetComponentsInChildren<T>()
		{
			return GetComponentsInChildren<T>(false);
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			List<T> found = new List<T>();
			Collect(this, includeInactive, found);
			return found.ToArray();
		}

		static void Collect<T>(GameObject go, bool includeInactive, List<T> found)
		{
			if (!includeInactive && !go.activeInHierarchy) return;
			foreach (Component c in go.components)
				if (!c.destroyed && c is T t) found.Add(t);
			foreach (Transform child in go.transform.children)
				Collect(child.gameObject, includeInactive, found);
		}

		public Component AddComponent(Type type)
		{
			Component c = (Component)Activator.CreateInstance(type, true);
			c.gameObjectValue = this;
			components.Add(c);
			foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
				foreach (Type needed in req.Types)
					if (needed != null && GetComponent(needed) == null) AddComponent(needed);
			if (c is Behaviour b) EngineLoop.Added(b);
			return c;
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		public static GameObject Find(string name)
		{
			foreach (GameObject go in EngineLoop.Scene)
				if (go.activeInHierarchy && Matches(go, name)) return go;
			return null;
		}

		// "a/b" names a path of parents, as Unity's Find allows.
		static bool Matches(GameObject go, string path)
		{
			string[] parts = path.TrimStart('/').Split('/');
			Transform t = go.transform;
			for (int i = parts.Length - 1; i >= 0; i--)
			{
				if (t == null || t.gameObject.name != parts[i]) return false;
				t = t.parent;
			}
			return !path.StartsWith("/") || t == null;
		}

		public static GameObject FindGameObjectWithTag(string tag)
		{
			foreach (GameObject go in EngineLoop.Scene)
				if (go.activeInHierarchy && go.tag == tag) return go;
			return null;
		}

		internal override Object CloneAsset()
		{
			return Cloner.CloneHierarchy(this);
		}
	}
}
