// Stand-in for Unity's Object (headless engine replacement): identity, fake null after Destroy, Instantiate as a deep copy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;
		string objName = "";

		public virtual string name
		{
			get { return objName; }
			set { objName = value ?? ""; }
		}

		internal static bool IsNull(Object o)
		{
			return ReferenceEquals(o, null) || o.destroyed;
		}

		public static implicit operator bool(Object o)
		{
			return !IsNull(o);
		}

		public static bool operator ==(Object a, Object b)
		{
			bool an = IsNull(a), bn = IsNull(b);
			if (an || bn) return an && bn;
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b)
		{
			return !(a == b);
		}

		public override bool Equals(object other)
		{
			return other is Object o ? this == o : other == null && IsNull(this);
		}

		public override int GetHashCode()
		{
			return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);
		}

		public override string ToString()
		{
			return name + " (" + GetType().FullName + ")";
		}

		public static void Destroy(Object obj)
		{
			Destroy(obj, 0f);
		}

		public static void Destroy(Object obj, float t)
		{
			if (IsNull(obj)) return;
			EngineLoop.DestroyLater(obj, t);
		}

		public static void DestroyImmediate(Object obj)
		{
			if (IsNull(obj)) return;
			EngineLoop.DestroyNow(obj);
		}

		// A copy of a plain asset (material, mesh, texture); GameObject and Component override this.
		internal virtual Object CloneAsset()
		{
			Object copy = (Object)MemberwiseClone();
			copy.destroyed = false;
			return copy;
		}

		public static Object Instantiate(Object original)
		{
			if (IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
			if (original is GameObject go) return Cloner.CloneHierarchy(go);
			if (original is Component c)
			{
				GameObject copy = Cloner.CloneHierarchy(c.gameObject, out Dictionary<object, object> map);
				return (Object)map[c];
			}
			Object asset = original.CloneAsset();
			asset.name = original.name + "(Clone)";
			return asset;
		}

		public static T Instantiate<T>(T original) where T : Object
		{
			return (T)Instantiate((Object)original);
		}
	}

	// Deep copy of a GameObject hierarchy: objects, components and their field values, with references inside the
	// copied hierarchy pointing at the copies, as Unity's Instantiate does.
	static class Cloner
	{
		public static GameObject CloneHierarchy(GameObject original)
		{
			return CloneHierarchy(original, out Dictionary<object, object> map);
		}

		public static GameObject CloneHierarchy(GameObject original, out Dictionary<object, object> map)
		{
			map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			List<Component> made = new List<Component>();
			GameObject root = CopyObjects(original, null, map, made);
			root.name = original.name + "(Clone)";
			root.transform.localPosition = original.transform.position;
			root.transform.localRotation = original.transform.rotation;
			root.transform.localScale = original.transform.lossyScale;
			foreach (KeyValuePair<object, object> pair in map)
				if (pair.Key is Component src && !(src is Transform))
					CopyFields(src, pair.Value, src.GetType(), map);
			foreach (object copy in map.Values)
				if (copy is GameObject g) EngineLoop.Register(g);
			foreach (Component c in made)
				if (c is Behaviour b) EngineLoop.Added(b);
			return root;
		}

		static GameObject CopyObjects(GameObject src, Transform parent, Dictionary<object, object> map, List<Component> made)
		{
			GameObject dst = new GameObject(src.name, true);
			map[src] = dst;
			map[src.transform] = dst.transform;
			dst.tag = src.tag;
			dst.layer = src.layer;
			dst.activeSelfValue = src.activeSelf;
			dst.transform.localPosition = src.transform.localPosition;
			dst.transform.localRotation = src.transform.localRotation;
			dst.transform.localScale = src.transform.localScale;
			if (parent != null) dst.transform.AttachTo(parent);
			foreach (Component c in src.components)
			{
				if (c is Transform) continue;
				Component copy = (Component)Activator.CreateInstance(c.GetType(), true);
				copy.gameObjectValue = dst;
				dst.components.Add(copy);
				map[c] = copy;
				made.Add(copy);
			}
			foreach (Transform child in src.transform.children)
				CopyObjects(child.gameObject, dst.transform, map, made);
			return dst;
		}

		static void CopyFields(object src, object dst, Type type, Dictionary<object, object> map)
		{
			for (Type t = type; t != null && t != typeof(Component) && t != typeof(object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
					// Every instance field declared below Component is overwritten here, private
					// and unserialized ones included, and only delegate fields are skipped. Unity
					// copies only serialized fields and leaves the rest as the clone's constructor
					// set them.
					f.SetValue(dst, CopyValue(f.GetValue(src), map));
				}
		}

		static object CopyValue(object v, Dictionary<object, object> map)
		{
			if (v == null) return null;
			if (map.TryGetValue(v, out object mapped)) return mapped;
			if (v is Object || v is string || v.GetType().IsPrimitive || v.GetType().IsEnum) return v;
			if (v is Array a)
			{
				Array copy = (Array)a.Clone();
				for (int i = 0; i < a.Length; i++) copy.SetValue(CopyValue(a.GetValue(i), map), i);
				return copy;
			}
			if (v is IList list && v.GetType().IsGenericType && v.GetType().GetGenericTypeDefinition() == typeof(List<>))
			{
				IList copy = (IList)Activator.CreateInstance(v.GetType());
				foreach (object item in list) copy.Add(CopyValue(item, map));
				return copy;
			}
			// Any other reference, such as an instance of a plain serializable class, is shared
			// with the original here. Unity gives the clone its own copy of such a serialized
			// object.
			return v;
		}

		sealed class ReferenceEqualityComparer : IEqualityComparer<object>
		{
			public static readonly ReferenceEqualityComparer Instance = new ReferenceEqualityComparer();
			public new bool Equals(object a, object b) { return ReferenceEquals(a, b); }
			public int GetHashCode(object o) { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(o); }
		}
	}
}
