/// <summary>
/// A mob. MemoryMod scales how long it remembers the sounds it heard.
/// </summary>
public class AI : CachedMonoBehaviour
{
	public float MemoryMod = 1f;

	public MobState State;
	public UnityEngine.Vector3 realLastSeenPos;
	public AIHelpers.AITeleporterContols Teleporter = new AIHelpers.AITeleporterContols();

	// The player has hit this mob: a teleporter goes away and comes back near the player.
	public void OnHitByPlayer()
	{
		if (Teleporter.IsTeleporter) Teleporter.OnHit(this, FPSPlayer.Instance, UnityEngine.NavMesh.AllAreas);
	}

	// Forgets what it was doing and whom it saw.
	public void ClearAll()
	{
		State = MobState.Idle;
		realLastSeenPos = UnityEngine.Vector3.zero;
	}

	private static readonly System.Collections.Generic.List<AI> mobs = new System.Collections.Generic.List<AI>();

	void Awake()
	{
		mobs.Add(this);
	}

	void OnDestroy()
	{
		mobs.Remove(this);
	}

	// How many of these mobs are in each state, by MobState.
	public static int[] MobStatesCounter
	{
		get
		{
			int[] counter = new int[System.Enum.GetValues(typeof(MobState)).Length];
			foreach (AI mob in mobs)
				counter[(int)mob.State]++;
			return counter;
		}
	}

	public static void GetNPCSNearPlayer(float sqrDistance, bool bActiveOnly, ref BetterList<NearbyMobData> list)
	{
		foreach (AI mob in mobs)
			NearbyMobData.AddIfNear(mob, mob.State, sqrDistance, bActiveOnly, ref list);
	}
}
