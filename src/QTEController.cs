using System;
using UnityEngine;

/// <summary>
/// The quick time event of a craft: a marker runs along a bar, once a second, and the player taps
/// while it is in the bar's zone. Enough hits in time succeed; a miss or running out of time
/// fails; the player may cancel. OnQTEEnd gets the result. Its view lies over the screen: a tap on
/// it is the player's tap, and its cancel button cancels.
/// </summary>
public class QTEController : CachedMonoBehaviour
{
	public enum QTEResult
	{
		SUCCESS,
		FAILURE,
		CANCELLED
	}

	public static QTEController Instance;
	public static RecipeData LinkedRecipe;
	public static Action<QTEResult> OnQTEEnd;

	public int RequiredHits = 3;
	public float Duration = 5f;
	public float ZoneStart = 0.6f;
	public float ZoneEnd = 0.8f;
	public UICustomButton CancelButton;

	private float startTime;
	private int hits;

	public static void AddToScene()
	{
		if (Instance != null)
			Destroy(Instance.CachedGameObject);
		Instance = UI.AddUIObject<QTEController>(UICamera.list[0].CachedGameObject, "UI/Global/QTEController");
		Instance.startTime = Time.time;
	}

	private void Awake()
	{
		CancelButton.onClickAction = (button) => Cancel();
	}

	private void OnClick()
	{
		Tap();
	}

	// Where the marker is along the bar, from 0 to 1.
	public float MarkerPosition
	{
		get { return (Time.time - startTime) % 1f; }
	}

	public void Tap()
	{
		float position = MarkerPosition;
		if (position < ZoneStart || position > ZoneEnd)
			end(QTEResult.FAILURE);
		else if (++hits >= RequiredHits)
			end(QTEResult.SUCCESS);
	}

	public void Cancel()
	{
		end(QTEResult.CANCELLED);
	}

	private void Update()
	{
		if (Time.time - startTime > Duration)
			end(QTEResult.FAILURE);
	}

	// On success the recipe's crafts are finished at once.
	private void end(QTEResult result)
	{
		if (Instance != this)
			return;
		Instance = null;
		Destroy(CachedGameObject);
		if (OnQTEEnd != null)
			OnQTEEnd(result);
		if (result == QTEResult.SUCCESS)
			GameClient.player.CompleteCrafts((craft) => craft.RecipeID == LinkedRecipe.ID);
	}
}
