// Stand-in for the engine's Shader: a named asset; nothing is drawn with it.
namespace UnityEngine
{
	public class Shader : Object
	{
	}
}
