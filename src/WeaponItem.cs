/// <summary>
/// A weapon item: its kind, whether it is a premium one and how long it burns as fuel (0: it
/// doesn't).
/// </summary>
public class WeaponItem : UIWeaponItem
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

	public Types WeaponType;
	public bool IsPremium;
	public float ThermalPower;

	public float RealThermalPower
	{
		get { return ThermalPower * GameSettings.S.FuelSecondsPerThermalPower; }
	}

	public static bool IsMeleeWeapon(Types weaponType)
	{
		return weaponType == Types.MELEE || weaponType == Types.Empty;
	}

	// The seconds the fire button cools down after an attack, and the durability an attack wears.
	public float AttackCooldown = 0.5f;
	public float WearPerAttack = 0.01f;

	// How far an attack reaches, and the health it takes off the mob it hits.
	public float Reach = 2f;
	public float Damage = 10f;
}
