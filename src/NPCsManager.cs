using System.Collections.Generic;

/// <summary>
/// The characters by ID, from the "NPCs" static data set.
/// </summary>
public class NPCsManager
{
	public static readonly NPCsManager S = new NPCsManager();

	private Dictionary<int, NPCData> npcs = new Dictionary<int, NPCData>();

	// Columns: ID, icon name.
	public void Load()
	{
		npcs.Clear();
		foreach (string[] row in StorageNames.ReadRows("NPCs"))
		{
			NPCData npc = new NPCData();
			npc.ID = int.Parse(row[0]);
			npc.IconName = row[1];
			npcs.Add(npc.ID, npc);
		}
	}

	// The character with the ID, or null.
	public NPCData this[int id]
	{
		get
		{
			NPCData npc;
			return npcs.TryGetValue(id, out npc) ? npc : null;
		}
	}
}
