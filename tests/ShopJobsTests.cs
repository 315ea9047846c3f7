/*
 * Each test builds a new account on the shared ServerFixture, whose master data is fetched only
 * once, and then drives the game's Cserver requests. After each request, f.Ok steps the engine
 * until the answer arrives and asserts it succeeded. Results are read from Cserver's static
 * response fields, CuserStatus and the game's boxes. A later request of the same kind replaces
 * those response fields, so each answer must be read before the next call.
 */
using System.Linq;
using elrinex.entity;
using Xunit;

// Gacha, shop and purchase, the home hub's present box and school work, and the login bonus,
// through the game's own Cserver requests.
[Collection("Network")]
public class ShopJobsTests
{
	readonly ServerFixture f;
	public ShopJobsTests(ServerFixture f)
	{
		this.f = f;
	}

	/// <summary>
	/// CuserStatus is asked again on every access rather than cached in the test, so a read after a
	/// request shows what that request left.
	/// </summary>
	static CuserData User { get { return CuserStatus.GetUserData(); } }

	// A new account as the game sees it after its first home screen (day 1 of the login bonus posted).
	void NewPlayerAtHome()
	{
		// NewSession registers a new account for each test, so gem counts and present lists start
		// from zero here rather than carrying over from another test.
		f.NewSession();
		Cserver.ReceiveGetPlayerInfo();
		f.Ok("player info");
		Cserver.RequestHomeInfo();
		f.Ok("home info");
	}

	// Takes every unopened present (day 1 of the login bonus: 10 free gems).
	void ReceiveAllPresents()
	{
		Cserver.ReceivePresentList(0, 100, false);
		f.Ok("present list");
		// The ids come from the unopened list just fetched; the list request must come first
		// because this call overwrites presentResponse.
		Cserver.ReceivePresentReceive(Cserver.presentResponse.data.Select(x => x.id).ToArray(), 0, 100, false);
		f.Ok("present receive");
	}

	[Fact]
	public void LoginBonus_FirstHomeShowsDayOneOfEveryDay()
	{
		NewPlayerAtHome();
		// Assert.Single checks there is exactly one entry and returns it, so only today's bonus is
		// posted.
		LoginBonusData today = Assert.Single(Cserver.homeResponse.loginBonusData);
		Assert.Equal(1, today.count);
		Assert.Equal(Cserver.homeResponse.loginBonusData[0].loginBonusId, Cserver.homeResponse.allLoginBonusData[0].loginBonusId);
		Assert.Equal(new[] { 1, 2, 3 }, Cserver.homeResponse.allLoginBonusData.Select(x => x.count));
		// Day one's reward travels in the gold field; once received it shows up as 10 freeDia.
		Assert.Equal(10, today.rewardData.gold);
	}

	[Fact]
	public void Presents_ReceiveAddsGemsAndMovesToHistory()
	{
		NewPlayerAtHome();
		Assert.Equal(0, User.freeDia);
		ReceiveAllPresents();
		Assert.Equal(10, User.freeDia);
		Assert.Equal(10, Assert.Single(Cserver.presentResponse.rewardData).gold);
		// After the receive, the unopened list is empty; passing true on the next call asks for
		// the history, where the one present now carries an openDate.
		Assert.Empty(Cserver.presentResponse.data);
		Cserver.ReceivePresentList(0, 100, true);
		f.Ok("present history");
		Assert.NotNull(Assert.Single(Cserver.presentResponse.data).openDate);
	}

	[Fact]
	public void Gacha_SingleDrawSpendsGemsAndAddsTheGod()
	{
		NewPlayerAtHome();
		ReceiveAllPresents();
		Cserver.RequestGachaList(false);
		f.Ok("gacha list");
		// The first gacha with boxRound 0 is chosen; its price is taken from the master data
		// rather than written into the test.
		GachaRecieveData gem = Cserver.gachaResponse.data.First(x => x.gachaMasterData.boxRound == 0);
		Cserver.RequestGachaBuy(gem.gachaData.gachaId, 0, 1, 1, false);
		f.Ok("gacha buy");
		GachaAppearData got = Assert.Single(Cserver.gachaResponse.gachaAppearData);
		Assert.Contains(got.rewardData.godId, new long[] { 1, 2, 3 });
		// The price is subtracted from day one's 10 gems.
		Assert.Equal(10 - gem.gachaMasterData.price, User.freeDia);
		GodData added = Assert.Single(Cserver.gachaResponse.updateData.addGodData);
		// The added god's id, looked up in CgodBox, must give the same god that was drawn.
		Assert.Equal(got.rewardData.godId, CgodBox.Instance.GetParam(added.id).godID);
	}

	// A draw without an item list (CgachaData.CreateGachaData allows it) is still judged and built when its showing is
	// filtered: "can draw" with the gems of day 1.
	[Fact]
	public void GachaList_FilteredDrawWithoutItemListIsShownAndBuilt()
	{
		NewPlayerAtHome();
		ReceiveAllPresents();
		Cserver.RequestGachaList(false);
		f.Ok("gacha list");
		GachaRecieveData gem = Cserver.gachaResponse.data.First(x => x.gachaMasterData.boxRound == 0);
		// The received master row is edited in place, which changes the client's copy only.
		gem.gachaMasterData.dispType = (int)CgachaData.eDispType.notHide;
		gem.gachaMasterData.itemId = null;
		Assert.True(CgachaData.CheckView(gem));
		// This step has no assert: the test passes as long as building the data does not throw.
		new CgachaData().CreateGachaData(gem);
	}

