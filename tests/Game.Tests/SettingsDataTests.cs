/*
 * Tests PlayerSettingsData: its binary save and load, the default graphics quality chosen from the
 * GAME_GPU_NAME environment variable, and what the quality setter changes besides the quality.
 * Saved and Loaded round-trip a settings object through a MemoryStream with BinaryWriter and
 * BinaryReader. A version-0 stream is built from a saved one by dropping its last byte and setting
 * its first byte to zero.
 */
using System;
using System.IO;
using Xunit;

public class SettingsDataTests : EngineTest
{
	static byte[] Saved(PlayerSettingsData settings)
	{
		MemoryStream stream = new MemoryStream();
		settings.Save(new BinaryWriter(stream));
		return stream.ToArray();
	}

	static PlayerSettingsData Loaded(byte[] data)
	{
		PlayerSettingsData settings = new PlayerSettingsData();
		settings.Load(new BinaryReader(new MemoryStream(data)));
		return settings;
	}

	[Fact]
	public void SettingsSaveAndLoadInVersionOneAndVersionZero()
	{
		PlayerSettingsData settings = new PlayerSettingsData();
		settings.GraphicsQuality = GraphicsQualityTypes.LOW;
		settings.MuteSound = true;
		settings.ShowPlaceholdersOnMap = false;
		settings.MusicVolumePercent = 40;
		settings.VisibilityDistance = 33;
		// Distance is set to 33 after the quality, so the saved bytes hold 33.
		byte[] data = Saved(settings);

		PlayerSettingsData loaded = Loaded(data);
		Assert.Equal(GraphicsQualityTypes.LOW, loaded.GraphicsQuality);
		Assert.True(loaded.MuteSound);
		Assert.False(loaded.ShowPlaceholdersOnMap);
		Assert.Equal(40, loaded.MusicVolumePercent);
		// The quality byte comes last and its setter sets the visibility distance again.
		Assert.Equal(GameSettings.S.DefaultVisibilityDistance, loaded.VisibilityDistance);

		// Version 0: no quality byte; the loaded distance stays and the default quality is kept.
		byte[] versionZero = new byte[data.Length - 1];
		// The copy drops the trailing quality byte, and byte 0, read as the version, is set to 0
		// so Load never looks for it.
		Array.Copy(data, versionZero, versionZero.Length);
		versionZero[0] = 0;
		loaded = Loaded(versionZero);
		Assert.Equal(GraphicsQualityTypes.MEDIUM, loaded.GraphicsQuality);
		// The quality setter never ran, so the saved distance of 33 survives.
		Assert.Equal(33, loaded.VisibilityDistance);
		Assert.Equal(40, loaded.MusicVolumePercent);
	}

	[Fact]
	public void DefaultQualityComesFromTheGraphicsDeviceLists()
	{
		try
		{
			// The padded name still maps to HIGH, so surrounding spaces do not stop the match.
			Environment.SetEnvironmentVariable("GAME_GPU_NAME", " Adreno (TM) 540 ");
			PlayerSettingsData settings = new PlayerSettingsData();
			Assert.Equal(GraphicsQualityTypes.HIGH, settings.GraphicsQuality);
			Assert.True(settings.IsRetinaGraphicsQuality);

			Environment.SetEnvironmentVariable("GAME_GPU_NAME", "Mali-400 MP");
			settings = new PlayerSettingsData();
			Assert.Equal(GraphicsQualityTypes.LOW, settings.GraphicsQuality);
			Assert.False(settings.IsRetinaGraphicsQuality);
		}
		finally
		{
			// Clearing the variable in finally keeps later tests on the MEDIUM default checked
			// below.
			Environment.SetEnvironmentVariable("GAME_GPU_NAME", null);
		}
		Assert.Equal(GraphicsQualityTypes.MEDIUM, new PlayerSettingsData().GraphicsQuality);
	}

	[Fact]
	public void QualitySetterSetsRetinaVisibilityAndGrassForEverySettings()
	{
		PlayerSettingsData settings = new PlayerSettingsData();
		PlayerSettingsData other = new PlayerSettingsData();
		// The distance of 1 is overwritten by the quality setter on the next line.
		settings.VisibilityDistance = 1;
		settings.GraphicsQuality = GraphicsQualityTypes.VERY_LOW;
		Assert.Equal(GameSettings.S.iPad3VisibilityDistance, settings.VisibilityDistance);
		Assert.False(settings.IsRetinaGraphicsQuality);
		// GrassVisibilityDistance is static: setting HIGH on the other object moves it from 10 to
		// 20 for every settings object, while the first object keeps its own visibility distance.
		Assert.Equal(10, PlayerSettingsData.GrassVisibilityDistance);

		other.GraphicsQuality = GraphicsQualityTypes.HIGH;
		Assert.True(other.IsRetinaGraphicsQuality);
		Assert.Equal(GameSettings.S.DefaultVisibilityDistance, other.VisibilityDistance);
		Assert.Equal(20, PlayerSettingsData.GrassVisibilityDistance);
		Assert.Equal(GameSettings.S.iPad3VisibilityDistance, settings.VisibilityDistance);
	}
}
