/*
 * Runs the game's session as a Unity component: it holds the one live instance and a static
 * player, loads the saved state when it wakes, and writes it back on a timer, on pause, on quit
 * and at checkpoints. Awake registers the first instance and calls LoadAllData, which reads
 * account.bin, then spawn.bin and the per-zone fog-of-war files from a folder named after the game
 * mode or adventure map. When the save is bad it falls back to a checkpoint or a fresh player.
 * Each writer must emit fields in exactly the order its matching reader consumes them. Static
 * fields outlive any instance, so OnDestroy clears them and the next access builds a fresh client
 * and player.
 */
using System;
using System.IO;
using System.Collections.Generic;
using UnityEngine;
using Google2u;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using Object = UnityEngine.Object;

public class GameClient : MonoBehaviour
{
	public static bool IsGameCenterAvailable { get; private set; }
	public const string BaseMapName = "purgatory";
	
	public const string GameCenterLeaderboardID = "YOUR_GAME_CENTER_LEADERBOARD_ID";
	public const string GooglePlayGamesLeaderboardID = "YOUR_GOOGLE_PLAY_GAMES_LEADERBOARD_ID";

	/// <summary>
	/// Empty means not yet fetched; OUDID asks the native plugin again on every read for as long as
	/// the value stays empty.
	/// </summary>
	public static string _OUDID = string.Empty;
	public static string OUDID
	{
		get {
			if (_OUDID == "")
				SetUpUDID();
			return _OUDID;	
		}
	}
	
	public static bool IsFogOfWarLoadingAllowed = true;
	
	private float LoadTime;
	private static int ReloadIterations = 0;
	private static bool WasInstantiated = false;
	private bool isReconnectPending;
	public bool UsesServer;
	private bool isAcceptingAutoTimeSyncs = true;
	public int CurrentLocationID;
	public bool IsAtBase;

	public byte SceneStartTime;

	/// <summary>
	/// One-mebibyte (1024 × 1024 bytes) scratch buffer shared by every fog-of-war save to hold
	/// compressed texture bytes.
	/// </summary>
	private static byte[] tempMapBuffer = new byte[1048576];
	private static bool bInitializedGameCenter = false;

	public static bool CouldCheckGenuine = true;
	public static bool IsGenuine = true;
	
	public float ItemsFlushTime = 3;
	/// <summary>
	/// Real seconds between points refreshes in Update; 600 gives one refresh every ten minutes.
	/// </summary>
	public float PointsRefreshTime = 600;//IAP Points

	/// <summary>
	/// Real-time moment of the next expired-item sweep; starting at zero makes the first Update
	/// sweep at once.
	/// </summary>
	private float expiredItemsCheckTime;
	
	/// <summary>
	/// Measured in game time (Time.time), unlike the real-time timers around it.
	/// </summary>
	private float nextSaveTime;
	/// <summary>
	/// Zone index for the fog-of-war reader and writer, which receive only a stream as argument;
	/// set it before each LoadFile or SaveFile call that uses them.
	/// </summary>
	private int currentMapIndex;
	private byte FOW_version;
	private float NextPointsRefreshTime;//IAP Points
	
	/// <summary>
	/// Set by CompleteReset, run once from OnDestroy, then cleared.
	/// </summary>
	private Action OnDestroyCallback;

	/// <summary>
	/// Pending asset unload started on pause; while it is set, further pauses don't save again, and
	/// Update runs a collection once it is done.
	/// </summary>
	private AsyncOperation assetsUnloadingOperation;

	public bool IsOfflineMode()
	{
		return true;
	}

	#region publicStatic
	private static GameClient _S = null;
	public static GameClient S
	{
		get
		{
			// Adding the component runs its Awake at once, which assigns _S because no other
			// instance exists, so the getter returns the new client rather than null.
			if (_S == null)
			{
				_S = FindObjectOfType<GameClient>();
				if (_S == null)
				{
					GameObject client = new GameObject("GameClient");
					client.AddComponent<GameClient>();
				}
				WasInstantiated = true;
			}
			return _S;
		}
		private set{_S=value;}
	}

	private static Player _player = new Player();
	private static byte _HasPlayer = 0;
	public static Player player
	{
		get
		{
			// WasInstantiated stops repeated lookups; OnDestroy clears it, so the next read after
			// a reset builds a new client before returning the player.
			if (_S == null && !WasInstantiated)
			{
				_S = FindObjectOfType<GameClient>();
				if (_S == null)
				{
					GameObject client = new GameObject("GameClient");
					client.AddComponent<GameClient>();
				}
				WasInstantiated = true;
			}
			return _player;
		}
		set { _player = value; }
	}
	
