/// <summary>
/// The game's day: the time of day and its clock.
/// </summary>
public class DayController : CachedMonoBehaviour
{
	public static DayController S { get; private set; }

	void Awake()
	{
		S = this;
	}

	private static byte version = 0;

	// The game time the day clock counts from; a loaded save sets it back by the time already played.
	private static float startTime;

	public static void Save(System.IO.BinaryWriter writer)
	{
		writer.Write(version);
		writer.Write(UnityEngine.Time.time - startTime);
	}

	public static void Load(System.IO.BinaryReader reader)
	{
		byte _version = reader.ReadByte();
		startTime = UnityEngine.Time.time - reader.ReadSingle();
	}

	public void ResetStartTime()
	{
		startTime = UnityEngine.Time.time;
	}

	// Real seconds of one game day, and the game hour the clock starts at.
	public float DayLength = 1440f;
	public float StartHour = 8f;

	public System.Action<TimeOfTheDay> OnTimeOfTheDayChanged;

	private TimeOfTheDay lastDayTime;

	// Game minutes since the game's first midnight.
	private float gameMinutes
	{
		get { return (UnityEngine.Time.time - startTime) * 1440f / DayLength + StartHour * 60f; }
	}

	// The game's day, from 1.
	public int Day
	{
		get { return 1 + (int)(gameMinutes / 1440f); }
	}

	// Game minutes past midnight.
	public float curMinutes
	{
		get { return gameMinutes % 1440f; }
	}

	public int CurrentHour
	{
		get { return (int)(curMinutes / 60f); }
	}

	public TimeOfTheDay CurrentDayTime
	{
		get
		{
			int hour = CurrentHour;
			if (hour >= 5 && hour < 10)
				return TimeOfTheDay.Morning;
			if (hour >= 10 && hour < 18)
				return TimeOfTheDay.Day;
			if (hour >= 18 && hour < 21)
				return TimeOfTheDay.Evening;
			return TimeOfTheDay.Night;
		}
	}

	void Start()
	{
		lastDayTime = CurrentDayTime;
	}

	void Update()
	{
		TimeOfTheDay dayTime = CurrentDayTime;
		if (dayTime != lastDayTime)
		{
			lastDayTime = dayTime;
			if (OnTimeOfTheDayChanged != null)
				OnTimeOfTheDayChanged(dayTime);
		}
	}

	// Real seconds as the game time they last, "hh:mm"; nothing left shows as 00:00.
	public static string RSecondsToString(float realSeconds)
	{
		int minutes = System.Math.Max(0, (int)(realSeconds * 1440f / S.DayLength));
		return (minutes / 60).ToString("00") + ":" + (minutes % 60).ToString("00");
	}

	public static float GHoursToRSeconds(float gameHours)
	{
		return gameHours * S.DayLength / 24f;
	}
}
