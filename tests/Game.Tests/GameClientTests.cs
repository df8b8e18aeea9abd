/*
 * Tests the game session from launch through saving, loading, checkpoints and recovery from
 * damaged saves. GAME_DOCUMENTS points the game at a temporary folder made per test instance. The
 * constructor clears the statics that would carry over between tests: level contents, game mode,
 * learned skills and FPSPlayer's report flags. Results are read back from files under STORY, from
 * the report flags and from what a restarted session loads.
 */
using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

// The game session as the launcher starts it; each test has its own documents folder.
public class GameClientTests : EngineTest
{
	readonly string documents = Path.Combine(Path.GetTempPath(), "game-client-tests-" + Guid.NewGuid().ToString("N"));

	public GameClientTests()
	{
		Environment.SetEnvironmentVariable("GAME_DOCUMENTS", documents);
		Application.LevelContents = null;
		GlobalPlayerData.S.CurrentGameMode = GameModes.NONE;
		GlobalPlayerData.S.LearnedSkillIDs.Clear();
		ClearReports();
	}

	static void ClearReports()
	{
		// Every public static field of FPSPlayer gets false; SetValue throws if any of them is not
		// a bool.
		foreach (FieldInfo report in typeof(FPSPlayer).GetFields(BindingFlags.Public | BindingFlags.Static))
			report.SetValue(null, false);
	}

	// The first scene's launcher, then a frame; Engine.Reset before it plays a restart.
	static Player Start()
	{
		new GameObject("GameLauncher").AddComponent<GameLauncher>();
		Engine.Frame();
		return GameClient.player;
	}

	string Story(string file) { return Path.Combine(documents, "STORY", file); }

	[Fact]
	public void NewPlayerIsSavedOnQuitAndLoadedOnTheNextStart()
	{
		// With skill 1 learned, max health is expected to be 110 both on the first start and after
		// the reload.
		GlobalPlayerData.S.LearnedSkillIDs.Add(1);
		Player player = Start();
		Assert.False(player.PlayerData.HasSavedData);
		Assert.Equal(110f, player.PlayerData.MaxHealth);
		Assert.True(((BackpackItem)player.Inventory.GetItemsByType(Item.Types.BACKPACK)[0]).IsDefault);
		Assert.False(player.PlayerData.IsTutorialOver);
		player.Account.SoftCurrency = 42;
		FPSPlayer.Instance.hitPoints = 37f;
		int seed = MasterSpawner.S.SpawnSeed;
		Engine.Broadcast("OnApplicationQuit");
		Assert.True(File.Exists(Story("spawn.bin")));

		Engine.Reset();
		player = Start();
		Assert.True(player.PlayerData.HasSavedData);
		Assert.Equal(42, player.Account.SoftCurrency);
		Assert.Equal(37f, FPSPlayer.Instance.hitPoints);
		Assert.Equal(110f, player.PlayerData.MaxHealth);
		Assert.Equal(seed, MasterSpawner.S.SpawnSeed);
		// A scene's own game client beside the running one goes, and leaves its session alone.
		GameClient client = GameClient.S;
		new GameObject("GameClient").AddComponent<GameClient>();
		Engine.Frame();
		Assert.Same(client, GameClient.S);
		Assert.Same(player, GameClient.player);
		Item backpack = Assert.Single(player.Inventory.GetItemsByType(Item.Types.BACKPACK));
		// Put in slot 1 and then removed from the inventory, the backpack is expected back at
		// SlotID 0.
		player.InventorySlots.InsertItem(backpack, 1, false);
		player.Inventory.RemoveItem(backpack);
		Assert.Equal(0, backpack.SlotID);
	}