	/// <summary>
	/// Awake counts every instance, duplicates included; OnDestroy on the registered instance
	/// resets the count to zero.
	/// </summary>
	public static bool HasPlayer { get { return _HasPlayer > 0; } }
	#endregion

	#region public
	public static readonly byte[] Salt = new byte[128];

	public static AccountData Account { get { return player.Account; } set { player.Account = value; } }
	#endregion

	#region Async scene loading
	#region Private Vars
	Action<float> onProgressBar;
	Action onLoadedAction;
	AsyncOperation currentLoadOperation = null;
	#endregion

	/// <summary>
	/// Starts loading sceneName in the background and keeps onLoadedAction for OnLevelWasLoaded; a
	/// second call before the first finishes replaces both callbacks.
	/// </summary>
	public void AdequateAsyncLevelLoad(string sceneName, Action<float> onProgressBar = null, Action onLoadedAction = null)
	{
		this.onProgressBar = onProgressBar;

		this.onLoadedAction = onLoadedAction;
		currentLoadOperation = Application.LoadLevelAsync(sceneName);
	}

	void OnLevelWasLoaded(int lvl)
	{
		// Only a load started through AdequateAsyncLevelLoad fires the callback, and clearing it
		// afterwards makes it run once.
		if (currentLoadOperation != null)
		{
			currentLoadOperation = null;
			if (onLoadedAction != null)
			{
				onLoadedAction();
				onLoadedAction = null;
			}
		}
	}
	#endregion

	/// <summary>
	/// Called on S, this destroys the registered client's object so that its OnDestroy wipes the
	/// static state and then runs the callback; with no registered client the callback runs at
	/// once.
	/// </summary>
	public void CompleteReset(Action OnDestroyCallback)
	{
		GameObject parentGameObject = _S != null ? _S.gameObject : null;
		this.OnDestroyCallback = OnDestroyCallback;
		
		if (parentGameObject != null)
			Destroy(parentGameObject);
		else if (OnDestroyCallback != null)
			OnDestroyCallback();
	}
	
	void OnDestroy()
	{
		// A second instance, destroyed at its wake, leaves the first one's state alone.
		if (_S != this)
			return;
		// Every piece of static state is reset here so that the next access to S or player starts
		// from scratch.
		GridStreaming.Reset();
		SpawnRandomizerServer.ClearAll();
		
		_HasPlayer = 0;
		_S = null;
		_player.DropSpecialObjects();
		_player = new Player();
		
		WasInstantiated = false;

		if (OnDestroyCallback != null)
		{
			OnDestroyCallback();
			OnDestroyCallback = null;
		}
	}

	private static void SetUpUDID()
	{
		_OUDID = NativePlugin.GetOpenUDID();
	}

