// Stand-in for Unity's Random: real random numbers from System.Random.
namespace UnityEngine
{
	public static class Random
	{
		static System.Random rng = new System.Random();
		// A reset world draws the same numbers each time, so a test's run repeats.
		internal static void Reset() { rng = new System.Random(0); }

		// min inclusive, max exclusive; min when they are equal; (max, min] when reversed.
		public static int Range(int min, int max) => min < max ? rng.Next(min, max) : min == max ? min : rng.Next(max + 1, min + 1);
		// min inclusive, max exclusive (Unity's float Range includes max); (max, min] when reversed.
		public static float Range(float min, float max) => min + (float)rng.NextDouble() * (max - min);
	}
}
