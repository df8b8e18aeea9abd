using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts on an empty scene with the clocks at zero, and an empty documents folder, in
// the game's first language and with the first start's settings.
public abstract class EngineTest
{
	protected EngineTest()
	{
		Engine.Reset();
		GlobalPlayerData.S.GameLanguage = Locale.Languages.ENGLISH;
		GlobalPlayerData.S.Settings = new PlayerSettingsData();
		Locale.Reset();
		System.Environment.SetEnvironmentVariable("GAME_DOCUMENTS", System.IO.Path.Combine(System.IO.Path.GetTempPath(), "game-tests-" + System.Guid.NewGuid().ToString("N")));
	}

	protected static T Spawn<T>(string name, Vector3 position) where T : Component
	{
		GameObject go = new GameObject(name);
		go.transform.position = position;
		return go.AddComponent<T>();
	}

	// A zone of the level with its trigger's box, as the scene holds it.
	protected static T SpawnZone<T>(string name, Vector3 position) where T : Component
	{
		T zone = Spawn<T>(name, position);
		zone.gameObject.AddComponent<Collider>().isTrigger = true;
		return zone;
	}

	// The player walks into the zone, and the frame tells it.
	protected static void Enter(Component zone)
	{
		FPSPlayer.Instance.transform.position = zone.transform.position;
		Engine.Frame();
	}
}
