/// <summary>
/// The kind of a blackout of the screen: a plain one, or the green one of the virus.
/// </summary>
public enum BlackoutTypes
{
	DEFAULT,
	VIRUS
}
