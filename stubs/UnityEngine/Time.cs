// Stand-in for Unity's Time: game time advanced by the engine's frames, scaled by timeScale.
namespace UnityEngine
{
	public static class Time
	{
		static float timeScale_ = 1, delta, fixedTimeDue;
		// While FixedUpdate runs, deltaTime is the fixed step, as in Unity.
		internal static bool inFixedStep;

		public static float time { get; private set; }
		public static float fixedDeltaTime { get; set; } = 0.02f;
		public static float unscaledDeltaTime { get; private set; }
		public static int frameCount { get; private set; }

		public static float deltaTime
		{
			get { return inFixedStep ? fixedDeltaTime : delta; }
		}

		public static float timeScale
		{
			get { return timeScale_; }
			set { timeScale_ = value < 0 ? 0 : value; }
		}

		internal static void advance(float dt)
		{
			frameCount++;
			unscaledDeltaTime = dt;
			delta = dt * timeScale_;
			time += delta;
		}

		// How many fixed steps of scaled time fell due this frame (a long frame counts as a third of a second).
		internal static int fixedSteps()
		{
			fixedTimeDue += Mathf.Min(delta, 1 / 3f);
			int n = fixedDeltaTime > 0 ? (int)(fixedTimeDue / fixedDeltaTime + 1e-4f) : 0;
			fixedTimeDue -= n * fixedDeltaTime;
			return n;
		}

		internal static void reset()
		{
			time = delta = fixedTimeDue =unscaledDeltaTime = 0;
			fixedDeltaTime = 0.02f;
			inFixedStep = false;
			frameCount = 0;
			timeScale_ = 1;
		}
	}
}
