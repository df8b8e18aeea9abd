// Stand-in for the engine's sound: the listener's global volume and the audio sources keep their
// values and play nothing.
namespace UnityEngine
{
	public class AudioListener : Behaviour
	{
		public static float volume { get; set; } = 1f;
	}

	public class AudioSource : Behaviour
	{
		public float volume = 1f;
	}
}
