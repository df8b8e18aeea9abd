/// <summary>
/// What bites at a fishing spot.
/// </summary>
public enum FishTypes
{
	SMALL,
	LARGE,
	POISONOUS,
	WEED
}