	public void LoadAllData()
	{
		string currentLevel = Application.loadedLevelName;
		IsAtBase = currentLevel.Equals(BaseMapName);
		// A CurrentLocationID of -1 marks a scene that has no location data.
		LocationData locData = LocationsManager.S.FindLocationData(currentLevel);
		if (locData != null)
		{
			CurrentLocationID = locData.ID;
		}
		else
			CurrentLocationID = -1;
		
		// Static data is cached in a Data folder inside the native documents directory.
		string path = Path.Combine(NativePlugin.GetDocumentsDirectory(), "Data");
		StaticDataManager.S.Load(path);

		if (GlobalPlayerData.S.CurrentGameMode == GameModes.NONE)
		{
			//adding some protection against missing data
			GlobalPlayerData.S.CurrentGameMode = GameModes.STORY;
		}

		// Save folder: the adventure map's identifier in ADVENTURE mode, otherwise the mode's
		// name, such as STORY; checkpoints sit in its CHECKPOINT subfolder.
		string storyMissionFolderName = GlobalPlayerData.S.CurrentGameMode == GameModes.ADVENTURE ? MapIdentifiers.S.GetValue(GlobalPlayerData.S.CurrentMapID) : GlobalPlayerData.S.CurrentGameMode.ToString();
		
		NewStringSaver.StartOperations();//This is neccessary in order to read old saves. This technically changes saves to new string encryption. But as our entire save process takes seonds this should be fine
		ObsoleteStringSaver.StartOperations();
		
		// LoadMajorData is the reader callback; the result tells whether the save was read,
		// corrupt or written by another version.
		DeserializationResults playerDataLoad = Useful.LoadFile(storyMissionFolderName + "/account.bin", LoadMajorData);
		
		NewStringSaver.EndOperations();
		ObsoleteStringSaver.EndOperations();

		if (playerDataLoad == DeserializationResults.CRITICAL_FAILURE) // CRITICAL_FAILURE indicates corrupted saved data
		{
			if (_player != null)
			{
				_player.DropSpecialObjects();
			}
			
			if (DayController.S != null)
			{
				DayController.S.ResetStartTime();	
			}
			
			//This must be reset after drop special objects, because drop special objects calls for player to drop all items
			_player = new Player();
			
			// Update checks these static flags to stop a running save/load test.
			FPSPlayer.ReportCorruptedSave = true;

			// Only story modes keep checkpoints. A restored checkpoint is reloaded inside the same
			// string-saver brackets; if that load also fails, the save is removed and a fresh
			// player is used.
			if (GlobalPlayerData.S.IsStoryMode() && Useful.RestoreSaveFromCheckpoint(GlobalPlayerData.S.CurrentGameMode, GlobalPlayerData.S.CurrentMapID))
			{
				NewStringSaver.StartOperations();
				ObsoleteStringSaver.StartOperations();

				playerDataLoad = Useful.LoadFile(storyMissionFolderName + "/account.bin", LoadMajorData);

				NewStringSaver.EndOperations();
				ObsoleteStringSaver.EndOperations();

				if (playerDataLoad == DeserializationResults.SUCCESS)
				{
					FPSPlayer.ReportCorruptedSaveCheckpointRecovery = true;
				}
				else
				{
					processCorruptedPlayerDataLoading(GlobalPlayerData.S.CurrentGameMode, GlobalPlayerData.S.CurrentMapID);
					_player = new Player();
				}
			}
			else
			{
				processCorruptedPlayerDataLoading(GlobalPlayerData.S.CurrentGameMode, GlobalPlayerData.S.CurrentMapID);
			}

		}
		else if (playerDataLoad == DeserializationResults.VERSIONS_MISMATCH)
		{
			// A save from another version is removed outright, with no checkpoint attempt.
			processCorruptedPlayerDataLoading(GlobalPlayerData.S.CurrentGameMode, GlobalPlayerData.S.CurrentMapID);
			
			_player = new Player();
			FPSPlayer.ReportSaveVersionsMismatch = true;
		}
		NewStringSaver.StartOperations();
		ObsoleteStringSaver.StartOperations();

		// Without a successful load the player holds none of the saved progress, so learned skills
		// from the global data are applied again. A successful checkpoint recovery counts as
		// SUCCESS and skips this step.
		if (playerDataLoad != DeserializationResults.SUCCESS)
		{
			foreach (int skillID in GlobalPlayerData.S.LearnedSkillIDs)
			{
				Skill skill = PlayerSkills.S.GetSkill(skillID);
				if (skill != null)
					skill.ApplySkill(player);
			}

			//this is done here instead of when saving so that if purchased for sp containers are not removed if game crashes
			GlobalPlayerData.S.ResetPurchasedForSkillPointsIAPContainers(GlobalPlayerData.S.CurrentGameMode);

			// A story mode with no tutorial quests marks the tutorial as over straight away.
			if (GlobalPlayerData.S.IsStoryMode() && QuestTasksSettings.S.GetTutorialQuestsCount(GlobalPlayerData.S.CurrentGameMode) == 0)
			{
				_player.PlayerData.IsTutorialOver = true;
			}
		} 
		else if (MasterSpawner.S != null)
		{
			//if we've loaded everything successfully then we should also load spawner
			DeserializationResults loadSpawnerResult = Useful.LoadFile (storyMissionFolderName + "/spawn.bin", LoadMasterSpawnerData);
			// A bad spawn file is not fatal: the spawn is rolled again and the problem is flagged.
			if (loadSpawnerResult != DeserializationResults.SUCCESS)
			{
				FPSPlayer.ReportCorruptedSpawnerSave = true;
				MasterSpawner.S.RerollSpawn();
			}

			MasterSpawner.RefreshQuests = true;
		}
		
		// Each zone j reads fogOfWar_(j+1).bin, so three zones read fogOfWar_1.bin to
		// fogOfWar_3.bin.
		if (UIGameMenu.Instance == null && IsFogOfWarLoadingAllowed)
		{
			List<MapData> mapDatas = MapDataManager.S.GetData(GlobalPlayerData.S.CurrentMapID);
			if (mapDatas != null)
			{
				//Make 2 fog of war textures(one for minimap and one for maxmap, and fill them with black color
				MiniMapWindow.CreateFOWTextures();

				// Fog of war is not loaded after a corrupted or mismatched save, because those saves
				// have just been removed and the fresh black textures are wanted.
				bool bIsSaveRemoved = playerDataLoad == DeserializationResults.CRITICAL_FAILURE || playerDataLoad == DeserializationResults.VERSIONS_MISMATCH;
				for (int j = 0; !bIsSaveRemoved && j < mapDatas.Count; j++)
				{
					// LoadFogOfWar takes the zone from currentMapIndex, so it must be set before
					// each call.
					currentMapIndex = j;
					Useful.LoadFile(storyMissionFolderName + "/fogOfWar_" + (j + 1) + ".bin", LoadFogOfWar);
				}
			}
			else
			{
				Debug.LogError("Fog of war loading logic failure - no data for map " + GlobalPlayerData.S.CurrentMapID);
			}
		}
		
		NewStringSaver.EndOperations();
		ObsoleteStringSaver.EndOperations();

		// Default items are handed out for the current location whether or not the load succeeded.
		player.GivePlayerDefaultItems(CurrentLocationID);

		if (GlobalPlayerData.S.CurrentGameMode == GameModes.STORY)
		{
			bool isPlayerBackpackDefault = false;
			List<Item> playerBackpacks = player.Inventory.GetItemsByType(Item.Types.BACKPACK);
			if (playerBackpacks != null)
			{
				for (int i = 0; i < playerBackpacks.Count; i++)
				{
					BackpackItem item = (BackpackItem)playerBackpacks[i];
					if (item.IsDefault)
					{
						isPlayerBackpackDefault = true;
						break;
					}
				}
			}
			//if there are no default items in player inventory that means that game was started anew(doesnt work if save was not deleted)
			if (!isPlayerBackpackDefault)
			{
				player.PlayerData.IsFirstGameStart = true;
				player.GivePlayerDefaultItems(CurrentLocationID);
			}
		}

		//Moved ui update for players stats here so they wont lag
		if (UIStatusBar.Instance != null)
		{
			UIStatusBar.Instance.UpdateExperience();
			UIStatusBar.Instance.UpdateHardCurrency();
			UIStatusBar.Instance.UpdateHealth();
			UIStatusBar.Instance.UpdateRadiation();
			UIStatusBar.Instance.UpdateSoftCurrency();
			UIStatusBar.Instance.updateWeight();
		}

		// Removing an equipped item from the inventory also takes it out of its slot; this is
		// wired after each load because the Player object may have been replaced.
		player.Inventory.onEquippedItemRemoved = new Action<Item>(player.InventorySlots.RemoveItem);

		nextSaveTime = Time.time + GameSettings.S.GameSaveInterval; // Prevent saving the game right after loading it.
	}

