// Stand-in for the engine's player loop (stand-in only: the host and tests drive it) and for Time.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class EngineLoop
	{
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		internal static readonly List<Object> pendingDestroy = new List<Object>();
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

		// Set by Application.Quit.
		public static bool quitRequested { get; internal set; }

		// One frame: Start (once) → Update → coroutines → LateUpdate → end-of-frame destroys → pending scene load.
		public static void Step()
		{
			Time.frameCount++;
			Time.deltaTime = 1f / (Application.targetFrameRate > 0 ? Application.targetFrameRate : 30);
			Time.time += Time.deltaTime;

			MonoBehaviour[] list = behaviours.ToArray();
			foreach (MonoBehaviour b in list) {
				if (b.started || !Live(b)) continue;
				b.started = true;
				if (Call(b, "Start") is System.Collections.IEnumerator e && Live(b)) b.StartCoroutine(e);
			}
			foreach (MonoBehaviour b in list) if (b.started && Live(b)) Call(b, "Update");
			foreach (MonoBehaviour b in list) {
				if (b.destroyed) continue;
				foreach (Coroutine c in b.coroutines.ToArray()) c.Resume();
				b.coroutines.RemoveAll(c => c.done);
			}
			foreach (MonoBehaviour b in list) if (b.started && Live(b)) Call(b, "LateUpdate");

			while (pendingDestroy.Count > 0) {
				Object[] d = pendingDestroy.ToArray();
				pendingDestroy.Clear();
				foreach (Object o in d) o.DestroyNow();
			}
			SceneManagement.SceneManager.RunPendingLoad();
		}

		// Destroys every object and clears the loop's and resource cache's state (for tests).
		public static void Reset()
		{
			foreach (GameObject go in objects.ToArray()) if (go.transform.parentRef == null) go.DestroyNow();
			objects.Clear();
			behaviours.Clear();
			pendingDestroy.Clear();
			Time.time = 0f;
			Time.frameCount = 0;
			quitRequested = false;
			SceneManagement.SceneManager.ResetState();
			Resources.ClearCache();
		}

		static bool Live(MonoBehaviour b) { return !b.destroyed && b.gameObjectRef.activeInHierarchy; }

		// The player being paused/resumed: OnApplicationPause(bool) on every awake behaviour.
		public static void Pause(bool paused) { foreach (MonoBehaviour b in behaviours.ToArray()) Call(b, "OnApplicationPause", paused); }

		// Calls a message method (any visibility, found up the class chain) with no argument or one bool; an
		// exception is logged and the loop goes on.
		internal static object Call(MonoBehaviour target, string name, bool? arg = null)
		{
			Type type = target.GetType();
			Type[] sig = arg.HasValue ? new[] { typeof(bool) } : Type.EmptyTypes;
			MethodInfo m;
			lock (methods) {
				if (!methods.TryGetValue((type, name), out m)) {
					for (Type t = type; t != null && m == null && t != typeof(MonoBehaviour); t = t.BaseType)
						m = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, sig, null);
					methods[(type, name)] = m;
				}
			}
			if (m == null || target.destroyed) return null;
			try {
				return m.Invoke(target, BindingFlags.DoNotWrapExceptions, null, arg.HasValue ? new object[] { arg.Value } : null, null);
			} catch (Exception e) {
				Debug.LogException(e);
				return null;
			}
		}
	}

	public static class Time
	{
		public static float deltaTime { get; internal set; } = 1f / 30;
		public static float time { get; internal set; }
		public static int frameCount { get; internal set; }
		static readonly System.Diagnostics.Stopwatch clock = System.Diagnostics.Stopwatch.StartNew();
		public static float realtimeSinceStartup { get { return (float)clock.Elapsed.TotalSeconds; } }
	}
}
