/// <summary>
/// The older way saves stored strings, opened beside NewStringSaver while a save is read so that
/// older saves still load. Openings nest.
/// </summary>
public static class ObsoleteStringSaver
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
