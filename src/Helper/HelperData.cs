namespace Helper
{
	/// <summary>
	/// The comparisons a helper condition makes between the player's value and its own.
	/// </summary>
	public static class HelperData
	{
		public enum ComparisonTypes : byte
		{
			LESS,
			LESS_OR_EQUAL,
			EQUAL,
			NOT_EQUAL,
			GREATER_OR_EQUAL,
			GREATER
		}

		public static bool Compare( float actualValue, float value, ComparisonTypes comparisonType )
		{
			switch ( comparisonType )
			{
				case ComparisonTypes.LESS: return actualValue < value;
				case ComparisonTypes.LESS_OR_EQUAL: return actualValue <= value;
				case ComparisonTypes.EQUAL: return actualValue == value;
				case ComparisonTypes.NOT_EQUAL: return actualValue != value;
				case ComparisonTypes.GREATER_OR_EQUAL: return actualValue >= value;
				default: return actualValue > value;
			}
		}
	}
}
