// Stand-in for the engine's Camera component: it renders nothing.
namespace UnityEngine
{
	public class Camera : Behaviour
	{
	}
}
