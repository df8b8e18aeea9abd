/*
 * Keeps the player's option switches, volumes, view distance and graphics quality, and writes them
 * to a versioned binary record. The constructor picks device-based defaults. A saved record then
 * overrides them through Load. The GraphicsQuality setter ties quality to IsRetinaGraphicsQuality,
 * VisibilityDistance and the static GrassVisibilityDistance, so whichever step sets quality last
 * decides those values.
 */
using System;
using System.IO;
using UnityEngine;

public class PlayerSettingsData : ISerializable
{
	private byte version = 1;

	public bool AllowPlayerJump = false;
	public bool AutomaticLootPickup = true;
	public bool DisableMusicPlayback = false;
	public bool IsGrassVisible = true;
	public bool MuteSound = false;
	
	public bool ShowSecondaryFireButton = false;
	public bool ThrowViaDoubleTap = false;
	public bool AllowThrowablesAutoAim = true;
	
	public bool AllowCraftSpeedup = false;
	
	public bool ShowStaticObjectsShadows = true;
	public bool ShowDynamicObjectsShadows = true;
	
	public bool ShowCommodityConstructionsOnMap = true;
	public bool ShowCommonConstructionsOnMap = true;
	public bool ShowHuntingConstructionsOnMap = true;
	public bool ShowIndustrialConstructionsOnMap = true;
	public bool ShowPlaceholdersOnMap = true;
	
	public int MusicVolumePercent = 100;
	public int AmbientVolumePercent = 100;
	
	public int VisibilityDistance = 80;
	/// <summary>
	/// This is static, so all instances share it, and the GraphicsQuality setter of any instance
	/// changes it for every one.
	/// </summary>
	public static int GrassVisibilityDistance = 20;
	
	public bool IsRetinaGraphicsQuality = false;
	
	private GraphicsQualityTypes graphicsQuality = GraphicsQualityTypes.MEDIUM;
	public GraphicsQualityTypes GraphicsQuality
	{
		get { return graphicsQuality; }
		// Assigning quality overwrites three other fields, so set it before any of them that
		// should keep their own value. VERY_LOW takes the iPad3 distance from GameSettings and any
		// other level takes the default distance. HIGH sets retina to true and grass to 20, while
		// any other level sets retina to false and grass to 10.
		set
		{
			graphicsQuality = value;
			IsRetinaGraphicsQuality = (graphicsQuality == GraphicsQualityTypes.HIGH);
			VisibilityDistance = (graphicsQuality == GraphicsQualityTypes.VERY_LOW) ? GameSettings.S.iPad3VisibilityDistance : GameSettings.S.DefaultVisibilityDistance;
			GrassVisibilityDistance = (graphicsQuality == GraphicsQualityTypes.HIGH) ? 20 : 10;
		}
	}
	
	/// <summary>
	/// Chooses defaults from the device. Grass is hidden on the listed old Apple devices. Quality
	/// becomes HIGH for a GPU in the hi-end set, LOW for one in the low-end set and MEDIUM
	/// otherwise.
	/// </summary>
	public PlayerSettingsData()
	{
		bool IsIpad1 = Useful.IsObsoleteIPad();
		bool IsIpad3 = Useful.IsIpad3();
		
		IsGrassVisible = (IsIpad1 || Useful.IsIphone4()) ? false : true;
		
		IsRetinaGraphicsQuality = false;
		IsRetinaGraphicsQuality = UIRoot.IsHighQuality ? false : true;
		
		// устройства высшего класса, которым по умолчанию в настройках графики выставляем HI:
		string gpuName = SystemInfo.graphicsDeviceName.ToLower().Trim();
		// The GPU name is lowercased and trimmed before the lookup, so names in both sets must be
		// stored in that form to match.
		if (GameSettings.S.AndroidHiEndDevicesGPUNamesSet.Contains(gpuName))
		{
			IsRetinaGraphicsQuality = true;
			Debug.Log("Hi-End device -> using high graphics quality by default");
		}
		else
			IsRetinaGraphicsQuality = false; // возможно еще не конец
		
		// Only a device missing from the hi-end set can fall to LOW. In every branch the setter
		// then recomputes IsRetinaGraphicsQuality from the chosen level, so the earlier
		// assignments only steer which branch runs.
		if (IsRetinaGraphicsQuality == false && GameSettings.S.AndroidLowEndDevicesGPUNamesSet.Contains(gpuName))
		{
			GraphicsQuality = GraphicsQualityTypes.LOW;
			Debug.Log("Low-End device -> using low graphics quality by default");
		}
		else
			GraphicsQuality = (IsRetinaGraphicsQuality) ? GraphicsQualityTypes.HIGH : GraphicsQualityTypes.MEDIUM;
	}
	
