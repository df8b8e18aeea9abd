using System;

/// <summary>
/// A window with a message, its icon and an action button; in YES_NO mode a right action button
/// too. A button closes the box, when its settings say so, before its action runs.
/// </summary>
public class UIInfoBox : UIWindow
{
	public enum BackgroundTypes
	{
		DEFAULT,
		QUEST,
		QUEST_DELIVERY,
		QUEST_COMPLETION,
		RATING
	}

	// The info box shown last; null once it is closed.
	public static UIInfoBox Instance { get; private set; }

	public UISprite Background;
	public UITexture DynamicTexture;
	public UILabel MessageLabel;
	public UICustomButton ActionButton;
	public UICustomButton RightActionButton;

	protected override void Awake()
	{
		base.Awake();
		Instance = this;
	}

	/// <summary>
	/// onOpened is given the box once it shows the settings.
	/// </summary>
	public static void Show(UIInfoBoxSettings settings, Action<UIInfoBox> onOpened = null)
	{
		UIWindowsManager.OpenWindow<UIInfoBox>(AnimationTypes.FADE_AND_SCALE, delegate(UIInfoBox infoBox)
		{
			infoBox.setup(settings);
			if (onOpened != null)
			{
				onOpened(infoBox);
			}
		}, false);
	}

	public void ChangeMode(UIMessageBox.Modes mode)
	{
		RightActionButton.Visible = mode == UIMessageBox.Modes.YES_NO;
	}

	private void setup(UIInfoBoxSettings settings)
	{
		Background.spriteName = "InfoBox" + settings.BackgroundType;
		MessageLabel.text = settings.Message;
		ActionButton.Text = settings.ButtonText;
		RightActionButton.Text = settings.RightButtonText;
		ChangeMode(settings.Mode);
		if (settings.CustomIconPostfix.Length > 0)
		{
			UI.LoadDynamicTexture(DynamicTexture, settings.CustomIconPostfix);
		}
		else
		{
			UI.LoadInfoTexture(DynamicTexture, settings.MessageType);
		}
		ActionButton.onClickAction = delegate
		{
			onButtonClick(settings.CloseWindowOnActionButtonClick, settings.OnButtonClick);
		};
		RightActionButton.onClickAction = delegate
		{
			onButtonClick(settings.CloseWindowOnRightActionButtonClick, settings.OnRightButtonClick);
		};
	}

	private void onButtonClick(bool bClose, Action action)
	{
		if (bClose)
		{
			Close(AnimationTypes.FADE_AND_SCALE);
		}
		if (action != null)
		{
			action();
		}
	}
}
