using System.Collections.Generic;

/// <summary>
/// The game's tuning values, as field initialisers.
/// </summary>
public class GameSettings
{
	public static readonly GameSettings S = new GameSettings();

	public float GameSaveInterval = 60f;

	public int DefaultVisibilityDistance = 80;
	public int iPad3VisibilityDistance = 50;

	// Graphics device names, lower-case and trimmed as PlayerSettingsData compares them.
	public HashSet<string> AndroidHiEndDevicesGPUNamesSet = new HashSet<string> { "adreno (tm) 540", "adreno (tm) 630", "mali-g72" };
	public HashSet<string> AndroidLowEndDevicesGPUNamesSet = new HashSet<string> { "adreno (tm) 305", "mali-400 mp", "powervr sgx 544mp" };

	// The HUD's timings (seconds) and thresholds.
	public float HUDBeltInfoShowDelay = 0.5f;
	public float HUDCheckpointIndicatorShowTime = 3f;
	public float HUDCraftShortcutVanishingAnimationTime = 0.5f;
	public int HUDDesiredCraftShortcutsLimit = 4;
	public float HUDCrosshairShrinkingDuration = 0.2f;
	public float HUDCrosshairStretchingDuration = 0.1f;
	public float HUDCrosshairSwitchDuration = 0.3f;
	public float HUDMaxCrosshairScaleFactor = 2f;
	public float HUDDamageMarksFadeDuration = 1f;
	public float HUDRangedMobIndicatorFadeDuration = 2f;
	public float HUDTaskDetailsDisplayDuration = 5f;
	public float HUDThrowablesCooldownPeriod = 2f;
	public float HUDThrowablesListShowDelay = 0.5f;
	public float HUDWeaponsListAutoClosureTime = 5f;
	public float HUDWeaponsListShowDelay = 0.5f;
	public float HUDNightMessageDuration = 5f;
	public float HUDNightMessageInterval = 30f;
	public float GlobalTaskCompletionMessageAutoClosurePeriod = 5f;
	public float PlasmaDisplayDuration = 3f;
	public int HUDCriticalPlayerHealthValue = 15;
	public float HUDLowPlayerHealthValue = 30f;
	public int HUDCriticalPlayerMoraleValue = 10;
	public int HUDLowPlayerMoraleValue = 25;
	public int HUDNightDangerousMoraleValue = 40;
	public int HUDCriticalPlayerSatiationValue = 10;
	public float HUDLowPlayerSatiationValue = 25f;

	// Distances (metres) of the HUD's indicators and of what the player can reach.
	public float HUDConstructorIndicatorMinDistance = 5f;
	public float HUDConstructorIndicatorMaxDistance = 50f;
	public float HUDMobIndicatorMinDistance = 5f;
	public float HUDMobIndicatorMaxDistance = 40f;
	public float QuestSphereRadius = 10f;
	public float InteractiveObjectMaxDistance = 3f;
	public float SqrHUDHealthBarMaxTargetDistance = 400f;
	public float FishingMaxDistance = 8f;
	public float ArtifactReactionDistance = 30f;

	// Fishing: the slider's first sweep time, shortened by this share at each miss.
	public float FishingInitialFishingSliderTime = 2f;
	public float FishingSpeedReductionMultiplier = 0.2f;

	// Night messages: the game hours of the night (from min to max past midnight), the last day of
	// the campfire guidance, the recipes the messages point to, and the game hours before an
	// outburst from which the sanctuary is pointed to.
	public int NightMessageMinHour = 21;
	public int NightMessageMaxHour = 5;
	public int NightMessageLastDay = 3;
	public int NightMessageCampfireIdentifier = 3;
	public int OutburstMessageSanctuaryIdentifier = 2;
	public float OutburstMessageTimeTillOutburst = 6f;

	// Puddles: the item filled there by the empty item.
	public Dictionary<int, int> AcidPuddleExchangeMap = new Dictionary<int, int> { { 80, 81 } };
	public Dictionary<int, int> WaterPuddleExhchangeMap = new Dictionary<int, int> { { 80, 82 } };

	// Story mode: the recipe shown during the tutorial, and the tutorial quest that shows each
	// other recipe's shortcut.
	public int RecipeShortcutAlwaysShownInTutorial = 1;
	public Dictionary<int, int> TutorialQuestsNeededToUnblockShortcutsMap = new Dictionary<int, int> { { 2, 1 } };

	// The second story's optional quests: the quest after which each is told, and the seconds
	// between the reminders.
	public int STORY2OptionalQuestsHouseRequiredQuest = 2;
	public float STORY2OptionalQuestsHouseMessageTimeout = 600f;
	public int STORY2OptionalQuestsSparksRequiredQuest = 3;
	public float STORY2OptionalQuestsSparksMessageTimeout = 600f;

	// The day from which the player is asked to rate the game, in the store of AppID.
	public int RatingWindowDay = 3;
	public string AppID = "0";

	private HashSet<int> unlockedRecipeIDs = new HashSet<int> { 1 };

	// The recipes the player has from the start: their quests announce no new recipe.
	public HashSet<int> GetUnlockedRecipeIDsSet()
	{
		return unlockedRecipeIDs;
	}
	// Seconds a fire burns for each unit of an item's thermal power.
	public float FuelSecondsPerThermalPower = 60f;
}
