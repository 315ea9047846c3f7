// The start: plays the engine's part when the game is launched (first scene, player loop, scene loads), and no more.
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameStart
{
	// The flows entered so far, in order, by their flow-table name (eFlowList).
	public readonly System.Collections.Generic.List<eFlowList> flows = new System.Collections.Generic.List<eFlowList>();

	// Creates the first scene's flow and points the game at the server (after Cserver.Initialize has set MAIN).
	public GameStart(string serverUrl)
	{
		// A scene is named after the flow class that it holds (flow table, ZDS_TFlowList.scene).
		SceneManager.sceneLoaded += (scene, mode) => CreateFlow(scene.name);
		CreateFlow("CinitLoad");
		LorvariaHttp.SetHostUrl(serverUrl);
		LorvariaHttp.SetTaiokoAuthUrl(serverUrl);
		LorvariaHttp.SetAWSUrl(serverUrl);
		LorvariaHttp.SetWebViewUrl(serverUrl);
		LorvariaHttp.SetNoticeUrl(serverUrl);
	}

	static void CreateFlow(string scene)
	{
		Type type = typeof(CflowBase).Assembly.GetType(scene);
		if (type == null) {
			Debug.LogError("no flow for scene " + scene);
			return;
		}
		new GameObject(scene).AddComponent(type);
	}

	// Runs the player loop until the given flow is entered or the frames run out; true when the flow was reached.
	public bool Run(int frames, eFlowList until = eFlowList.non)
	{
		for (int i = 0; i < frames && !EngineLoop.quitRequested; i++) {
			EngineLoop.Step();
			CflowManager mgr = CflowManager.Instance;
			eFlowList flow = mgr != null ? mgr.GetFlow() : eFlowList.non;
			if (flow != eFlowList.non && (flows.Count == 0 || flows[flows.Count - 1] != flow)) {
				flows.Add(flow);
				Console.WriteLine("[flow] " + flow + " (frame " + Time.frameCount + ")");
			}
			if (until != eFlowList.non && flow == until) return true;
		}
		return false;
	}
}
