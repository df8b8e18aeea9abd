// Stand-in for the engine's Application: the loaded level, level loading that replaces the scene,
// and the genuine check, which this stand-in never vouches for.
using System;

namespace UnityEngine
{
	public static class Application
	{
		public static string loadedLevelName { get; internal set; } = "";

		public static bool genuineCheckAvailable { get { return true; } }

		public static bool genuine { get { return false; } }

		// What a level holds, as its scene would: the host fills the new scene after a level load.
		public static Action<string> LevelContents;

		// The scene is replaced at the end of the frame: every object goes, the level's contents
		// come, and the operation is done.
		public static AsyncOperation LoadLevelAsync(string levelName)
		{
			AsyncOperation operation = new AsyncOperation();
			Engine.endOfFrame.Add(() =>
			{
				foreach (GameObject go in Engine.objects.ToArray()) Object.Destroy(go);
				Engine.endOfFrame.Add(() =>
				{
					loadedLevelName = levelName;
					if (LevelContents != null) LevelContents(levelName);
					operation.isDone = true;
					Engine.Broadcast("OnLevelWasLoaded", 0);
				});
			});
			return operation;
		}
	}

	public class AsyncOperation
	{
		public bool isDone { get; internal set; }
	}
}
