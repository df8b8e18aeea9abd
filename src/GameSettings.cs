/// <summary>
/// The game's tuning values, as field initialisers.
/// </summary>
public class GameSettings
{
	public static readonly GameSettings S = new GameSettings();
}
