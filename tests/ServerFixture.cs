using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;
using elrinex.entity;

// Boots the game's managers once (CflowManager.Awake) against one GameServer and a fresh data folder.
public sealed class ServerFixture : IDisposable
{
	public readonly GameServer Server = new GameServer();
	public readonly string DataDir = Path.Combine(Path.GetTempPath(), "netjobs_" + Guid.NewGuid().ToString("N"));
	bool _master;

	public ServerFixture()
	{
		Environment.SetEnvironmentVariable("GAME_DATA_DIR", DataDir);
		EngineLoop.Reset();
		Server.Start();
		CflowManager.Initialize();
		// What the splash sets up before any request (Csplash.cs initialize02-09).
		CmissionManager.Initialize();
		CcharaBox.Initialize();
		CgodBox.Initialize();
		CitemBox.Initialize();
		CgiftBox.Initialize();
		CcostumeBox.Initialize();
		CenemyBox.Initialize();
		CbaseParam<GateData>.Initialize();
		CorbBox.Initialize();
		CbaseParam<TitleData>.Initialize();
		CbaseParam<ScenarioDetailData>.Initialize();
		CdeckStatus.Initialize(Cconstant.deckMax);
		PointAt(Server.BaseUrl);
		EngineLoop.Step();
	}

	public static void PointAt(string url)
	{
		LorvariaHttp.SetHostUrl(url);
		LorvariaHttp.SetTaiokoAuthUrl(url);
		LorvariaHttp.SetAWSUrl(url);
		LorvariaHttp.SetWebViewUrl(url);
		LorvariaHttp.SetNoticeUrl(url);
	}

	// Steps the engine until Cserver reports the request ended; fails after a bounded wait, or when
	// the game's response handler threw (the loop logs it and goes on, leaving the answer undelivered).
	// sameFrame is read each frame as CflowBase does: a DorlatraAuth reply that comes back within the
	// request call leaves IsEnd false until it is read.
	public void Wait(string what)
	{
		for (int i = 0; i < 2000; i++) {
			EngineLoop.Step();
			if (Cserver.sameFrame || Cserver.IsEnd) {
				if ((bool)Field(typeof(LorvariaWebManager), "mWaitResponse").GetValue(null)) {
					Recover();
					Assert.Fail(what + ": the response handler threw (see the log)");
				}
				return;
			}
			System.Threading.Thread.Sleep(2);
		}
		Recover();
		Assert.Fail(what + ": no answer after 2000 frames");
	}

	// Clears a request left hanging by a failed test, so the next test starts with the line free.
	static void Recover()
	{
		Field(typeof(LorvariaWebManager), "mWaitResponse").SetValue(null, false);
		Field(typeof(LorvariaWebManager), "mWaitRequest").SetValue(LorvariaWebManager.Instance, false);
		Field(typeof(LorvariaWebManager), "mIndexData").SetValue(LorvariaWebManager.Instance, null);
		Field(typeof(Cserver), "_isEnd").SetValue(null, true);
	}

	static FieldInfo Field(Type t, string name)
	{
		return t.GetField(name, BindingFlags.NonPublic | BindingFlags.Static | BindingFlags.Instance);
	}

	// The master index and every table, fetched once through Cserver (as the download flow does).
	public void EnsureMaster()
	{
		if (_master) return;
		Cserver.ReceiveMasterDataIndex();
		Wait("master index");
		for (Cserver.eMasterDataType t = 0; t < Cserver.eMasterDataType.num; t++) {
			Cserver.ReceiveMasterData(t);
			Wait("master " + t);
			Assert.True(Cserver.IsSuccess, t + ": " + Cserver.ErrorMsg);
		}
		_master = true;
	}

	// A fresh account, made the way the game makes one: the stored uuid removed, then DorlatraAuth's
	// register through Cserver.RequestInitialize, which leaves the session key in LorvariaWebManager.
	public void NewSession()
	{
		EnsureMaster();
		Dorlatra.DorlatraAuth.RemoveUuid();
		Cserver.RequestInitialize();
		Wait("initialize (register)");
		Assert.True(Cserver.IsSuccess, "register failed: " + Cserver.ErrorCode + " " + Cserver.ErrorMsg);
	}

	public void Dispose()
	{
		Server.Stop();
		EngineLoop.Reset();
		// The data folder stays: the game keeps its paths for the rest of the run.
	}
}

[CollectionDefinition("Network", DisableParallelization = true)]
public class NetworkCollection : ICollectionFixture<ServerFixture> { }
