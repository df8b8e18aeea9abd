using UnityEngine;
using Xunit;

// The HUD as the launcher adds it to the running game.
public class HUDTests : EngineTest
{
	// The game in the mode (NONE: the story, as on a first start) from the launcher of its first
	// scene, the wasteland's level, as the host starts it, after its first frame; returns the HUD
	// that the launcher added under the UI camera. Each level loaded holds a launcher too.
	public static HUD StartGame(GameModes mode = GameModes.NONE)
	{
		GlobalPlayerData.S.CurrentGameMode = mode;
		Application.LevelContents = (level) => new GameObject("GameLauncher").AddComponent<GameLauncher>();
		Engine.LoadFirstLevel("wasteland");
		Engine.Frame();
		return HUD.Instance;
	}

	[Fact]
	public void HUDComesUpUnderTheUICameraWithItsControlsAndFollowsThePlayer()
	{
		HUD hud = StartGame(GameModes.SURVIVAL);
		Assert.Same(UICamera.list[0].transform, hud.transform.parent);
		Assert.Equal(7, hud.SlotsGroup.transform.childCount);
		Assert.Equal(-240f, hud.GetSlotButton(0).transform.localPosition.x);
		Assert.Equal(10, hud.CraftShortcutsGroup.transform.childCount);
		Assert.False(hud.CraftShortcutsGroup.transform.GetChild(0).gameObject.activeSelf);
		Assert.Equal("Day 1", hud.AnomalyOutburstLabel.text);

		// The belt follows the player's slots.
		Player player = GameClient.player;
		player.Inventory.AddItem(Item.Create(Item.Types.REMEDY, 31, 3));
		player.AutoEquipItem(player.Inventory.GetItemsByID(31)[0]);
		Engine.RunFrames(50);
		Assert.Equal("x3", hud.GetSlotButton(0).Text);
		Assert.DoesNotContain(Engine.Log, (line) => line.StartsWith("Exception"));
	}

	[Fact]
	public void SettingsButtonOpensTheSettingsWindowWhichUnchecksItWhenClosed()
	{
		HUD hud = StartGame(GameModes.SURVIVAL);
		UICamera.Click(hud.SettingsButton.gameObject);
		Engine.RunFrames(20);
		SettingsWindow window = Assert.IsType<SettingsWindow>(UIWindowsManager.TopWindow);
		Assert.True(hud.SettingsButton.IsChecked);
		UICamera.Click(window.AndroidNextGraphicsQualityButton.gameObject);
		UICamera.Click(window.CloseButton.gameObject);
		Engine.RunFrames(20);
		Assert.Null(UIWindowsManager.TopWindow);
		Assert.False(hud.SettingsButton.IsChecked);
		Assert.DoesNotContain(Engine.Log, (line) => line.StartsWith("Exception"));
	}
}
