// The start: plays the engine's part when the game is launched (first scene, player loop, scene loads), and no more.
using System;
using System.IO;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameStart
{
	// The flows entered so far, in order, by their flow-table name (eFlowList).
	public readonly System.Collections.Generic.List<eFlowList> flows = new System.Collections.Generic.List<eFlowList>();

	// The exceptions the game has logged so far (the engine logs them and goes on), each as its first lines.
	public readonly System.Collections.Generic.List<string> exceptions = new System.Collections.Generic.List<string>();

	// Creates the first scene's flow and points the game at the server (after Cserver.Initialize has set MAIN).
	public GameStart(string serverUrl)
	{
		Console.SetOut(new LogWatch(Console.Out, exceptions));
		// A scene is named after the flow class that it holds (flow table, ZDS_TFlowList.scene).
		SceneManager.sceneLoaded += (scene, mode) => CreateFlow(scene.name);
		CreateFlow("CinitLoad");
		PointAt(serverUrl);
	}

	// Points every address the game reads (game, account, CDN, web view, notices) at the server.
	public static void PointAt(string url)
	{
		LorvariaHttp.SetHostUrl(url);
		LorvariaHttp.SetTaiokoAuthUrl(url);
		LorvariaHttp.SetAWSUrl(url);
		LorvariaHttp.SetWebViewUrl(url);
		LorvariaHttp.SetNoticeUrl(url);
	}

	// The flow object of the scene loaded last.
	public CflowBase flowObject { get; private set; }

	void CreateFlow(string scene)
	{
		Type type = typeof(CflowBase).Assembly.GetType(scene);
		if (type == null) {
			Debug.LogError("no flow for scene " + scene);
			return;
		}
		flowObject = (CflowBase)new GameObject(scene).AddComponent(type);
	}

	// The flow's serialized references that are empty: what its scene would have set (GUI managers, inputs, covers).
	public string[] EmptySceneFields()
	{
		var names = new System.Collections.Generic.List<string>();
		for (Type t = flowObject?.GetType(); t != null && t != typeof(MonoBehaviour); t = t.BaseType) {
			foreach (var f in t.GetFields(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.DeclaredOnly)) {
				bool serialized = f.IsPublic || f.IsDefined(typeof(SerializeField), false);
				bool reference = typeof(UnityEngine.Object).IsAssignableFrom(f.FieldType) || f.FieldType.IsArray && typeof(UnityEngine.Object).IsAssignableFrom(f.FieldType.GetElementType());
				if (serialized && reference && !f.IsStatic && f.GetValue(flowObject) == null) names.Add(t.Name + "." + f.Name);
			}
		}
		return names.ToArray();
	}

	// The flow shown now (non before the flow manager exists).
	public eFlowList flow {
		get { CflowManager mgr = CflowManager.Instance; return mgr != null ? mgr.GetFlow() : eFlowList.non; }
	}

	// Runs the player loop until the given flow is entered, the frames run out, or (stopOnException) the game
	// logs an exception; true when the flow was reached.
	public bool Run(int frames, eFlowList until = eFlowList.non, bool stopOnException = false)
	{
		for (int i = 0; i < frames && !EngineLoop.quitRequested; i++) {
			Step();
			if (until != eFlowList.non && flow == until) return true;
			if (stopOnException && exceptions.Count > 0) return false;
		}
		return false;
	}

	void Step()
	{
		EngineLoop.Step();
		eFlowList now = flow;
		if (now != eFlowList.non && (flows.Count == 0 || flows[flows.Count - 1] != now)) {
			flows.Add(now);
			Console.WriteLine("[flow] " + now + " (frame " + Time.frameCount + ")");
		}
	}

	// Passes the game's log through and keeps each exception that the engine logs ("Exception: …").
	sealed class LogWatch : TextWriter
	{
		readonly TextWriter inner;
		readonly System.Collections.Generic.List<string> exceptions;
		public LogWatch(TextWriter inner, System.Collections.Generic.List<string> exceptions) { this.inner = inner; this.exceptions = exceptions; }
		public override Encoding Encoding { get { return inner.Encoding; } }
		public override void Write(char value) { inner.Write(value); }
		public override void WriteLine(string value)
		{
			if (value != null && value.StartsWith("Exception: ")) {
				string[] lines = value.Split('\n');
				exceptions.Add(string.Join("\n", lines, 0, Math.Min(2, lines.Length)).TrimEnd());
			}
			inner.WriteLine(value);
		}
	}
}
