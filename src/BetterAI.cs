using AIHelpers;

/// <summary>
/// A mob whose aggression comes from the sounds it hears (AgressionLevelSList). While it sees the
/// player it is the HUD's target, its health shown on the target bar.
/// </summary>
public class BetterAI : Mob<BetterAI>, IUITarget
{
	public float MaxHearingMagnitude = 5f;
	public AIClickerController Clicker = new AIClickerController();
	public AIBlindController Blind = new AIBlindController();
	public AIVisionController Vision = new AIVisionController();

	public AgressionLevelSList Hearing { get; private set; }

	public float Agression { get { return Hearing.agressionLevel; } }

	void Awake()
	{
		Hearing = new AgressionLevelSList(CachedTransform, MaxHearingMagnitude);
		Clicker.Owner = CachedTransform;
		mobs.Add(this);
	}

	void OnDestroy()
	{
		mobs.Remove(this);
		if (HUD.Instance != null)
			HUD.Instance.RegisterTarget(this, 0f);
		if (bIsKickPossible && HUD.Instance != null)
			HUD.Instance.OnMobKickStateChange(CachedTransform, false, null);
	}

	void Start()
	{
		Vision.Init(this);
	}

	// How long it searches where it last saw the player once it has lost the player.
	public float SearchTime = 10f;
	private float lostTime;

	void Update()
	{
		if (Vision.CanSeePlayerTarget()) {
			if (State != MobState.Attacking) {
				State = MobState.Attacking;
				Vision.OnAttackingState();
			}
			lostTime = UnityEngine.Time.time + TargetVanishingTime;
			if (HUD.Instance != null)
				HUD.Instance.RegisterTarget(this, lostTime);
		}
		// TargetVanishingTime after it last saw the player it turns to search where it saw it,
		// then goes idle.
		else if (State == MobState.Attacking && UnityEngine.Time.time >= lostTime) {
			State = MobState.LookingForPlayer;
			realLastSeenPos = Vision.LastSeenPosition;
			CachedTransform.LookAt(new UnityEngine.Vector3(realLastSeenPos.x, CachedTransform.position.y, realLastSeenPos.z));
		}
		else if (State == MobState.LookingForPlayer && UnityEngine.Time.time >= lostTime + SearchTime) {
			State = MobState.Idle;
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

	// A hit of the player's weapon takes its damage off the health; at none the mob dies.
	public void ApplyDamage(float damage)
	{
		Health = UnityEngine.Mathf.Max(Health - damage, 0f);
		if (Health <= 0f)
			Destroy(CachedGameObject);
	}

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