	/// <summary>
	/// Deletes the save for the given mode and map after dropping special objects and resetting the
	/// day. Story modes also set their checkpoint task to -1 and their death count to 0 and save
	/// the global data; other modes only lose the save.
	/// </summary>
	private void processCorruptedPlayerDataLoading(GameModes gameMode, int mapID)
	{
		if (_player != null)
		{
			_player.DropSpecialObjects();
		}
		
		if (DayController.S != null)
		{
			DayController.S.ResetStartTime();	
		}

		Useful.RemoveGameSave(gameMode, mapID);//remove corrupted save

		//This is all required for daily gift
		switch (gameMode)
		{
			case GameModes.STORY:
				GlobalPlayerData.S.Story1ModeCheckpointActiveTaskID = -1;
				GlobalPlayerData.S.Story1ModeCurrentDeathsCount = 0;
				GlobalPlayerData.S.SaveData();
				break;
			case GameModes.STORY2:
				GlobalPlayerData.S.Story2ModeCheckpointActiveTaskID = -1;
				GlobalPlayerData.S.Story2ModeCurrentDeathsCount = 0;
				GlobalPlayerData.S.SaveData();
				break;
		}
	}

	#region Monobehaviour
	void Awake()
	{
		// Genuine status is read only where the platform can check it; otherwise IsGenuine keeps
		// its previous value.
		CouldCheckGenuine = Application.genuineCheckAvailable;
		if (CouldCheckGenuine)
		{
			IsGenuine = Application.genuine;
		}

		// Initialize PlayGamesClientConfiguration with the specified parameters
		PlayGamesClientConfiguration configuration = new PlayGamesClientConfiguration.Builder()
				.EnableSavedGames()
					.RequireGooglePlus()
					.Build();
	     
	    // Set the default configuration
	    PlayGamesPlatform.InitializeInstance(configuration);
	    // Activate Play Games Platform
	    PlayGamesPlatform.Activate();

		// The static flag makes sign-in run once per process, even though Awake runs again for
		// later instances.
		if (!bInitializedGameCenter)
		{
			Social.localUser.Authenticate(onGameCenterAuthentication);
			bInitializedGameCenter = true;
		}

		UnityEngine.Cloud.Analytics.UnityAnalytics.StartSDK ("YOUR_UNITY_ANALYTICS_PROJECT_ID");

		_HasPlayer++;
		// A second instance destroys itself and leaves S and the loaded data to the first.
		if (_S != null && _S != this)
		{
			Destroy(gameObject);
			return;
		}
		S = this;
		
		// Loading finishes before LoadTime is stamped, so the one-second wait in Update counts
		// from the end of the load.
		LoadAllData();
		
		LoadTime = Time.realtimeSinceStartup;
		NextPointsRefreshTime = Time.realtimeSinceStartup + PointsRefreshTime;//IAP Points
	}

