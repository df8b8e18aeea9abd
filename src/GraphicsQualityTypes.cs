/// <summary>
/// The graphics quality steps of the settings, lowest first; saved as a byte.
/// </summary>
public enum GraphicsQualityTypes : byte
{
	VERY_LOW,
	LOW,
	MEDIUM,
	HIGH
}
