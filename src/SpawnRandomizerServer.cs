using UnityEngine;

/// <summary>
/// The randomly spawned items of the session that are marked on the HUD.
/// </summary>
public static class SpawnRandomizerServer
{
	public static BetterList<Transform> MarkeredItems = new BetterList<Transform>();

	public static void ClearAll()
	{
		MarkeredItems.Clear();
	}
}
