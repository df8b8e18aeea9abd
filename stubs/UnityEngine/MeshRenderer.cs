// Stand-in for the engine's MeshRenderer: it draws nothing; its mesh is taken as a unit box, so its
// bounds are its object's box.
namespace UnityEngine
{
	public class MeshRenderer : Component
	{
		public Bounds bounds { get { return new Bounds(transform.position, transform.lossyScale); } }
	}
}
