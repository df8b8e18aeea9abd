using UnityEngine;

/// <summary>
/// The fishing rod: the player can fish with it within GameSettings.FishingMaxDistance of a
/// fishing spot.
/// </summary>
public static class FishingRod
{
	public static bool IsFishingAllowed()
	{
		if (FPSPlayer.Instance == null)
			return false;
		float sqrDistance;
		float maxDistance = GameSettings.S.FishingMaxDistance;
		return FishController.GetNearest(FPSPlayer.Instance.CachedTransform.position, out sqrDistance) != null && sqrDistance <= maxDistance * maxDistance;
	}
}
