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
}