	void Update()
	{
		// Save/load test: one second after a load, the test stops if any load flagged a problem;
		// otherwise the scene is saved and reloaded.
		if (ReloadIterations > 0 && Time.realtimeSinceStartup > LoadTime + 1f)
		{
			if (FPSPlayer.ReportCorruptedGlobalSave || 
			    FPSPlayer.ReportCorruptedSave ||
			    FPSPlayer.ReportCorruptedSaveCheckpointRecovery ||
			    FPSPlayer.ReportCorruptedSpawnerSave ||
			    FPSPlayer.ReportCorruptedSpawnerSave ||
			    FPSPlayer.ReportFailedIAPTransactionsRecovery ||
			    FPSPlayer.ReportSaveVersionsMismatch ||
			    FPSPlayer.ReportSuccessfulIAPTransactionsRecovery) 
			{
				ReloadIterations = 0;
				Debug.LogError("Some error occured while testloading stuff");
			}
			else
			{
				ReloadIterations--;
				//Don't call reload for a few seconds.	This prevents saving while trying to load.
				LoadTime = Time.realtimeSinceStartup + 10000f;
				LoadScene(string.Empty, true);
				return;
			}
		}

		// A collection runs once the unload started on pause is done, and clearing the field lets
		// the next pause save again.
		if (assetsUnloadingOperation != null && assetsUnloadingOperation.isDone)
		{
			System.GC.Collect();
			assetsUnloadingOperation = null;
		}

		// Quest tasks tick every frame; expired items are swept once per real-time second.
		player.tasksManager.Tick();
		if (Time.realtimeSinceStartup >= expiredItemsCheckTime)
		{
			player.RemoveExpiredItems();
			expiredItemsCheckTime = Time.realtimeSinceStartup + 1f;
		}
		// Autosave runs in game time; saveData moves nextSaveTime forward even when saving is
		// blocked.
		if (nextSaveTime <= Time.time)
		{
			saveData();
		}

		/////////////////////////////////////////////////////////////////////////////////
		// PurgatoryIAP Points Refresh
		/////////////////////////////////////////////////////////////////////////////////
		if (Time.realtimeSinceStartup >= NextPointsRefreshTime)
		{
			// The timer moves on even when no synchronizer is present, so a missed refresh waits a
			// full PointsRefreshTime.
			if (DataSynchronizerReal.S != null)
				DataSynchronizerReal.S.ProcessConnectionAsync(new DataSyncParameters(false, true, false, true));
			NextPointsRefreshTime = Time.realtimeSinceStartup + PointsRefreshTime;
		}
	}
	
	void OnApplicationPause(bool pauseStatus)
	{
		// Only going into pause saves, and not while an earlier unload is still running.
		if (pauseStatus && assetsUnloadingOperation == null)
		{
			saveData();
			assetsUnloadingOperation = Resources.UnloadUnusedAssets();
			System.GC.Collect();
		}
	}

	void OnApplicationQuit()
	{
		// Quitting before the game has started writes nothing.
		if (GameLauncher.HasGameStarted == false)
			return;
		saveData();
	}

	// Handle completion of authentication into Game Center framework
	void onGameCenterAuthentication(bool bSuccess)
	{
		// IsGameCenterAvailable stays false after a failed sign-in; sign-in is requested only from
		// the first Awake.
		if (bSuccess)
		{
			IsGameCenterAvailable = true;
			Debug.Log("Google Play Games authentication completed successfully.");
		}
		else
		{
			Debug.LogError("Google Play Games authentication has failed!");
		}
	}
	#endregion

