/*
 * A settings panel that reads and writes the shared GlobalPlayerData.S.Settings and game language.
 * Changes reach audio, grass and render components at once when those components exist. Awake
 * records the language and graphics quality in effect when the window opens, and Close compares
 * them with the current values to decide whether to queue a restart message after the closing
 * animation. Start fills the localized texts and wires the button, slider and check-box callbacks,
 * then shrinks the background and shifts widgets to close the gap between the two separators.
 * Update rewrites the two volume titles every frame so they follow the stored percents.
 */
using UnityEngine;

public class SettingsWindow : UIWindow
{
	public UISprite Background;
	public UISprite Header;
	public UISprite FirstSeparator;
	public UISprite SecondSeparator;
	public UISprite Hilight;
	public UILabel HeaderLabel;
	public UILabel PlayerProgressHeaderLabel;
	public UILabel BuildVersionLabel;
	public UILabel GameLanguageLabel;
	public UILabel CurrentLanguageLabel;
	public UILabel AndroidGraphicsQualityLabel;
	public UILabel AndroidCurrentGraphicsQualityLabel;
	public UICustomButton CloseButton;
	public UICustomButton HelpButton;
	public UICustomSlider MusicVolumeSlider;
	public UICustomSlider AmbientSoundsVolumeSlider;
	public UICustomButton RestoreIAPTransactionsButtons;
	public UICustomButton SuicideButton;
	public UICustomButton ReturnToMenuButton;
	public UICustomButton AndroidPreviousGraphicsQualityButton;
	public UICustomButton AndroidNextGraphicsQualityButton;
	public UICustomButton NextLanguageButton;
	public UICustomButton PreviousLanguageButton;
	public UICheckButton MuteSoundCheckBox;
	public UICheckButton ShowGrassCheckBox;
	public UICheckButton RetinaQualityCheckBox;

	private const bool AllowRestoreIAPTransactionsButton = false;

	private const int MinVisibilityDistance = 10;

	private const int MaxVisibilityDistance = 400;

	/// <summary>
	/// Used only for the slider end labels, which show "0%" and "100%". The volume handlers compute
	/// 0..100 from the slider factor on their own.
	/// </summary>
	private const int MinVolumePercent = 0;

	private const int MaxVolumePercent = 100;

	/// <summary>
	/// Sized to the UI root's active area together with Hilight in Awake and onScreenResize. It
	/// stays null when Hilight is null, and both places skip it in that case.
	/// </summary>
	private BoxCollider2D BoxCollision;

	/// <summary>
	/// Graphics quality captured in Awake. Close compares it with the current setting to decide
	/// whether to show the restart message.
	/// </summary>
	private GraphicsQualityTypes oldGraphicsQuality = GraphicsQualityTypes.MEDIUM;

	/// <summary>
	/// Language captured in Awake. IsRestartNeeded reports a restart whenever the current language
	/// differs from it.
	/// </summary>
	private Locale.Languages oldGameLanguage;

	protected override void Awake()
	{
		base.Awake();
		// Hilight and its collider are stretched to the root's active width and height, so the
		// collider spans the whole UI area.
		if (Hilight != null)
		{
			Hilight.width = UIRoot.Root.activeWidth;
			Hilight.height = UIRoot.Root.activeHeight;
			BoxCollision = GetComponent<BoxCollider2D>();
			UI.ResizeBoxCollider(BoxCollision, Hilight.width, Hilight.height);
		}
		// The snapshot is taken here, before any callback wired in Start can change the settings.
		oldGameLanguage = GlobalPlayerData.S.GameLanguage;
		oldGraphicsQuality = GlobalPlayerData.S.Settings.GraphicsQuality;
	}

