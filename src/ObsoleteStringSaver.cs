/// <summary>
/// The older way saves stored strings, opened beside NewStringSaver while a save is read so that
/// older saves still load; as with NewStringSaver, opening and closing change nothing.
/// </summary>
public static class ObsoleteStringSaver
{
	public static void StartOperations()
	{
	}

	public static void EndOperations()
	{
	}
}
