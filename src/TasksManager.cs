using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// The player's quest tasks. A quest is generated from its descriptor, then taken; once its goal
/// is reached it is completed, and one with a completion zone is then delivered there. The HUD
/// reports a completed quest, then hands it in with CompleteQuestTask.
/// </summary>
public class TasksManager
{
	private byte version = 0;
	public List<QuestTaskData> QuestTasks = new List<QuestTaskData>();

	// A quest was completed (and delivered, when it has a completion zone).
	public Action<QuestTaskData> OnQuestTaskCompletion;
	// A completed quest must now be brought to its completion zone.
	public Action<QuestTaskData> OnQuestTaskDeliveryStart;

	// The quests offered to the player in this session.
	private HashSet<int> offeredQuestIDs = new HashSet<int>();

	// Called each frame: the next primary quest is taken, an active task whose completion time has
	// come is completed, and a taken task to find items counts them in the player's inventory.
	public void Tick()
	{
		// A player holding no primary quest takes the game mode's next one, which the HUD shows
		// with its dialogs and what it unlocks.
		if (takeNextPrimaryQuest(GlobalPlayerData.S.CurrentGameMode) && HUD.Instance != null)
			HUD.Instance.ProcessActiveTask(true);
		offerQuests();
		foreach (QuestTaskData task in QuestTasks)
		{
			if (task.State != BaseTaskData.States.ACTIVE)
				continue;
			if (task.CompletionTime > 0f && Time.time >= task.CompletionTime)
				completeTask(task);
			else if (task.IsTaken && task.Type == TaskTypes.FIND_ITEM)
				setAmount(task, GameClient.player.Inventory.GetTotalAmount(task.TargetID));
		}
	}

	/// <summary>
	/// A new quest from the descriptor, not taken yet.
	/// </summary>
	public QuestTaskData GenerateQuestTask(QuestTaskDescriptor descriptor)
	{
		QuestTaskData task = new QuestTaskData();
		task.ID = descriptor.ID;
		task.IsPrimaryQuest = descriptor.IsPrimaryQuest;
		QuestTasks.Add(task);
		// A contract is offered to the player through the HUD's night message.
		if (descriptor.IsGeneratedQuest && HUD.Instance != null)
			HUD.Instance.RegisterGeneratedQuestMessage(task);
		return task;
	}

	/// <summary>
	/// The player takes the quest generated from the descriptor, in the location loaded; a quest to
	/// hold out starts its time, and what the quest unlocks becomes available.
	/// </summary>
	public void ProcessCustomQuestTaking(QuestTaskDescriptor descriptor)
	{
		QuestTaskData task = QuestTasks.Find(t => t.ID == descriptor.ID && !t.IsTaken && t.State == BaseTaskData.States.ACTIVE);
		task.IsTaken = true;
		task.TakenLocationID = GameClient.player.LoadedLocationID;
		if (descriptor.TaskType == TaskTypes.HOLD_OUT)
			task.CompletionTime = Time.time + descriptor.TargetObjectsCount;
		if (descriptor.UnlockedActionType == QuestTaskDescriptor.UnlockedActionTypes.ALLOW_INVENTORY_ACCESS)
			GameClient.player.PlayerData.IsInventoryAvailable = true;
		else if (descriptor.UnlockedActionType == QuestTaskDescriptor.UnlockedActionTypes.ALLOW_THROWABLE_WEAPONS)
			GameClient.player.PlayerData.IsWeaponThrowingAvailable = true;
		if (descriptor.UnlockedActionType != QuestTaskDescriptor.UnlockedActionTypes.NONE && HUD.Instance != null)
			HUD.Instance.OnFunctionalityUnlock(descriptor.UnlockedActionType);
	}

	/// <summary>
	/// A player holding no primary quest takes the game mode's next one: the primary quest of the
	/// mode with the lowest ID that it has not had yet. Returns whether one was taken.
	/// </summary>
	private bool takeNextPrimaryQuest(GameModes gameMode)
	{
		if (QuestTasks.Exists(t => t.IsPrimaryQuest && t.IsTaken))
			return false;
		QuestTaskDescriptor next = null;
		foreach (QuestTaskDescriptor descriptor in QuestTasksSettings.S.Descriptors)
		{
			if (descriptor.IsPrimaryQuest && descriptor.GameMode == gameMode && !QuestTasks.Exists(t => t.ID == descriptor.ID) && (next == null || descriptor.ID < next.ID))
				next = descriptor;
		}
		if (next == null)
			return false;
		GenerateQuestTask(next);
		ProcessCustomQuestTaking(next);
		return true;
	}

