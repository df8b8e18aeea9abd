/// <summary>
/// The player's touch gestures on the game view; none is taken while AreGesturesBlocked is set.
/// </summary>
public static class FPSGestures
{
	public static bool AreGesturesBlocked;
}
