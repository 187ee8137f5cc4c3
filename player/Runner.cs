// The host's command runner: what a person does to a running Unity scene, one command a line (see README).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;

namespace Player
{
	public class Runner
	{
		readonly TextWriter output;
		public bool Ended { get; private set; }

		Runner(TextWriter output)
		{
			this.output = output;
		}

		// Builds the scene as Unity would load it, then sends the first messages (Awake, OnEnable happen on build).
		public static Runner Start(string scene, bool edit, TextWriter output, string dataPath = null)
		{
			EngineLoop.Reset();
			FreshStatics(typeof(Balls_Moving_SC).Assembly);
			FreshStatics(typeof(UIInput).Assembly);
			EngineLoop.EditMode = edit;
			Application.dataPath = dataPath ?? DataPath();
			Scenes.Build(scene, output);
			return new Runner(output);
		}

		// Each start is a fresh launch of the program: the scripts' static fields as at program start.
		static void FreshStatics(Assembly scripts)
		{
			Type[] types = scripts.GetTypes().Where(t => !t.ContainsGenericParameters).ToArray();
			foreach (Type t in types)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (!f.IsLiteral) f.SetValue(null, f.FieldType.IsValueType ? Activator.CreateInstance(f.FieldType) : null);
			foreach (Type t in types)
				if (t.TypeInitializer != null) t.TypeInitializer.Invoke(null, null);
		}

		// The project's Assets folder: the nearest one above the working folder or the program.
		static string DataPath()
		{
			foreach (string start in new[] { Environment.CurrentDirectory, AppDomain.CurrentDomain.BaseDirectory })
				for (DirectoryInfo d = new DirectoryInfo(start); d != null; d = d.Parent)
					if (Directory.Exists(Path.Combine(d.FullName, "Assets", "Gamedata"))) return Path.Combine(d.FullName, "Assets");
			return Path.GetFullPath("Assets");
		}

		public void Frames(int n)
		{
			for (int i = 0; i < n && !Ended; i++)
			{
				EngineLoop.Frame();
				if (EngineLoop.QuitRequested) Ended = true;
			}
		}

		public void Execute(string line)
		{
			List<string> w = Split(line);
			if (w.Count == 0 || w[0].StartsWith("#")) return;
			try
			{
				Run(w);
			}
			catch (Exception e) when (!(e is OutOfMemoryException))
			{
				output.WriteLine("error: " + e.Message);
			}
			output.Flush();
		}

		void Run(List<string> w)
		{
			string a1 = w.Count > 1 ? w[1] : "";
			// Key names may hold a space ("left shift").
			string keyName = string.Join(" ", w.Skip(1));
			switch (w[0])
			{
				case "frames": Frames(int.Parse(a1)); break;
				case "key":
					Input.SetKey(Input.KeyFromName(keyName), true);
					Frames(1);
					Input.SetKey(Input.KeyFromName(keyName), false);
					Frames(1);
					break;
				case "hold": Input.SetKey(Input.KeyFromName(keyName), true); break;
				case "release": Input.SetKey(Input.KeyFromName(keyName), false); break;
				case "type":
					Input.SetInputString(string.Join(" ", w.Skip(1)));
					Frames(1);
					break;
				case "axis": Input.SetAxis(a1, Num(w[2])); break;
				case "mouse": Mouse(Num(a1), Num(w[2])); break;
				case "click": Click(w); break;
				case "screen": output.Write(Screens.Describe()); break;
				case "call": Call(Find(a1), w[2]); break;
				case "set": Set(Find(a1), w[2], w[3]); break;
				case "move": Find(a1).transform.position = new Vector3(Num(w[2]), Num(w[3]), Num(w[4])); break;
				case "quit": Ended = true; break;
				default: throw new ArgumentException("unknown command " + w[0]);
			}
		}

		static float Num(string s)
		{
			return float.Parse(s, CultureInfo.InvariantCulture);
		}

		// Screen pixels from the top left, as a person sees them; Unity's mouse counts from the bottom left.
		static void Mouse(float x, float y)
		{
			Input.SetMousePosition(x, Screen.height - y);
		}

		void Click(List<string> w)
		{
			float x, y;
			int button = 0;
			if (w.Count >= 3 && float.TryParse(w[1], NumberStyles.Float, CultureInfo.InvariantCulture, out x))
			{
				y = Num(w[2]);
				if (w.Count > 3) button = int.Parse(w[3]);
			}
			else
			{
				Rect r = Screens.Find(w[1]);
				x = r.x + r.width / 2f;
				y = r.y + r.height / 2f;
			}
			Mouse(x, y);
			KeyCode key = KeyCode.Mouse0 + button;
			Input.SetKey(key, true);
			Frames(1);
			Input.SetKey(key, false);
			Frames(1);
		}

		public static GameObject Find(string name)
		{
			foreach (GameObject go in EngineLoop.Scene)
				if (go.name == name) return go;
			throw new ArgumentException("no object named " + name);
		}

		// A UI button or the inspector's button for an [Inspect] method: the method of the first component that has it.
		static void Call(GameObject go, string method)
		{
			foreach (Component c in go.GetComponents<Component>())
			{
				MethodInfo m = c.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
				if (m != null)
				{
					m.Invoke(c, null);
					return;
				}
			}
			throw new ArgumentException(go.name + " has no method " + method);
		}

		// The inspector: sets a component's field from its text; "Type.field" names the component.
		static void Set(GameObject go, string field, string value)
		{
			string type = field.Contains(".") ? field.Substring(0, field.IndexOf('.')) : null;
			field = field.Substring(field.IndexOf('.') + 1);
			foreach (Component c in go.GetComponents<Component>())
			{
				if (type != null && c.GetType().Name != type) continue;
				FieldInfo f = c.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public);
				if (f != null)
				{
					f.SetValue(c, Parse(value, f.FieldType));
					return;
				}
			}
			throw new ArgumentException(go.name + " has no field " + field);
		}

		static object Parse(string s, Type t)
		{
			if (t == typeof(Vector3))
			{
				float[] v = s.Split(',').Select(Num).ToArray();
				return new Vector3(v[0], v[1], v[2]);
			}
			if (t.IsEnum) return Enum.Parse(t, s, true);
			return Convert.ChangeType(s, t, CultureInfo.InvariantCulture);
		}

		static List<string> Split(string line)
		{
			List<string> words = new List<string>();
			StringBuilder cur = null;
			bool quoted = false;
			foreach (char c in line.Trim())
			{
				if (c == '"')
				{
					quoted = !quoted;
					if (cur == null) cur = new StringBuilder();
				}
				else if (char.IsWhiteSpace(c) && !quoted)
				{
					if (cur != null) words.Add(cur.ToString());
					cur = null;
				}
				else (cur = cur ?? new StringBuilder()).Append(c);
			}
			if (cur != null) words.Add(cur.ToString());
			return words;
		}
	}
}
