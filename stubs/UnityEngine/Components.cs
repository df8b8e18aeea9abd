// Stand-ins for the engine's built-in components: they keep their state and do no rendering,
// animation or physics simulation.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Animator : Behaviour
	{
		readonly Dictionary<int, float> floats = new Dictionary<int, float>();

		public static int StringToHash(string name)
		{
			unchecked
			{
				int hash = (int)2166136261;
				foreach (char c in name) hash = (hash ^ c) * 16777619;
				return hash;
			}
		}

		public float GetFloat(int id) { return floats.TryGetValue(id, out float v) ? v : 0f; }

		public void SetFloat(string name, float value) { floats[StringToHash(name)] = value; }
	}

	// Its shape is a box of the given size around its object's position plus center, scaled with the
	// object and not turned; Physics.cs queries it, and sends the trigger messages of a trigger's box.
	public class Collider : Component
	{
		public bool enabled { get; set; } = true;
		public bool isTrigger;

		public Vector3 center = Vector3.zero;
		public Vector3 size = Vector3.one;

		internal virtual Vector3 extents
		{
			get
			{
				Vector3 s = transform.lossyScale;
				return new Vector3(size.x * s.x, size.y * s.y, size.z * s.z) * 0.5f;
			}
		}

		public Bounds bounds { get { return new Bounds(transform.position + center, extents * 2f); } }

		internal bool Overlaps(Collider other)
		{
			Vector3 d = transform.position + center - other.transform.position - other.center, h = extents + other.extents;
			return Mathf.Abs(d.x) <= h.x && Mathf.Abs(d.y) <= h.y && Mathf.Abs(d.z) <= h.z;
		}

		// Where along the segment from + dir (0 to 1) it enters the box, or -1 when it misses or
		// starts inside.
		internal float Entry(Vector3 from, Vector3 dir)
		{
			Vector3 c = transform.position + center, e = extents;
			float[] o = { from.x - c.x, from.y - c.y, from.z - c.z }, d = { dir.x, dir.y, dir.z }, h = { e.x, e.y, e.z };
			float enter = float.MinValue, exit = float.MaxValue;
			for (int i = 0; i < 3; i++)
			{
				if (d[i] == 0f)
				{
					if (Mathf.Abs(o[i]) > h[i]) return -1f;
					continue;
				}
				float t1 = (-h[i] - o[i]) / d[i], t2 = (h[i] - o[i]) / d[i];
				enter = Mathf.Max(enter, Mathf.Min(t1, t2));
				exit = Mathf.Min(exit, Mathf.Max(t1, t2));
			}
			return enter <= exit && enter >= 0f && enter <= 1f ? enter : -1f;
		}
	}

	// Moves by the given speed each frame; there is no gravity or collision here. Its box is its
	// capsule's.
	public class CharacterController : Collider
	{
		public float radius = 0.5f;
		public float height = 2f;

		internal override Vector3 extents { get { return new Vector3(radius, height * 0.5f, radius); } }

		public bool SimpleMove(Vector3 speed)
		{
			speed.y = 0f;
			transform.position = transform.position + speed * Time.deltaTime;
			return true;
		}
	}

	public class ParticleSystem : Component
	{
		public bool isPlaying { get; private set; }

		public void Play() { isPlaying = true; }

		public void Stop() { isPlaying = false; }
	}
}
