/// <summary>
/// A character of the game who gives quests and speaks in their dialogs; its title is the locale's
/// "NPCs/(identifier)" string.
/// </summary>
public class NPCData
{
	public int ID;
	public string IconName;

	public string Title
	{
		get { return Locale.Instance.Get("NPCs/" + NPCIdentifiers.S.GetValue(ID)); }
	}
}
