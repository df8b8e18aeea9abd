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
