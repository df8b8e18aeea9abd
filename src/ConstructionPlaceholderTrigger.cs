using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A construction site in the world. One placed in the level names its recipe
/// (ManualPlaceholderRecipeID); one the player placed has -1 and may be cancelled. The site the
/// player walks up to becomes the nearest one, until the player leaves it.
/// </summary>
public class ConstructionPlaceholderTrigger : CachedMonoBehaviour
{
	public static List<ConstructionPlaceholderTrigger> AllPlaceholders = new List<ConstructionPlaceholderTrigger>();
	public static ConstructionPlaceholderTrigger NearestPlaceholder;
	public static ConstructionPlaceholderTrigger LastPlacedPlaceholder;

	public int ManualPlaceholderRecipeID = -1;
	public float Radius = 4f;
	public ConstructionPlaceholder Placeholder;
	// How high over the site the bar of its building progress stands.
	public float ProgressHeight = 2f;

	private bool bPlayerInside;
	private ThreeDimensionalProgress progress;

	public float SquareDistanceToPlayer
	{
		get { return FPSPlayer.Instance != null ? (CachedTransform.position - FPSPlayer.Instance.CachedTransform.position).sqrMagnitude : float.MaxValue; }
	}

	// The site's label shows while the player is at it.
	public bool IsLabelVisible()
	{
		return bPlayerInside;
	}

	private void Awake()
	{
		if (Placeholder == null && ManualPlaceholderRecipeID >= 0)
			Placeholder = new ConstructionPlaceholder(RecipesManager.S[ManualPlaceholderRecipeID]);
		AllPlaceholders.Add(this);
	}

	private void Update()
	{
		if (progress == null && Placeholder.IsConstructionInProgress() && HUD.Instance != null)
			progress = HUD.Instance.Register3DProgress(CachedTransform.position, ProgressHeight, Color.white, getBuildProgress);
		bool bInside = SquareDistanceToPlayer <= Radius * Radius;
		if (bInside == bPlayerInside)
			return;
		bPlayerInside = bInside;
		if (bInside && (!Placeholder.IsConstructionInProgress() || Placeholder.IsCraftPaused))
			NearestPlaceholder = this;
		else if (NearestPlaceholder == this)
			NearestPlaceholder = null;
	}

	private HUD.ProgressData getBuildProgress()
	{
		HUD.ProgressData data;
		data.ProgressFactor = Mathf.Clamp01(Placeholder.BuildProgress / Placeholder.Recipe.ActualCraftTime);
		data.ProgressString = Mathf.FloorToInt(data.ProgressFactor * 100f) + "%";
		return data;
	}

	private void OnDestroy()
	{
		if (progress != null && HUD.Instance != null)
			HUD.Instance.Free3DProgress(progress);
		AllPlaceholders.Remove(this);
		if (NearestPlaceholder == this)
			NearestPlaceholder = null;
		if (LastPlacedPlaceholder == this)
		{
			LastPlacedPlaceholder = null;
			HUD.OnLastPlacedPlaceholderChanged();
		}
	}
}
