/*
 * Named colours shared across the game, kept as public static fields so any code can read or
 * reassign them, plus a helper that makes a random opaque colour.
 */
using UnityEngine;

namespace ZaldaLio
{
	public static class col
	{
		/// <summary>
		/// black is a very dark grey of 0.05 rather than pure zero.
		/// </summary>
		public static Color black = new Color(0.05f, 0.05f, 0.05f);
		public static Color white = new Color(1f, 1f, 1f);
		public static Color blue = new Color(0.1f, 0.27f, 1f);
		public static Color purple = new Color(0.65f, 0.15f, 0.7f);
		public static Color violet = new Color(0.45f, 0.1f, 0.55f);
		public static Color darkblue = new Color(0.05f, 0.05f, 0.5f);
		public static Color darkred = new Color(0.5f, 0.05f, 0.05f);
		public static Color red = new Color(0.9f, 0.2f, 0.2f);
		public static Color red2 = new Color(0.65f, 0.05f, 0.05f);
		public static Color yellow = new Color(0.8f, 0.8f, 0.05f);
		public static Color golden = new Color(0.82f, 0.68f, 0.15f);
		public static Color alphagrey = new Color(0.2f, 0.2f, 0.2f);
		public static Color orange = new Color(0.98f, 0.5f, 0.2f);
		public static Color darkorange = new Color(0.9f, 0.4f, 0f);
		public static Color green = new Color(0f, 0.5f, 0f);
		public static Color brown = new Color(0.4f, 0.35f, 0.23f);
		public static Color cyan = new Color(0.1f, 0.65f, 0.63f);
		/// <summary>
		/// Unity's Color does not clamp, so channels above 1 such as 1.4 are kept as they are.
		/// cavelight works out to about 1.088, 0.928 and 0.736.
		/// </summary>
		public static Color creationlight = new Color(1.4f, 1.4f, 1.4f);
		public static Color cavelight = new Color(0.68f, 0.58f, 0.46f) * 1.6f;
		public static Color outsidelight = new Color(1.1f, 1.1f, 1.1f);
		public static Color lightgrey = new Color(0.85f, 0.85f, 0.85f);
		public static Color pink = new Color(0.85f, 0.45f, 0.5f);
		public static Color lightcyan = new Color(0.6f, 0.9f, 0.9f);
		public static Color lavender = new Color(0.6f, 0.5f, 0.8f);
		public static Color lightblue = new Color(0.32f, 0.5f, 1f);
		/// <summary>
		/// Null is fully transparent black, with all four channels at 0.
		/// </summary>
		public static Color Null = new Color(0f, 0f, 0f, 0f);
		public static Color Port100 = new Color(0.3f, 0.3f, 0.3f, 0.5f);
		public static Color Port60 = new Color(0.8f, 0.4f, 0.4f, 0.7f);
		public static Color Port30 = new Color(0.66f, 0.1f, 0.1f, 0.9f);
		public static Color Port0 = new Color(0.2f, 0.2f, 0.2f, 0.7f);
		public static Color disabled = new Color(0.4f, 0.4f, 0.4f, 0.4f);
		public static Color light = new Color(1.2f, 1.2f, 1.2f, 1f);
		/// <summary>
		/// lighten has an alpha of 0, so adding or subtracting it shifts only the RGB channels by
		/// 0.04. GuiText uses it for its hover and press tints.
		/// </summary>
		public static Color lighten = new Color(0.04f, 0.04f, 0.04f, 0f);
		public static Color spelltext = new Color(0.65f, 0.65f, 0.65f, 0.6f);

		/// <summary>
		/// Each colour channel comes from its own mt.rndf(0f, 1f) call, and alpha is fixed at 1.
		/// </summary>
		public static Color Randomize()
		{
			return new Color(mt.rndf(0f, 1f), mt.rndf(0f, 1f), mt.rndf(0f, 1f), 1f);
		}
	}
}
