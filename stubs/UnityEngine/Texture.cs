// Stand-in for the engine's Texture: an image asset that Resources.Load reads from <path>.png; the
// stand-in keeps no pixels.
namespace UnityEngine
{
	public class Texture : Object
	{
	}
}
