/// <summary>
/// The outcome of one attempt to pull the catch out: caught, missed with attempts left, or lost.
/// </summary>
public enum FishCatchResults
{
	CAUGHT_FISH,
	FAILED_ATTEMPT,
	FISHING_FAILED
}
