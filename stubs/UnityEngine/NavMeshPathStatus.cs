// Stand-in for the engine's NavMeshPathStatus.
namespace UnityEngine
{
	public enum NavMeshPathStatus
	{
		PathComplete,
		PathPartial,
		PathInvalid
	}
}