	[Fact]
	public void NoSaveWhileTheLauncherIsPresentAndADeadPlayerIsNeverSavedAsDead()
	{
		new GameObject("GameLauncher").AddComponent<GameLauncher>();
		GameClient.S.saveData();
		Assert.False(File.Exists(Story("account.bin")));
		Engine.Frame();

		// At 0 hit points the checkpoint is refused with a log line. A plain save still goes
		// through, and it stores 100 in place of the 5 set just before.
		FPSPlayer fps = new GameObject("Player").AddComponent<FPSPlayer>();
		fps.hitPoints = 0f;
		GameClient.player.PlayerData.SavedHitPoints = 5f;
		GameClient.S.SaveCheckpoint(false);
		Assert.False(File.Exists(Story("CHECKPOINT/account.bin")));
		Assert.Contains(Engine.Log, (line) => line.Contains("Checkpoint can't be saved when player is dead"));
		GameClient.S.saveData();
		Assert.True(File.Exists(Story("account.bin")));
		Assert.Equal(100f, GameClient.player.PlayerData.SavedHitPoints);

		fps.hitPoints = 50f;
		GameClient.S.SaveCheckpoint(false);
		Assert.True(File.Exists(Story("CHECKPOINT/account.bin")));
		Assert.Equal(50f, GameClient.player.PlayerData.SavedHitPoints);
	}

	[Fact]
	public void DamagedSaveComesBackFromItsCheckpointElseItIsRemoved()
	{
		// The checkpoint holds currency 7 and task 1. The later save holds 9 and then has its last
		// byte flipped by XOR with 0xFF.
		Player player = Start();
		player.Account.HardCurrency = 7;
		GameClient.S.SaveCheckpoint(false);
		Assert.Equal(1, GlobalPlayerData.S.Story1ModeCheckpointActiveTaskID);
		player.Account.HardCurrency = 9;
		GameClient.S.saveData();
		byte[] save = File.ReadAllBytes(Story("account.bin"));
		save[save.Length - 1] ^= 0xFF;
		File.WriteAllBytes(Story("account.bin"), save);

		Engine.Reset();
		player = Start();
		Assert.True(FPSPlayer.ReportCorruptedSave && FPSPlayer.ReportCorruptedSaveCheckpointRecovery);
		Assert.Equal(7, player.Account.HardCurrency);
		Assert.Equal(1, player.tasksManager.QuestTasks[0].ID);

		// A save of another version is removed with its checkpoint.
		save = File.ReadAllBytes(Story("account.bin"));
		// Byte 0 becomes 2, which the load reports as a version mismatch. The whole STORY folder
		// goes, the checkpoint task ID is reset to -1 and currency starts at 0.
		save[0] = 2;
		File.WriteAllBytes(Story("account.bin"), save);
		Engine.Reset();
		ClearReports();
		player = Start();
		Assert.True(FPSPlayer.ReportSaveVersionsMismatch);
		Assert.False(Directory.Exists(Path.Combine(documents, "STORY")));
		Assert.Equal(-1, GlobalPlayerData.S.Story1ModeCheckpointActiveTaskID);
		Assert.Equal(0, player.Account.HardCurrency);

		// Damaged with no checkpoint: removed, and a fresh player starts, in a new process.
		player.Account.HardCurrency = 9;
		GameClient.S.saveData();
		// Five bytes that start with 1 are reported as damaged. With no checkpoint left there is
		// no recovery, and the file is removed.
		File.WriteAllBytes(Story("account.bin"), new byte[] { 1, 0, 0, 0, 5 });
		Engine.Reset();
		ClearReports();
		MiniMapWindow.FOWTexture = null;
		player = Start();
		Assert.True(FPSPlayer.ReportCorruptedSave);
		Assert.False(FPSPlayer.ReportCorruptedSaveCheckpointRecovery);
		Assert.False(File.Exists(Story("account.bin")));
		Assert.Equal(0, player.Account.HardCurrency);

		// The fresh player's save has its spawner again, which the next start loads.
		GameClient.S.saveData();
		Engine.Reset();
		ClearReports();
		Start();
		Assert.False(FPSPlayer.ReportCorruptedSpawnerSave);
	}

