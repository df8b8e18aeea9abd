using UnityEngine;

/// <summary>
/// A screen-sized sprite over the interface that fades in to black, put up before a level loads.
/// </summary>
public class UIFade : MonoBehaviour
{
	public UISprite FadeSprite;
	public float FadeDuration = 0.5f;

	public static void AddToScene()
	{
		UI.AddUIObject<UIFade>(UICamera.list[0].CachedGameObject, "UI/Global/UIFade");
	}

	private void Awake()
	{
		FadeSprite.width = UIRoot.Root.activeWidth;
		FadeSprite.height = UIRoot.Root.activeHeight;
		FadeSprite.alpha = 0f;
	}

	private void Update()
	{
		FadeSprite.alpha = Mathf.Clamp01(FadeSprite.alpha + Time.unscaledDeltaTime / FadeDuration);
	}
}
