/// <summary>
/// Fuel for fires: ThermalPower is how much it burns, RealThermalPower that in seconds.
/// </summary>
public class FirewoodItem : Item
{
	public float ThermalPower;

	public float RealThermalPower
	{
		get { return ThermalPower * GameSettings.S.FuelSecondsPerThermalPower; }
	}
}
