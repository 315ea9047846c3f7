// Stand-in for the engine's SceneManager: a load destroys what is not kept across loads and raises sceneLoaded, for the host to fill the scene.
using System;

namespace UnityEngine.SceneManagement
{
	public enum LoadSceneMode { Single }

	public struct Scene
	{
		public string name { get; internal set; }
	}

	public static class SceneManager
	{
		static string pending;
		static AsyncOperation pendingOp;

		public static event Action<Scene, LoadSceneMode> sceneLoaded;

		public static void LoadScene(string sceneName) { pending = sceneName; pendingOp = null; }

		public static AsyncOperation LoadSceneAsync(string sceneName)
		{
			pending = sceneName;
			pendingOp = new AsyncOperation { progress = 0.9f };
			return pendingOp;
		}

		// At the end of the frame (EngineLoop.Step); an async load waits for allowSceneActivation.
		internal static void RunPendingLoad()
		{
			if (pending == null || pendingOp != null && !pendingOp.allowSceneActivation) return;
			string name = pending;
			AsyncOperation op = pendingOp;
			pending = null;
			pendingOp = null;
			foreach (GameObject go in EngineLoop.objects.ToArray()) {
				if (go.transform.parentRef == null && !go.keepOnLoad) go.DestroyNow();
			}
			if (op != null) { op.progress = 1f; op.isDone = true; }
			try {
				sceneLoaded?.Invoke(new Scene { name = name }, LoadSceneMode.Single);
			} catch (Exception e) {
				Debug.LogException(e);
			}
		}

		internal static void ResetState() { pending = null; pendingOp = null; }
	}
}
