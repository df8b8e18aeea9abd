/// <summary>
/// The player's state in one game: data, statistics, inventory and slots, warehouse, tasks and
/// crafted items. GameClient holds the current one and saves it.
/// </summary>
public class Player
{
	public PlayerData PlayerData = new PlayerData();
}
