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
}
