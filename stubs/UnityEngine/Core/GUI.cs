// Stand-in for Unity's immediate-mode GUI (headless engine replacement): it keeps what each frame's OnGUI drew, for
// the host's screen, and a Button is true on the frame a click is released inside it.
using System.Collections.Generic;

namespace UnityEngine
{
	public class GUI
	{
		public struct Drawn
		{
			public string kind;
			public Rect rect;
			public string text;
		}

		// What the last OnGUI pass drew, in screen pixels from the top left.
		public static readonly List<Drawn> Items = new List<Drawn>();

		internal static void BeginFrame()
		{
			Items.Clear();
		}

		internal static void Reset()
		{
			Items.Clear();
		}

		public static void Label(Rect position, string text)
		{
			Items.Add(new Drawn { kind = "label", rect = position, text = text });
		}

		public static bool Button(Rect position, string text)
		{
			Items.Add(new Drawn { kind = "button", rect = position, text = text });
			Vector3 m = Input.mousePosition;
			return Input.GetMouseButtonUp(0) && position.Contains(new Vector2(m.x, Screen.height - m.y));
		}
	}
}
