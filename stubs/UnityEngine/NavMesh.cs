// Stand-in for the engine's navigation mesh: all ground is walkable and areas are not told apart,
// so a path is the straight line to the target, partial up to the first collider in its way.
namespace UnityEngine
{
	public static class NavMesh
	{
		public const int AllAreas = -1;

		public static bool CalculatePath(Vector3 sourcePosition, Vector3 targetPosition, int areaMask, NavMeshPath path)
		{
			RaycastHit hit;
			bool blocked = Physics.Linecast(sourcePosition, targetPosition, out hit, Physics.AllLayers);
			path.corners = new Vector3[] { sourcePosition, blocked ? hit.point : targetPosition };
			path.status = blocked ? NavMeshPathStatus.PathPartial : NavMeshPathStatus.PathComplete;
			return true;
		}
	}
}
