using System.Collections.Generic;

/// <summary>
/// An object of the level shown by an icon on the map; one with a quest ID is that quest's
/// waypoint.
/// </summary>
public class MapIconObject : CachedMonoBehaviour
{
	public static readonly List<MapIconObject> AllIcons = new List<MapIconObject>();

	public int QuestID = -1;

	public static bool DoesQuestHaveAWaypoint(int questID)
	{
		return AllIcons.Exists(icon => icon.QuestID == questID);
	}

	private void Awake()
	{
		AllIcons.Add(this);
	}

	private void OnDestroy()
	{
		AllIcons.Remove(this);
	}
}