	protected virtual void Start()
	{
		AndroidGraphicsQualityLabel.text = Locale.Instance.Get("UI/Settings/GraphicsQuality");
		// Sets the quality label and hides whichever arrow would step past LOW or HIGH.
		refreshGraphicsQualityWidgets();
		// The previous arrow lowers quality and the next arrow raises it.
		AndroidPreviousGraphicsQualityButton.onClickAction = delegate
		{
			changeGraphicsQuality(true);
		};
		AndroidNextGraphicsQualityButton.onClickAction = delegate
		{
			changeGraphicsQuality(false);
		};
		if (HeaderLabel != null)
		{
			HeaderLabel.text = Locale.Instance.Get("UI/Settings/Header");
		}
		if (PlayerProgressHeaderLabel != null)
		{
			PlayerProgressHeaderLabel.text = Locale.Instance.Get("UI/Settings/PlayerProgress");
		}
		// The localized prefix is followed by the bundle build version reported by the native
		// plugin.
		BuildVersionLabel.text = Locale.Instance.Get("UI/Help/BuildVersion") + " " + NativePlugin.GetBundleBuildVersion();
		GameLanguageLabel.text = Locale.Instance.Get("UI/Settings/GameLanguage");
		// Shows the current language name and hides the arrow that would step outside the two
		// languages.
		refreshGameLanguageWidgets();
		NextLanguageButton.onClickAction = delegate
		{
			changeGameLanguage(true);
		};
		PreviousLanguageButton.onClickAction = delegate
		{
			changeGameLanguage(false);
		};
		if (CloseButton != null)
		{
			CloseButton.onClickAction = onCloseButtonClick;
		}
		if (HelpButton != null)
		{
			HelpButton.DynamicIconSubFolder = "HUD";
			HelpButton.DynamicIcon = "helpIcon";
			HelpButton.onClickAction = onHelpButtonClick;
		}
		MusicVolumeSlider.MinValueLabel.text = MinVolumePercent + "%";
		MusicVolumeSlider.MaxValueLabel.text = MaxVolumePercent + "%";
		// Slider factors run from 0 to 1, so a stored 75 percent shows as 0.75.
		MusicVolumeSlider.FactorValue = GlobalPlayerData.S.Settings.MusicVolumePercent / 100f;
		// The handler is subscribed only after the factor is set, so the startup assignment cannot
		// run onMusicVolumeSliderValueChanged.
		MusicVolumeSlider.OnValueChanged += onMusicVolumeSliderValueChanged;
		AmbientSoundsVolumeSlider.MinValueLabel.text = MinVolumePercent + "%";
		AmbientSoundsVolumeSlider.MaxValueLabel.text = MaxVolumePercent + "%";
		AmbientSoundsVolumeSlider.FactorValue = GlobalPlayerData.S.Settings.AmbientVolumePercent / 100f;
		AmbientSoundsVolumeSlider.OnValueChanged += onAmbientVolumeSliderValueChanged;
		if (RestoreIAPTransactionsButtons != null)
		{
			// The restore-purchases button and the first separator are hidden every time the
			// window starts.
			RestoreIAPTransactionsButtons.Visible = false;
		}
		if (FirstSeparator != null)
		{
			FirstSeparator.Visible = false;
		}
		if (SuicideButton != null)
		{
			SuicideButton.Text = Locale.Instance.Get("UI/Settings/Suicide");
			SuicideButton.onClickAction = onSuicideButtonClick;
		}
		if (ReturnToMenuButton != null)
		{
			ReturnToMenuButton.Text = Locale.Instance.Get("UI/Settings/ReturnToMenu");
			ReturnToMenuButton.onClickAction = onReturnToMenuButtonClick;
		}
		// The box is the inverse of the setting: checked means not muted, so MuteSound true shows
		// as unchecked.
		MuteSoundCheckBox.IsChecked = !GlobalPlayerData.S.Settings.MuteSound;
		MuteSoundCheckBox.Text = Locale.Instance.Get("UI/Settings/DisableMusicPlayback");
		MuteSoundCheckBox.onCheckAction = delegate(UICheckButton button)
		{
			GlobalPlayerData.S.Settings.MuteSound = !button.IsChecked;
			// Unmuting restores the global listener volume from the music percent, so 60 gives
			// 0.6. Muting sets the volume to 0.
			AudioListener.volume = ((!GlobalPlayerData.S.Settings.MuteSound) ? (GlobalPlayerData.S.Settings.MusicVolumePercent / 100f) : 0f);
		};
		ShowGrassCheckBox.IsChecked = GlobalPlayerData.S.Settings.IsGrassVisible;
		ShowGrassCheckBox.Text = Locale.Instance.Get("UI/Settings/ShowGrass");
		ShowGrassCheckBox.onCheckAction = delegate(UICheckButton button)
		{
			// The choice is always stored. It is pushed to the player and to grid streaming only
			// when those instances exist.
			GlobalPlayerData.S.Settings.IsGrassVisible = button.IsChecked;
			if (FPSPlayer.Instance != null)
			{
				FPSPlayer.Instance.IsGrassVisible = button.IsChecked;
			}
			if (GridStreaming.S != null)
			{
				GridStreaming.S.IsGrassVisible = button.IsChecked;
			}
		};
		RetinaQualityCheckBox.Visible = !true;
		if (RetinaQualityCheckBox.Visible)
		{
			RetinaQualityCheckBox.IsChecked = GlobalPlayerData.S.Settings.IsRetinaGraphicsQuality;
			RetinaQualityCheckBox.Text = Locale.Instance.Get("UI/Settings/RetinaQuality");
			RetinaQualityCheckBox.onCheckAction = delegate(UICheckButton button)
			{
				GlobalPlayerData.S.Settings.IsRetinaGraphicsQuality = button.IsChecked;
				RenderTextureController renderTextureController = ((!(FPSPlayer.Instance != null)) ? null : FPSPlayer.Instance.mainCamera.GetComponent<RenderTextureController>());
				if (renderTextureController != null)
				{
					renderTextureController.IsRetinaGraphicsQuality = button.IsChecked;
				}
			};
		}
		// removedHeight is the height to remove from the panel. The return button is forced
		// visible, which resets it to 0, so only the separator gap is removed.
		float removedHeight = ((!(ReturnToMenuButton != null)) ? 0f : ReturnToMenuButton.BoxCollision.size.y);
		if (ReturnToMenuButton != null)
		{
			ReturnToMenuButton.Visible = true;
			if (ReturnToMenuButton.Visible)
			{
				removedHeight = 0f;
			}
		}
		if (SecondSeparator != null && FirstSeparator != null)
		{
			// The gap is the vertical distance between the separators. For example, y=-50 and
			// y=-130 give 80.
			removedHeight += Mathf.Abs(SecondSeparator.cachedTransform.localPosition.y - FirstSeparator.cachedTransform.localPosition.y);
		}
		// Without a return button, the layout stays as authored and nothing is moved.
		if (!(ReturnToMenuButton != null))
		{
			return;
		}
		// Removing removedHeight from the background shrinks it around its centre, so the top half
		// of the widgets moves down by half of it, e.g. 80 gives a 40 shift.
		float halfRemovedHeight = removedHeight * 0.5f;
		// Rounded because the widget height is an int. The half shift below uses the unrounded
		// value.
		Background.height -= Mathf.RoundToInt(removedHeight);
		UI.RepositionY(Header, Header.cachedTransform.localPosition.y - halfRemovedHeight);
		UI.RepositionY(HeaderLabel, HeaderLabel.cachedTransform.localPosition.y - halfRemovedHeight);
		UI.RepositionY(CloseButton, CloseButton.CachedTransform.localPosition.y - halfRemovedHeight);
		UI.RepositionY(HelpButton, HelpButton.CachedTransform.localPosition.y - halfRemovedHeight);
		UI.RepositionY(GameLanguageLabel, GameLanguageLabel.cachedTransform.localPosition.y - halfRemovedHeight);
		UI.RepositionY(CurrentLanguageLabel, CurrentLanguageLabel.cachedTransform.localPosition.y - halfRemovedHeight);
		UI.RepositionY(NextLanguageButton, NextLanguageButton.CachedTransform.localPosition.y - halfRemovedHeight);
		UI.RepositionY(PreviousLanguageButton, PreviousLanguageButton.CachedTransform.localPosition.y - halfRemovedHeight);
		UI.RepositionY(MuteSoundCheckBox, MuteSoundCheckBox.CachedTransform.localPosition.y - halfRemovedHeight);
		UI.RepositionY(MusicVolumeSlider, MusicVolumeSlider.CachedTransform.localPosition.y - halfRemovedHeight);
		UI.RepositionY(AmbientSoundsVolumeSlider, AmbientSoundsVolumeSlider.CachedTransform.localPosition.y - halfRemovedHeight);
		UI.RepositionY(ShowGrassCheckBox, ShowGrassCheckBox.CachedTransform.localPosition.y - halfRemovedHeight);
		UI.RepositionY(RetinaQualityCheckBox, RetinaQualityCheckBox.CachedTransform.localPosition.y - halfRemovedHeight);
		UI.RepositionY(AndroidGraphicsQualityLabel, AndroidGraphicsQualityLabel.cachedTransform.localPosition.y - halfRemovedHeight);
		UI.RepositionY(AndroidCurrentGraphicsQualityLabel, AndroidCurrentGraphicsQualityLabel.cachedTransform.localPosition.y - halfRemovedHeight);
		UI.RepositionY(AndroidPreviousGraphicsQualityButton, AndroidPreviousGraphicsQualityButton.CachedTransform.localPosition.y - halfRemovedHeight);
		UI.RepositionY(AndroidNextGraphicsQualityButton, AndroidNextGraphicsQualityButton.CachedTransform.localPosition.y - halfRemovedHeight);
		// negativeSeparatorsGap is negative, so subtracting it moves the lower group up by the full
		// gap on top of the half shift.
		float negativeSeparatorsGap = 0f - Mathf.Abs(SecondSeparator.cachedTransform.localPosition.y - FirstSeparator.cachedTransform.localPosition.y);
		UI.RepositionY(ReturnToMenuButton, ReturnToMenuButton.CachedTransform.localPosition.y - halfRemovedHeight - negativeSeparatorsGap);
		UI.RepositionY(SecondSeparator, SecondSeparator.cachedTransform.localPosition.y - halfRemovedHeight - negativeSeparatorsGap);
		UI.RepositionY(PlayerProgressHeaderLabel, PlayerProgressHeaderLabel.cachedTransform.localPosition.y - halfRemovedHeight - negativeSeparatorsGap);
		UI.RepositionY(SuicideButton, SuicideButton.CachedTransform.localPosition.y - halfRemovedHeight - negativeSeparatorsGap);
		// The build label moves up by half instead, keeping its distance from the background's
		// bottom edge, which rises by half when the background shrinks around its centre.
		UI.RepositionY(BuildVersionLabel, BuildVersionLabel.cachedTransform.localPosition.y + halfRemovedHeight);
	}

