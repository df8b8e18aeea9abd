// Stand-in for the engine's SystemInfo: a fixed desktop device. The GAME_GPU_NAME environment
// variable names another graphics device, for trying the game's device checks.
namespace UnityEngine
{
	public static class SystemInfo
	{
		public static string graphicsDeviceName
		{
			get { return System.Environment.GetEnvironmentVariable("GAME_GPU_NAME") ?? "Desktop GPU"; }
		}

		public static string deviceModel
		{
			get { return "Desktop"; }
		}
	}
}
