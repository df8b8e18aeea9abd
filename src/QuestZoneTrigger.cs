using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A zone of the level that quests send the player to: a trigger collider that tells the player's
/// task manager when the player enters it, and knows whether the player is inside.
/// </summary>
public class QuestZoneTrigger : CachedMonoBehaviour
{
	private static readonly List<QuestZoneTrigger> zones = new List<QuestZoneTrigger>();

	public int ID;

	private bool bPlayerInside;

	public static QuestZoneTrigger GetZone(int id)
	{
		return zones.Find(zone => zone.ID == id);
	}

	public static bool HasPlayerEnteredZone(int id)
	{
		QuestZoneTrigger zone = GetZone(id);
		return zone != null && zone.bPlayerInside;
	}

	private void Awake()
	{
		zones.Add(this);
	}

	private void OnDestroy()
	{
		zones.Remove(this);
	}

	private void OnTriggerEnter(Collider other)
	{
		if (FPSPlayer.Instance != null && other.gameObject == FPSPlayer.Instance.CachedGameObject)
		{
			bPlayerInside = true;
			GameClient.player.tasksManager.OnQuestZoneEntered(ID);
		}
	}

	private void OnTriggerExit(Collider other)
	{
		if (FPSPlayer.Instance != null && other.gameObject == FPSPlayer.Instance.CachedGameObject)
			bPlayerInside = false;
	}
}