	[Fact]
	public void FogOfWarIsWrittenOnlyForZonesEnteredSinceTheLastSave()
	{
		// The player starts at the middle of map 0, on the northern zone's edge, then walks into the
		// southern zone's middle.
		Start();
		GameClient.S.saveData();
		Assert.False(File.Exists(Story("fogOfWar_1.bin")));
		// Only the zone the player stands in at the first save, fogOfWar_2, is written.
		byte[] northFog = File.ReadAllBytes(Story("fogOfWar_2.bin"));
		FPSPlayer.Instance.transform.position = new Vector3(0f, 0f, -250f);
		Engine.Frame();
		GameClient.S.saveData();
		Assert.True(File.Exists(Story("fogOfWar_1.bin")));
		// After the walk to z -250, the southern zone's file appears while the northern one keeps
		// its bytes.
		Assert.Equal(northFog, File.ReadAllBytes(Story("fogOfWar_2.bin")));

		Engine.Reset();
		Start();
		// The indexes fit a 64-wide grid read row by row. Row 32, column 32 is the middle and
		// holds 0, while the corner and the cell eight to the right of the middle hold 255.
		Assert.Equal(0, MiniMapWindow.FOWTexturesColors[0][32 * 64 + 32]);
		Assert.Equal(255, MiniMapWindow.FOWTexturesColors[0][0]);
		Assert.Equal(255, MiniMapWindow.FOWTexturesColors[0][32 * 64 + 40]);
	}

	[Fact]
	public void SessionTicksAndTheSaveLoadTestReloadsTheLevelEachIteration()
	{
		int loads = 0;
		Application.LevelContents = (level) => { loads++; new GameObject("GameLauncher").AddComponent<GameLauncher>(); };
		Player player = Start();
		// Sixty frames remove an ammo item that expired a day ago and complete a task whose
		// completion time is 0.5.
		Item expired = Item.Create(Item.Types.AMMO, 5, 1);
		expired.Expires = true;
		expired.ExpirationTime = DateTime.UtcNow.AddDays(-1);
		player.Inventory.AddItem(expired);
		QuestTaskData task = new QuestTaskData { ID = 1, CompletionTime = 0.5f };
		player.tasksManager.QuestTasks.Add(task);
		Engine.RunFrames(60);
		Assert.Empty(player.Inventory.GetItemsByType(Item.Types.AMMO));
		Assert.Equal(BaseTaskData.States.COMPLETED, task.State);

		// Asked for 3 iterations, the test writes the save at once, then the level reloads three
		// times within 1000 frames. The new player still has the completed task at index 1.
		GameClient.S.StartSaveLoadTest(3);
		Assert.True(File.Exists(Story("account.bin")));
		Engine.RunFrames(1000);
		Assert.Equal(3, loads);
		Assert.NotSame(player, GameClient.player);
		Assert.Equal(BaseTaskData.States.COMPLETED, GameClient.player.tasksManager.QuestTasks[1].State);

		bool isReset = false;
		GameClient client = GameClient.S;
		client.CompleteReset(() => isReset = true);
		Engine.Frame();
		Assert.True(isReset);
		Assert.True(client == null);
	}

	[Fact]
	public void StaticDataComesFromTheCacheWhichTheShippedDataSeeds()
	{
		string cache = Path.Combine(documents, "Data");
		Directory.CreateDirectory(cache);
		File.WriteAllText(Path.Combine(cache, "Maps.bytes"), "0\tWEST\t0\t0\t1\t1\n0\tEAST\t1\t0\t1\t1\n0\tNORTH\t0\t1\t2\t1\n");
		Start();
		// The cached Maps.bytes is what loads: map 0 gets the three rows, map 1 none, and three
		// fog textures are made.
		Assert.Equal(3, MapDataManager.S.GetData(0).Count);
		Assert.Null(MapDataManager.S.GetData(1));
		Assert.Equal(3, MiniMapWindow.FOWTexturesColors.Length);
		Assert.Equal(1, LocationsManager.S.FindLocationData("purgatory").ID);
		// Locations.bytes, absent from the cache, is copied there byte for byte from the shipped
		// Data folder, while the Maps.bytes already there is kept.
		Assert.Equal(File.ReadAllBytes(Path.Combine(AppContext.BaseDirectory, "Data", "Locations.bytes")), File.ReadAllBytes(Path.Combine(cache, "Locations.bytes")));
		Assert.StartsWith("0\tWEST", File.ReadAllText(Path.Combine(cache, "Maps.bytes")));
	}
}
