// Stand-in for the engine's Random: values from one shared generator.
namespace UnityEngine
{
	public static class Random
	{
		static readonly System.Random generator = new System.Random();

		// A float between min and max, both included.
		public static float Range(float min, float max) { return min + (float)generator.NextDouble() * (max - min); }

		// The int form leaves max out, as the engine's does.
		public static int Range(int min, int max) { return generator.Next(min, max); }
	}
}
