/// <summary>
/// The player's character in the scene.
/// </summary>
public class FPSPlayer : CachedMonoBehaviour
{
	public static FPSPlayer Instance { get; private set; }

	public float hitPoints = 100f;

	public bool IsDead { get { return hitPoints <= 0f; } }

	void Awake()
	{
		Instance = this;
	}

	public FPSWalker FPSWalkerComponent;
	public UnityEngine.CharacterController Collision;
	public UnityEngine.Camera mainCamera;

	public bool IsGrassVisible = true;

	public void Suicide()
	{
		hitPoints = 0f;
		UpdateHUDStatus();
	}

	// What the start found with the saves and the purchases' recovery, for the HUD to tell the player.
	public static bool ReportCorruptedGlobalSave;
	public static bool ReportCorruptedSave;
	public static bool ReportCorruptedSaveCheckpointRecovery;
	public static bool ReportCorruptedSpawnerSave;
	public static bool ReportSaveVersionsMismatch;
	public static bool ReportSuccessfulIAPTransactionsRecovery;
	public static bool ReportFailedIAPTransactionsRecovery;

	// Saves the tutorial helper's state, which the player's next start in the mode or map loads.
	public void SaveHelperData()
	{
		Useful.SaveFile(helperDataPath, HelperSystem.S.Save);
	}

	// How deep the player stands in water, and whether the player has been brought back to life.
	public float WaterDepth;
	public bool IsRevived;

	// The helper's state is kept beside the account file of the game mode or map.
	private static string helperDataPath
	{
		get { return Useful.GetSaveFolderName(GlobalPlayerData.S.CurrentGameMode, GlobalPlayerData.S.CurrentMapID) + "/helper.bin"; }
	}

	void Start()
	{
		if (Useful.LoadFile(helperDataPath, (reader) => { HelperSystem.S.Load(reader); return true; }) != DeserializationResults.SUCCESS)
			HelperSystem.S.Reset();
		if (weaponObj == null)
		{
			weaponObj = new UnityEngine.GameObject("Weapons");
			weaponObj.transform.parent = CachedTransform;
			weaponObj.AddComponent<PlayerWeapons>();
		}
		// The character comes in with the hit points its save kept.
		hitPoints = GameClient.player.PlayerData.SavedHitPoints;
		GameClient.player.Inventory.onChange += UpdateHUDStatus;
		UpdateHUDStatus();
		IsInitialized = true;
	}

	void Update()
	{
		HelperSystem.S.Update();
		if (onWeaponsUnblocked != null && UnityEngine.Time.time >= weaponsUnblockTime)
		{
			System.Action callback = onWeaponsUnblocked;
			onWeaponsUnblocked = null;
			callback();
		}
		GameClient.player.PlayerData.myDebuffsController.Update();
		updateArtifactsReaction();
		FishingRod.Update();
		revealMapZone();
	}

	// The zone of the current map that the player is in is marked entered, for the next save to
	// write its fog of war, and its fog is cleared around the player.
	private void revealMapZone()
	{
		UnityEngine.Vector3 position = CachedTransform.position;
		int zoneIndex;
		MapData zone = MiniMapWindow.GetCurrentMapData(position, out zoneIndex);
		if (zone == null)
			return;
		GameClient.player.PlayerData.EnteredMapZones[zoneIndex] = true;
		MiniMapWindow.RevealFOW(zone, zoneIndex, position);
	}

	// No harm comes to the player while it is set.
	public static bool GodMode;
	public bool IsInvulnerable;
	public bool IsInitialized { get; private set; }
	public DeathReason LastDeathReason { get; private set; }

	// Asked by the HUD's buttons, done by the character.
	public bool PickItem;
	public bool Reload;

	// The object of the player's weapons, and the sounds of crafting.
	public UnityEngine.GameObject weaponObj;
	public UnityEngine.AudioClip[] CraftSounds;

	// What the player's state keeps the player from doing.
	public class Disfunctions
	{
		public bool DisableSprint;
	}

	public Disfunctions DisfunctionData = new Disfunctions();

	// Set while the player stands in a puddle's zone, of that zone's type.
	public bool IsInPuddle;
	public WaterFreeZoneTrigger.ZoneTypes PuddleZoneType;