	/// <summary>
	/// The titles are rebuilt every frame from the stored percents, so they follow slider drags
	/// without the handlers touching the labels.
	/// </summary>
	protected override void Update()
	{
		base.Update();
		MusicVolumeSlider.TitleLabel.text = Locale.Instance.Get("UI/Settings/MusicVolume") + ": " + GlobalPlayerData.S.Settings.MusicVolumePercent + "%";
		AmbientSoundsVolumeSlider.TitleLabel.text = Locale.Instance.Get("UI/Settings/AmbientVolume") + ": " + GlobalPlayerData.S.Settings.AmbientVolumePercent + "%";
	}

	protected override void onScreenResize()
	{
		// Keeps Hilight and the collider matched to the new root size before the base resize logic
		// runs.
		if (Hilight != null)
		{
			Hilight.width = UIRoot.Root.activeWidth;
			Hilight.height = UIRoot.Root.activeHeight;
			UI.ResizeBoxCollider(BoxCollision, Hilight.width, Hilight.height);
		}
		base.onScreenResize();
	}

	/// <summary>
	/// Steps the stored quality one level within LOW, MEDIUM and HIGH: true lowers it, false raises
	/// it, and at either end the value stays. For example, MEDIUM with true gives LOW, after which
	/// the refresh hides the previous arrow.
	/// </summary>
	private void changeGraphicsQuality(bool bLowerQuality)
	{
		if (bLowerQuality)
		{
			if (GlobalPlayerData.S.Settings.GraphicsQuality == GraphicsQualityTypes.HIGH)
			{
				GlobalPlayerData.S.Settings.GraphicsQuality = GraphicsQualityTypes.MEDIUM;
			}
			else if (GlobalPlayerData.S.Settings.GraphicsQuality == GraphicsQualityTypes.MEDIUM)
			{
				GlobalPlayerData.S.Settings.GraphicsQuality = GraphicsQualityTypes.LOW;
			}
		}
		else if (GlobalPlayerData.S.Settings.GraphicsQuality == GraphicsQualityTypes.LOW)
		{
			GlobalPlayerData.S.Settings.GraphicsQuality = GraphicsQualityTypes.MEDIUM;
		}
		else if (GlobalPlayerData.S.Settings.GraphicsQuality == GraphicsQualityTypes.MEDIUM)
		{
			GlobalPlayerData.S.Settings.GraphicsQuality = GraphicsQualityTypes.HIGH;
		}
		// The render controller on the player's main camera, if there is a player, is given the
		// stored retina flag again.
		RenderTextureController renderTextureController = ((!(FPSPlayer.Instance != null)) ? null : FPSPlayer.Instance.mainCamera.GetComponent<RenderTextureController>());
		if (renderTextureController != null)
		{
			renderTextureController.IsRetinaGraphicsQuality = GlobalPlayerData.S.Settings.IsRetinaGraphicsQuality;
		}
		refreshGraphicsQualityWidgets();
	}

