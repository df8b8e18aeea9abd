/// <summary>
/// The current way saves store strings. The save code opens its operations before it reads or
/// writes a save and closes them after; openings nest.
/// </summary>
public static class NewStringSaver
{
	private static int openOperations = 0;

	public static void StartOperations()
	{
		openOperations++;
	}

	public static void EndOperations()
	{
		if (openOperations > 0)
			openOperations--;
	}
}
