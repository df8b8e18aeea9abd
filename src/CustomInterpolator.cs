using UnityEngine;

/// <summary>
/// A value animated from StartValue to TargetValue over Duration seconds, along a curve or in a
/// straight line. A curve is stretched over Duration, which is the curve's own length until it is
/// set. It runs from Start until Stop, or until GetValue finds its time over. Game time stops
/// while the game is paused; real time does not.
/// </summary>
public class CustomInterpolator
{
	public float StartValue;
	public float TargetValue = 1f;
	public float Duration;

	private AnimationCurve curve;
	private bool bRealTime;
	private float startTime;

	public bool IsActive { get; private set; }

	public CustomInterpolator(AnimationCurve curve, bool bRealTime = false)
	{
		this.curve = curve;
		this.bRealTime = bRealTime;
		Duration = curveLength;
	}

	public CustomInterpolator(float duration, float startValue, float targetValue, bool bRealTime = false)
	{
		Duration = duration;
		StartValue = startValue;
		TargetValue = targetValue;
		this.bRealTime = bRealTime;
	}

	public float TimePassed
	{
		get { return now - startTime; }
	}

	private float now
	{
		get { return bRealTime ? Time.realtimeSinceStartup : Time.time; }
	}

	private float curveLength
	{
		get { return curve.keys.Length > 0 ? curve.keys[curve.keys.Length - 1].time : 0f; }
	}

	public void Start()
	{
		startTime = now;
		IsActive = true;
	}

	public void Stop()
	{
		IsActive = false;
	}

	/// <summary>
	/// The value at the time passed plus timeOffset. At or past Duration it is the value at the end
	/// (TargetValue when the curve ends at 1), and the interpolator stops.
	/// </summary>
	public float GetValue(float timeOffset = 0f)
	{
		float factor = Duration > 0f ? (TimePassed + timeOffset) / Duration : 1f;
		if (factor >= 1f)
		{
			factor = 1f;
			IsActive = false;
		}
		if (curve != null)
		{
			factor = curve.Evaluate(factor * curveLength);
		}
		return StartValue + (TargetValue - StartValue) * factor;
	}
}