	/// <summary>
	/// Writes version 1, seventeen booleans, three ints and a quality byte, which makes 1 + 17 + 12
	/// + 1 = 31 bytes. The write order is the format and differs from declaration order, so Load
	/// must mirror it exactly.
	/// </summary>
	public void Save(BinaryWriter writer)
	{
		writer.Write(version);
		
		writer.Write(AllowPlayerJump);
		writer.Write(AutomaticLootPickup);
		writer.Write(DisableMusicPlayback);
		writer.Write(IsGrassVisible);
		writer.Write(MuteSound);
		
		
		writer.Write(ShowStaticObjectsShadows);
		writer.Write(ShowDynamicObjectsShadows);
		
		writer.Write(IsRetinaGraphicsQuality);
		
		writer.Write(ShowSecondaryFireButton);
		writer.Write(ThrowViaDoubleTap);
		writer.Write(AllowThrowablesAutoAim);
		
		writer.Write(AllowCraftSpeedup);
		
		writer.Write(ShowCommodityConstructionsOnMap);
		writer.Write(ShowCommonConstructionsOnMap);
		writer.Write(ShowHuntingConstructionsOnMap);
		writer.Write(ShowIndustrialConstructionsOnMap);
		writer.Write(ShowPlaceholdersOnMap);
		
		writer.Write(MusicVolumePercent);
		writer.Write(AmbientVolumePercent);
		
		writer.Write(VisibilityDistance);
		// Quality is stored in a single byte, so every GraphicsQualityTypes value must fit in
		// 0..255 to round-trip.
		writer.Write((byte)GraphicsQuality);
	}
	
	/// <summary>
	/// Reads fields in the same order Save writes them. Fields in the record replace the
	/// constructor defaults.
	/// </summary>
	public void Load(BinaryReader reader)
	{
		byte savedVersion = reader.ReadByte();
		
		AllowPlayerJump = reader.ReadBoolean();
		AutomaticLootPickup = reader.ReadBoolean();
		DisableMusicPlayback = reader.ReadBoolean();
		IsGrassVisible = reader.ReadBoolean();
		MuteSound = reader.ReadBoolean();
		ShowStaticObjectsShadows = reader.ReadBoolean();
		ShowDynamicObjectsShadows = reader.ReadBoolean();
		IsRetinaGraphicsQuality = reader.ReadBoolean();
		ShowSecondaryFireButton = reader.ReadBoolean();
		ThrowViaDoubleTap = reader.ReadBoolean();
		AllowThrowablesAutoAim = reader.ReadBoolean();
		AllowCraftSpeedup = reader.ReadBoolean();
		ShowCommodityConstructionsOnMap = reader.ReadBoolean();
		ShowCommonConstructionsOnMap = reader.ReadBoolean();
		ShowHuntingConstructionsOnMap = reader.ReadBoolean();
		ShowIndustrialConstructionsOnMap = reader.ReadBoolean();
		ShowPlaceholdersOnMap = reader.ReadBoolean();
		MusicVolumePercent = reader.ReadInt32();
		AmbientVolumePercent = reader.ReadInt32();
		// When a quality byte follows, the setter below replaces this distance and the retina flag
		// just read.
		VisibilityDistance = reader.ReadInt32();
		
		// Version 0 records end before the quality byte, so quality keeps the value the
		// constructor chose.
		if (savedVersion >= 1)
			GraphicsQuality = (GraphicsQualityTypes)reader.ReadByte();
	}
}
