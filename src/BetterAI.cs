using AIHelpers;

/// <summary>
/// A mob whose aggression comes from the sounds it hears (AgressionLevelSList). While it sees the
/// player it is the HUD's target, its health shown on the target bar.
/// </summary>
public class BetterAI : CachedMonoBehaviour, IUITarget
{
	public float MaxHearingMagnitude = 5f;
	public AIClickerController Clicker = new AIClickerController();
	public AIBlindController Blind = new AIBlindController();
	public AIVisionController Vision = new AIVisionController();

	public MobState State;
	public AgressionLevelSList Hearing { get; private set; }

	public float Agression { get { return Hearing.agressionLevel; } }

	void Awake()
	{
		Hearing = new AgressionLevelSList(CachedTransform, MaxHearingMagnitude);
		Clicker.Owner = CachedTransform;
		mobs.Add(this);
	}

	private static readonly System.Collections.Generic.List<BetterAI> mobs = new System.Collections.Generic.List<BetterAI>();

	void OnDestroy()
	{
		mobs.Remove(this);
		if (HUD.Instance != null)
			HUD.Instance.RegisterTarget(this, 0f);
		if (bIsKickPossible && HUD.Instance != null)
			HUD.Instance.OnMobKickStateChange(CachedTransform, false, null);
	}

	// How many of these mobs are in each state, by MobState.
	public static int[] MobStatesCounter
	{
		get
		{
			int[] counter = new int[System.Enum.GetValues(typeof(MobState)).Length];
			foreach (BetterAI mob in mobs)
				counter[(int)mob.State]++;
			return counter;
		}
	}

	public static void GetNPCSNearPlayer(float sqrDistance, bool bActiveOnly, ref BetterList<NearbyMobData> list)
	{
		foreach (BetterAI mob in mobs)
			NearbyMobData.AddIfNear(mob, mob.State, sqrDistance, bActiveOnly, ref list);
	}

	void Start()
	{
		Vision.Init(this);
	}

	void Update()
	{
		if (Vision.CanSeePlayerTarget()) {
			if (State != MobState.Attacking) {
				State = MobState.Attacking;
				Vision.OnAttackingState();
			}
			if (HUD.Instance != null)
				HUD.Instance.RegisterTarget(this, UnityEngine.Time.time + TargetVanishingTime);
		}
		// The HUD's push-off button can kick the mob while it attacks within KickDistance.
		bool bKickIsPossible = State == MobState.Attacking && FPSPlayer.Instance != null && (FPSPlayer.Instance.CachedTransform.position - CachedTransform.position).sqrMagnitude <= KickDistance * KickDistance;
		if (bKickIsPossible != bIsKickPossible && HUD.Instance != null)
		{
			bIsKickPossible = bKickIsPossible;
			HUD.Instance.OnMobKickStateChange(CachedTransform, bKickIsPossible, onKicked);
		}
	}

	public float KickDistance = 2f;
	private bool bIsKickPossible;

	// A kicked mob is thrown back from the player by KickDistance.
	private void onKicked()
	{
		bIsKickPossible = false;
		CachedTransform.position += (CachedTransform.position - FPSPlayer.Instance.CachedTransform.position).normalized * KickDistance;
	}

	// Its health, shown HealthBarHeight above it, until TargetVanishingTime after it last saw the
	// player.
	public float Health = 100f;
	public float MaxHealth = 100f;
	public float HealthBarHeight = 2f;
	public float TargetVanishingTime = 3f;

	public UnityEngine.Transform GetTransform()
	{
		return CachedTransform;
	}

	public float GetHeightOffset()
	{
		return HealthBarHeight;
	}

	public bool IsRealTime()
	{
		return false;
	}

	public HUD.ProgressData ProgressDataCallback()
	{
		return new HUD.ProgressData { ProgressFactor = Health / MaxHealth, ProgressString = UnityEngine.Mathf.RoundToInt(Health).ToString() };
	}
}
