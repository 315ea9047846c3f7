using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;
using elrinex.entity;

// Boots the game's managers once (CflowManager.Awake) against one GameServer and a fresh data folder.
public sealed class ServerFixture : IDisposable
{
	readonly GameServer Server = new GameServer();
	readonly string DataDir = Path.Combine(Path.GetTempPath(), "netjobs_" + Guid.NewGuid().ToString("N"));
	bool _master;

	public ServerFixture()
	{
		Environment.SetEnvironmentVariable("GAME_DATA_DIR", DataDir);
		EngineLoop.Reset();
		Server.Start();
		CflowManager.Initialize();
		// What the splash sets up before any request (Csplash.cs initialize02-10).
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
		CiapManager.Initialize("system/iapMgr");
		CpurchaseView.Initialize("system/PurchaseView");
		GameStart.PointAt(Server.BaseUrl);
		EngineLoop.Step();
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

	// Waits for the request sent; it must succeed.
	public void Ok(string what)
	{
		Wait(what);
		Assert.True(Cserver.IsSuccess, what + " failed: " + Cserver.ErrorCode + " " + Cserver.ErrorMsg);
	}

	// Waits for the request sent; it must be refused with the code, shown with its errorCode-master message.
	public void Refused(string what, string code = "S0001-03")
	{
		Wait(what);
		Assert.False(Cserver.IsSuccess, what + " went through");
		Assert.Equal(code, Cserver.ErrorCode);
		Assert.Equal(Cserver.GetMasterErrorCode(code).message, Cserver.ErrorMsg);
	}

	// Clears a request left hanging, so the next test starts with the line free.
	public static void Recover()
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
			Ok("master " + t);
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
		Ok("initialize (register)");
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

// The game keeps its state in statics: these tests run alone, never beside another test.
[CollectionDefinition("Game statics", DisableParallelization = true)]
public class GameStaticsCollection { }
