/// <summary>
/// The player's characteristics and progress in one game.
/// </summary>
public class PlayerData
{
	// Scales how far mobs see the player; below 1 while the player is partly invisible.
	public float InvisibleMult = 1f;
	public bool DisableDetector;
}
