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
		return AddUIObject<T>(parent, Resources.Load<GameObject>(prefabPath));
	}

	public static T AddUIObject<T>(GameObject parent, GameObject prefab) where T : Component
	{
		GameObject uiObject = (GameObject)UnityEngine.Object.Instantiate(prefab);
		uiObject.transform.parent = parent.transform;
		uiObject.transform.localPosition = Vector3.zero;
		uiObject.transform.localScale = Vector3.one;
		return uiObject.GetComponent<T>();
	}

	public static void RepositionY(UIWidget widget, float y, bool bRound = false)
	{
		Useful.RepositionY(widget.cachedTransform, y, bRound);
	}

	public static void RepositionY(CachedMonoBehaviour control, float y, bool bRound = false)
	{
		Useful.RepositionY(control.CachedTransform, y, bRound);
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

	public static void RepositionX(UIWidget widget, float x, bool bRound = false)
	{
		Useful.RepositionX(widget.cachedTransform, x, bRound);
	}

	public static void RepositionX(CachedMonoBehaviour control, float x, bool bRound = false)
	{
		Useful.RepositionX(control.CachedTransform, x, bRound);
	}

	public static void RepositionXY(UIWidget widget, float x, float y, bool bRound = false)
	{
		Useful.RepositionXY(widget.cachedTransform, x, y, bRound);
	}

	public static void RepositionXY(CachedMonoBehaviour control, float x, float y, bool bRound = false)
	{
		Useful.RepositionXY(control.CachedTransform, x, y, bRound);
	}

	public static void ScaleWidget(UIWidget widget, float xScale, float yScale)
	{
		widget.width = Mathf.RoundToInt(widget.width * xScale);
		widget.height = Mathf.RoundToInt(widget.height * yScale);
	}

	public static void ResizeBoxColliderX(BoxCollider2D collider, float width)
	{
		collider.size = new Vector2(width, collider.size.y);
	}

	public static void ChangeBoxColliderCenterX(BoxCollider2D collider, float x)
	{
		collider.offset = new Vector2(x, collider.offset.y);
	}

	/// <summary>
	/// Sizes each collider under the object to the widget beside it, as after a change of layout.
	/// </summary>
	public static void ForceUpdateBoxColliders(GameObject root)
	{
		BoxCollider2D collider = root.GetComponent<BoxCollider2D>();
		UIWidget widget = root.GetComponent<UIWidget>();
		if (collider != null && widget != null)
		{
			ResizeBoxCollider(collider, widget.width, widget.height);
		}
		for (int i = 0; i < root.transform.childCount; i++)
		{
			ForceUpdateBoxColliders(root.transform.GetChild(i).gameObject);
		}
	}

	/// <summary>
	/// Whether the point is in the rectangle moved by offset.
	/// </summary>
	public static bool IsPointInRect(Vector2 point, Rect rect, Vector2 offset)
	{
		point -= offset;
		return point.x >= rect.x && point.x <= rect.x + rect.width && point.y >= rect.y && point.y <= rect.y + rect.height;
	}

	/// <summary>
	/// A point of the screen, in pixels from its bottom left corner, in the interface's units from
	/// the centre of the screen.
	/// </summary>
	public static Vector2 ConvertPositionToUIPosition(Vector2 screenPosition)
	{
		float scale = (float)UIRoot.Root.activeHeight / Screen.height;
		return new Vector2((screenPosition.x - Screen.width * 0.5f) * scale, (screenPosition.y - Screen.height * 0.5f) * scale);
	}

	public static Vector2 GetCursorPosition()
	{
		return ConvertPositionToUIPosition(UICamera.lastTouchPosition);
	}

	/// <summary>
	/// Where a point of the world is seen through the camera, in the interface's units from the
	/// centre of the screen.
	/// </summary>
	public static Vector2 ProjectWorldPoint(Camera camera, Vector3 worldPosition)
	{
		return ConvertPositionToUIPosition(camera.WorldToScreenPoint(worldPosition));
	}

	/// <summary>
	/// The icon of a task, the name of its folder and the sprite behind it: the target item's icon
	/// for a task on an item, else the icon of the task's type.
	/// </summary>
	public static string GetTaskIcon(TaskTypes taskType, int targetID, out string iconSubFolder, out string backgroundSprite)
	{
		Item item = null;
		if (taskType == TaskTypes.FIND_ITEM || taskType == TaskTypes.USE_ITEM || taskType == TaskTypes.BLOW_ITEM || taskType == TaskTypes.SLEEP || taskType == TaskTypes.LEARN_RECIPE)
		{
			item = ShopsManager.S.GetAnyShopItem(targetID);
		}
		iconSubFolder = item != null ? "Items" : "Tasks";
		backgroundSprite = item != null ? "dummy" : "TaskIconBackground";
		return item != null ? item.IconName : taskType.ToString();
	}

	/// <summary>
	/// The button shows the task's icon over its background; it is left as it is without a task.
	/// </summary>
	public static void ConfigureTaskButton(UICheckButton button, QuestTaskData task)
	{
		if (task == null)
		{
			return;
		}
		string backgroundSprite;
		button.DynamicIcon = GetTaskIcon(task.Type, task.TargetID, out button.DynamicIconSubFolder, out backgroundSprite);
		button.SetSpritesForLayer(1, backgroundSprite, null, null, null);
		button.UserData = task;
	}

	/// <summary>
	/// The gradient takes the colour of the task's difficulty, the last one beyond the colours.
	/// </summary>
	public static void SetTaskGradientColor(QuestTaskData task, UISprite gradient)
	{
		Color[] colors = UIColors.Instance.TaskDifficultyGradientColors;
		gradient.color = colors[Math.Max(0, Math.Min(task.GetDifficultyPhase(), colors.Length - 1))];
	}

	/// <summary>
	/// Keeps a touch control over each mob's name in a description: one from the prefab under the
	/// parent for each keyword, drawn at the depth over the name's place in the first label among
	/// the parent's children (its text from the top left, characters half as wide as the font is
	/// high, lines the label's width); the controls left over are hidden.
	/// </summary>
	public static void SynchronizeKeywordCollisions(GameObject parent, GameObject prefab, int depth, ref BetterList<BaseTaskData.OffsetData> offsets, ref BetterList<MobInfoControl> controls)
	{
		UILabel label = null;
		for (int i = 0; label == null && i < parent.transform.childCount; i++)
		{
			label = parent.transform.GetChild(i).GetComponent<UILabel>();
		}
		for (int i = 0; i < offsets.size; i++)
		{
			if (i == controls.size)
			{
				controls.Add(AddUIObject<MobInfoControl>(parent, prefab));
			}
			MobInfoControl control = controls[i];
			BaseTaskData.OffsetData offset = offsets[i];
			control.UserData = offset.MobID;
			control.Visible = true;
			foreach (UISprite sprite in control.Sprites ?? new UISprite[0])
			{
				sprite.depth = depth;
			}
			int charWidth = Math.Max(1, label.fontSize / 2), perLine = Math.Max(1, label.width / charWidth), line = 0;
			string[] paragraphs = label.text.Substring(0, offset.Start).Split('\n');
			for (int p = 0; p < paragraphs.Length - 1; p++)
			{
				line += Math.Max(1, (paragraphs[p].Length + perLine - 1) / perLine);
			}
			int column = paragraphs[paragraphs.Length - 1].Length;
			line += column / perLine;
			column %= perLine;
			Vector3 origin = label.cachedTransform.localPosition;
			RepositionXY(control, origin.x + (column + offset.Length * 0.5f) * charWidth, origin.y - (line + 0.5f) * label.fontSize, true);
			ResizeBoxCollider(control.BoxCollision, offset.Length * charWidth, label.fontSize);
		}
		for (int i = offsets.size; i < controls.size; i++)
		{
			controls[i].Visible = false;
		}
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
