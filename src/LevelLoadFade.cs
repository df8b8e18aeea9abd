using UnityEngine;

/// <summary>
/// Covers the screen with a colour that fades in over a time, then loads a level; an empty level
/// name loads the current level again.
/// </summary>
public class LevelLoadFade : MonoBehaviour
{
	// The colour over the screen; its alpha rises from 0 to 1 during the fade.
	public Color FadeColor;

	private float fadeLength;
	private float fadeTime;
	private bool ignoreTimeScale;
	private string levelName;
	private bool unloadUnusedAssets;
	private bool isFading;

	public void FadeAndLoadLevel(Color color, float fadeLength, bool ignoreTimeScale, string levelName, bool unloadUnusedAssets)
	{
		FadeColor = color;
		FadeColor.a = 0f;
		this.fadeLength = fadeLength;
		this.ignoreTimeScale = ignoreTimeScale;
		this.levelName = string.IsNullOrEmpty(levelName) ? Application.loadedLevelName : levelName;
		this.unloadUnusedAssets = unloadUnusedAssets;
		fadeTime = 0f;
		isFading = true;
	}

	void Update()
	{
		if (!isFading)
			return;
		fadeTime += ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
		FadeColor.a = Mathf.Clamp01(fadeTime / fadeLength);
		if (fadeTime < fadeLength)
			return;
		isFading = false;
		if (unloadUnusedAssets)
			Resources.UnloadUnusedAssets();
		Application.LoadLevelAsync(levelName);
	}
}
