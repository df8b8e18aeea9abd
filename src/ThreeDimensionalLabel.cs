using System;
using UnityEngine;

/// <summary>
/// A label in the world over an object, turned to the player's camera. It shows a text, the time
/// its callback gives, or a text that rises and fades away once. A hidden one's object is
/// inactive, and the HUD keeps it to show again.
/// </summary>
public class ThreeDimensionalLabel : ThreeDimensionalObject
{
	public UILabel Label;
	public float AnimationTime = 1.5f;
	public float AnimationRise = 1f;

	public bool IsTopMost;
	public HUD.TimeRequestDelegate TimeRequestCallback;
	public Action<ThreeDimensionalLabel> OnAnimationEnd;

	private CustomInterpolator riseInterpolator;
	private Vector3 position;

	public override void Initialize(Vector3 hostPosition, float yOffset)
	{
		riseInterpolator = null;
		Label.alpha = 1f;
		position = hostPosition + Vector3.up * yOffset;
		CachedTransform.position = position;
	}

	/// <summary>
	/// The label rises from the top of the host and fades, then OnAnimationEnd is called.
	/// </summary>
	public void StartAnimation(Vector3 hostPosition, float hostHeight)
	{
		Initialize(hostPosition, hostHeight);
		riseInterpolator = new CustomInterpolator(AnimationTime, 0f, 1f);
		riseInterpolator.Start();
	}

	public void UpdateTime()
	{
		Label.text = TimeToString(TimeRequestCallback());
	}

	// Seconds as minutes:seconds.
	public static string TimeToString(float seconds)
	{
		int wholeSeconds = seconds > 0f ? (int)Math.Ceiling(seconds) : 0;
		return string.Format("{0}:{1:00}", wholeSeconds / 60, wholeSeconds % 60);
	}

	private void Update()
	{
		if (TimeRequestCallback != null)
		{
			UpdateTime();
		}
		if (riseInterpolator != null)
		{
			float factor = riseInterpolator.GetValue();
			Label.alpha = 1f - factor;
			CachedTransform.position = position + Vector3.up * (AnimationRise * factor);
			if (!riseInterpolator.IsActive)
			{
				riseInterpolator = null;
				if (OnAnimationEnd != null)
				{
					OnAnimationEnd(this);
				}
			}
		}
	}
}
