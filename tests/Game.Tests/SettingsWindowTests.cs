/*
 * Drives the settings window with simulated clicks and drags and checks what each control changes:
 * stored settings, audio volume, retina rendering, grass, confirmation boxes and scene loads. The
 * constructor builds a UI root with a camera child and resets sound settings and the animation-end
 * callback, so each test starts unmuted at full volume. Open sets the quality before opening the
 * window, so the window shows that quality. Click runs 20 frames after each click, letting window
 * animations finish before anything is asserted. Box reads the top window as a message box and
 * gives null when another window is on top.
 */
using System;
using UnityEngine;
using Xunit;

public class SettingsWindowTests : EngineTest
{
	/// <summary>
	/// These are the shared global settings, so values persist across tests unless reset in the
	/// constructor.
	/// </summary>
	static PlayerSettingsData Settings { get { return GlobalPlayerData.S.Settings; } }

	static UIMessageBox Box { get { return UIWindowsManager.TopWindow as UIMessageBox; } }

	// The UI root and camera a scene holds.
	public SettingsWindowTests()
	{
		GameObject root = new GameObject("UI Root");
		root.AddComponent<UIRoot>();
		new GameObject("UI Camera").AddComponent<UICamera>().transform.parent = root.transform;
		Settings.MuteSound = false;
		Settings.MusicVolumePercent = Settings.AmbientVolumePercent = 100;
		UIWindowsManager.OnAnimationsEnd = null;
	}

	/// <summary>
	/// Looks the key up in the current language, so label checks follow any language change.
	/// </summary>
	static string Text(string key) { return Locale.Instance.Get(key); }

	// Opened as the HUD's settings button opens it.
	static SettingsWindow Open(GraphicsQualityTypes quality)
	{
		Settings.GraphicsQuality = quality;
		UIWindowsManager.OpenWindow<SettingsWindow>(UIWindow.AnimationTypes.FADE_AND_SCALE, null, false);
		Engine.RunFrames(20);
		return (SettingsWindow)UIWindowsManager.TopWindow;
	}

	static void Click(Component control)
	{
		UICamera.Click(control.gameObject);
		Engine.RunFrames(20);
	}

