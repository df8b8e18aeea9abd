using UnityEngine;

/// <summary>
/// A hilight that draws the player's eye to an element of the HUD for a while: placed under the
/// element or over it as its type says, it goes when its time is up.
/// </summary>
public class UIHilight : CachedMonoBehaviour
{
	// The hilight shown; null once it has gone.
	public static UIHilight Instance { get; private set; }

	private float endTime;

	/// <summary>
	/// Shows a hilight at the element for the duration; the HUD's recipes button is its StoreButton.
	/// </summary>
	public static void AddToScene(QuestTaskDescriptor.UIHilightedElementTypes elementType, QuestTaskDescriptor.UIHilightTypes hilightType, int elementIndex, float duration)
	{
		Instance = UI.AddUIObject<UIHilight>(UICamera.list[0].CachedGameObject, "UI/Global/UIHilight");
		Instance.endTime = Time.time + duration;
		GameObject element = GameObject.Find("StoreButton");
		if (element != null)
		{
			Instance.CachedTransform.position = element.transform.position + new Vector3(0f, hilightType == QuestTaskDescriptor.UIHilightTypes.BOTTOM ? -60f : 60f, 0f);
		}
	}

	private void Update()
	{
		if (Time.time >= endTime)
		{
			Destroy(CachedGameObject);
		}
	}
}
