// Stand-in for Unity's Random: float ranges include max, int ranges exclude it. Engine.Reset reseeds it, so a run
// from a reset repeats.
namespace UnityEngine
{
	public static class Random
	{
		static System.Random rng = new System.Random();

		public static float value
		{
			get { return (float)rng.NextDouble(); }
		}

		public static float Range(float min, float max)
		{
			return min + (float)rng.NextDouble() * (max - min);
		}

		public static int Range(int min, int max)
		{
			return max > min ? rng.Next(min, max) : min;
		}

		internal static void reset()
		{
			rng = new System.Random(1);
		}
	}
}
