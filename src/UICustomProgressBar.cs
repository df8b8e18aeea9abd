using UnityEngine;

/// <summary>
/// A bar over its background, filled by the progress. A hidden one's object is inactive.
/// </summary>
public class UICustomProgressBar : CachedMonoBehaviour
{
	public UISprite Background;
	public UISprite Bar;

	public bool Visible
	{
		get { return CachedGameObject.activeSelf; }
		set { CachedGameObject.SetActive(value); }
	}

	/// <summary>
	/// From 0, empty, to 1, full.
	/// </summary>
	public void SetProgress(float progress)
	{
		Bar.fillAmount = Mathf.Clamp01(progress);
	}

	// How much wider and higher the bar grows when scaled by the multiplier.
	public float GetScaleWidthDelta(float multiplier)
	{
		return Background.width * (multiplier - 1f);
	}

	public float GetScaleHeightDelta(float multiplier)
	{
		return Background.height * (multiplier - 1f);
	}

	public void ScaleContents(float multiplier)
	{
		UI.ScaleWidget(Background, multiplier, multiplier);
		UI.ScaleWidget(Bar, multiplier, multiplier);
	}
}
