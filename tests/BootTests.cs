using System;
using System.IO;
using UnityEngine;
using Xunit;

// The start as the README runs it: the first scene's flow against the server stand-in.
[Collection("Game statics")]
public class BootTests
{
	[Fact]
	public void NewPlayerBootsFromInitLoadToTheSplashWithoutException()
	{
		Environment.SetEnvironmentVariable("GAME_DATA_DIR", Path.Combine(Path.GetTempPath(), "boot_" + Guid.NewGuid().ToString("N")));
		EngineLoop.Reset();
		GameServer server = new GameServer();
		server.Start();
		try {
			GameStart start = new GameStart(server.BaseUrl);
			Assert.True(start.Run(300, eFlowList.splash, true), string.Join("\n", start.exceptions));
			Assert.Empty(start.exceptions);
			Assert.Equal(new[] { eFlowList.init_load, eFlowList.splash }, start.flows);
			// The splash scene's flow was created by name from the shipped flow table.
			Assert.IsType<Csplash>(start.flowObject);
		} finally {
			server.Stop();
			EngineLoop.Reset();
		}
	}
}
