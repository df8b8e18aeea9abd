using UnityEngine;

/// <summary>
/// The placing of a construction site: the site stands Distance in front of the player until the
/// player places it there, or cancels.
/// </summary>
public class PlaceholderPlacementController : CachedMonoBehaviour
{
	public static PlaceholderPlacementController Instance;

	public RecipeData Recipe;
	public float Distance = 3f;

	public static PlaceholderPlacementController AddToScene(RecipeData recipe)
	{
		if (Instance != null)
			Destroy(Instance.CachedGameObject);
		Instance = new GameObject("PlaceholderPlacementController").AddComponent<PlaceholderPlacementController>();
		Instance.Recipe = recipe;
		Instance.Update();
		return Instance;
	}

	private void Update()
	{
		Transform player = FPSPlayer.Instance.CachedTransform;
		CachedTransform.position = player.position + player.forward * Distance;
	}

	public ConstructionPlaceholderTrigger Place()
	{
		ConstructionPlaceholderTrigger trigger = new GameObject("ConstructionPlaceholder").AddComponent<ConstructionPlaceholderTrigger>();
		trigger.CachedTransform.position = CachedTransform.position;
		trigger.Placeholder = new ConstructionPlaceholder(Recipe);
		ConstructionPlaceholderTrigger.LastPlacedPlaceholder = trigger;
		Cancel();
		HUD.OnLastPlacedPlaceholderChanged();
		return trigger;
	}

	public void Cancel()
	{
		if (Instance == this)
			Instance = null;
		Destroy(CachedGameObject);
	}
}
