/// <summary>
/// The kind of the current map, in the order of the map IDs (MapIdentifiers).
/// </summary>
public enum MapTypes
{
	DEFAULT_MAP,
	PRIMARY,
	SECONDARY
}
