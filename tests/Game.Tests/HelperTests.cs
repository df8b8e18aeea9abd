/*
 * Checks the tutorial helper: which player states queue a message, how the queue survives a save,
 * and how single conditions compare their values. The constructor starts a fresh game for every
 * test and keeps its Player and FPSPlayer. Conditions built by Make have no owning group and are
 * asked directly through IsSatisfied.
 */
using System;
using System.IO;
using System.Reflection;
using Helper;
using UnityEngine;
using Xunit;

// The tutorial helper's conditions on a player state set up here, in a game the launcher starts.
public class HelperTests : EngineTest
{
	readonly Player player;
	readonly FPSPlayer fpsPlayer;

	public HelperTests()
	{
		HUDTests.StartGame();
		player = GameClient.player;
		fpsPlayer = FPSPlayer.Instance;
	}

	/// <summary>
	/// Creates a condition of the given type, casts it to T and sets its comparison and value; a
	/// type whose condition is not a T fails the cast.
	/// </summary>
	static T Make<T>(ConditionTypes type, HelperData.ComparisonTypes comparison, float value) where T : ValueComparisonCondition
	{
		T condition = (T)Condition.Create(null, type);
		condition.ComparisonType = comparison;
		condition.Value = value;
		return condition;
	}

	[Fact]
	public void HelperQueuesEachMessageOnceItsConditionsHoldAndKeepsItsState()
	{
		Assert.Equal(0, HelperSystem.S.QueuedMessagesCount);

		// Each change meets the conditions of one more helper message, so the queue grows by
		// exactly one per step.
		Action[] changes =
		{
			() => player.PlayerData.Satiation = 20f,
			() => player.PlayerStatistics.TotalViralInfectionsCount = 1,
			() => player.PlayerStatistics.TotalTeleportationsCount = 2,
			() => player.PlayerData.Level = 2f,
			() => player.PlayerData.Morale = 10f,
			() => fpsPlayer.WaterDepth = 2f,
			() => fpsPlayer.IsRevived = true,
			() => player.tasksManager.QuestTasks.Add(new QuestTaskData { ID = 1 }),
			() => player.PlayerStatistics.PickedItems[31] = 1,
			() => player.PlayerStatistics.PickedWeapons[2] = 1,
			() => player.PlayerStatistics.PickedWeapons[1] = 1,
			() => Spawn<WaterFreeZoneTrigger>("acid", new Vector3(3f, 0f, 0f)).ZoneType = WaterFreeZoneTrigger.ZoneTypes.ACID,
			() =>
			{
				Anomalies.RandomAnomaly anomaly = SpawnZone<Anomalies.RandomAnomaly>("anomaly", new Vector3(0f, 0f, 10f));
				anomaly.ID = 1;
				Enter(anomaly);
			},
		};
		for (int i = 0; i < changes.Length; i++)
		{
			changes[i]();
			// Two frames give the helper time to check its conditions.
			Engine.RunFrames(2);
			Assert.Equal(i + 1, HelperSystem.S.QueuedMessagesCount);
		}

		// The group still to come is saved with the queue and comes back in the next scene.
		fpsPlayer.SaveHelperData();
		Engine.Reset();
		HelperSystem.S.Reset();
		HUDTests.StartGame();
		Assert.Equal(changes.Length, HelperSystem.S.QueuedMessagesCount);
		// Health 20 queues a fourteenth message.
		FPSPlayer.Instance.hitPoints = 20f;
		Engine.Frame();
		Assert.Equal(changes.Length + 1, HelperSystem.S.QueuedMessagesCount);

		// The messages wait for the story's first boxes to close, then come in turn in the info box.
		string[] shown = { "[80CCFF]You[-]: I will see what I can find.", "Find three cans of food; keep away from the stalkers.", "You are hungry: eat something.", "You are infected: find a cure for the virus." };
		// The first two texts are the story's boxes; the hunger and infection messages then each
		// take one off the 14 in the queue, leaving 12.
		foreach (string text in shown)
		{
			UICamera.Click(UIInfoBox.Instance.ActionButton.gameObject);
			Engine.RunFrames(30);
			Assert.Equal(text, UIInfoBox.Instance.MessageLabel.text);
		}
		Assert.Equal(changes.Length - 1, HelperSystem.S.QueuedMessagesCount);
		// The last message shown is written to the player's log under its key.
		Assert.Equal("UI/Helper/ViralInfection", GameClient.player.PlayerData.LogEntries[^1].Key);
	}

	[Fact]
	public void EveryConditionClonesSavesAndLoadsItsOwnFields()
	{
		foreach (ConditionTypes type in Enum.GetValues(typeof(ConditionTypes)))
		{
			Condition condition = Condition.Create(null, type);
			FieldInfo[] fields = condition.GetType().GetFields();
			foreach (FieldInfo field in fields)
			{
				// Every writable field gets 3 converted to its type, or enum value 2, so no field
				// keeps its default.
				if (!field.IsInitOnly)
					field.SetValue(condition, field.FieldType.IsEnum ? Enum.ToObject(field.FieldType, 2) : Convert.ChangeType(3, field.FieldType));
			}
			HelperConditionsGroup group = new HelperConditionsGroup();
			// Cloning into a new group lets the clone's Owner be checked against that group.
			Condition clone = condition.Clone(group);
			MemoryStream stream = new MemoryStream();
			condition.Save(new BinaryWriter(stream));
			stream.Position = 0;
			Condition loaded = Condition.Create(null, type);
			loaded.Load(new BinaryReader(stream));
			// The reader must end exactly where the writer ended, so Save and Load agree on the
			// fields and their order.
			Assert.Equal(stream.Length, stream.Position);
			Assert.Same(group, clone.Owner);
			foreach (FieldInfo field in fields)
			{
				object value = field.GetValue(condition);
				// Each writable field on the original is reset after it is read, so a clone or
				// loaded copy that shares state with the original fails. The readonly owner group
				// is skipped because the clone belongs to the new group.
				if (!field.IsInitOnly)
					field.SetValue(condition, Activator.CreateInstance(field.FieldType));
				else if (field.FieldType == typeof(HelperConditionsGroup))
					continue;
				Assert.Equal(value, field.GetValue(clone));
				Assert.Equal(value, field.GetValue(loaded));
			}
		}
	}

