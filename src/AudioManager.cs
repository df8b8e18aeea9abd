/// <summary>
/// The interface's sound player, a component of the HUD's object.
/// </summary>
public class AudioManager : CachedMonoBehaviour
{
}
