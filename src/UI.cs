/// <summary>
/// The game's UI helpers.
/// </summary>
public static class UI
{
}