	#region Loading, Saving & Parsing
	/// <summary>
	/// Writes the account file through UsefulServer's encoding. The order below is the file format
	/// and must match LoadMajorData field for field.
	/// </summary>
	private void SaveMajorData(BinaryWriter writer)
	{
		UsefulServer.SaveEncodedData((wr)=>
		{
		                            	player.tasksManager.Save(wr);//we need to save quests in case if player skipped quests before player died, or moved away
		                            	saveCraftedItems(wr);//saving all crafted items AFTER saving quests and BEFORE saving inventory.
		                            	player.SaveSpecialObjects(wr);
		                            	DayController.Save(wr);
		                            
		                            	player.Account.Save(wr);
		                            	player.PlayerData.Save(wr);
		                            	player.PlayerStatistics.Save(wr);
		                            
		                            	player.Inventory.Save(wr);
		                            	player.Warehouse.Save(wr);
		}
		,writer);
	}
	
	/// <summary>
	/// Reads account.bin in the order SaveMajorData wrote it, with quests first and player data
	/// before the inventory. A false result from the decoder is treated as a failed load and also
	/// sets IsGenuine to false.
	/// </summary>
	private bool LoadMajorData(BinaryReader reader)
	{
		bool corruptedConversion = UsefulServer.LoadEncodedData((rd)=>
		{
		                                                   player.tasksManager.Load(rd);//preferential first load

		                                                   LoadCraftedItems(rd);
		                                                   player.LoadSpecialObjects(rd);
		                                                   DayController.Load(rd);
		                                                   
		                                                   LoadPlayerAccount(rd);
		                                                   LoadPlayerData(rd); // Must load player data early so that we can load inventory correctly.
		                                                   LoadPlayerStats(rd);
		                                                   LoadInventory(rd);
		                                                   LoadWarehouse(rd);
		}
		,reader);
		
		if (!corruptedConversion)
		{
			CouldCheckGenuine = true;
			IsGenuine = false;
			Debug.LogError("Could not load save");
		}
		return corruptedConversion;
	}
	
	/// <summary>
	/// The spawner's scene is written only when a spawner exists and the player has saved data;
	/// otherwise the encoded block holds nothing from the spawner.
	/// </summary>
	private void SaveMasterSpawnerData(BinaryWriter writer)
	{
		UsefulServer.SaveEncodedData((wr)=>
		                           {
		                           	if (MasterSpawner.S != null && player.PlayerData.HasSavedData)
		                           	{
		                           		MasterSpawner.S.SaveScene(wr);
		                           	}
		}, writer);

	}
	
	/// <summary>
	/// Mirrors the save's guard, so the scene is read under the same conditions it was written. A
	/// false decoder result counts as a failure, as in LoadMajorData.
	/// </summary>
	private bool LoadMasterSpawnerData(BinaryReader reader)
	{
		bool corruptedConversion = UsefulServer.LoadEncodedData((rd)=>
		{
		                                                   if (MasterSpawner.S != null && player.PlayerData.HasSavedData)
		                                                   {
		                                                   	MasterSpawner.S.LoadScene(rd);
		                                                   }
		}, reader);
		if (!corruptedConversion)
		{
			CouldCheckGenuine = true;
			IsGenuine = false;
			Debug.LogError("Could not load master spawner");
		}
		return corruptedConversion;
	}

	#region Checkpoint saving
	/// <summary>
	/// Story modes only. Records the first active primary quest, or -1, as the checkpoint task and
	/// saves the global data. With bSaveData it then copies the current save into the checkpoint
	/// when bCopyGameSave succeeds, or else writes a fresh checkpoint from the live state.
	/// </summary>
	public void SaveCheckpoint(bool bCopyGameSave, bool bSaveData=true)
	{
		if (!GlobalPlayerData.S.IsStoryMode())
		{
			return;
		}

		int runningQuestID = -1;
		foreach(QuestTaskData taskData in player.tasksManager.QuestTasks)
		{
			if (taskData.IsPrimaryQuest && taskData.State == BaseTaskData.States.ACTIVE)
			{
				runningQuestID = taskData.ID;
				break;
			}
		}

		switch (GlobalPlayerData.S.CurrentGameMode)
		{
			case GameModes.STORY:
				GlobalPlayerData.S.Story1ModeCheckpointActiveTaskID = runningQuestID;
				break;
			case GameModes.STORY2:
				GlobalPlayerData.S.Story2ModeCheckpointActiveTaskID = runningQuestID;
				break;
		}

		GlobalPlayerData.S.SaveData();

		if (!bSaveData)
		{
			return;
		}

		if (bCopyGameSave && Useful.MakeCheckpointFromGameSave(GlobalPlayerData.S.CurrentGameMode, GlobalPlayerData.S.CurrentMapID))
		{
			//this method of saving is performed when player crosses checkpoint in the middle of the level
			return;
		}
		
		// A fresh checkpoint is refused while the player is dead or below 1 hit point.
		if (canSaveData())
		{
			if (FPSPlayer.Instance != null)
			{
				if (FPSPlayer.Instance.IsDead || FPSPlayer.Instance.hitPoints < 1f)
				{
					Debug.LogError("Global logic failure - what are you thinking? Checkpoint can't be saved when player is dead!");
					return;
				}
				player.PlayerData.SavedHitPoints = FPSPlayer.Instance.hitPoints;
			}
			
				processDataSaving(true);
		}
	}
	#endregion

