// Stand-in for the engine's MeshRenderer component: it renders nothing.
namespace UnityEngine
{
	public class MeshRenderer : Component
	{
	}
}
