/// <summary>
/// A mob. MemoryMod scales how long it remembers the sounds it heard.
/// </summary>
public class AI : CachedMonoBehaviour
{
	public float MemoryMod = 1f;
}
