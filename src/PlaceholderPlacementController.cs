using UnityEngine;

/// <summary>
/// The placing of a construction site: the site stands Distance in front of the player until the
/// player places it there with the place button, or cancels with the cancel button.
/// </summary>
public class PlaceholderPlacementController : CachedMonoBehaviour
{
	public static PlaceholderPlacementController Instance;

	public RecipeData Recipe;
	public float Distance = 3f;
	public UICustomButton PlaceButton;
	public UICustomButton CancelButton;

	// Where the site stands.
	private Vector3 position;

	public static PlaceholderPlacementController AddToScene(RecipeData recipe)
	{
		if (Instance != null)
			Destroy(Instance.CachedGameObject);
		Instance = UI.AddUIObject<PlaceholderPlacementController>(UICamera.list[0].CachedGameObject, "UI/Global/PlaceholderPlacementController");
		Instance.Recipe = recipe;
		Instance.Update();
		return Instance;
	}

	private void Awake()
	{
		PlaceButton.onClickAction = (button) => Place();
		CancelButton.onClickAction = (button) => Cancel();
	}

	private void Update()
	{
		Transform player = FPSPlayer.Instance.CachedTransform;
		position = player.position + player.forward * Distance;
	}

	public void Place()
	{
		ConstructionPlaceholderTrigger trigger = new GameObject("ConstructionPlaceholder").AddComponent<ConstructionPlaceholderTrigger>();
		trigger.CachedTransform.position = position;
		trigger.Placeholder = new ConstructionPlaceholder(Recipe);
		ConstructionPlaceholderTrigger.LastPlacedPlaceholder = trigger;
		Cancel();
		HUD.OnLastPlacedPlaceholderChanged();
	}

	public void Cancel()
	{
		if (Instance == this)
			Instance = null;
		Destroy(CachedGameObject);
	}
}
