// Stand-in for the engine's 2D colliders: they keep their size; the interface's touches hit an
// object through its enabled collider (see UICamera in stubs/NGUI).
namespace UnityEngine
{
	public class Collider2D : Behaviour
	{
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size = new Vector2(1f, 1f);
	}
}
