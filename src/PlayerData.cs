/// <summary>
/// The player's characteristics and progress in one game.
/// </summary>
public class PlayerData
{
}
