/// <summary>
/// A remedy or food: used, it recovers EffectValue of what Effect names, then can't be used again
/// for CooldownTime seconds.
/// </summary>
public class RemedyItem : Item
{
	public Player.OptimalItemTypes Effect;
	public float EffectValue;
	public float CooldownTime;
}