	// In the second map's modes, each optional quest and contract of the mode that the player has
	// not taken is offered once a session through the HUD's messages: a contract is generated, to be
	// taken or declined in its window; an optional quest is taken from its message.
	private void offerQuests()
	{
		if (HUD.Instance == null || !GlobalPlayerData.S.IsSecondMapMode())
			return;
		foreach (QuestTaskDescriptor descriptor in QuestTasksSettings.S.Descriptors)
		{
			if (descriptor.IsPrimaryQuest || descriptor.GameMode != GlobalPlayerData.S.CurrentGameMode || offeredQuestIDs.Contains(descriptor.ID) || QuestTasks.Exists(t => t.ID == descriptor.ID && (t.IsTaken || t.State != BaseTaskData.States.ACTIVE)))
				continue;
			offeredQuestIDs.Add(descriptor.ID);
			if (descriptor.IsGeneratedQuest)
				HUD.Instance.RegisterGeneratedQuestMessage(QuestTasks.Find(t => t.ID == descriptor.ID) ?? GenerateQuestTask(descriptor));
			else
				HUD.Instance.RegisterSecondaryQuestMessage(descriptor);
		}
	}

	/// <summary>
	/// Hands in a completed quest: it is no longer taken. Once every tutorial quest of its mode is
	/// handed in, the tutorial is over.
	/// </summary>
	public void CompleteQuestTask(QuestTaskData task)
	{
		task.State = BaseTaskData.States.COMPLETED;
		task.IsTaken = false;
		QuestTaskDescriptor descriptor = task.Descriptor;
		if (!descriptor.IsTutorial)
			return;
		HashSet<int> handedIn = new HashSet<int>();
		foreach (QuestTaskData quest in QuestTasks)
		{
			if (!quest.IsTaken && quest.State == BaseTaskData.States.COMPLETED && quest.Descriptor.IsTutorial && quest.Descriptor.GameMode == descriptor.GameMode)
				handedIn.Add(quest.ID);
		}
		if (handedIn.Count == QuestTasksSettings.S.GetTutorialQuestsCount(descriptor.GameMode))
			GameClient.player.PlayerData.IsTutorialOver = true;
	}

	public void AbandonOptionalQuest(QuestTaskData task)
	{
		QuestTasks.Remove(task);
	}

	/// <summary>
	/// The player entered the quest zone: a taken quest to reach it is completed, and a completed
	/// quest to deliver there is delivered.
	/// </summary>
	public void OnQuestZoneEntered(int zoneID)
	{
		foreach (QuestTaskData task in QuestTasks)
		{
			if (!task.IsTaken)
				continue;
			if (task.State == BaseTaskData.States.ACTIVE && task.Type == TaskTypes.REACH_ZONE && task.TargetID == zoneID)
				setAmount(task, task.TargetObjectsCount);
			else if (task.State == BaseTaskData.States.COMPLETED && task.CompletionZoneID == zoneID && !task.IsDelivered)
				deliver(task);
		}
	}

	private void setAmount(QuestTaskData task, int amount)
	{
		amount = Math.Min(amount, task.TargetObjectsCount);
		if (amount == task.CurrentAmount)
			return;
		task.CurrentAmount = amount;
		if (amount == task.TargetObjectsCount)
			completeTask(task);
		else if (task.onProgressChanged != null)
			task.onProgressChanged();
	}

	// A quest with a completion zone the player is not in waits to be delivered there.
	private void completeTask(QuestTaskData task)
	{
		task.State = BaseTaskData.States.COMPLETED;
		if (task.onProgressChanged != null)
			task.onProgressChanged();
		if (task.CompletionZoneID < 0)
		{
			if (OnQuestTaskCompletion != null)
				OnQuestTaskCompletion(task);
		}
		else if (QuestZoneTrigger.HasPlayerEnteredZone(task.CompletionZoneID))
			deliver(task);
		else if (OnQuestTaskDeliveryStart != null)
			OnQuestTaskDeliveryStart(task);
	}

	private void deliver(QuestTaskData task)
	{
		task.IsDelivered = true;
		if (OnQuestTaskCompletion != null)
			OnQuestTaskCompletion(task);
	}

	public void Save(BinaryWriter writer)
	{
		writer.Write(version);
		Useful.SaveList(writer, QuestTasks);
	}

	public void Load(BinaryReader reader)
	{
		byte _version = reader.ReadByte();
		Useful.LoadList(reader, QuestTasks);
	}
}
