// Stand-in for the engine's AudioClip: a sound asset, with no samples.
namespace UnityEngine
{
	public class AudioClip : Object
	{
		// In seconds; a clip without samples lasts none.
		public float length;
	}
}
