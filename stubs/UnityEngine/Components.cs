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

	public class Collider : Component
	{
		public bool enabled { get; set; } = true;
	}

	// Moves by the given speed each frame; there is no gravity or collision here.
	public class CharacterController : Collider
	{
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
