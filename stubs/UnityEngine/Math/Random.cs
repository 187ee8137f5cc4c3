// Stand-in for Unity's Random (headless engine replacement): only the members the scripts call.
namespace UnityEngine
{
	public static class Random
	{
		private static System.Random s_Rng = new System.Random(System.Environment.TickCount);

		public static void InitState(int seed)
		{
			s_Rng = new System.Random(seed);
		}

		// 0..1 inclusive, 23-bit resolution like Unity's Random01.
		public static float value => s_Rng.Next(0, 0x800000) / (float)0x7FFFFF;

		public static float Range(float min, float max) => min + (max - min) * value;

		// max exclusive; min == max gives min; min > max gives a value in (max, min], as Unity does.
		public static int Range(int min, int max)
		{
			if (min < max)
			{
				return s_Rng.Next(min, max);
			}
			if (min > max)
			{
				return (int)(min - (long)(s_Rng.NextDouble() * ((long)min - max)));
			}
			return min;
		}
	}
}
