using System;
using UnityEngine;

/// <summary>
/// The game's UI helpers.
/// </summary>
public static class UI
{
	/// <summary>
	/// Adds an object from its prefab under the parent and gives its component of type T.
	/// </summary>
	public static T AddUIObject<T>(GameObject parent, string prefabPath) where T : Component
	{
		GameObject uiObject = (GameObject)UnityEngine.Object.Instantiate(Resources.Load<GameObject>(prefabPath));
		uiObject.transform.parent = parent.transform;
		uiObject.transform.localPosition = Vector3.zero;
		uiObject.transform.localScale = Vector3.one;
		return uiObject.GetComponent<T>();
	}

	public static void RepositionY(UIWidget widget, float y)
	{
		repositionY(widget.cachedTransform, y);
	}

	public static void RepositionY(CachedMonoBehaviour control, float y)
	{
		repositionY(control.CachedTransform, y);
	}

	private static void repositionY(Transform target, float y)
	{
		Vector3 position = target.localPosition;
		position.y = y;
		target.localPosition = position;
	}

	public static void ResizeBoxCollider(BoxCollider2D collider, int width, int height)
	{
		collider.size = new Vector2(width, height);
	}

	/// <summary>
	/// A message box with the message and an Ok button, which calls onClose when it is clicked.
	/// </summary>
	public static void ShowSimpleMessageBox(string message, UIMessageBox.BackgroundTypes backgroundType, Action onClose = null)
	{
		UIMessageBoxSettings settings = new UIMessageBoxSettings();
		settings.Mode = UIMessageBox.Modes.OK;
		settings.BackgroundType = backgroundType;
		settings.Message = message;
		settings.RightButtonText = Locale.Instance.Get("UI/Global/Ok");
		settings.OnRightButtonClick = onClose;
		UIMessageBox.Show(settings);
	}

	/// <summary>
	/// The texture shows the icon found at "Textures" and the path under Resources; missing art
	/// leaves it blank.
	/// </summary>
	public static void LoadDynamicTexture(UITexture texture, string path)
	{
		texture.mainTexture = Resources.Load<Texture>("Textures" + path);
	}

	// The icon of the message type, among the info icons.
	public static void LoadInfoTexture(UITexture texture, Helper.MessageTypes messageType)
	{
		LoadDynamicTexture(texture, "/Info/" + messageType);
	}

	/// <summary>
	/// An info box with the message, the icon of its type and an Ok button.
	/// </summary>
	public static void ShowSimpleInfoBox(string message, Helper.MessageTypes messageType, UIInfoBox.BackgroundTypes backgroundType)
	{
		UIInfoBoxSettings settings = new UIInfoBoxSettings();
		settings.Message = message;
		settings.MessageType = messageType;
		settings.BackgroundType = backgroundType;
		settings.ButtonText = Locale.Instance.Get("UI/Global/Ok");
		UIInfoBox.Show(settings);
	}
}
