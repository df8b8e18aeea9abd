using UnityEngine;

/// <summary>
/// A mob near the player, as the HUD's mob indicators show it.
/// </summary>
public struct NearbyMobData
{
	public Transform Trans;
	public MobState State;
	public float SquareDistance;

	public NearbyMobData(Transform trans, MobState state, float squareDistance)
	{
		Trans = trans;
		State = state;
		SquareDistance = squareDistance;
	}

	// Adds the mob when it is within sqrDistance of the player; with bActiveOnly, only when its
	// object is active.
	public static void AddIfNear(CachedMonoBehaviour mob, MobState state, float sqrDistance, bool bActiveOnly, ref BetterList<NearbyMobData> list)
	{
		if (bActiveOnly && !mob.CachedGameObject.activeInHierarchy)
			return;
		float squareDistance = (mob.CachedTransform.position - FPSPlayer.Instance.CachedTransform.position).sqrMagnitude;
		if (squareDistance <= sqrDistance)
			list.Add(new NearbyMobData(mob.CachedTransform, state, squareDistance));
	}
}
