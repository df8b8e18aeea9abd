// Stand-in for the engine's physics queries: segments against the boxes of the enabled colliders of
// the active objects in the scene (Collider, Components.cs). There is no simulation.
namespace UnityEngine
{
	public static class Physics
	{
		public const int AllLayers = ~0;

		// The first collider on the mask's layers that the segment enters; one it starts inside is
		// not hit, as in the engine.
		public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo, int layerMask)
		{
			hitInfo = new RaycastHit();
			float nearest = float.MaxValue;
			foreach (GameObject go in Engine.objects)
				if (!go.destroyed && go.activeInHierarchy && (layerMask & (1 << go.layer)) != 0)
					foreach (Component c in go.components)
						if (c is Collider col && col.enabled && !col.destroyed)
						{
							float t = col.Entry(start, end - start);
							if (t >= 0f && t < nearest)
							{
								nearest = t;
								hitInfo = new RaycastHit { collider = col, point = start + (end - start) * t };
							}
						}
			return hitInfo.collider != null;
		}

		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
		{
			return Linecast(ray.origin, ray.origin + ray.direction * maxDistance, out hitInfo, AllLayers);
		}
	}
}
