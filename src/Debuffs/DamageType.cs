namespace Debuffs
{
	/// <summary>
	/// The kind of damage dealt to the player.
	/// </summary>
	public enum DamageType
	{
		NOTYPE,
		RADIATION
	}
}
