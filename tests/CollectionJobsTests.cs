using System.Linq;
using elrinex.entity;
using Xunit;

// Collection jobs (training, friends, profile, character room, stories, collections, account move,
// settings) through the game's own request code against GameServer.
[Collection("Network")]
public class CollectionJobsTests
{
	readonly ServerFixture f;
	public CollectionJobsTests(ServerFixture f) { this.f = f; }

	// A fresh account with its gods, students, gems and items loaded.
	void Start()
	{
		f.NewSession();
		Cserver.ReceiveGetPlayerInfo();
		f.Ok("player info");
		Cserver.ReceiveGodList();
		f.Ok("god list");
		_gods = Cserver.godResponse.data;
		Cserver.ReceiveCharaList();
		f.Ok("student list");
		Cserver.RequestGodOrbList();
		f.Ok("orb list");
		_orbs = Cserver.godResponse.orbData;
		Cserver.ReceiveItemList();
		f.Ok("item list");
	}

	System.Collections.Generic.List<GodData> _gods;
	System.Collections.Generic.List<OrbData> _orbs;
	long God(long godId) { return _gods.First(g => g.godId == godId).id; }
	long Orb(long orbId) { return _orbs.First(o => o.orbId == orbId).id; }

	[Fact]
	public void TrainGods_LimitBreakSpendsMaterialAndCurrency()
	{
		Start();
		long god = God(1);
		Cserver.RequestGodCompTop();
		f.Ok("comp top");
		Assert.Equal(1.0, Cserver.godResponse.compTopData.campaignOverCostRate);

		// The red gem sells for 100; the first limit break costs 100 and one spirit stone.
		Cserver.RequestGodOrbSell(new[] { Orb(1) });
		f.Ok("sell gem");
		Assert.Equal(100u, CuserStatus.GetUserData().money);
		Cserver.RequestGodCompOver(god, 1, 1);
		f.Ok("limit break");
		Assert.Equal(1, CgodBox.Instance.GetParam(god).over);
		Assert.Equal(0u, CuserStatus.GetUserData().money);
		Assert.Equal(0, CitemBox.Instance.GetItemNum(1));
	}

	[Fact]
	public void TrainGods_GemInSlotThenVirtue()
	{
		Start();
		long god = God(1);
		Cserver.RequestGodOrbSell(new[] { Orb(1) });
		f.Ok("sell gem");
		Cserver.RequestGodSetOrb(god, new[] { Orb(2) }, new[] { 0 });
		f.Ok("set gem");
		Assert.Equal(2, CgodBox.Instance.GetParam(god).gemID[0]);
		Assert.Equal(90u, CuserStatus.GetUserData().money);
		Cserver.RequestGodCompVirtue(god, 1);
		f.Ok("virtue");
		Assert.Equal(1, CgodBox.Instance.GetParam(god).virtue);
		Assert.Equal(40u, CuserStatus.GetUserData().money);
	}

	[Fact]
	public void TrainGods_EvolveSpendsCurrencyAndMaterialAndTurnsTheGodIntoItsNext()
	{
		Start();
		long god = God(3);
		Cserver.RequestGodOrbSell(new[] { Orb(1) });
		f.Ok("sell gem");
		Cserver.RequestGodCompEvolve(god);
		f.Ok("evolve");
		Assert.Equal(4, CgodBox.Instance.GetParam(god).godID);
		Assert.Equal(0u, CuserStatus.GetUserData().money);
		Assert.Equal(0, CitemBox.Instance.GetItemNum(1));
	}

	// Two players made through the server's register path: B offers to A by A's friend code, A
	// accepts, marks B a favourite and removes B again.
	[Fact]
	public void Friends_SearchOfferAcceptFavouriteDelete()
	{
		Start();
		string keyA = LorvariaWebManager.Instance.SessionKey;
		long idA = CuserStatus.GetUserData().userID;
		string codeA = CuserStatus.GetUserData().friendCode;
		Start();
		long idB = CuserStatus.GetUserData().userID;

		Cserver.ReceiveFriendSearch(codeA);
		f.Ok("search");
		Assert.Equal(idA, Cserver.friendResponse.detailFriendData.id);
		Cserver.SendFriendOffer(idA);
		f.Ok("offer");

		LorvariaWebManager.Instance.SessionKey = keyA;
		Cserver.ReceiveFriendOfferList();
		f.Ok("offer list");
		Assert.Equal(idB, Cserver.friendResponse.offerFriendData.Single().detailFriendData.id);
		Cserver.SendFriendAccept(idB, true);
		f.Ok("accept");
		Assert.Equal(1, CuserStatus.GetUserData().friendCount);
		Cserver.SendFriendFavorite(idB, true);
		f.Ok("favourite");
		Assert.True(Cserver.friendResponse.friendData.Single().favoriteFlag);
		Cserver.SendFriendDelete(idB);
		f.Ok("delete");
		Cserver.ReceiveFriendList();
		f.Ok("friend list");
		Assert.Empty(Cserver.friendResponse.friendData);
		Assert.Equal(0, CuserStatus.GetUserData().friendCount);
	}

