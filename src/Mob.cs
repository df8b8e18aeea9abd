using System.Collections.Generic;

/// <summary>
/// A mob of the kind T (AI, BetterAI) and its state. Each kind keeps its own mobs in the scene,
/// which the HUD counts by state and looks for near the player.
/// </summary>
public abstract class Mob<T> : CachedMonoBehaviour where T : Mob<T>
{
	public MobState State;
	// Where it last saw the player.
	public UnityEngine.Vector3 realLastSeenPos;

	// The mobs of this kind: each adds itself when it wakes and removes itself when destroyed.
	protected static readonly List<T> mobs = new List<T>();

	// How many of these mobs are in each state, by MobState.
	public static int[] MobStatesCounter
	{
		get
		{
			int[] counter = new int[System.Enum.GetValues(typeof(MobState)).Length];
			foreach (T mob in mobs)
				counter[(int)mob.State]++;
			return counter;
		}
	}

	// Adds those within sqrDistance of the player; with bActiveOnly, only those whose object is
	// active.
	public static void GetNPCSNearPlayer(float sqrDistance, bool bActiveOnly, ref BetterList<NearbyMobData> list)
	{
		foreach (T mob in mobs)
		{
			if (bActiveOnly && !mob.CachedGameObject.activeInHierarchy)
				continue;
			float squareDistance = (mob.CachedTransform.position - FPSPlayer.Instance.CachedTransform.position).sqrMagnitude;
			if (squareDistance <= sqrDistance)
				list.Add(new NearbyMobData(mob.CachedTransform, mob.State, squareDistance));
		}
	}
}
