namespace Debuffs
{
	/// <summary>
	/// The debuff of the radiation (virus) the player has taken; RadiationController applies and
	/// clears it and keeps the player's radiation state.
	/// </summary>
	public class RadiationDamage : BaseDebuff
	{
		public enum State
		{
			Clean,
			Radiated
		}

		public const int TypeCode = 0;

		public static State curRadationState = State.Clean;

		public RadiationDamage() : base(TypeCode, 0f)
		{
		}
	}
}
