using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A fishing spot and what bites there. The HUD's mini-game decides each attempt; a caught fish
/// goes to the player's inventory as the spot's item, and a caught or lost fish leaves the spot
/// empty.
/// </summary>
public class FishController : CachedMonoBehaviour
{
	private static readonly List<FishController> spots = new List<FishController>();

	public FishTypes FishType;
	public Item.Types ItemType;
	public int ItemID;

	void Awake()
	{
		spots.Add(this);
	}

	void OnDestroy()
	{
		spots.Remove(this);
	}

	// The spot nearest to position (null when there is none), with its squared distance.
	public static FishController GetNearest(Vector3 position, out float sqrDistance)
	{
		FishController nearest;
		sqrDistance = Useful.GetNearestSqrDistance(spots, position, 0f, false, false, out nearest);
		return nearest;
	}

	public void OnCatchResult(FishCatchResults result)
	{
		if (result == FishCatchResults.FAILED_ATTEMPT)
			return;
		if (result == FishCatchResults.CAUGHT_FISH)
			GameClient.player.Inventory.AddItem(Item.Create(ItemType, ItemID, 1));
		Destroy(CachedGameObject);
	}
}
