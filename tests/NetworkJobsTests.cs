using System;
using System.Linq;
using Xunit;

// User jobs through the game's own request code: Cserver → LorvariaWebManager → LorvariaWebRequest → GameServer.
[Collection("Network")]
public class NetworkJobsTests
{
	readonly ServerFixture f;
	public NetworkJobsTests(ServerFixture f) { this.f = f; }

	static void Ok(string what)
	{
		Assert.True(Cserver.IsSuccess, what + " failed: " + Cserver.ErrorCode + " " + Cserver.ErrorMsg);
	}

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
		f.Wait("initialize (auth)");
		Ok("initialize (auth)");
		Assert.Equal(uuid, Dorlatra.DorlatraAuth.GetUuid());
		Assert.Equal(userId, Dorlatra.DorlatraAuth.GetUserId());
		Assert.False(string.IsNullOrEmpty(LorvariaWebManager.Instance.SessionKey));
		Assert.NotEqual(first, LorvariaWebManager.Instance.SessionKey);
	}

	[Fact]
	public void VersionCheck_CurrentAppVersionIsAccepted()
	{
		Cserver.RequestCheckVersion();
		f.Wait("check version");
		Ok("check version");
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
		f.Wait("check master data");
		Ok("check master data");
		Assert.NotNull(Cserver.homeResponse.bgData);
	}

	[Fact]
	public void PlayerInfo_FillsUserDataOfNewAccount()
	{
		f.NewSession();
		Cserver.ReceiveGetPlayerInfo();
		f.Wait("player info");
		Ok("player info");
		CuserData ud = CuserStatus.GetUserData();
		Assert.Equal(1, ud.rank);
		Assert.Equal(50, ud.maxAp);
		Assert.True(ud.userID > 1000);
		Assert.NotEqual(DateTime.MinValue, ud.registDatetime);
	}

	[Fact]
	public void SetPlayerInfo_NameAndBirthdayComeBackInPlayerInfo()
	{
		f.NewSession();
		Cserver.SendSetPlayerInfo("Aki", new DateTime(2000, 1, 2));
		f.Wait("set player info");
		Ok("set player info");
		Assert.False(Cserver.playerResponse.ngWord);

		CuserStatus.GetUserData().name = null;
		Cserver.ReceiveGetPlayerInfo();
		f.Wait("player info");
		Ok("player info");
		CuserData ud = CuserStatus.GetUserData();
		Assert.Equal("Aki", ud.name);
		Assert.Equal(new DateTime(2000, 1, 2), ud.birth);
	}

	[Fact]
	public void Stamina_FullForNewAccount()
	{
		f.NewSession();
		Cserver.RequestGetPlayerStamina();
		f.Wait("stamina");
		Ok("stamina");
		CuserData ud = CuserStatus.GetUserData();
		Assert.Equal(50, ud.maxAp);
		Assert.Equal(50, ud.currentAp);
		Assert.Equal(0, ud.allRecoverApSec);
	}

	// A deck with a god the player doesn't own is refused (message from the errorCode master) and
	// leaves the local deck as it was; the next request goes with a new requestKey, so it is not
	// answered with the stored refusal.
	[Fact]
	public void DeckEdit_UnownedGodRefusedAndNextEditGoesThrough()
	{
		f.NewSession();
		Cserver.ReceiveGodList();
		f.Wait("god list");
		long[] g = Cserver.godResponse.data.Select(x => x.id).ToArray();
		Cdeck deck = CdeckStatus.GetDeck(1);
		deck.units[0].godNo = -1;

		Cserver.SendSetDeck(1, -1, -1, -1, 999999, -1, -1);
		f.Wait("set deck (unowned god)");
		Assert.False(Cserver.IsSuccess);
		Assert.False(Cserver.IsReqSuccess(Cserver.eRequestType.setDeck));
		Assert.Equal("S0001-03", Cserver.ErrorCode);
		Assert.Equal(Cserver.GetMasterErrorCode("S0001-03").message, Cserver.ErrorMsg);
		Assert.Equal(-1, deck.units[0].godNo);

		Cserver.SendSetDeck(1, -1, -1, -1, g[0], -1, -1);
		f.Wait("set deck");
		Ok("set deck after refusal");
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
		f.Wait("player info (stale session)");
		Assert.False(Cserver.IsSuccess);
		Assert.False(Cserver.IsReqSuccess(Cserver.eRequestType.getPlayerInfo));
		Assert.Equal("S0001-01", Cserver.ErrorCode);
		Assert.Equal("The session has ended. Please return to the title.", Cserver.ErrorMsg);
		Assert.Equal("kept", CuserStatus.GetUserData().name);
	}
}
