using UnityEngine;

/// <summary>
/// The loading screen: a panel with the saved-progress indicator turning on it. The indicator's
/// angle is kept from one loading screen to the next unless ResetSavedIndicatorDegrees asks for a
/// fresh start.
/// </summary>
public class LoadingScreenController : MonoBehaviour
{
	public static LoadingScreenController Instance { get; private set; }

	public static bool ResetSavedIndicatorDegrees;

	private static float savedIndicatorDegrees;

	public UIPanel Panel;
	public UISprite SavedIndicator;
	public float SavedIndicatorDegreesPerSecond = 180f;

	public int PanelDepth
	{
		get { return Panel.depth; }
		set { Panel.depth = value; }
	}

	public static void AddToScene()
	{
		UI.AddUIObject<LoadingScreenController>(UICamera.list[0].CachedGameObject, "UI/Global/LoadingScreen");
	}

	private void Awake()
	{
		Instance = this;
		if (ResetSavedIndicatorDegrees)
		{
			savedIndicatorDegrees = 0f;
			ResetSavedIndicatorDegrees = false;
		}
	}

	private void Update()
	{
		savedIndicatorDegrees += SavedIndicatorDegreesPerSecond * Time.unscaledDeltaTime;
		Useful.SetRotationZ(SavedIndicator.cachedTransform, -savedIndicatorDegrees);
	}
}
