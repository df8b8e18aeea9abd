/// <summary>
/// The part of the day by the game's hour (DayController).
/// </summary>
public enum TimeOfTheDay
{
	Morning,
	Day,
	Evening,
	Night
}