	[Fact]
	public void AnyIDAsksWhetherAnythingWasPickedUsedOrTakenAndSkipsTheComparison()
	{
		var picked = Make<PickedItemsCondition>(ConditionTypes.PICKED_ITEMS, HelperData.ComparisonTypes.EQUAL, 0f);
		var used = Make<UsedItemsCondition>(ConditionTypes.USED_ITEMS, HelperData.ComparisonTypes.EQUAL, 0f);
		// ID -1 asks about any item. With nothing picked or used, both conditions fail; after one
		// pick and one use of item 5 both hold, although the value asked for is 0.
		picked.ID = used.ID = -1;
		Assert.False(picked.IsSatisfied());
		Assert.False(used.IsSatisfied());
		player.PlayerStatistics.PickedItems[5] = 1;
		player.PlayerStatistics.UsedItems[5] = 1;
		Assert.True(picked.IsSatisfied());
		Assert.True(used.IsSatisfied());

		var taken = Make<TakenQuestGiverQuestCountCondition>(ConditionTypes.TAKEN_QUEST_GIVER_QUESTS_COUNT, HelperData.ComparisonTypes.EQUAL, 1f);
		taken.ID = -1;
		taken.AllowPrimaryQuests = true;
		// Quest 2 is primary and quest 99 is not.
		player.tasksManager.QuestTasks.Add(new QuestTaskData { ID = 2, IsPrimaryQuest = true });
		player.tasksManager.QuestTasks.Add(new QuestTaskData { ID = 99 });
		// With any ID the taken condition does not hold. Naming quest 2 makes it hold, and
		// disallowing primary quests turns it off again.
		Assert.False(taken.IsSatisfied());
		taken.ID = 2;
		Assert.True(taken.IsSatisfied());
		taken.AllowPrimaryQuests = false;
		Assert.False(taken.IsSatisfied());
	}

	[Fact]
	public void AmmoOfAnyWeaponTypeNeedsOneStackAndOfOneTypeSumsItsStacks()
	{
		// With no weapon type set, the condition asks for any ammo; the pistol condition asks for
		// 15 rounds of pistol ammo.
		var any = Make<PlayerAmmoCondition>(ConditionTypes.PLAYER_AMMO, HelperData.ComparisonTypes.EQUAL, 0f);
		var pistol = Make<PlayerAmmoCondition>(ConditionTypes.PLAYER_AMMO, HelperData.ComparisonTypes.EQUAL, 15f);
		pistol.WeaponType = WeaponItem.Types.PISTOL;
		// A stack of 0 rounds does not count as ammo.
		player.Inventory.AddItem(Item.Create(Item.Types.AMMO, 20, 0));
		Assert.False(any.IsSatisfied());
		foreach (int amount in new[] { 5, 10 })
		{
			Item ammo = Item.Create(Item.Types.AMMO, 20, amount);
			ammo.SubType = (int)WeaponItem.Types.PISTOL;
			player.Inventory.AddItem(ammo);
		}
		Item rifleAmmo = Item.Create(Item.Types.AMMO, 21, 7);
		rifleAmmo.SubType = (int)WeaponItem.Types.RIFLE;
		player.Inventory.AddItem(rifleAmmo);
		// The pistol stacks of 5 and 10 sum to 15, the value asked for; the 7 rifle rounds are not
		// added.
		Assert.True(any.IsSatisfied());
		Assert.True(pistol.IsSatisfied());
	}

	[Fact]
	public void HealthInPercentsOfMaxHealthAndPuddleDistanceWithNoPuddle()
	{
		fpsPlayer.hitPoints = 40f;
		player.PlayerData.MaxHealth = 200f;
		var health = Make<PlayerHealthCondition>(ConditionTypes.PLAYER_HEALTH, HelperData.ComparisonTypes.LESS, 25f);
		var level = Make<PlayerLevelCondition>(ConditionTypes.PLAYER_LEVEL, HelperData.ComparisonTypes.LESS, 1.5f);
		// Compared plainly, 40 is not below 25; in percent mode 40 of 200 is 20%, which is below
		// 25.
		Assert.False(health.IsSatisfied());
		health.IsPercentsMode = level.IsPercentsMode = true;
		Assert.True(health.IsSatisfied());
		Assert.True(level.IsSatisfied());

		var puddle = Make<PuddleVisibilityCondition>(ConditionTypes.PUDDLE_VISIBILITY, HelperData.ComparisonTypes.GREATER, 5f);
		// With no puddle, a distance greater than 5 does not hold, and the acid zone does not
		// count as a puddle.
		Assert.False(puddle.IsSatisfied());
		Spawn<WaterFreeZoneTrigger>("acid", new Vector3(3f, 0f, 0f)).ZoneType = WaterFreeZoneTrigger.ZoneTypes.ACID;
		Assert.False(puddle.IsSatisfied());
		// The water zone 6 units away gives a distance of 6: greater than 5 holds and less than 5
		// does not.
		Spawn<WaterFreeZoneTrigger>("water", new Vector3(0f, 0f, 6f));
		Assert.True(puddle.IsSatisfied());
		puddle.ComparisonType = HelperData.ComparisonTypes.LESS;
		Assert.False(puddle.IsSatisfied());
	}
}
