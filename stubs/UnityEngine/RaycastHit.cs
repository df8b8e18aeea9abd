// Stand-in for the engine's RaycastHit: the collider a physics query hit, and where.
namespace UnityEngine
{
	public struct RaycastHit
	{
		public Collider collider;
		public Vector3 point;

		public Transform transform { get { return collider == null ? null : collider.transform; } }
	}
}
