// Stand-in for UnityEngine.Random (Unity engine): Range(int, int) excludes max; Range(float, float) and value include both ends.
namespace UnityEngine
{
	public static class Random
	{
		static readonly System.Random _rng = new System.Random();

		public static float value { get { return _rng.Next(0x1000001) / (float)0x1000000; } }

		public static int Range(int min, int max) { return max > min ? min + _rng.Next(max - min) : min; }
		public static float Range(float min, float max) { return min + (max - min) * value; }
	}
}
