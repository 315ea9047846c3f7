using System;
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

	// Sends a request and waits for it; refused names the error code expected instead of success.
	void Run(string what, Action request, string refused = null)
	{
		request();
		f.Wait(what);
		if (refused == null) {
			Assert.True(Cserver.IsSuccess, what + " failed: " + Cserver.ErrorCode + " " + Cserver.ErrorMsg);
		} else {
			Assert.False(Cserver.IsSuccess, what + " went through");
			Assert.Equal(refused, Cserver.ErrorCode);
		}
	}
	const string Refused = "S0001-03";

	// A fresh account with its gods, students, gems and items loaded.
	void Start()
	{
		f.NewSession();
		Run("player info", Cserver.ReceiveGetPlayerInfo);
		Run("god list", Cserver.ReceiveGodList);
		_gods = Cserver.godResponse.data;
		Run("student list", Cserver.ReceiveCharaList);
		Run("orb list", Cserver.RequestGodOrbList);
		_orbs = Cserver.godResponse.orbData;
		Run("item list", Cserver.ReceiveItemList);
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
		Run("comp top", Cserver.RequestGodCompTop);
		Assert.Equal(1.0, Cserver.godResponse.compTopData.campaignOverCostRate);

		// The red gem sells for 100; the first limit break costs 100 and one spirit stone.
		Run("sell gem", () => Cserver.RequestGodOrbSell(new[] { Orb(1) }));
		Assert.Equal(100u, CuserStatus.GetUserData().money);
		Run("limit break", () => Cserver.RequestGodCompOver(god, 1, 1));
		Assert.Equal(1, CgodBox.Instance.GetParam(god).over);
		Assert.Equal(0u, CuserStatus.GetUserData().money);
		Assert.Equal(0, CitemBox.Instance.GetItemNum(1));
	}

	[Fact]
	public void TrainGods_GemInSlotThenVirtue()
	{
		Start();
		long god = God(1);
		Run("sell gem", () => Cserver.RequestGodOrbSell(new[] { Orb(1) }));
		Run("set gem", () => Cserver.RequestGodSetOrb(god, new[] { Orb(2) }, new[] { 0 }));
		Assert.Equal(2, CgodBox.Instance.GetParam(god).gemID[0]);
		Assert.Equal(90u, CuserStatus.GetUserData().money);
		Run("virtue", () => Cserver.RequestGodCompVirtue(god, 1));
		Assert.Equal(1, CgodBox.Instance.GetParam(god).virtue);
		Assert.Equal(40u, CuserStatus.GetUserData().money);
		// The next point needs 50 and another spirit stone: refused with the "not enough" error.
		Run("virtue without means", () => Cserver.RequestGodCompVirtue(god, 1), "G0001-01");
		Assert.Equal(1, CgodBox.Instance.GetParam(god).virtue);
	}

	// Evolving needs the rarity's evolPossibleLevel (20); a level 1 god is refused and keeps its form.
	[Fact]
	public void TrainGods_EvolveBelowLevelRefused()
	{
		Start();
		long god = God(1);
		Run("evolve", () => Cserver.RequestGodCompEvolve(god), Refused);
		Assert.Equal(1, CgodBox.Instance.GetParam(god).godID);
		Assert.Equal(1, CitemBox.Instance.GetItemNum(1));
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

		Run("search", () => Cserver.ReceiveFriendSearch(codeA));
		Assert.Equal(idA, Cserver.friendResponse.detailFriendData.id);
		Run("offer", () => Cserver.SendFriendOffer(idA));
		Run("offer again", () => Cserver.SendFriendOffer(idA), Refused);

		LorvariaWebManager.Instance.SessionKey = keyA;
		Run("offer list", Cserver.ReceiveFriendOfferList);
		Assert.Equal(idB, Cserver.friendResponse.offerFriendData.Single().detailFriendData.id);
		Run("accept", () => Cserver.SendFriendAccept(idB, true));
		Assert.Equal(1, CuserStatus.GetUserData().friendCount);
		Run("favourite", () => Cserver.SendFriendFavorite(idB, true));
		Assert.True(Cserver.friendResponse.friendData.Single().favoriteFlag);
		Run("delete", () => Cserver.SendFriendDelete(idB));
		Run("friend list", Cserver.ReceiveFriendList);
		Assert.Empty(Cserver.friendResponse.friendData);
		Assert.Equal(0, CuserStatus.GetUserData().friendCount);
	}

	[Fact]
	public void Profile_MessagesSetAndUnheldTitleRefused()
	{
		Start();
		Run("message", () => Cserver.RequestSetPlayerMessage("Hello"));
		Assert.Equal("Hello", CuserStatus.GetUserData().message);
		Run("multi message", () => Cserver.RequestSetPlayerMultiMessage("Let's go"));
		Assert.Equal("Let's go", CuserStatus.GetUserData().multiMessage);
		Run("title not held", () => Cserver.RequestSetTitle(1), Refused);
		Assert.Equal(0, CuserStatus.GetUserData().titleId);
	}

	[Fact]
	public void CharaRoom_GiftAndCostumeRaiseTrustAndOtherStudentsCostumeRefused()
	{
		Start();
		long s1 = Cserver.studentResponse.data.First(s => s.studentId == 1).id;
		Run("costume list", Cserver.ReceiveCostumeList);
		Run("gift list", Cserver.RequestGiftList);
		long flowers = Cserver.studentResponse.giftData.Single().id;
		Run("give gift", () => Cserver.RequestGiftCostume(s1, 0, flowers, 1));
		Assert.Equal(5, CcharaBox.Instance.GetParam(s1).trust);
		Assert.Equal(0, CgiftBox.Instance.GetParam(1L).count);	// the gift box is keyed by gift id

		long own = Cserver.costumeResponse.costumeData.First(c => c.costumeId == 101).id;
		long other = Cserver.costumeResponse.costumeData.First(c => c.costumeId == 102).id;
		Run("give costume", () => Cserver.RequestGiftCostume(s1, own, 0, 1));
		Assert.Equal(2, CcostumeBox.Instance.GetParam(own).haveType);
		Run("wear own costume", () => Cserver.RequestSetCostume(s1, own));
		Run("wear another student's costume", () => Cserver.RequestSetCostume(s1, other), Refused);
	}

	// Part 1 of a student's story gives exp and a title; part 2 opens only after part 1 is read.
	[Fact]
	public void Story_ReadPartsInOrderGivesExpAndTitle()
	{
		Start();
		long s1 = Cserver.studentResponse.data.First(s => s.studentId == 1).id;
		Run("story list", () => Cserver.RequestScenarioList(2, 1));
		ScenarioData story = Cserver.scenarioResponse.data.Single();
		long part1 = story.detailData[0].id, part2 = story.detailData[1].id;
		Assert.False(story.detailData[1].playPossibleFlag);
		Run("read part 2 first", () => Cserver.RequestScenarioRead(part2, 1, new long[0], new int[0]), Refused);

		Run("read part 1", () => Cserver.RequestScenarioRead(part1, 1, new long[0], new int[0]));
		Assert.Equal(20u, CcharaBox.Instance.GetParam(s1).exp);
		Assert.True(CbaseParam<TitleData>.IsParam(1));
		Run("set title", () => Cserver.RequestSetTitle(1));
		Assert.Equal(1, CuserStatus.GetUserData().titleId);
		Run("story list again", () => Cserver.RequestScenarioList(2, 1));
		Assert.True(CscenarioParam.GetParam(2).playPossibleFlag);
	}

	[Fact]
	public void Collections_FavouriteGodAndStaminaDrinkRestoresStamina()
	{
		Start();
		long god = God(3);
		Run("favourite", () => Cserver.RequestGodFavorite(god, true));
		Assert.True(CgodBox.Instance.GetParam(god).favo);

		Run("use drink", () => Cserver.SendUseItem(2, 1));
		Assert.Equal(0, CitemBox.Instance.GetItemNum(2));
		Run("stamina", Cserver.RequestGetPlayerStamina);
		Assert.Equal(60, CuserStatus.GetUserData().currentAp);
		// The spirit stone is a material: the game can't use it.
		Run("use stone", () => Cserver.SendUseItem(1, 1), Refused);
		Assert.Equal(1, CitemBox.Instance.GetItemNum(1));
	}

	// Account A sets a transfer password; a fresh install (a new account registered on the device)
	// then takes A over with A's public id and that password, a wrong password being refused.
	[Fact]
	public void MoveAccount_PasswordThenConfirmAndExecute()
	{
		Start();
		long idA = CuserStatus.GetUserData().userID;
		Run("public id", Cserver.RequestPublicUserId);
		string publicA = Cserver.authResponse.publicUserId;
		Assert.False(string.IsNullOrEmpty(publicA));
		Run("password", () => Cserver.RequestUpdateDeviceChangePassword("pass1234"));

		f.NewSession();
		string device = LorvariaWebManager.Instance.SessionKey;
		Cserver.RequestConfirmDeviceChange(publicA, "wrong");
		f.Wait("confirm (wrong password)");
		Assert.False(Cserver.IsSuccess);
		Run("confirm", () => Cserver.RequestConfirmDeviceChange(publicA, "pass1234"));
		Run("execute", () => Cserver.RequestExecuteDeviceChange(publicA, "pass1234"));
		Assert.NotEqual(device, LorvariaWebManager.Instance.SessionKey);
		Run("player info", Cserver.ReceiveGetPlayerInfo);
		Assert.Equal(idA, CuserStatus.GetUserData().userID);
	}

	[Fact]
	public void Settings_SetOptionComesBackFromOptionInfo()
	{
		Start();
		Run("set option", () => Cserver.RequestSetOption(true, false, true, false, true, false, true, new[] { 22, 0 }, new[] { 7, 30 }));
		CmenuStatus.option.vibration = false;
		CmenuStatus.option.rejectEnd = null;
		Run("option info", Cserver.RequestOptionInfo);
		Assert.True(CmenuStatus.option.vibration);
		Assert.False(CmenuStatus.option.pushAp);
		Assert.Equal(new[] { 7, 30 }, CmenuStatus.option.rejectEnd);
	}
}
