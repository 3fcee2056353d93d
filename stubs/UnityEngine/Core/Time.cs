// Stand-in for Unity's Time: scaled time and deltaTime, fixed step, frame count (fixed values inside FixedUpdate).
namespace UnityEngine
{
	public static class Time
	{
		internal static double now, fixedNow;
		internal static bool inFixed;
		static float dt, unscaledDt;

		public static float time { get { return (float)(inFixed ? fixedNow : now); } }
		public static float deltaTime { get { return inFixed ? fixedDeltaTime : dt; } }
		public static float unscaledDeltaTime { get { return unscaledDt; } }
		public static float fixedDeltaTime { get; set; } = 0.02f;
		public static float timeScale { get; set; } = 1f;
		public static int frameCount { get; private set; }

		internal static void BeginFrame(float frameTime)
		{
			unscaledDt = frameTime;
			// deltaTime is not capped here, unlike Unity, which limits it to
			// Time.maximumDeltaTime.
			dt = frameTime * timeScale;
			now += dt;
			frameCount++;
		}

		internal static void Reset()
		{
			now = fixedNow = 0;
			inFixed = false;
			dt = unscaledDt = 0f;
			fixedDeltaTime = 0.02f;
			timeScale = 1f;
			frameCount = 0;
		}
	}
}
