using AIHelpers;

/// <summary>
/// A mob whose aggression comes from the sounds it hears (AgressionLevelSList).
/// </summary>
public class BetterAI : CachedMonoBehaviour
{
	public float MaxHearingMagnitude = 5f;
	public AIClickerController Clicker = new AIClickerController();
	public AIBlindController Blind = new AIBlindController();

	public MobState State;
	public AgressionLevelSList Hearing { get; private set; }

	public float Agression { get { return Hearing.agressionLevel; } }

	void Awake()
	{
		Hearing = new AgressionLevelSList(CachedTransform, MaxHearingMagnitude);
	}
}