	/// <summary>
	/// The label key is built from the enum name, for example "UI/Settings/GraphicsQuality/MEDIUM".
	/// The arrows hide at LOW and HIGH, so clicks can only step inside the range.
	/// </summary>
	private void refreshGraphicsQualityWidgets()
	{
		GraphicsQualityTypes graphicsQuality = GlobalPlayerData.S.Settings.GraphicsQuality;
		AndroidCurrentGraphicsQualityLabel.text = Locale.Instance.Get("UI/Settings/GraphicsQuality/" + graphicsQuality);
		AndroidPreviousGraphicsQualityButton.Visible = graphicsQuality != GraphicsQualityTypes.LOW;
		AndroidNextGraphicsQualityButton.Visible = graphicsQuality != GraphicsQualityTypes.HIGH;
	}

	/// <summary>
	/// Moves the language index by one, and a value that reaches the count of 2 wraps to 0. The
	/// refresh hides the previous arrow at index 0 and the next arrow at index 1, so through the
	/// arrows only 0 and 1 are reached.
	/// </summary>
	private void changeGameLanguage(bool bNext)
	{
		int languagesCount = 2;
		int languageIndex = (int)(GlobalPlayerData.S.GameLanguage + ((!bNext) ? (-1) : 1));
		if (languageIndex >= languagesCount)
		{
			languageIndex = 0;
		}
		GlobalPlayerData.S.GameLanguage = (Locale.Languages)languageIndex;
		refreshGameLanguageWidgets();
	}

