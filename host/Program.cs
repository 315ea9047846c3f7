// Launches the game: `dotnet run --project host -- [--frames N] [--until FLOW] [--server URL]`.
using System;

public static class Program
{
	public static int Main(string[] args)
	{
		int frames = 3000;
		eFlowList until = eFlowList.non;
		string url = null;
		for (int i = 0; i + 1 < args.Length; i += 2) {
			switch (args[i]) {
				case "--frames": frames = int.Parse(args[i + 1]); break;
				case "--until": until = (eFlowList)Enum.Parse(typeof(eFlowList), args[i + 1]); break;
				case "--server": url = args[i + 1]; break;
			}
		}
		GameServer server = null;
		if (url == null) {
			server = new GameServer();
			server.Start();
			url = server.BaseUrl;
		}
		Console.WriteLine("[host] server " + url);
		bool reached = new GameStart(url).Run(frames, until);
		server?.Stop();
		return until == eFlowList.non || reached ? 0 : 1;
	}
}
