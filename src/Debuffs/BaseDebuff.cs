namespace Debuffs
{
	/// <summary>
	/// A debuff on the player: its kind (debuffs of one type code share a button of the HUD),
	/// whether the HUD leaves it out, and how long it lasts (real seconds; 0 lasts until cleared).
	/// </summary>
	public class BaseDebuff
	{
		private readonly int typeCode;

		public bool IsHidden;
		public float Duration;

		// When the debuff ends (game time), set as it is applied; 0: never.
		public float EndTime;

		public BaseDebuff(int typeCode, float duration)
		{
			this.typeCode = typeCode;
			Duration = duration;
		}

		public int GetTypeCode()
		{
			return typeCode;
		}
	}
}
