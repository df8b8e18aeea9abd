using System.Collections.Generic;

/// <summary>
/// Marks a passage between zones of the map: on a map of indexed zones, the passage Index joins
/// zones Index and Index + 1; on other maps the level's one marker is Instance.
/// </summary>
public class ZonesPassageMarker : CachedMonoBehaviour
{
	private static readonly List<ZonesPassageMarker> markers = new List<ZonesPassageMarker>();

	public static ZonesPassageMarker Instance { get; private set; }

	public int Index;

	public static ZonesPassageMarker GetMarkerByIndex(int index)
	{
		return markers.Find(marker => marker.Index == index);
	}

	private void Awake()
	{
		Instance = this;
		markers.Add(this);
	}

	private void OnDestroy()
	{
		markers.Remove(this);
	}
}
