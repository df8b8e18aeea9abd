/// <summary>
/// What the player keeps across games and modes.
/// </summary>
public class GlobalPlayerData
{
	public static readonly GlobalPlayerData S = new GlobalPlayerData();

	public Locale.Languages GameLanguage = Locale.Languages.ENGLISH;
}
