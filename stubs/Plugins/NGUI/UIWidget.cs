// Stand-in for NGUI's UIWidget (asset-store GUI library, not on NuGet): size, depth, colour and pivot of a widget,
// and where it lies on the screen, for the host's screen print and clicks.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	// Which point of the widget its position marks.
	public enum Pivot
	{
		TopLeft,
		Top,
		TopRight,
		Left,
		Center,
		Right,
		BottomLeft,
		Bottom,
		BottomRight
	}

	// Size in layout pixels; depth is the draw order (higher is on top).
	public int width = 100;
	public int height = 100;
	public int depth;
	public Color color = Color.white;
	public Pivot pivot = Pivot.Center;

	public void SetDimensions(int w, int h)
	{
		width = w;
		height = h;
	}

	public bool IsVisible()
	{
		return enabled && gameObject.activeInHierarchy && color.a > 0f;
	}

	// The widget's rectangle in screen pixels, top-left origin (x right, y down). The game lays its GUI out under the
	// object named "GUIPanel" with localPosition (x, -y) for the layout point (x, y) from the screen's top-left corner
	// (gui.cs, GuiWindow.cs), so the GUIPanel's origin is the screen's top-left corner and its units are pixels (times
	// its scale). A widget under no GUIPanel is placed as NGUI's UI root does: world origin at the screen centre, y up.
	public Rect ScreenRect()
	{
		Transform panel = FindPanel();
		Vector3 pos = transform.position;
		float sx;
		float sy;
		if (panel != null)
		{
			Vector3 local = panel.InverseTransformPoint(pos);
			Vector3 ps = panel.lossyScale;
			sx = local.x * ps.x;
			sy = -local.y * ps.y;
		}
		else
		{
			sx = Screen.width / 2f + pos.x;
			sy = Screen.height / 2f - pos.y;
		}
		Vector3 scale = transform.lossyScale;
		float w = width * Mathf.Abs(scale.x);
		float h = height * Mathf.Abs(scale.y);
		// Fractions of the size that lie left of and above the position.
		float fx = 0.5f;
		float fy = 0.5f;
		if (pivot == Pivot.TopLeft || pivot == Pivot.Left || pivot == Pivot.BottomLeft) fx = 0f;
		if (pivot == Pivot.TopRight || pivot == Pivot.Right || pivot == Pivot.BottomRight) fx = 1f;
		if (pivot == Pivot.TopLeft || pivot == Pivot.Top || pivot == Pivot.TopRight) fy = 0f;
		if (pivot == Pivot.BottomLeft || pivot == Pivot.Bottom || pivot == Pivot.BottomRight) fy = 1f;
		return new Rect(sx - fx * w, sy - fy * h, w, h);
	}

	Transform FindPanel()
	{
		for (Transform t = transform.parent; t != null; t = t.parent)
			if (t.name == "GUIPanel") return t;
		return null;
	}
}
