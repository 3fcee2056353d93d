// Stand-in for Unity's Random: repeatable numbers, reseeded by Host.Reset.
namespace UnityEngine
{
	public static class Random
	{
		static System.Random rng = new System.Random(0);

		internal static void Seed(int seed) { rng = new System.Random(seed); }

		/// <summary>
		/// value stays below 1 here, unlike Unity's, which can return 1.
		/// </summary>
		public static float value { get { return (float)rng.NextDouble(); } }

		public static float Range(float min, float max) { return min + (max - min) * value; }
		public static int Range(int min, int max) { return max <= min ? min : rng.Next(min, max); }
		public static float RandomRange(float min, float max) { return Range(min, max); }
	}
}
