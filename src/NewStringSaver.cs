/// <summary>
/// The current way saves store strings. The save code opens its operations before it reads or
/// writes a save and closes them after; the saves' strings are written and read by BinaryWriter
/// and BinaryReader either way, so opening and closing change nothing.
/// </summary>
public static class NewStringSaver
{
	public static void StartOperations()
	{
	}

	public static void EndOperations()
	{
	}
}
