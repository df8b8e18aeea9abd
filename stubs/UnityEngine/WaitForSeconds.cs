// Stand-in for the engine's WaitForSeconds: a coroutine that yields it resumes after that much game
// time (MonoBehaviour.cs).
namespace UnityEngine
{
	public class WaitForSeconds
	{
		internal readonly float seconds;

		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}
}