	/// <summary>
	/// A dead player, or one under 1 hit point, is restarted instead of having hit points recorded,
	/// and the save still goes ahead.
	/// </summary>
	public void saveData()
	{
		if (canSaveData())
		{
			if (FPSPlayer.Instance != null)
			{
				//If the player is dead then don't save by just restarting stuff and loading data up.
				if (FPSPlayer.Instance.IsDead || FPSPlayer.Instance.hitPoints < 1f)
				{
					player.RestartGame(false);
				}
				else
				{
					player.PlayerData.SavedHitPoints = FPSPlayer.Instance.hitPoints;
				}
			}
			processDataSaving(false);
		}
		nextSaveTime = Time.time + GameSettings.S.GameSaveInterval;
	}
	
	private bool canSaveData()
	{
		// Saving is blocked while a GameLauncher object exists.
		return GameLauncher.InstanceGameObject == null;
	}

	/// <summary>
	/// Saves the global data, then account.bin. Spawn.bin and the fog files follow only outside the
	/// purgatory UI, with a fog texture and a spawner present. A checkpoint adds /CHECKPOINT, so a
	/// STORY save goes to STORY/account.bin or STORY/CHECKPOINT/account.bin.
	/// </summary>
	private void processDataSaving(bool bCheckpoint)
	{
		GlobalPlayerData.S.SaveData();

		string checkpointSuffix = bCheckpoint ? "/CHECKPOINT" : string.Empty;
		string storyMissionFolderName = GlobalPlayerData.S.CurrentGameMode == GameModes.ADVENTURE ? MapIdentifiers.S.GetValue(GlobalPlayerData.S.CurrentMapID) : GlobalPlayerData.S.CurrentGameMode.ToString();

		NewStringSaver.StartOperations();
		Useful.SaveFile(storyMissionFolderName + checkpointSuffix + "/account.bin", SaveMajorData);
		NewStringSaver.EndOperations();

		if (UIPurgatory.Instance == null)
		{
			if (MiniMapWindow.FOWTexture != null)
			{
				if (MasterSpawner.S != null)
				{
					NewStringSaver.StartOperations();
					Useful.SaveFile(storyMissionFolderName + checkpointSuffix + "/spawn.bin", SaveMasterSpawnerData);
					//Saving all fog of war
					List<MapData> mapDatas = MapDataManager.S.GetData(GlobalPlayerData.S.CurrentMapID);
					if (mapDatas != null)
					{
						for (int i = 0; i < mapDatas.Count; i++)
						{
							// Only zones entered since the last save are written, and their flags
							// are cleared afterwards; with flags false, true only fogOfWar_2.bin
							// is rewritten.
							if (!player.PlayerData.EnteredMapZones[i]) continue;

							currentMapIndex = i;
							Useful.SaveFile(storyMissionFolderName + checkpointSuffix + "/fogOfWar_" + (i + 1) + ".bin", saveFogOfWar);
							player.PlayerData.EnteredMapZones[i] = false;
						}
					}
					else
					{
						Debug.LogError("Fog of war saving logic failure - no data for map " + GlobalPlayerData.S.CurrentMapID);
					}
					NewStringSaver.EndOperations();
				}
			}
		}
	}

	/// <summary>
	/// Layout: the recipe count, then for each recipe its key, its item count and that many items.
	/// Only the first size entries of the list buffer are written, and LoadCraftedItems reads the
	/// same layout.
	/// </summary>
	void saveCraftedItems(BinaryWriter writer){
		writer.Write(player.CraftedItemsMap.Count);
		foreach(var entry in player.CraftedItemsMap){
			writer.Write(entry.Key);
			writer.Write(entry.Value.size);
			for(int i=0;i<entry.Value.size;i++){
				entry.Value.buffer[i].Save(writer);
			}
		}
	}

