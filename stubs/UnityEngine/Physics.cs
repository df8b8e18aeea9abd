// Stand-in for the engine's physics queries: segments against the boxes of the enabled colliders of
// the active objects in the scene (Collider, Components.cs), and the trigger messages of the boxes
// that overlap. There is no simulation.
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Physics
	{
		public const int AllLayers = ~0;

		// The pairs of a trigger and another collider that overlapped at the last step.
		static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

		// The step that the frame takes after FixedUpdate: when a trigger and another collider start to
		// overlap, the scripts of each object are sent OnTriggerEnter with the other's collider, and
		// OnTriggerExit when they stop. A pair that a disabled, inactive or destroyed collider leaves
		// is forgotten with no message, as in the engine.
		internal static void Step()
		{
			List<Collider> live = new List<Collider>();
			foreach (GameObject go in Engine.objects)
				foreach (Component c in go.components)
					if (c is Collider col && Live(col)) live.Add(col);
			HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
			for (int i = 0; i < live.Count; i++)
				for (int j = i + 1; j < live.Count; j++)
					if ((live[i].isTrigger || live[j].isTrigger) && live[i].gameObject != live[j].gameObject && live[i].Overlaps(live[j]))
						now.Add((live[i], live[j]));
			HashSet<(Collider, Collider)> before = touching;
			touching = now;
			foreach ((Collider a, Collider b) in before)
				if (!now.Contains((a, b))) Send("OnTriggerExit", a, b);
			foreach ((Collider a, Collider b) in now)
				if (!before.Contains((a, b))) Send("OnTriggerEnter", a, b);
		}

		static bool Live(Collider col)
		{
			return !col.destroyed && col.enabled && !col.gameObject.destroyed && col.gameObject.activeInHierarchy;
		}

		static void Send(string message, Collider a, Collider b)
		{
			if (Live(a) && Live(b)) a.gameObject.SendMessage(message, b);
			if (Live(a) && Live(b)) b.gameObject.SendMessage(message, a);
		}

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
