// Stand-in for the engine's player loop: it holds the scene's objects and plays the engine's part
// for the host and the tests. Each frame it calls Start before a script's first Update, then
// FixedUpdate, then sends the trigger messages (Physics.cs), then calls Update, then steps the
// coroutines (MonoBehaviour.cs), then calls LateUpdate, and destroys what was destroyed during the
// frame. Scripts declare these messages as private methods, so they are found by name, as the
// engine finds them.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Object> destroyQueue = new List<Object>();
		internal static readonly List<Action> endOfFrame = new List<Action>();
		static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();

		// What Debug wrote, in order; the host prints it.
		public static readonly List<string> Log = new List<string>();

		public static void RunFrames(int count, float deltaTime = 0.02f)
		{
			for (int i = 0; i < count; i++) Frame(deltaTime);
		}

		public static void Frame(float deltaTime = 0.02f)
		{
			Time.unscaledDeltaTime = deltaTime;
			Time.deltaTime = deltaTime * Time.timeScale;
			Time.time += Time.deltaTime;
			Time.realtimeSinceStartup += deltaTime;
			Time.frameCount++;

			List<MonoBehaviour> live = LiveScripts();
			foreach (MonoBehaviour mb in live)
				if (!mb.started && Runs(mb)) { mb.started = true; Send(mb, "Start"); }
			foreach (MonoBehaviour mb in live) if (mb.started && Runs(mb)) Send(mb, "FixedUpdate");
			Physics.Step();
			foreach (MonoBehaviour mb in live) if (mb.started && Runs(mb)) Send(mb, "Update");
			foreach (MonoBehaviour mb in live) mb.RunCoroutines();
			foreach (MonoBehaviour mb in live) if (mb.started && Runs(mb)) Send(mb, "LateUpdate");
			EndOfFrame();
		}

		// Sends a message with its arguments to every live script, as the engine does for
		// OnApplicationQuit, OnApplicationPause and the like.
		public static void Broadcast(string message, params object[] args)
		{
			foreach (MonoBehaviour mb in LiveScripts()) if (mb.awoken) Send(mb, message, args);
		}

		// Opens the program's first scene, as the engine opens the first level of a build: the level
		// is loaded and its contents come at once, with no OnLevelWasLoaded.
		public static void LoadFirstLevel(string levelName)
		{
			Application.loadedLevelName = levelName;
			if (Application.LevelContents != null) Application.LevelContents(levelName);
		}

		// Empties the scene at once, with no level loaded, and sets the clocks back, as a fresh start
		// of the program.
		public static void Reset()
		{
			foreach (GameObject go in objects.ToArray()) DestroyNow(go);
			objects.Clear();
			destroyQueue.Clear();
			endOfFrame.Clear();
			Log.Clear();
			Time.time = Time.deltaTime = Time.realtimeSinceStartup = Time.unscaledDeltaTime = 0f;
			Time.timeScale = 1f;
			Time.frameCount = 0;
			Application.loadedLevelName = "";
			Application.LevelContents = null;
		}

		static bool Runs(MonoBehaviour mb) { return !mb.destroyed && mb.enabled && mb.awoken && mb.gameObject.activeInHierarchy; }

		static List<MonoBehaviour> LiveScripts()
		{
			List<MonoBehaviour> list = new List<MonoBehaviour>();
			foreach (GameObject go in objects.ToArray())
				if (!go.destroyed)
					foreach (Component c in go.components)
						if (c is MonoBehaviour mb && !mb.destroyed) list.Add(mb);
			return list;
		}

		internal static void Awake(MonoBehaviour mb)
		{
			if (mb.awoken) return;
			mb.awoken = true;
			Send(mb, "Awake");
		}

		// Wakes the scripts of an object that became active, and those of its children.
		internal static void Wake(GameObject go)
		{
			foreach (Component c in go.components.ToArray())
				if (c is MonoBehaviour mb && !mb.destroyed) Awake(mb);
			foreach (Transform child in go.transform.children.ToArray())
				if (child.gameObject.activeSelf) Wake(child.gameObject);
		}

		internal static object Send(MonoBehaviour mb, string message, params object[] args)
		{
			MethodInfo method = Find(mb.GetType(), message, args.Length);
			if (method == null) return null;
			try { return method.Invoke(mb, args); }
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException); return null; }
		}

		static MethodInfo Find(Type type, string message, int argCount)
		{
			if (messages.TryGetValue((type, message), out MethodInfo found)) return found;
			for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == message && m.GetParameters().Length == argCount) { found = m; break; }
				if (found != null) break;
			}
			messages[(type, message)] = found;
			return found;
		}

		static void EndOfFrame()
		{
			do
			{
				while (destroyQueue.Count > 0)
				{
					Object[] queued = destroyQueue.ToArray();
					destroyQueue.Clear();
					foreach (Object o in queued) DestroyNow(o);
				}
				Action[] actions = endOfFrame.ToArray();
				endOfFrame.Clear();
				foreach (Action action in actions) action();
			} while (destroyQueue.Count > 0 || endOfFrame.Count > 0);
			objects.RemoveAll(go => go.destroyed);
		}

		static void DestroyNow(Object obj)
		{
			if (obj.destroyed) return;
			if (obj is GameObject go)
			{
				foreach (Transform child in go.transform.children.ToArray()) DestroyNow(child.gameObject);
				foreach (Component c in go.components.ToArray()) DestroyNow(c);
				if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
				go.destroyed = true;
				return;
			}
			if (obj is MonoBehaviour mb && mb.awoken) Send(mb, "OnDestroy");
			obj.destroyed = true;
			if (obj is Component comp && !(obj is Transform)) comp.gameObject.components.Remove(comp);
		}
	}

	public static class Time
	{
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }
		public static float unscaledDeltaTime { get; internal set; }
		public static float realtimeSinceStartup { get; internal set; }
		public static int frameCount { get; internal set; }
		public static float timeScale { get; set; } = 1f;
	}

	public static class Debug
	{
		public static void Log(object message) { Engine.Log.Add(message + ""); }

		public static void LogError(object message) { Engine.Log.Add("Error: " + message); }

		public static void LogException(Exception exception) { Engine.Log.Add("Exception: " + exception); }
	}
}
