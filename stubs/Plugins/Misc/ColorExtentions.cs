// Stand-in for ColorTools' ColorExtentions (asset-store colour library, not on NuGet): relative lightening and
// saturation of a Color; alpha is kept.
using UnityEngine;

public static class ColorExtentions
{
	// Moves each channel toward 1 by the fraction: 0 keeps the colour, 1 gives white.
	public static Color LightenRelative(this Color c, float amount)
	{
		return new Color(c.r + (1f - c.r) * amount, c.g + (1f - c.g) * amount, c.b + (1f - c.b) * amount, c.a);
	}

	// Scales the HSV saturation by 1 + amount, kept within 0..1; hue and value stay.
	public static Color SaturateRelative(this Color c, float amount)
	{
		float max = Mathf.Max(c.r, Mathf.Max(c.g, c.b));
		float min = Mathf.Min(c.r, Mathf.Min(c.g, c.b));
		if (max <= 0f) return c;
		float s = (max - min) / max;
		float s2 = Mathf.Clamp01(s * (1f + amount));
		if (s <= 0f) return c;
		// Each channel keeps its place between min and max: channel = max - (max - channel) * s2 / s.
		float k = s2 / s;
		return new Color(max - (max - c.r) * k, max - (max - c.g) * k, max - (max - c.b) * k, c.a);
	}
}
