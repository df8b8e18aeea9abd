/// <summary>
/// A zone exit of the map: the trigger that leads the player to another map.
/// </summary>
public class MapLoader : CachedMonoBehaviour
{
}
