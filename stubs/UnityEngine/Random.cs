// Stand-in for the engine's Random: values from one shared generator.
namespace UnityEngine
{
	public static class Random
	{
		static readonly System.Random generator = new System.Random();

		// A float between min and max, both included.
		public static float Range(float min, float max) { return min + (float)generator.NextDouble() * (max - min); }
	}
}
