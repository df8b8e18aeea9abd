using System;
using System.Collections.Generic;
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

	public static void ShowItemInformationWindow(Item item)
	{
		ItemInfoWindow.CurrentItem = item;
		UIWindowsManager.OpenWindow<ItemInfoWindow>(UIWindow.AnimationTypes.FADE_AND_SCALE);
	}

	/// <summary>
	/// Tells what the item still needs (item ID to amount); with its recipe, the store can be
	/// opened on it.
	/// </summary>
	public static void ShowNotEnoughIngredientsMessageBox(IEnumerable<KeyValuePair<int, int>> requirements, int itemID, RecipeData recipe)
	{
		UIMessageBoxSettings settings = new UIMessageBoxSettings();
		settings.Message = string.Format(Locale.Instance.Get("UI/Shop/NotEnoughIngredients"), ShopsManager.S.GetAnyShopItem(itemID).Title, GetIngredientsText(requirements));
		settings.RightButtonText = Locale.Instance.Get(recipe != null ? "UI/Shop/Header" : "UI/Global/Ok");
		if (recipe != null)
		{
			settings.Mode = UIMessageBox.Modes.YES_NO;
			settings.LeftButtonText = Locale.Instance.Get("UI/Global/No");
			settings.OnRightButtonClick = delegate
			{
				ShopWindow.RequestedRecipe = recipe;
				UIWindowsManager.OpenWindow<ShopWindow>(UIWindow.AnimationTypes.TOP);
			};
		}
		UIMessageBox.Show(settings);
	}

	// "Firewood x3, Coal x2" for the items' IDs and amounts.
	public static string GetIngredientsText(IEnumerable<KeyValuePair<int, int>> ingredients)
	{
		List<string> parts = new List<string>();
		foreach (KeyValuePair<int, int> ingredient in ingredients)
			parts.Add(ShopsManager.S.GetAnyShopItem(ingredient.Key).Title + " x" + ingredient.Value);
		return string.Join(", ", parts);
	}
}
