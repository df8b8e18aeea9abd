/*
 * Opens and closes the HUD's windows with its buttons and checks what each window shows, then
 * drives the joystick and the push-off button with touches and a spawned mob. Opened and Close
 * each wrap a click and 30 frames, then check the top window. Close also checks that the HUD
 * toggle that opened the window is unchecked again.
 */
using UnityEngine;
using Xunit;

// The windows the HUD opens, its joystick and its push-off button, in the running game.
public class HUDWindowsTests : EngineTest
{
	// The game started in the wasteland's level, as the host starts it.
	public static HUD StartInLevel(GameModes mode)
	{
		// Hands the given mode on to HUDTests.StartGame.
		return HUDTests.StartGame(mode);
	}

	static T Opened<T>(GameObject button) where T : UIWindow
	{
		UICamera.Click(button);
		Engine.RunFrames(30);
		// Fails unless the top window is exactly of type T.
		return Assert.IsType<T>(UIWindowsManager.TopWindow);
	}

	static void Close(UICustomButton closeButton, UICheckButton hudButton)
	{
		UICamera.Click(closeButton.CachedGameObject);
		Engine.RunFrames(30);
		Assert.Null(UIWindowsManager.TopWindow);
		// Buttons that are not toggles, such as those for the message box and the map, pass null
		// to skip this check.
		if (hudButton != null)
			Assert.False(hudButton.IsChecked);
	}

	[Fact]
	public void MenuButtonsTimeIndicatorAndCompassOpenTheirWindows()
	{
		HUD hud = StartInLevel(GameModes.SURVIVAL);
		InventoryWindow inventory = Opened<InventoryWindow>(hud.InventoryButton.CachedGameObject);
		// A new player's inventory holds one small backpack.
		Assert.Equal("Small backpack x1\n", inventory.ItemsLabel.text);
		Close(inventory.CloseButton, hud.InventoryButton);
		Opened<InventoryWindow>(hud.InventoryButton.CachedGameObject);
		// Clicking the checked inventory button a second time also closes the window.
		UICamera.Click(hud.InventoryButton.CachedGameObject);
		Engine.RunFrames(30);
		Assert.Null(UIWindowsManager.TopWindow);

		Assert.Equal("Store", Opened<ShopWindow>(hud.StoreButton.CachedGameObject).HeaderLabel.text);
		Close(UIWindowsManager.GetOpenedWindow<ShopWindow>().CloseButton, hud.StoreButton);
		GlobalTasksWindow tasks = Opened<GlobalTasksWindow>(hud.GlobalTasksButton.CachedGameObject);
		Assert.Equal("Daily tasks", tasks.HeaderLabel.text);
		Close(tasks.CloseButton, hud.GlobalTasksButton);

		// The time indicator turns with the day, explains itself when held and opens the map.
		float angle = hud.TimeIndicatorArrow.cachedTransform.eulerAngles.z;
		UICamera.Press(hud.TimeIndicatorButton.CachedGameObject, true);
		Engine.RunFrames(100);
		Assert.NotEqual(angle, hud.TimeIndicatorArrow.cachedTransform.eulerAngles.z);
		UIMessageBox box = Assert.IsType<UIMessageBox>(UIWindowsManager.TopWindow);
		Assert.Equal("The time of day: the arrow turns once a day.", box.MessageLabel.text);
		UICamera.Press(hud.TimeIndicatorButton.CachedGameObject, false);
		// The right button closes the message box, after which a plain click on the time indicator
		// opens the mini map.
		Close(box.RightButton, null);
		MiniMapWindow map = Opened<MiniMapWindow>(hud.TimeIndicatorButton.CachedGameObject);
		Assert.Equal("Wasteland", map.LocationLabel.text);
		Close(map.CloseButton, null);
		Opened<MiniMapWindow>(hud.CompassButton.CachedGameObject);
		Assert.DoesNotContain(Engine.Log, (line) => line.StartsWith("Exception"));
	}

	[Fact]
	public void JoystickFollowsATouchInItsAreaAndPushOffKicksAnAttackingMob()
	{
		HUD hud = HUDTests.StartGame(GameModes.SURVIVAL);
		// A touch at (100, 100) is inside the joystick's area, so the joystick appears with its
		// background moved there; a touch at (900, 100) is outside it.
		UICamera.lastTouchPosition = new Vector2(100f, 100f);
		UICamera.Press(null, true);
		Assert.True(hud.Joystick.Visible);
		Assert.Equal(new Vector3(-412f, -284f, 0f), hud.JoystickBackground.cachedTransform.position);
		UICamera.Press(null, false);
		Assert.False(hud.Joystick.Visible);
		UICamera.lastTouchPosition = new Vector2(900f, 100f);
		UICamera.Press(null, true);
		Assert.False(hud.Joystick.Visible);

		Vector3 player = FPSPlayer.Instance.transform.position;
		// A mob one unit away and facing the player is attacking within two frames, which shows
		// the push-off button.
		BetterAI mob = Spawn<BetterAI>("Mob", player + new Vector3(1f, 0f, 0f));
		mob.transform.LookAt(player);
		Engine.RunFrames(2);
		Assert.Equal(MobState.Attacking, mob.State);
		Assert.True(hud.PushOffButton.Visible);
		UICamera.Click(hud.PushOffButton.CachedGameObject);
		Assert.False(hud.PushOffButton.Visible);
		// The push moves the mob from 1 to 3 units from the player along x and hides the button.
		Assert.Equal(player + new Vector3(3f, 0f, 0f), mob.transform.position);
		Assert.DoesNotContain(Engine.Log, (line) => line.StartsWith("Exception"));
	}
}
