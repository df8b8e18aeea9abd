using UnityEngine;

/// <summary>
/// A window of the interface. UIWindowsManager opens it from its prefab and it animates in; Close
/// animates it out and removes it. The animation fades the window's panel, fades it while scaling
/// it up, or slides it down from the top of the screen.
/// </summary>
public class UIWindow : CachedMonoBehaviour
{
	public enum AnimationTypes
	{
		FADE,
		FADE_AND_SCALE,
		TOP
	}

	public float AnimationDuration = 0.25f;

	private UIPanel panel;
	private AnimationTypes animationType;
	private bool bClosing;
	private float animationTime = -1f;

	protected virtual void Awake()
	{
		panel = GetComponent<UIPanel>();
		UICamera.onScreenResize += onScreenResize;
	}

	protected virtual void Update()
	{
		if (animationTime < 0f)
		{
			return;
		}
		animationTime += Time.unscaledDeltaTime;
		if (animationTime >= AnimationDuration)
		{
			FinishAnimation();
		}
		else
		{
			applyAnimation(animationTime / AnimationDuration);
		}
	}

	private void OnDestroy()
	{
		UICamera.onScreenResize -= onScreenResize;
		UIWindowsManager.RemoveWindow(this);
	}

	/// <summary>
	/// Windows that lay themselves out on the screen's size do it again here.
	/// </summary>
	protected virtual void onScreenResize()
	{
	}

	public virtual void Close(AnimationTypes animationType)
	{
		UIWindowsManager.RemoveWindow(this);
		Animate(animationType, true);
	}

	public void Animate(AnimationTypes type, bool bClose)
	{
		animationType = type;
		bClosing = bClose;
		animationTime = 0f;
		UIWindowsManager.AnimationStarted(this);
		applyAnimation(0f);
	}

	/// <summary>
	/// Ends the running animation at once: an opened window is in place, a closed one goes.
	/// </summary>
	public void FinishAnimation()
	{
		animationTime = -1f;
		applyAnimation(1f);
		if (bClosing)
		{
			Destroy(CachedGameObject);
		}
		UIWindowsManager.AnimationEnded(this);
	}

	private void applyAnimation(float progress)
	{
		float shown = bClosing ? 1f - progress : progress;
		if (panel != null)
		{
			panel.alpha = (animationType == AnimationTypes.TOP) ? 1f : shown;
		}
		CachedTransform.localScale = Vector3.one * ((animationType == AnimationTypes.FADE_AND_SCALE) ? (0.5f + 0.5f * shown) : 1f);
		CachedTransform.localPosition = new Vector3(0f, (animationType == AnimationTypes.TOP) ? ((1f - shown) * UIRoot.Root.activeHeight) : 0f, 0f);
	}
}
