// The host's screen: no renderer, so what would be on screen is printed as text.
using System;
using System.Collections;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;

namespace Player
{
	public static class Screens
	{
		/// <summary>
		/// Up to three decimals, with trailing zeros dropped and a dot as separator: 2f gives "2",
		/// 1.5f gives "1.5" and 0.12345f gives "0.123".
		/// </summary>
		static string F(float v)
		{
			return v.ToString("0.###", CultureInfo.InvariantCulture);
		}

		static string V(Vector3 v)
		{
			return "(" + F(v.x) + "," + F(v.y) + "," + F(v.z) + ")";
		}

		/// <summary>
		/// For example, a rect at 10,20 sized 100 by 30 prints as "[10,20 100x30]".
		/// </summary>
		static string R(Rect r)
		{
			return "[" + F(r.x) + "," + F(r.y) + " " + F(r.width) + "x" + F(r.height) + "]";
		}

		/// <summary>
		/// Immediate-mode GUI items always come first. If a GUIPanel exists, only its widgets
		/// follow and the object tree is skipped. Otherwise each root object is printed with its
		/// children below it.
		/// </summary>
		public static string Describe()
		{
			StringBuilder sb = new StringBuilder();
			foreach (GUI.Drawn d in GUI.Items)
				sb.AppendLine(d.kind + " " + R(d.rect) + " \"" + d.text + "\"");
			GameObject panel = GameObject.Find("GUIPanel");
			if (panel != null)
			{
				// The game: what its GUI shows, top to bottom.
				foreach (UIWidget w in Widgets(panel))
					sb.AppendLine(Widget(w));
				return sb.ToString();
			}
			foreach (GameObject go in EngineLoop.Scene)
				if (go.transform.parent == null) Object(go, 0, sb);
			return sb.ToString();
		}

		// The visible NGUI widgets, top to bottom, then left to right.
		static UIWidget[] Widgets(GameObject panel)
		{
			Rect screen = new Rect(0f, 0f, Screen.width, Screen.height);
			// Widgets wholly off screen are dropped. Empty labels are dropped too, unless their
			// parent holds a UIInput, so an empty input field still shows. Rounding y puts widgets
			// within half a pixel of each other on one row, and that row is then ordered by x.
			return panel.GetComponentsInChildren<UIWidget>().Where(w => w.IsVisible() && Overlaps(w.ScreenRect(), screen) && !(w is UILabel l && l.text == "" && w.GetComponentInParentOf() == null))
				.OrderBy(w => Mathf.Round(w.ScreenRect().y)).ThenBy(w => w.ScreenRect().x).ToArray();
		}

		static bool Overlaps(Rect a, Rect b)
		{
			// The comparisons are strict, so rects that only touch at an edge do not overlap.
			return a.xMin < b.xMax && b.xMin < a.xMax && a.yMin < b.yMax && b.yMin < a.yMax;
		}

		static string Widget(UIWidget w)
		{
			// Copies made from a prefab carry a "(Clone)" suffix. Removing it lets the name checks
			// below match the prefab names.
			string prefab = w.gameObject.name.Replace("(Clone)", "");
			string where = R(w.ScreenRect());
			if (w is UILabel l)
			{
				UIInput input = w.GetComponentInParentOf();
				return (input != null ? "input " : "text ") + where + " \"" + l.text + "\"";
			}
			if (w is UITexture) return "image " + prefab + " " + where;
			if (prefab == "Window4" || prefab == "BlackPanel64") return "window " + where;
			if (prefab.Contains("Button")) return "button " + where + (w is UISprite bs && bs.spriteName != "" ? " " + bs.spriteName : "");
			return "sprite " + where + " " + (w is UISprite s ? s.spriteName : prefab);
		}

		/// <summary>
		/// Only the direct parent is checked, not further ancestors.
		/// </summary>
		static UIInput GetComponentInParentOf(this UIWidget w)
		{
			return w.transform.parent == null ? null : w.transform.parent.GetComponent<UIInput>();
		}

