using System;
using UnityEngine;

/// <summary>
/// A flash of pain over the screen: it shows in its colour at once, fades out over its time,
/// then hides and calls OnFaded, so that the HUD can use it again.
/// </summary>
public class UIPain : CachedMonoBehaviour
{
	public UIWidget Texture;

	public Action<UIPain> OnFaded;

	private float fadeStartTime;
	private float fadeTime;
	private float maxAlpha;

	public void FadeIn(Color color, float fadeTime, string maskTextureName)
	{
		Texture.color = color;
		maxAlpha = color.a;
		this.fadeTime = fadeTime;
		fadeStartTime = Time.time;
		CachedGameObject.SetActive(true);
	}

	void Update()
	{
		float factor = fadeTime > 0f ? Mathf.Clamp01((Time.time - fadeStartTime) / fadeTime) : 1f;
		Texture.alpha = maxAlpha * (1f - factor);
		if (factor >= 1f)
		{
			CachedGameObject.SetActive(false);
			if (OnFaded != null)
				OnFaded(this);
		}
	}
}
