/// <summary>
/// The game's day: the time of day and its clock.
/// </summary>
public class DayController : CachedMonoBehaviour
{
	public static DayController S { get; private set; }

	void Awake()
	{
		S = this;
	}
}
