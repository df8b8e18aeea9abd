// Stand-in for the engine's sound listener: its global volume; nothing is heard.
namespace UnityEngine
{
	public class AudioListener : Behaviour
	{
		public static float volume { get; set; } = 1f;
	}
}
