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

	// Seconds a fire burns for each unit of an item's thermal power.
	public float FuelSecondsPerThermalPower = 60f;
}
