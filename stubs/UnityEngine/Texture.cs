// Stand-in for the engine's texture asset: there is no image data, and Resources.Load finds none.
namespace UnityEngine
{
	public class Texture : Object
	{
	}
}