	private void refreshGameLanguageWidgets()
	{
		Locale.Languages gameLanguage = GlobalPlayerData.S.GameLanguage;
		// The name key is "UI/Language/" followed by the enum name of the current language.
		CurrentLanguageLabel.text = Locale.Instance.Get("UI/Language/" + gameLanguage);
		int languagesCount = 2;
		int languageIndex = (int)gameLanguage;
		NextLanguageButton.Visible = languageIndex < languagesCount - 1;
		PreviousLanguageButton.Visible = languageIndex > 0;
	}

	private void onMusicVolumeSliderValueChanged(UICustomSlider slider)
	{
		// The slider factor becomes a rounded percent, so 0.456 gives 46. It is stored before the
		// listener volume is touched.
		int volumePercent = Mathf.RoundToInt(0f + MusicVolumeSlider.FactorValue * 100f);
		GlobalPlayerData.S.Settings.MusicVolumePercent = volumePercent;
		// While muted the listener stays at 0 and the music box stays unchecked; the new percent is
		// only stored for later.
		if (GlobalPlayerData.S.Settings.MuteSound)
		{
			MuteSoundCheckBox.IsChecked = false;
		}
		else
		{
			AudioListener.volume = volumePercent / 100f;
		}
	}

	private void onAmbientVolumeSliderValueChanged(UICustomSlider slider)
	{
		// The ambient percent is stored and applied straight to the music changer's audio source
		// when one exists, whatever MuteSound is set to.
		int volumePercent = Mathf.RoundToInt(0f + AmbientSoundsVolumeSlider.FactorValue * 100f);
		GlobalPlayerData.S.Settings.AmbientVolumePercent = volumePercent;
		if (MusicChanger.Instance != null && MusicChanger.Instance.Source != null)
		{
			MusicChanger.Instance.Source.volume = volumePercent / 100f;
		}
	}

	private void onRestoreIAPTransactionsButtonsClick(UICustomButton button)
	{
		// Asks the store library to restore purchases, then closes the window the same way the
		// close button does.
		Soomla.Store.SoomlaStore.RestoreTransactions();
		onCloseButtonClick(CloseButton);
	}

