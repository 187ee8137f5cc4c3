// Stand-in for Unity's Time (headless engine replacement): a fixed 1/60 s frame, times timeScale.
namespace UnityEngine
{
	public static class Time
	{
		public const float FrameStep = 1f / 60f;
		static float scale = 1f;

		public static float deltaTime { get; private set; }
		public static float unscaledDeltaTime { get; private set; }
		public static float time { get; private set; }
		public static int frameCount { get; private set; }

		public static float timeScale
		{
			get { return scale; }
			set { scale = value; }
		}

		internal static void Advance()
		{
			frameCount++;
			// Fixed here; Unity measures each real frame.
			unscaledDeltaTime = FrameStep;
			deltaTime = FrameStep * scale;
			time += deltaTime;
		}

		internal static void Reset()
		{
			scale = 1f;
			deltaTime = unscaledDeltaTime = time = 0f;
			frameCount = 0;
		}
	}
}