	// The bulk button (at least two draws) is payable by items only when they cover two draws; one draw's worth goes on
	// to the gems.
	[Fact]
	public void GachaList_ItemsForOneDrawDoNotPayTheBulkButton()
	{
		NewPlayerAtHome();
		ReceiveAllPresents();
		Cserver.RequestShopList();
		f.Ok("shop list");
		// The item list fills CitemBox, so the count of item 2 read below matches the account.
		Cserver.ReceiveItemList();
		f.Ok("item list");
		Cserver.RequestShopBuy(Cserver.shopResponse.shopData[0].shopId, 1);
		f.Ok("shop buy");
		Cserver.RequestGachaList(false);
		f.Ok("gacha list");
		GachaMasterData m = Cserver.gachaResponse.data.First(x => x.gachaMasterData.boxRound == 0).gachaMasterData;
		m.allowOnceFlag = true;
		m.allowSeveralFlag = true;
		m.severalXFlag = false;
		m.severalNum = 10;
		m.itemId = new long[] { 2 };
		// The cost is set to exactly the count held, so the items pay for one draw and no more.
		m.itemNum = new int[] { CitemBox.Instance.GetItemNum(2) };
		// Index 1 is the bulk button; with ten draws and items for only one, it must fall back to
		// gems.
		CgachaBtn bulk = CgachaBtn.CreateGachaBtnData(Cserver.gachaResponse.data.First(x => x.gachaMasterData == m))[1];
		Assert.Equal(Cgacha.ePayType.dia, bulk.type);
	}

	[Fact]
	public void GachaList_DetailGivesRatesOfTheAppearTable()
	{
		NewPlayerAtHome();
		Cserver.RequestGachaDetail(1);
		f.Ok("gacha detail");
		Assert.Equal(new[] { 50.0, 30.0, 20.0 }, Cserver.gachaResponse.detailData.Select(x => x.rate));
		Assert.Equal(new long[] { 1, 2, 3 }, Cserver.gachaResponse.detailData.Select(x => x.rewardData.godId));
	}

	// A box gacha loses what it gives; a reset refills it for the next round.
	[Fact]
	public void GachaReset_RefillsTheBox()
	{
		NewPlayerAtHome();
		ReceiveAllPresents();
		// Each draw from box gacha 2 takes one entry out: 3 becomes 2, and a reset sets it back to
		// 3 and moves to round 2.
		Cserver.RequestGachaBuy(2, 0, 1, 1, false);
		f.Ok("box gacha buy");
		Assert.Equal(2, Cserver.gachaResponse.data[0].gachaData.boxRemainNum);
		Cserver.RequestGachaReset(2);
		f.Ok("gacha reset");
		Assert.Equal(3, Cserver.gachaResponse.data[0].gachaData.boxRemainNum);
		Assert.Equal(2, Cserver.gachaResponse.data[0].gachaData.boxRound);
	}

	[Fact]
	public void Shop_BuySpendsGemsAndAddsTheItem()
	{
		NewPlayerAtHome();
		ReceiveAllPresents();
		Cserver.RequestShopBannerList();
		f.Ok("shop banners");
		Assert.Single(Cserver.shopResponse.shopBannerData);
		Cserver.RequestShopList();
		f.Ok("shop list");
		ShopData row = Cserver.shopResponse.shopData[0];
		Assert.Equal(1, row.buyState);
		Cserver.ReceiveItemList();
		f.Ok("item list");
		int before = CitemBox.Instance.GetItemNum(2);
		Cserver.RequestShopBuy(row.shopId, 1);
		f.Ok("shop buy");
		// The 10 gems from day one minus this row's price leave 7.
		Assert.Equal(7, User.freeDia);
		Assert.Equal(before + 1, CitemBox.Instance.GetItemNum(2));
		Assert.Equal(1, Cserver.shopResponse.shopData[0].count);
	}

	[Fact]
	public void Purchase_ListAndHistoryOfGemMovements()
	{
		NewPlayerAtHome();
		ReceiveAllPresents();
		Cserver.RequestGachaBuy(1, 0, 1, 1, false);
		f.Ok("gacha buy");
		Cserver.RequestPurchaseList();
		f.Ok("purchase list");
		Assert.Equal("gems60", Assert.Single(Cserver.purchaseResponse.purchaseData).productId);
		Assert.Equal(0, Cserver.purchaseResponse.monthlyCharge);
		Cserver.RequestPurchaseHistoryList();
		f.Ok("purchase history");
		// The history lists two gem movements, of 5 and then 10 free gems.
		Assert.Equal(new[] { 5, 10 }, Cserver.purchaseResponse.historyPurchaseData.Select(x => x.freeGem));
	}

	[Fact]
	public void Work_TrainingStartedThenReceivedPostsItsReward()
	{
		NewPlayerAtHome();
		Cserver.RequestWorkList(2);
		f.Ok("work list");
		// State 0 before the start; it becomes 2 once started and 3 once received.
		Assert.Equal(0, Cserver.workResponse.workData.Single(x => x.workId == 2).workState);
		Cserver.RequestWorkStart(2, 2);
		f.Ok("work start");
		Assert.Equal(2, Cserver.workResponse.workData.Single(x => x.workId == 2).workState);
		Cserver.RequestWorkReceive(2, 2);
		f.Ok("work receive");
		Assert.Equal(3, Cserver.workResponse.workData.Single(x => x.workId == 2).workState);
		// The work reward goes to the present box rather than straight to the user.
		Cserver.ReceivePresentList(0, 100, false);
		f.Ok("present list");
		Assert.Contains(Cserver.presentResponse.data, x => x.title == "5 gems" && x.gold == 5);
	}
}
