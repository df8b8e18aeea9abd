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

	/// <summary>
	/// A mob named in a task's description: the mob's ID and where its name stands in the text.
	/// </summary>
	public class OffsetData
	{
		public int MobID;
		public int Start;
		public int Length;
	}

	public int ID;
	public States State = States.ACTIVE;
}