		// A visible widget that shows the text; of several, the one drawn on top (highest depth).
		public static Rect Find(string text)
		{
			// Immediate GUI items win over widgets, and the first one drawn with the text is
			// taken.
			foreach (GUI.Drawn d in GUI.Items)
				if (d.text == text) return d.rect;
			GameObject panel = GameObject.Find("GUIPanel");
			if (panel != null)
				foreach (UIWidget w in Widgets(panel).Reverse().OrderByDescending(w => w.depth))
					if (w is UILabel l && l.text == text) return w.ScreenRect();
			throw new ArgumentException("nothing visible shows \"" + text + "\"");
		}

		static void Object(GameObject go, int depth, StringBuilder sb)
		{
			string pad = new string(' ', depth * 2);
			// Each level is indented two more spaces. "(inactive)" follows the object's own flag
			// only, not its parents'.
			sb.AppendLine(pad + go.name + (go.activeSelf ? "" : " (inactive)") + " pos=" + V(go.transform.position) + " rot=" + V(go.transform.eulerAngles));
			foreach (Component c in go.GetComponents<Component>())
			{
				string state = State(c);
				if (state != null) sb.AppendLine(pad + "  " + c.GetType().Name + ": " + state);
			}
			foreach (Transform child in go.transform)
				Object(child.gameObject, depth + 1, sb);
		}

		static string State(Component c)
		{
			// The Transform is skipped because the object's line already gives its position and
			// rotation.
			if (c is Transform) return null;
			// A component's own public parameterless Describe method takes priority over every
			// case below.
			string own = Describe(c);
			if (own != null) return own;
			// Each triangle uses three indices: 36 indices give 12 triangles.
			if (c is MeshFilter mf) return mf.mesh == null ? "no mesh" : "mesh=" + mf.mesh.name + " vertices=" + mf.mesh.vertexCount + " triangles=" + mf.mesh.triangles.Length / 3;
			if (c is MeshCollider mc) return "convex=" + mc.convex + (mc.sharedMesh == null ? "" : " mesh=" + mc.sharedMesh.name + " vertices=" + mc.sharedMesh.vertexCount);
			if (c is AudioSource a) return (a.isPlaying ? "playing" : "stopped") + " pitch=" + F(a.pitch) + (a.outputAudioMixerGroup == null ? "" : " group=" + a.outputAudioMixerGroup.name);
			if (c is CharacterController cc) return "grounded=" + cc.isGrounded;
			if (c is Rigidbody rb) return "velocity=" + V(rb.velocity);
			// Only the game's script components list their fields. Any other component returns ""
			// and prints as its type name alone.
			if (c.GetType().Assembly.GetName().Name == "Assembly-CSharp") return Fields(c);
			return "";
		}

		static string Describe(object o)
		{
			MethodInfo m = o.GetType().GetMethod("Describe", Type.EmptyTypes);
			return m == null ? null : (string)m.Invoke(o, null);
		}

		// What the inspector shows: public fields and those marked [Inspect].
		static string Fields(Component c)
		{
			StringBuilder sb = new StringBuilder();
			foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
			{
				// A non-public field appears only when it has an attribute whose type is named
				// InspectAttribute; the match is by name only.
				if (!f.IsPublic && !f.GetCustomAttributes(true).Any(a => a.GetType().Name == "InspectAttribute")) continue;
				object v = f.GetValue(c);
				string text;
				if (v is float fv) text = F(fv);
				else if (v is Vector3 vv) text = V(vv);
				else if (v is UnityEngine.Object uo) text = uo ? (Describe(uo) ?? uo.name) : "none";
				else if (v is ICollection col) text = col.Count + " items";
				else text = v == null ? "none" : v.ToString();
				sb.Append(f.Name + "=" + text + " ");
			}
			// The trailing space is trimmed, and a component with no shown fields gives "".
			return sb.ToString().TrimEnd();
		}
	}
}
