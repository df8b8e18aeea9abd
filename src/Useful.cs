/// <summary>
/// The game's helpers: files under the documents folder, device checks and transform helpers.
/// </summary>
public static class Useful
{
}
