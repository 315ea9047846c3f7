using System;
using System.Linq;
using System.Net;
using System.Reflection;
using Xunit;

// User jobs through the game's own request code: Cserver → LorvariaWebManager → LorvariaWebRequest → GameServer.
[Collection("Network")]
public class NetworkJobsTests
{
	readonly ServerFixture f;
	public NetworkJobsTests(ServerFixture f) { this.f = f; }

	// Register (no stored uuid) then, on the next start, auth with the stored uuid: same user, new session.
	[Fact]
	public void CreateAccount_RegisterThenAuthGivesSessionForSameUser()
	{
		f.NewSession();
		string uuid = Dorlatra.DorlatraAuth.GetUuid();
		ulong userId = Dorlatra.DorlatraAuth.GetUserId();
		string first = LorvariaWebManager.Instance.SessionKey;
		Assert.False(string.IsNullOrEmpty(uuid));
		Assert.NotEqual(0UL, userId);
		Assert.False(string.IsNullOrEmpty(first));

		Cserver.RequestInitialize();
		f.Ok("initialize (auth)");
		Assert.Equal(uuid, Dorlatra.DorlatraAuth.GetUuid());
		Assert.Equal(userId, Dorlatra.DorlatraAuth.GetUserId());
		Assert.False(string.IsNullOrEmpty(LorvariaWebManager.Instance.SessionKey));
		Assert.NotEqual(first, LorvariaWebManager.Instance.SessionKey);
	}

	[Fact]
	public void VersionCheck_CurrentAppVersionIsAccepted()
	{
		Cserver.RequestCheckVersion();
		f.Ok("check version");
		Assert.True(Cserver.IsReqSuccess(Cserver.eRequestType.checkVersion));
		Assert.NotNull(Cserver.authResponse);
	}

	[Fact]
	public void LaunchSync_MasterTablesDecodeAndCheckedRequestPassesOn304()
	{
		f.EnsureMaster();
		Assert.Equal(6, Cserver.GetMasterGodAll().Count);
		Assert.Equal("God 1", Cserver.GetMasterGod(1).name);
		Assert.Equal("The session has ended. Please return to the title.", Cserver.GetMasterErrorCode("S0001-01").message);

		// A master-checked request: the index answers 304 to the stored Last-Modified, then the call goes out.
		Cserver.RequestCheckMasterData();
		f.Ok("check master data");
		Assert.NotNull(Cserver.homeResponse.bgData);
	}

	// A new account's player info and stamina (full) fill the user data; the name and birthday entered
	// then come back in the player info.
	[Fact]
	public void PlayerInfo_NewAccountThenNameAndBirthdayComeBack()
	{
		f.NewSession();
		Cserver.ReceiveGetPlayerInfo();
		f.Ok("player info");
		CuserData ud = CuserStatus.GetUserData();
		Assert.Equal(1, ud.rank);
		Assert.Equal(50, ud.maxAp);
		Assert.True(ud.userID > 1000);
		Assert.NotEqual(DateTime.MinValue, ud.registDatetime);

		Cserver.RequestGetPlayerStamina();
		f.Ok("stamina");
		ud = CuserStatus.GetUserData();
		Assert.Equal(50, ud.maxAp);
		Assert.Equal(50, ud.currentAp);
		Assert.Equal(0, ud.allRecoverApSec);

		Cserver.SendSetPlayerInfo("Aki", new DateTime(2000, 1, 2));
		f.Ok("set player info");
		Assert.False(Cserver.playerResponse.ngWord);

		CuserStatus.GetUserData().name = null;
		Cserver.ReceiveGetPlayerInfo();
		f.Ok("player info again");
		ud = CuserStatus.GetUserData();
		Assert.Equal("Aki", ud.name);
		Assert.Equal(new DateTime(2000, 1, 2), ud.birth);
	}

	// A deck with a god the player doesn't own is refused (message from the errorCode master) and
	// leaves the local deck as it was; the next request goes with a new requestKey, so it is not
	// answered with the stored refusal.
	[Fact]
	public void DeckEdit_UnownedGodRefusedAndNextEditGoesThrough()
	{
		f.NewSession();
		Cserver.ReceiveGodList();
		f.Ok("god list");
		long[] g = Cserver.godResponse.data.Select(x => x.id).ToArray();
		Cdeck deck = CdeckStatus.GetDeck(1);
		deck.units[0].godNo = -1;

		Cserver.SendSetDeck(1, -1, -1, -1, 999999, -1, -1);
		f.Refused("set deck (unowned god)");
		Assert.False(Cserver.IsReqSuccess(Cserver.eRequestType.setDeck));
		Assert.Equal(-1, deck.units[0].godNo);

		Cserver.SendSetDeck(1, -1, -1, -1, g[0], -1, -1);
		f.Ok("set deck after refusal");
		Assert.Equal(g[0], deck.units[0].godNo);
	}

	// A request with a session the server no longer knows gets the session error, mapped to its
	// errorCode-master message; nothing of the player is changed.
	[Fact]
	public void StaleSession_GetsSessionErrorFromErrorCodeMaster()
	{
		f.NewSession();
		LorvariaWebManager.Instance.SessionKey = "0000stale0000";
		CuserStatus.GetUserData().name = "kept";
		Cserver.ReceiveGetPlayerInfo();
		f.Refused("player info (stale session)", "S0001-01");
		Assert.False(Cserver.IsReqSuccess(Cserver.eRequestType.getPlayerInfo));
		Assert.Equal("The session has ended. Please return to the title.", Cserver.ErrorMsg);
		Assert.Equal("kept", CuserStatus.GetUserData().name);
	}

	// A server that takes the request and never answers: the timeout is reported once, as Timeout.
	[Fact]
	public void SilentServer_TimeoutIsReportedOnce()
	{
		var silent = new System.Net.Sockets.TcpListener(IPAddress.Loopback, 0);
		silent.Start();
		FieldInfo done = typeof(LorvariaWebRequest).GetField("mOnDone", BindingFlags.NonPublic | BindingFlags.Static);
		object kept = done.GetValue(null);
		var got = new System.Collections.Concurrent.ConcurrentQueue<LorvariaWebResultCodeType>();
		try {
			var req = new LorvariaWebRequest { Timeout = 200, OnDone = r => got.Enqueue(r.mResultCode) };
			Assert.True(req.Request("http://127.0.0.1:" + ((IPEndPoint)silent.LocalEndpoint).Port + "/", "{}"));
			System.Threading.Thread.Sleep(1500);
		} finally {
			done.SetValue(null, kept);
			silent.Stop();
		}
		Assert.Equal(new[] { LorvariaWebResultCodeType.Timeout }, got.ToArray());
	}

	// A master download started from the previous download's callback (the next table) is answered to its own callback.
	[Fact]
	public void MasterData_NextTableStartedFromCallbackIsAnswered()
	{
		f.EnsureMaster();
		var idx = (System.Collections.Generic.List<elrinex.entity.IndexData>)typeof(Cserver).GetField("_masterIdxList", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
		elrinex.response.MasterDataResponse second = null;
		LorvariaWebManager.Instance.RequestGetMasterData((r, c) =>
			LorvariaWebManager.Instance.RequestGetMasterData((r2, c2) => second = r2, idx[1]), idx[0]);
		for (int i = 0; i < 500 && second == null; i++) {
			UnityEngine.EngineLoop.Step();
			System.Threading.Thread.Sleep(2);
		}
		ServerFixture.Recover();
		Assert.NotNull(second);
		Assert.NotEmpty((System.Collections.IList)second.GetType().GetField(idx[1].name).GetValue(second));
	}
}
