namespace Helper
{
	/// <summary>
	/// The kind of a message to the player, which picks its icon.
	/// </summary>
	public enum MessageTypes
	{
		LIGHTBULB,
		QUEST
	}
}