	/// <summary>
	/// Applies the current zone's pending changes, then writes a version byte, a texture count
	/// stored as a byte (at most 255), and for each texture an int length followed by its
	/// compressed bytes. Every texture goes into each zone's file.
	/// </summary>
	private void saveFogOfWar(BinaryWriter writer)
	{
		MiniMapWindow.ApplyChangesToFOWTexture(currentMapIndex);
		writer.Write(FOW_version);
		writer.Write((byte)MiniMapWindow.FOWTexturesColors.Length);

		for (int i = 0; i < MiniMapWindow.FOWTexturesColors.Length; i++)
		{
			int compressedCount = CLZF2.Compress(ref MiniMapWindow.FOWTexturesColors[i], ref tempMapBuffer);
			writer.Write(compressedCount);
			writer.Write(tempMapBuffer, 0, compressedCount);
		}
	}

	private bool LoadFogOfWar(BinaryReader reader)
	{
		// The version byte is read and ignored.
		reader.ReadByte();
		int texturesCount = reader.ReadByte();
		for (int i = 0; i < texturesCount; i++)
		{
			// Each block is read in full to keep the stream aligned, even when it is then
			// discarded.
			int compressedCount = reader.ReadInt32();
			byte[] buffer = reader.ReadBytes(compressedCount);
			// Each file holds every zone's texture as it was at its save, but only its own zone's
			// is the latest: a zone's file is written whenever the zone has been entered.
			if (i == currentMapIndex)
				MiniMapWindow.FOWTexturesColors[i] = CLZF2.Decompress(ref buffer);
		}

		return true;
	}
	#endregion

	#region AnalogTest
	/// <summary>
	/// With shouldSave a full non-checkpoint save runs first; otherwise only the FPS player's
	/// helper data is saved. A fade object loaded from Resources then loads sceneName.
	/// </summary>
	public void LoadScene(string sceneName, bool shouldSave = false)
	{
		if (shouldSave)
		{
			processDataSaving(false);
		}
		else if(FPSPlayer.Instance != null) {
			FPSPlayer.Instance.SaveHelperData();
		}
		GameObject levelLoadFadePrefab = Resources.Load<GameObject>("LevelLoadFadeObj");
		GameObject levelLoadFadeObject = (GameObject)Instantiate(levelLoadFadePrefab);
		LevelLoadFade levelLoadFade = levelLoadFadeObject.GetComponent<LevelLoadFade>();
		levelLoadFade.FadeAndLoadLevel (Color.black, 2f, false, sceneName, false);
	}

	private void onPlayerInventoryEquippedItemRemoved(Item removedItem)
	{
		player.InventorySlots.RemoveItem(removedItem);
	}

	#region Debug
	/// <summary>
	/// Reloads the scene amount times, saving each time. StartSaveLoadTest(3) sets ReloadIterations
	/// to 2 and reloads at once, then Update reloads twice more, one second after each load. Zero
	/// or less does nothing.
	/// </summary>
	public void StartSaveLoadTest(int amount)
	{
		if (amount > 0)
		{
			ReloadIterations = amount - 1;
			// The far-off LoadTime keeps Update from starting another reload until Awake stamps a
			// new one.
			LoadTime = Time.realtimeSinceStartup + 10000f;
			LoadScene(string.Empty, true);
		}
	}
	#endregion

	#region UserDataLoadingAndParsing
	void LoadPlayerData(BinaryReader reader)
	{
		player.PlayerData.Load(reader);
	}
	
	void LoadPlayerAccount(BinaryReader reader)
	{
		player.Account.Load(reader);
	}
	
	void LoadPlayerStats(BinaryReader reader)
	{
		player.PlayerStatistics.Load(reader);
	}
	
	/// <summary>
	/// After loading, each item with a SlotID above zero is put back into its slot.
	/// </summary>
	void LoadInventory(BinaryReader reader)
	{
		player.Inventory.Load(reader);

		for (int i = 0; i < player.Inventory.ItemsCount; i++)
		{
			Item item = player.Inventory[i];
			if (item.SlotID > 0)
			{
				player.InventorySlots.InsertItem(item, item.SlotID, false);
			}
		}
	}
	
	void LoadWarehouse(BinaryReader reader)
	{
		player.Warehouse.Load(reader);
	}

	/// <summary>
	/// The map is cleared first, so loading replaces its contents rather than merging into them.
	/// </summary>
	void LoadCraftedItems(BinaryReader reader){
		player.CraftedItemsMap.Clear();
		int recipesCount = reader.ReadInt32 ();
		for (int i = 0; i < recipesCount; i++) {
			int recipeID=reader.ReadInt32();
			int size=reader.ReadInt32();
			BetterList<CraftedItemData> crafts = new BetterList<CraftedItemData>();
			for (int j = 0; j < size; j++)
			{
				CraftedItemData craft=new CraftedItemData();craft.Load(reader);
				crafts.Add(craft);
			}
			player.CraftedItemsMap.Add(recipeID,crafts);
		}
	}
	#endregion
	#endregion
}
