/// <summary>
/// A mob. MemoryMod scales how long it remembers the sounds it heard.
/// </summary>
public class AI : Mob<AI>
{
	public float MemoryMod = 1f;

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

	void Awake()
	{
		mobs.Add(this);
	}

	void OnDestroy()
	{
		mobs.Remove(this);
	}
}
