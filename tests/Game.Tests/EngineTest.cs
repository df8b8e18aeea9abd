using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts on an empty scene with the clocks at zero, and an empty documents folder, in
// the game's first language.
public abstract class EngineTest
{
	protected EngineTest()
	{
		Engine.Reset();
		GlobalPlayerData.S.GameLanguage = Locale.Languages.ENGLISH;
		Locale.Reset();
		System.Environment.SetEnvironmentVariable("GAME_DOCUMENTS", System.IO.Path.Combine(System.IO.Path.GetTempPath(), "game-tests-" + System.Guid.NewGuid().ToString("N")));
	}

	protected static T Spawn<T>(string name, Vector3 position) where T : Component
	{
		GameObject go = new GameObject(name);
		go.transform.position = position;
		return go.AddComponent<T>();
	}
}
