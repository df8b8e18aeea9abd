// Stand-in for the engine's NavMeshPath: the corners and status NavMesh.CalculatePath leaves in it.
namespace UnityEngine
{
	public class NavMeshPath
	{
		public Vector3[] corners = new Vector3[0];

		public NavMeshPathStatus status = NavMeshPathStatus.PathInvalid;
	}
}