	[Fact]
	public void Profile_MessagesSet()
	{
		Start();
		Cserver.RequestSetPlayerMessage("Hello");
		f.Ok("message");
		Assert.Equal("Hello", CuserStatus.GetUserData().message);
		Cserver.RequestSetPlayerMultiMessage("Let's go");
		f.Ok("multi message");
		Assert.Equal("Let's go", CuserStatus.GetUserData().multiMessage);
	}

	[Fact]
	public void CharaRoom_GiftAndCostumeRaiseTrust()
	{
		Start();
		long s1 = Cserver.studentResponse.data.First(s => s.studentId == 1).id;
		Cserver.ReceiveCostumeList();
		f.Ok("costume list");
		Cserver.RequestGiftList();
		f.Ok("gift list");
		long flowers = Cserver.studentResponse.giftData.Single().id;
		Cserver.RequestGiftCostume(s1, 0, flowers, 1);
		f.Ok("give gift");
		Assert.Equal(5, CcharaBox.Instance.GetParam(s1).trust);
		Assert.Equal(0, CgiftBox.Instance.GetParam(1L).count);	// the gift box is keyed by gift id

		long own = Cserver.costumeResponse.costumeData.First(c => c.costumeId == 101).id;
		Cserver.RequestGiftCostume(s1, own, 0, 1);
		f.Ok("give costume");
		Assert.Equal(2, CcostumeBox.Instance.GetParam(own).haveType);
		Cserver.RequestSetCostume(s1, own);
		f.Ok("wear own costume");
	}

	// Part 1 of a student's story gives exp and a title, and opens part 2.
	[Fact]
	public void Story_ReadPartGivesExpAndTitleAndOpensTheNext()
	{
		Start();
		long s1 = Cserver.studentResponse.data.First(s => s.studentId == 1).id;
		Cserver.RequestScenarioList(2, 1);
		f.Ok("story list");
		ScenarioData story = Cserver.scenarioResponse.data.Single();
		long part1 = story.detailData[0].id;
		Assert.False(story.detailData[1].playPossibleFlag);
		Cserver.RequestScenarioRead(part1, 1, new long[0], new int[0]);
		f.Ok("read part 1");
		Assert.Equal(20u, CcharaBox.Instance.GetParam(s1).exp);
		Assert.True(CbaseParam<TitleData>.IsParam(1));
		Cserver.RequestSetTitle(1);
		f.Ok("set title");
		Assert.Equal(1, CuserStatus.GetUserData().titleId);
		Cserver.RequestScenarioList(2, 1);
		f.Ok("story list again");
		Assert.True(CscenarioParam.GetParam(2).playPossibleFlag);
	}

	[Fact]
	public void Collections_FavouriteGodAndStaminaDrinkRestoresStamina()
	{
		Start();
		long god = God(3);
		Cserver.RequestGodFavorite(god, true);
		f.Ok("favourite");
		Assert.True(CgodBox.Instance.GetParam(god).favo);

		Cserver.SendUseItem(2, 1);
		f.Ok("use drink");
		Assert.Equal(0, CitemBox.Instance.GetItemNum(2));
		Cserver.RequestGetPlayerStamina();
		f.Ok("stamina");
		Assert.Equal(60, CuserStatus.GetUserData().currentAp);
	}

	// A favourite the server refuses (a god no longer held) gives the status card its input back once
	// the flow has shown the error, and leaves the mark as it was (CgodStatus.Run, status state).
	[Fact]
	public void Collections_RefusedFavouriteGivesTheStatusCardItsInputBack()
	{
		Start();
		CgodStatus card = new UnityEngine.GameObject("godStatus").AddComponent<CgodStatus>();
		card.SetIsEndServer(() => Cserver.IsEnd);	// the flow with its error dialog closed
		card.SetIsEndDlgFunc(i => false);
		FlowRules.Set(card, "_state", "status");
		FlowRules.Set(card, "_elementEnd", true);
		FlowRules.Set(card, "_loadEnd", true);
		FlowRules.Set(card, "_wait", (byte)1);	// as the favourite button leaves it
		Cserver.RequestGodFavorite(-1, true);
		f.Refused("favourite");
		FlowRules.Run(card);
		Assert.Equal((byte)0, FlowRules.Get(card, "_wait"));
		Assert.False((bool)FlowRules.Get(card, "_favo"));
		UnityEngine.Object.Destroy(card.gameObject);
	}

