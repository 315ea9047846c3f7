// Launches the game: `dotnet run --project host -- [--frames N] [--until FLOW] [--server URL] [--keep-going]`.
using System;
using System.IO;

/// <summary>
/// Parses the command-line options, starts an in-process GameServer when no --server URL is given,
/// and then runs the game through GameStart for up to the frame budget. On a logged exception it
/// reports the flow, the frame and the flow object's empty scene fields. The exit code is 0 only
/// when no exception was logged and, if --until was given, that flow was reached; otherwise it is
/// 1.
/// </summary>
public static class Program
{
	public static int Main(string[] args)
	{
		int frames = 3000;
		eFlowList until = eFlowList.non;
		string url = null;
		bool keepGoing = false;
		for (int i = 0; i < args.Length; i++) {
			switch (args[i]) {
				// Each option that takes a value reads the next argument, so a trailing one
				// without a value throws, and unknown arguments are skipped.
				case "--frames": frames = int.Parse(args[++i]); break;
				case "--until": until = (eFlowList)Enum.Parse(typeof(eFlowList), args[++i]); break;
				case "--server": url = args[++i]; break;
				case "--keep-going": keepGoing = true; break;
			}
		}
		GameServer server = null;
		if (url == null) {
			// The server keeps its players in memory: saved data from an earlier run would name an unknown account.
			if (string.IsNullOrEmpty(Environment.GetEnvironmentVariable("GAME_DATA_DIR"))) {
				string dir = Path.Combine(Path.GetTempPath(), "game_data_" + Guid.NewGuid().ToString("N"));
				Environment.SetEnvironmentVariable("GAME_DATA_DIR", dir);
			}
			server = new GameServer();
			server.Start();
			url = server.BaseUrl;
		}
		Console.WriteLine("[host] server " + url + ", data " + Environment.GetEnvironmentVariable("GAME_DATA_DIR"));
		var start = new GameStart(url);
		// Without --keep-going the run halts at the first logged exception, so exceptions[0] below
		// is the one that stopped it.
		bool reached = start.Run(frames, until, !keepGoing);
		if (start.exceptions.Count > 0) {
			Console.WriteLine("[host] stopped in flow " + start.flow + " at frame " + UnityEngine.Time.frameCount + ": " + start.exceptions[0]);
			Console.WriteLine("[host] empty in " + start.flowObject?.GetType().Name + " (its scene sets them): " + string.Join(", ", start.EmptySceneFields()));
		}
		else Console.WriteLine("[host] ran to flow " + start.flow + " at frame " + UnityEngine.Time.frameCount);
		server?.Stop();
		return start.exceptions.Count == 0 && (until == eFlowList.non || reached) ? 0 : 1;
	}
}
