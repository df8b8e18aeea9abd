using System;
using UnityEngine;

/// <summary>
/// A slider whose value runs from 0 to 1 along its collider's width: a drag moves it, its thumb
/// follows, and every change calls OnValueChanged.
/// </summary>
public class UICustomSlider : CachedMonoBehaviour
{
	public UILabel TitleLabel;
	public UILabel MinValueLabel;
	public UILabel MaxValueLabel;
	public UISprite Thumb;

	public Action<UICustomSlider> OnValueChanged;

	[SerializeField]
	private float factorValue;

	public float FactorValue
	{
		get { return factorValue; }
		set
		{
			float newValue = Mathf.Clamp01(value);
			if (newValue == factorValue)
			{
				return;
			}
			factorValue = newValue;
			float length = GetComponent<BoxCollider2D>().size.x;
			Vector3 position = Thumb.cachedTransform.localPosition;
			position.x = (factorValue - 0.5f) * length;
			Thumb.cachedTransform.localPosition = position;
			if (OnValueChanged != null)
			{
				OnValueChanged(this);
			}
		}
	}

	private void OnDrag(Vector2 delta)
	{
		FactorValue += delta.x / GetComponent<BoxCollider2D>().size.x;
	}
}
