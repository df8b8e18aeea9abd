/// <summary>
/// What the game's tasks have in common: their ID and state.
/// </summary>
public class BaseTaskData
{
	public enum States : byte
	{
		ACTIVE,
		COMPLETED,
		FAILED
	}

	public int ID;
	public States State = States.ACTIVE;
}
