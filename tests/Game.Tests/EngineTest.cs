using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts on an empty scene with the clocks at zero.
public abstract class EngineTest
{
	protected EngineTest() { Engine.Reset(); }

	protected static T Spawn<T>(string name, Vector3 position) where T : Component
	{
		GameObject go = new GameObject(name);
		go.transform.position = position;
		return go.AddComponent<T>();
	}
}
