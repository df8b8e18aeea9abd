// Stand-in for the engine's coroutines on MonoBehaviour. StartCoroutine runs a routine up to its
// first yield; the loop (Engine.Frame) steps it after Update: `yield return null` waits a frame,
// WaitForSeconds waits game time. Routines end when their object goes inactive or is destroyed, or
// when StopCoroutine is given them.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public partial class MonoBehaviour
	{
		sealed class Routine
		{
			public IEnumerator body;
			public float resumeTime;
			public int frame;
		}

		readonly List<Routine> routines = new List<Routine>();

		public void StartCoroutine(IEnumerator routine)
		{
			if (!gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
				return;
			}
			Routine r = new Routine { body = routine };
			if (Step(r)) routines.Add(r);
		}

		public void StopCoroutine(IEnumerator routine)
		{
			routines.RemoveAll(r => r.body == routine);
		}

		internal void RunCoroutines()
		{
			if (destroyed || !gameObject.activeInHierarchy) { routines.Clear(); return; }
			foreach (Routine r in routines.ToArray())
				if (r.frame != Time.frameCount && Time.time >= r.resumeTime && !Step(r)) routines.Remove(r);
		}

		static bool Step(Routine r)
		{
			try
			{
				if (!r.body.MoveNext()) return false;
			}
			catch (Exception e)
			{
				Debug.LogException(e);
				return false;
			}
			r.frame = Time.frameCount;
			r.resumeTime = r.body.Current is WaitForSeconds wait ? Time.time + wait.seconds : 0f;
			return true;
		}
	}
}
