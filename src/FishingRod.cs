using UnityEngine;

/// <summary>
/// The fishing rod: the player can fish with it within GameSettings.FishingMaxDistance of a
/// fishing spot. With the rod in hand, a press of the fire button casts at the nearest spot and
/// starts the HUD's mini-game; while it runs, each press is an attempt to pull the catch out.
/// Putting the rod away or walking out of reach cancels it.
/// </summary>
public static class FishingRod
{
	// The spot being fished while the mini-game runs.
	private static FishController fish;

	// The rod hears the fire button through the interface's global events.
	static FishingRod()
	{
		UICamera.RegisterGlobalEventCallback(onGlobalUIEvent);
	}

	public static bool IsFishingAllowed()
	{
		if (FPSPlayer.Instance == null)
			return false;
		float sqrDistance;
		float maxDistance = GameSettings.S.FishingMaxDistance;
		return FishController.GetNearest(FPSPlayer.Instance.CachedTransform.position, out sqrDistance) != null && sqrDistance <= maxDistance * maxDistance;
	}

	// Called by the player each frame.
	public static void Update()
	{
		if (fish != null && !(isRodInHand() && IsFishingAllowed()))
		{
			fish = null;
			if (HUD.Instance != null)
				HUD.Instance.CancelFishingMiniGame();
		}
	}

	private static bool isRodInHand()
	{
		InventorySlots slots = GameClient.player.InventorySlots;
		WeaponItem weapon = slots.GetWeapon(slots.GetWeaponIndex());
		return weapon != null && weapon.WeaponType == WeaponItem.Types.FISHING_ROD;
	}

	private static void onGlobalUIEvent(UICamera.UIEventType eventType, GameObject go, object data)
	{
		if (eventType != UICamera.UIEventType.ON_PRESS || !(bool)data || HUD.Instance == null || go != HUD.Instance.FireButton.CachedGameObject || !isRodInHand() || !IsFishingAllowed())
			return;
		if (fish == null)
		{
			float sqrDistance;
			fish = FishController.GetNearest(FPSPlayer.Instance.CachedTransform.position, out sqrDistance);
			HUD.Instance.StartFishCatchingMiniGame(fish.FishType);
			return;
		}
		FishCatchResults result = HUD.Instance.AttemptToCatchFish(fish);
		fish.OnCatchResult(result);
		if (result != FishCatchResults.FAILED_ATTEMPT)
			fish = null;
	}
}