	public UnityEngine.Transform mainCamTransform
	{
		get { return mainCamera.transform; }
	}

	private float weaponsUnblockTime;
	private System.Action onWeaponsUnblocked;

	/// <summary>
	/// Takes damage off the player's health, unless the player is dead, in god mode or
	/// invulnerable (bIgnoreInvulnerability passes the last); the reason of a death is kept.
	/// bSilent damage shows no pain, painColor tints the pain the damage shows.
	/// </summary>
	public void ApplyDamage(UnityEngine.Transform attacker, float damage, Debuffs.DamageType damageType, DeathReason deathReason, bool bIgnoreInvulnerability, CharacterDamage.DamageDirection damageDirection, bool bSilent, UnityEngine.Color painColor)
	{
		if (IsDead || GodMode || (IsInvulnerable && !bIgnoreInvulnerability))
			return;
		hitPoints = UnityEngine.Mathf.Max(hitPoints - damage, 0f);
		if (IsDead)
			LastDeathReason = deathReason;
		UpdateHUDStatus();
		// The pain fades with the damage marks.
		if (!bSilent && HUD.Instance != null)
		{
			HUD.Instance.ShowDamageMarks(damageDirection);
			HUD.Instance.StartPainEffect(painColor, GameSettings.S.HUDDamageMarksFadeDuration);
		}
	}

	// The weapons stay blocked for duration seconds, then onUnblocked is called.
	public void BlockWeapons(float duration, System.Action onUnblocked)
	{
		weaponsUnblockTime = UnityEngine.Time.time + duration;
		onWeaponsUnblocked = onUnblocked;
	}

	public UnityEngine.AudioClip GetRandomCraftSound()
	{
		if (CraftSounds == null || CraftSounds.Length == 0)
			return null;
		return CraftSounds[UnityEngine.Random.Range(0, CraftSounds.Length)];
	}

	// The weapon of the item among the player's weapons (the children of weaponObj), or null.
	public WeaponBehavior FindWeapon(WeaponItem weapon)
	{
		UnityEngine.Transform weapons = weaponObj.transform;
		for (int i = 0; i < weapons.childCount; i++)
		{
			WeaponBehavior behavior = weapons.GetChild(i).GetComponent<WeaponBehavior>();
			if (behavior != null && behavior.Weapon != null && behavior.Weapon.ID == weapon.ID)
				return behavior;
		}
		return null;
	}

	// The artifacts in the artifact slots react to the nearest anomaly within
	// GameSettings.ArtifactReactionDistance, the more the nearer.
	private void updateArtifactsReaction()
	{
		UnityEngine.Vector3 position = CachedTransform.position;
		Anomalies.RandomAnomaly randomAnomaly;
		CripplingAnomaly cripplingAnomaly;
		float sqrDistance = UnityEngine.Mathf.Min(Anomalies.RandomAnomaly.GetNearestAnomalySqrDistance(position, 0f, false, out randomAnomaly), CripplingAnomaly.GetNearestAnomalySqrDistance(position, 0f, false, out cripplingAnomaly, true));
		float reaction = UnityEngine.Mathf.Clamp01(1f - UnityEngine.Mathf.Sqrt(sqrDistance) / GameSettings.S.ArtifactReactionDistance);
		for (int slotID = 40; slotID < 47; slotID++)
		{
			ArtifactItem artifact = GameClient.player.InventorySlots.GetItemForSlot(slotID) as ArtifactItem;
			if (artifact != null)
				artifact.CurrentReactionState = reaction;
		}
	}

	// Shows the player's health, satiation, morale, stamina and the weight carried (red past the
	// strength) on the HUD, when there are both; called at the start and as they change.
	public static void UpdateHUDStatus()
	{
		HUD hud = HUD.Instance;
		if (hud == null || Instance == null)
			return;
		PlayerData data = GameClient.player.PlayerData;
		hud.UpdateHealth();
		hud.UpdateSatiation(UnityEngine.Mathf.RoundToInt(data.Satiation));
		hud.UpdateMorale(UnityEngine.Mathf.RoundToInt(data.Morale));
		hud.UpdateStamina(UnityEngine.Mathf.RoundToInt(data.Stamina));
		hud.UpdateWeight(GameClient.player.Inventory.CurrentWeight / 1000f > data.StrengthValue);
	}
}
