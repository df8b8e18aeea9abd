using AIHelpers;

/// <summary>
/// A mob whose aggression comes from the sounds it hears (AgressionLevelSList).
/// </summary>
public class BetterAI : CachedMonoBehaviour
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
		mobs.Add(this);
	}

	private static readonly System.Collections.Generic.List<BetterAI> mobs = new System.Collections.Generic.List<BetterAI>();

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
		if (Vision.CanSeePlayerTarget() && State != MobState.Attacking) {
			State = MobState.Attacking;
			Vision.OnAttackingState();
		}
	}
}