	// The ranking's deck panel shows a god's speed with what its abilities add, as the deck panel does
	// (CloadDeckIcon.SettingRankingDeckInfo).
	[Fact]
	public void Collections_RankingDeckPanelShowsSpeedWithAbilities()
	{
		f.EnsureMaster();
		RulesGame.SetMaster("_abilityDic", new AbilityMasterData { id = 1, type = (int)CabilityManager.eType.speed, value1 = 20 });
		RulesGame.SetMaster("_attackDic", new AttackMasterData { id = 0, hitNum = 1 });
		try {
			CgodParam god = Cserver.CreateGodParam(1);
			god.abilityID = new[] { 1 };
			var panel = (CguiDspDeckAll)System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(typeof(CguiDspDeckAll));
			panel.InitSetObjectNum(1);
			CloadDeckIcon.SettingRankingDeckInfo(panel, 0, new[] { god }, new[] { Cserver.CreateCharaParam(1) }, "deck");
			object deck = ((System.Array)typeof(CguiDspDeckAll).GetField("_deckInfo", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(panel)).GetValue(0);
			object attack = ((System.Array)deck.GetType().GetField("attackInfo").GetValue(deck)).GetValue(0);
			Assert.Equal(god.throwSpeed + 20, (float)attack.GetType().GetField("speed").GetValue(attack));
		} finally {
			RulesGame.RestoreMasters();
		}
	}

	// Account A sets a transfer password; a fresh install (a new account registered on the device)
	// then takes A over with A's public id and that password.
	[Fact]
	public void MoveAccount_PasswordThenConfirmAndExecute()
	{
		Start();
		long idA = CuserStatus.GetUserData().userID;
		Cserver.RequestPublicUserId();
		f.Ok("public id");
		string publicA = Cserver.authResponse.publicUserId;
		Assert.False(string.IsNullOrEmpty(publicA));
		Cserver.RequestUpdateDeviceChangePassword("pass1234");
		f.Ok("password");

		f.NewSession();
		string device = LorvariaWebManager.Instance.SessionKey;
		Cserver.RequestConfirmDeviceChange(publicA, "pass1234");
		f.Ok("confirm");
		Cserver.RequestExecuteDeviceChange(publicA, "pass1234");
		f.Ok("execute");
		Assert.NotEqual(device, LorvariaWebManager.Instance.SessionKey);
		Cserver.ReceiveGetPlayerInfo();
		f.Ok("player info");
		Assert.Equal(idA, CuserStatus.GetUserData().userID);
	}

	// The transfer password's keyboard cancelled (CcodePublish input state, on an inactive object with no
	// frames): the screen takes its buttons again and keeps the password.
	[Fact]
	public void MoveAccount_CancelledPasswordKeyboardGoesBackToTheButtons()
	{
		var obj = new UnityEngine.GameObject("codePublish");
		obj.SetActive(false);
		var screen = obj.AddComponent<CcodePublish>();
		var keyboard = obj.AddComponent<Ckeyboard>();
		var instance = typeof(Ckeyboard).GetField("_instance", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static);
		instance.SetValue(null, keyboard);
		FlowRules.Set(keyboard, "_state", "end");
		FlowRules.Set(keyboard, "_cancel", true);
		FlowRules.Set(screen, "_stateMgr", new[] { obj.AddComponent<CstateManager>() });
		FlowRules.Set(screen, "_pass", "pass1234");
		FlowRules.Set(screen, "_state", "input");

		FlowRules.Run(screen);
		instance.SetValue(null, null);
		UnityEngine.Object.DestroyImmediate(obj);
		Assert.Equal("start", FlowRules.Get(screen, "_state").ToString());
		Assert.Equal("pass1234", FlowRules.Get(screen, "_pass"));
	}

	// The option screen's save with push info on (Coption saveWait): the device registers for push,
	// its endpoint goes to the server, then the options, which come back from option info.
	[Fact]
	public void Settings_PushRegistersThenOptionsComeBackFromOptionInfo()
	{
		Start();
		CregisterNotification reg = new UnityEngine.GameObject("awsObj").AddComponent<CregisterNotification>();
		reg.Initialize();
		reg.RegisterDevice();
		for (int i = 0; i < 100 && !reg.end; i++) UnityEngine.EngineLoop.Step();
		Assert.True(reg.end && !reg.error, "push registration failed");
		Cserver.RequestSnsRegister(reg.endpointAr);
		f.Ok("sns register");
		Cserver.RequestSetOption(true, false, true, false, true, true, true, new[] { 22, 0 }, new[] { 7, 30 });
		f.Ok("set option");
		CmenuStatus.option.vibration = false;
		CmenuStatus.option.pushInfo = false;
		CmenuStatus.option.rejectEnd = null;
		Cserver.RequestOptionInfo();
		f.Ok("option info");
		Assert.True(CmenuStatus.option.vibration);
		Assert.True(CmenuStatus.option.pushInfo);
		Assert.False(CmenuStatus.option.pushAp);
		Assert.Equal(new[] { 7, 30 }, CmenuStatus.option.rejectEnd);
	}
}
