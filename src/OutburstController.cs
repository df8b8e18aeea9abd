using UnityEngine;

/// <summary>
/// The anomalies' outbursts: the first comes OutburstInterval real seconds after the controller
/// starts, lasts OutburstDuration, and the next comes OutburstInterval after its end.
/// </summary>
public class OutburstController : CachedMonoBehaviour
{
	public static OutburstController S { get; private set; }

	public float OutburstInterval = 2880f;
	public float OutburstDuration = 120f;

	// When the coming (or current) outburst begins, game time.
	private float outburstStartTime;

	public bool IsStarted { get; private set; }

	public static bool isInstantiated()
	{
		return S != null;
	}

	public float SecondsTillOutburst
	{
		get { return outburstStartTime - Time.time; }
	}

	public bool IsInOutburst
	{
		get { return IsStarted && Time.time >= outburstStartTime; }
	}

	public float OutburstSecondsLeft
	{
		get { return outburstStartTime + OutburstDuration - Time.time; }
	}

	void Awake()
	{
		S = this;
	}

	void Start()
	{
		outburstStartTime = Time.time + OutburstInterval;
		IsStarted = true;
	}

	void Update()
	{
		if (IsInOutburst && OutburstSecondsLeft <= 0f)
			outburstStartTime = Time.time + OutburstInterval;
	}
}
