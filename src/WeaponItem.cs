/// <summary>
/// A weapon item.
/// </summary>
public class WeaponItem : Item
{
	public enum Types : byte
	{
		Empty,
		MELEE,
		PISTOL,
		RIFLE,
		SHOTGUN,
		FISHING_ROD
	}
}