	// From the start, opened by the HUD's settings button; the scene is the game's, without the UI
	// root above.
	[Fact]
	public void SettingsWindowRunsItsControls()
	{
		Engine.Reset();
		HUD hud = HUDTests.StartGame(GameModes.SURVIVAL);
		FPSPlayer player = FPSPlayer.Instance;
		RenderTextureController renderTexture = player.mainCamera.GetComponent<RenderTextureController>();
		GridStreaming grid = GridStreaming.S;
		// The quality starts at MEDIUM: next gives HIGH with retina on, then two previous clicks
		// step HIGH to MEDIUM to LOW.
		Settings.GraphicsQuality = GraphicsQualityTypes.MEDIUM;
		Click(hud.SettingsButton);
		SettingsWindow window = Assert.IsType<SettingsWindow>(UIWindowsManager.TopWindow);
		// The hit points are set to 50 so a cancelled suicide can be checked as leaving them
		// unchanged.
		player.hitPoints = 50f;

		Click(window.AndroidNextGraphicsQualityButton);
		Assert.True(renderTexture.IsRetinaGraphicsQuality);
		Click(window.AndroidPreviousGraphicsQualityButton);
		Click(window.AndroidPreviousGraphicsQualityButton);
		Assert.Equal(GraphicsQualityTypes.LOW, Settings.GraphicsQuality);
		Assert.Equal(Text("UI/Settings/GraphicsQuality/LOW"), window.AndroidCurrentGraphicsQualityLabel.text);
		Assert.False(renderTexture.IsRetinaGraphicsQuality);
		// One step forward from the starting language gives RUSSIAN.
		Click(window.NextLanguageButton);
		Assert.Equal(Locale.Languages.RUSSIAN, GlobalPlayerData.S.GameLanguage);
		Assert.Equal(Text("UI/Language/RUSSIAN"), window.CurrentLanguageLabel.text);

		// The sliders are 400 wide: a quarter and a half of their length down from 100%.
		UICamera.Drag(window.MusicVolumeSlider.gameObject, new Vector2(-100f, 0f));
		UICamera.Drag(window.AmbientSoundsVolumeSlider.gameObject, new Vector2(-200f, 0f));
		Engine.Frame();
		// The music slider drives AudioListener.volume: 75% becomes 0.75, while the ambient slider
		// only sets its stored percent.
		Assert.Equal(0.75f, AudioListener.volume);
		Assert.Equal(50, Settings.AmbientVolumePercent);
		Assert.Equal(Text("UI/Settings/MusicVolume") + ": 75%", window.MusicVolumeSlider.TitleLabel.text);
		Click(window.MuteSoundCheckBox);
		Assert.True(Settings.MuteSound);
		Assert.Equal(0f, AudioListener.volume);
		// A music volume change while muted is kept for when the music is back on.
		UICamera.Drag(window.MusicVolumeSlider.gameObject, new Vector2(-100f, 0f));
		Assert.True(Settings.MuteSound);
		// The drag unchecks the box on screen while MuteSound stays true and the listener stays
		// silent.
		Assert.False(window.MuteSoundCheckBox.IsChecked);
		Assert.Equal(0f, AudioListener.volume);
		Click(window.MuteSoundCheckBox);
		// Unmuting applies the 50% chosen while muted, giving 0.5.
		Assert.Equal(0.5f, AudioListener.volume);
		Click(window.ShowGrassCheckBox);
		Assert.False(player.IsGrassVisible || grid.IsGrassVisible || Settings.IsGrassVisible);

		Click(window.HelpButton);
		Click(Assert.IsType<HelpWindow>(UIWindowsManager.TopWindow).CloseButton);
		Click(window.SuicideButton);
		Assert.Equal(Text("UI/Settings/SurvivalSuicideConfirmation"), Box.MessageLabel.text);
		// The left button cancels both confirmations, so the window stays on top and the hit
		// points stay at 50.
		Click(Box.LeftButton);
		Click(window.ReturnToMenuButton);
		Click(Box.LeftButton);
		Assert.Same(window, UIWindowsManager.TopWindow);
		Assert.Equal(50f, player.hitPoints);

		// The language changed: the restart message follows the close.
		Click(window.CloseButton);
		Assert.Equal(Text("UI/Settings/RestartNeededMessage"), Box.MessageLabel.text);
		// The right button on the restart message closes the settings window as well.
		Click(Box.RightButton);
		Assert.Null(UIWindowsManager.TopWindow);

		// Both flags are set beforehand so the test can see closing the helper's tip clear them.
		WeaponBehavior.HideWeapon = FPSGestures.AreGesturesBlocked = true;
		Click(Open(GraphicsQualityTypes.LOW).SuicideButton);
		Click(Box.RightButton);
		Assert.Equal(0f, player.hitPoints);
		// The helper's tip of the low health comes, and is closed.
		Assert.Equal(Text("UI/Helper/UseMedkit"), UIInfoBox.Instance.MessageLabel.text);
		Click(UIInfoBox.Instance.ActionButton);
		Assert.Null(UIWindowsManager.TopWindow);
		Assert.False(WeaponBehavior.HideWeapon || FPSGestures.AreGesturesBlocked);

		Click(Open(GraphicsQualityTypes.LOW).ReturnToMenuButton);
		UICamera.Click(Box.RightButton.gameObject);
		// The loading screen is up at depth 205 straight after the click, before any frame runs;
		// two frames then load the "start" scene.
		Assert.Equal(205, LoadingScreenController.Instance.PanelDepth);
		Engine.RunFrames(2);
		Assert.Equal("start", Application.loadedLevelName);

		// The language chosen is the game's from the next start, a new program's till then.
		Engine.Reset();
		GlobalPlayerData.S.GameLanguage = Locale.Languages.ENGLISH;
		hud = HUDTests.StartGame(GameModes.SURVIVAL);
		Click(hud.SettingsButton);
		window = (SettingsWindow)UIWindowsManager.TopWindow;
		// After the reset and the switch back to English, the label still reads in Russian, the
		// language of this run.
		Assert.Equal("Язык", window.GameLanguageLabel.text);
		// A language changed and back asks for no restart.
		Click(window.PreviousLanguageButton);
		Click(window.NextLanguageButton);
		Click(window.CloseButton);
		Assert.Null(UIWindowsManager.TopWindow);
		// Closing without a restart message also unchecks the HUD's settings button.
		Assert.False(hud.SettingsButton.IsChecked);
	}

	[Fact]
	public void QualityAndLanguageStopAtTheirEndsWhereTheirButtonIsHidden()
	{
		SettingsWindow window = Open(GraphicsQualityTypes.LOW);
		// At LOW, and with the first language selected, both previous buttons are hidden.
		Assert.False(window.AndroidPreviousGraphicsQualityButton.Visible || window.PreviousLanguageButton.Visible);
		// The hidden button's action is invoked directly; the quality still stays LOW, so the
		// action itself stops at the end.
		window.AndroidPreviousGraphicsQualityButton.onClickAction(null);
		Assert.Equal(GraphicsQualityTypes.LOW, Settings.GraphicsQuality);
		// Two clicks step LOW to MEDIUM to HIGH, the top quality.
		Click(window.AndroidNextGraphicsQualityButton);
		Click(window.AndroidNextGraphicsQualityButton);
		Click(window.NextLanguageButton);
		Assert.False(window.AndroidNextGraphicsQualityButton.Visible || window.NextLanguageButton.Visible);
		Assert.True(window.AndroidPreviousGraphicsQualityButton.Visible && window.PreviousLanguageButton.Visible);
		window.AndroidNextGraphicsQualityButton.onClickAction(null);
		Assert.Equal(GraphicsQualityTypes.HIGH, Settings.GraphicsQuality);
	}
}