	private void onSuicideButtonClick(UICustomButton button)
	{
		string key = string.Empty;
		// Only ADVENTURE, STORY, STORY2, SURVIVAL and SURVIVAL2 select a confirmation message key.
		switch (GlobalPlayerData.S.CurrentGameMode)
		{
		case GameModes.ADVENTURE:
			key = "UI/Settings/AdventureSuicideConfirmation";
			break;
		case GameModes.STORY:
		case GameModes.STORY2:
			key = "UI/Settings/StorySuicideConfirmation";
			break;
		case GameModes.SURVIVAL:
		case GameModes.SURVIVAL2:
			key = "UI/Settings/SurvivalSuicideConfirmation";
			break;
		}
		UIMessageBoxSettings messageBoxSettings = new UIMessageBoxSettings();
		messageBoxSettings.Mode = UIMessageBox.Modes.YES_NO;
		messageBoxSettings.Message = Locale.Instance.Get(key);
		messageBoxSettings.LeftButtonText = Locale.Instance.Get("UI/Global/No");
		messageBoxSettings.RightButtonText = Locale.Instance.Get("UI/Global/Yes");
		// On Yes, weapon hiding and gesture blocking are cleared, and the suicide is deferred
		// until every window has finished its closing animation. Without a player, Yes does
		// nothing.
		messageBoxSettings.OnRightButtonClick = delegate
		{
			if (FPSPlayer.Instance != null)
			{
				WeaponBehavior.HideWeapon = false;
				FPSGestures.AreGesturesBlocked = false;
				UIWindowsManager.OnAnimationsEnd = delegate
				{
					FPSPlayer.Instance.Suicide();
				};
				UIWindowsManager.CloseAllWindows(UIWindow.AnimationTypes.FADE_AND_SCALE, true);
			}
		};
		UIMessageBox.Show(messageBoxSettings);
	}

	private void onReturnToMenuButtonClick(UICustomButton button)
	{
		UIMessageBoxSettings messageBoxSettings = new UIMessageBoxSettings();
		messageBoxSettings.Mode = UIMessageBox.Modes.YES_NO;
		messageBoxSettings.Message = Locale.Instance.Get("UI/Settings/ReturnToMenuConfirmation");
		messageBoxSettings.LeftButtonText = Locale.Instance.Get("UI/Global/No");
		messageBoxSettings.RightButtonText = Locale.Instance.Get("UI/Global/Yes");
		// On Yes, a fade and a loading screen are added and helper and client data are saved. The
		// start scene loads asynchronously only after that, so the saves run while the current
		// scene is still loaded.
		messageBoxSettings.OnRightButtonClick = delegate
		{
			UIFade.AddToScene();
			LoadingScreenController.ResetSavedIndicatorDegrees = true;
			LoadingScreenController.AddToScene();
			LoadingScreenController.Instance.PanelDepth = 205;
			WeaponBehavior.HideWeapon = false;
			FPSGestures.AreGesturesBlocked = false;
			FPSPlayer.Instance.SaveHelperData();
			GameClient.S.saveData();
			Application.LoadLevelAsync("start");
		};
		UIMessageBox.Show(messageBoxSettings);
	}

	private void onHelpButtonClick(UICustomButton button)
	{
		UIWindowsManager.OpenWindow<HelpWindow>(UIWindow.AnimationTypes.FADE_AND_SCALE, null, false);
	}

	private void onCloseButtonClick(UICustomButton button)
	{
		Close(AnimationTypes.FADE_AND_SCALE);
	}

	/// <summary>
	/// Only a language change counts here. The graphics quality check happens in Close.
	/// </summary>
	public bool IsRestartNeeded()
	{
		return GlobalPlayerData.S.GameLanguage != oldGameLanguage;
	}

	/// <summary>
	/// Both checks assign OnAnimationsEnd rather than adding to it, so when both apply the second
	/// assignment replaces the first and one message is shown.
	/// </summary>
	public override void Close(AnimationTypes animationType)
	{
		if (IsRestartNeeded())
		{
			UIWindowsManager.OnAnimationsEnd = delegate
			{
				UI.ShowSimpleMessageBox(Locale.Instance.Get("UI/Settings/RestartNeededMessage"), UIMessageBox.BackgroundTypes.DEFAULT, null);
			};
		}
		// The quality check runs only when no game menu instance exists, and only for a change to
		// or from LOW. For example, MEDIUM to HIGH shows no message.
		if (UIGameMenu.Instance == null)
		{
			GraphicsQualityTypes graphicsQuality = GlobalPlayerData.S.Settings.GraphicsQuality;
			if (graphicsQuality != oldGraphicsQuality && (oldGraphicsQuality == GraphicsQualityTypes.LOW || graphicsQuality == GraphicsQualityTypes.LOW))
			{
				UIWindowsManager.OnAnimationsEnd = delegate
				{
					UI.ShowSimpleMessageBox(Locale.Instance.Get("UI/Settings/RestartNeededMessage"), UIMessageBox.BackgroundTypes.DEFAULT, null);
				};
			}
		}
		if (HUD.Instance != null)
		{
			// The HUD settings toggle is unchecked before the base close starts the animation.
			HUD.Instance.SettingsButton.IsChecked = false;
		}
		base.Close(animationType);
	}
}
