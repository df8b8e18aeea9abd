/// <summary>
/// Damage taken by a character.
/// </summary>
public class CharacterDamage : CachedMonoBehaviour
{
	// The side of the player's view the damage came from.
	public enum DamageDirection
	{
		LEFT_SIDE,
		RIGHT_SIDE,
		UNKNOWN_SIDE
	}
}
