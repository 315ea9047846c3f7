// Stand-in for the game's server: gacha, shop, purchase (IAP), present box, school work and login bonus.
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;
using elrinex.entity;
using elrinex.response;
using elrinex.response.common;

public partial class GameServer
{
	// Gacha, shop, present and work state of one player.
	class ShopState
	{
		public readonly Dictionary<long, GachaState> gachas = new Dictionary<long, GachaState>();
		public readonly Dictionary<long, int> shopBought = new Dictionary<long, int>();
		public readonly List<PresentData> presents = new List<PresentData>();
		public readonly List<HistoryPurchaseData> history = new List<HistoryPurchaseData>();
		public readonly Dictionary<long, DateTime> workStart = new Dictionary<long, DateTime>();
		public readonly HashSet<long> workDone = new HashSet<long>();
		public readonly Dictionary<long, int> loginCount = new Dictionary<long, int>();
		public readonly Dictionary<long, DateTime> loginDay = new Dictionary<long, DateTime>();
	}

	class GachaState
	{
		public int boxRound = 1;
		public int draws;
		public readonly Dictionary<long, int> drawn = new Dictionary<long, int>();	// appear row id -> drawn this box round
	}

	// A master row is on offer when enabled (or without the flag) and now lies within its dates (empty = open).
	static bool Open(JToken row)
	{
		DateTime t;
		DateTime now = DateTime.UtcNow;
		return (row["enableFlag"] == null || (bool)row["enableFlag"])
			&& !(DateTime.TryParse((string)row["startDate"], null, System.Globalization.DateTimeStyles.AdjustToUniversal, out t) && now < t)
			&& !(DateTime.TryParse((string)row["endDate"], null, System.Globalization.DateTimeStyles.AdjustToUniversal, out t) && now >= t);
	}

	// The row of a table with this id while it is on offer; else the request is refused.
	JToken Row(string table, long id)
	{
		JToken row = Row(Master(table), id);
		Refuse(row == null || !Open(row));
		return row;
	}

	static UpdateData NewUpdate()
	{
		return new UpdateData { addGodData = new List<GodData>(), addItemData = new List<ItemData>(), addCostumeData = new List<CostumeData>(),
			addGiftData = new List<GiftData>() };
	}

	void AddItem(Player p, long itemId, int quantity, UpdateData u)
	{
		ItemData item = p.items.FirstOrDefault(i => i.itemId == itemId);
		if (item == null) {
			p.items.Add(item = new ItemData { id = p.nextId++, itemId = itemId });
		}
		item.quantity += quantity;
		u.addItemData.RemoveAll(i => i.itemId == itemId);
		u.addItemData.Add(item);
	}

	// Adds a reward to the player: gold is free gems, yen the in-game currency; a god comes as a new unit.
	void Give(Player p, RewardData r, UpdateData u, string what)
	{
		PlayerResponse pr = p.profile;
		if (r.gold > 0) {
			pr.freeGem += r.gold;
			p.shop.history.Add(new HistoryPurchaseData { type = 1, content = what, freeGem = r.gold, historyDate = Now(DateTime.UtcNow) });
		}
		pr.ingameCurrency = Math.Min(pr.maxIngameCurrency, pr.ingameCurrency + r.yen);
		pr.friendPoint += r.friendPoint;
		if (r.itemId != 0) {
			AddItem(p, r.itemId, r.itemQuantity, u);
		}
		if (r.godId != 0) {
			GodData g = NewGod(p, r.godId);
			p.gods.Add(g);
			u.addGodData.Add(g);
		}
		if (r.giftId != 0) {
			GiftData g = Coll(p).gifts.FirstOrDefault(x => x.giftId == r.giftId);
			if (g == null) {
				Coll(p).gifts.Add(g = new GiftData { id = p.nextId++, giftId = r.giftId });
			}
			g.quantity += r.giftQuantity;
			u.addGiftData.Add(g);
		}
		if (r.costumeId != 0 && !p.costumes.Any(c => c.costumeId == r.costumeId)) {
			CostumeData c = new CostumeData { id = p.nextId++, costumeId = r.costumeId, haveType = 1 };
			p.costumes.Add(c);
			u.addCostumeData.Add(c);
		}
	}

	// Gems by price type: 0 any (free first, then bonus, then paid), 1 paid only, 2 free and bonus.
	// Other price types are the in-game currency. Too little is refused with G0001-01 (the "not enough" dialog).
	void Pay(Player p, int priceType, int cost, string what)
	{
		PlayerResponse pr = p.profile;
		int have = priceType > 2 ? pr.ingameCurrency : priceType == 1 ? pr.chargedGem : priceType == 2 ? pr.freeGem + pr.bonusGem
			: pr.freeGem + pr.bonusGem + pr.chargedGem;
		Refuse(cost < 0 || have < cost, "G0001-01");
		if (priceType > 2) {
			pr.ingameCurrency -= cost;
			return;
		}
		int free = priceType == 1 ? 0 : Math.Min(pr.freeGem, cost);
		int bonus = priceType == 1 ? 0 : Math.Min(pr.bonusGem, cost - free);
		int paid = cost - free - bonus;
		pr.freeGem -= free; pr.bonusGem -= bonus; pr.chargedGem -= paid;
		if (cost > 0) {
			p.shop.history.Add(new HistoryPurchaseData { type = 2, content = what, freeGem = free + bonus, chargedGem = paid, historyDate = Now(DateTime.UtcNow) });
		}
	}

	//--------------------------------------------------
	// Gacha: /gacha/gacha_list, /gacha/purchase_gacha, /gacha/gacha_detail, /gacha/reset_gacha
	//--------------------------------------------------
	IEnumerable<JToken> Appear(long gachaId)
	{
		return Master("gachaAppearData").Where(r => (long)r["gachaId"] == gachaId);
	}

	// A box gacha (boxRound != 0) holds each row's "num" copies per round; a drawn copy leaves the box until a reset.
	int Left(GachaState st, JToken row)
	{
		int drawn;
		st.drawn.TryGetValue((long)row["id"], out drawn);
		return (int)row["num"] - drawn;
	}

	// A row's weight in a draw: its rate, or in a box the copies left.
	double Weight(GachaState st, bool box, JToken row)
	{
		return box ? Left(st, row) : (double)row["rate"];
	}

	GachaRecieveData GachaInfo(Player p, JToken m)
	{
		GachaState st = GachaOf(p, (long)m["id"]);
		GachaData d = new GachaData { gachaId = (long)m["id"], possibleFlag = true, round = st.draws };
		if ((int)m["boxRound"] != 0) {
			d.boxRound = st.boxRound;
			d.boxRemainNumDeno = Appear(d.gachaId).Sum(r => (int)r["num"]);
			d.boxRemainNum = Appear(d.gachaId).Sum(r => Left(st, r));
			d.possibleFlag = d.boxRemainNum > 0;
		}
		return new GachaRecieveData { gachaData = d, gachaMasterData = m.ToObject<GachaMasterData>() };
	}

	GachaState GachaOf(Player p, long id)
	{
		GachaState st;
		if (!p.shop.gachas.TryGetValue(id, out st)) {
			p.shop.gachas[id] = st = new GachaState();
		}
		return st;
	}

	GachaResponse GachaList(Player p, bool discountFlag)
	{
		// With discountFlag only the gachas on discount are listed.
		return new GachaResponse { data = Master("gachaMasterData").Where(m => Open(m) && (!discountFlag || (bool)m["discountFlag"]))
			.OrderBy(m => (int)m["orderNo"]).Select(m => GachaInfo(p, m)).ToList() };
	}

	GachaResponse GachaBuy(Player p, JObject req)
	{
		JToken m = Row("gachaMasterData", (long)req["gachaId"]);
		GachaMasterData gm = m.ToObject<GachaMasterData>();
		int buyCount = (int)req["buyCount"];
		bool several = (bool)req["severalXFlag"];
		Refuse(buyCount < 1 || (several ? !gm.severalXFlag : !gm.allowOnceFlag));
		// One buy is one draw, or severalNum + bonusNum draws at severalNum times the price.
		int draws = buyCount * (several ? gm.severalNum + gm.bonusNum : 1);
		int units = buyCount * (several ? gm.severalNum : 1);
		GachaState st = GachaOf(p, gm.id);
		bool box = gm.boxRound != 0;
		Refuse(box && Appear(gm.id).Sum(r => Left(st, r)) < draws);
		string what = "Gacha: " + gm.name;
		UpdateData u = NewUpdate();
		// A pay type the gacha sets no price for is refused, and so is a free draw (0): no gacha here has one.
		int price = new[] { 0, gm.discountFlag ? gm.priceDiscount : gm.price, gm.discountFlag ? gm.yenDiscount : gm.yen, gm.friendPoint, 1 }
			.ElementAtOrDefault((int)req["buyType"]);
		Refuse(price <= 0);
		switch ((int)req["buyType"]) {
		case 1:
			Pay(p, gm.priceType, price * units, what);
			break;
		case 2:
			Pay(p, 3, price * units, what);
			break;
		case 3:
			Refuse(p.profile.friendPoint < price * units, "G0001-01");
			p.profile.friendPoint -= price * units;
			break;
		case 4:
			// An item draw pays itemNum of that item per draw, times severalNum for a several draw that also allows single draws.
			int idx = Array.IndexOf(gm.itemId ?? new long[0], (long)req["itemPriceId"]);
			Refuse(idx < 0 || (several && !gm.itemEnableFlag));
			int cost = gm.itemNum[idx] * buyCount * (several && gm.allowOnceFlag ? gm.severalNum : 1);
			ItemData item = p.items.FirstOrDefault(i => i.itemId == gm.itemId[idx]);
			Refuse(item == null || item.quantity < cost, "G0001-01");
			item.quantity -= cost;
			u.addItemData.Add(item);
			break;
		}
		List<GachaAppearData> got = new List<GachaAppearData>();
		for (int i = 0; i < draws; i++) {
			// Each draw picks a row with chance rate / sum of rates (in a box: remaining copies / copies left).
			List<JToken> rows = Appear(gm.id).Where(r => !box || Left(st, r) > 0).ToList();
			double roll = _random.NextDouble() * rows.Sum(r => Weight(st, box, r));
			JToken pick = rows.Last();
			foreach (JToken r in rows) {
				roll -= Weight(st, box, r);
				if (roll < 0) { pick = r; break; }
			}
			if (box) {
				st.drawn[(long)pick["id"]] = st.drawn.TryGetValue((long)pick["id"], out int n) ? n + 1 : 1;
			}
			RewardData rw = Rewards((long)pick["rewardId"]).FirstOrDefault();
			got.Add(new GachaAppearData { rewardData = rw, firstGetFlag = rw.godId != 0 && !p.gods.Any(g => g.godId == rw.godId) });
			Give(p, rw, u, what);
		}
		st.draws += draws;
		u.updateUserStatusData = StatusOf(p);
		return new GachaResponse { gachaAppearData = got, updateData = u, data = new List<GachaRecieveData> { GachaInfo(p, m) } };
	}

	GachaResponse GachaDetail(Player p, long gachaId)
	{
		JToken m = Row("gachaMasterData", gachaId);
		GachaState st = GachaOf(p, gachaId);
		bool box = (int)m["boxRound"] != 0;
		List<JToken> rows = Appear(gachaId).ToList();
		double sum = rows.Sum(r => Weight(st, box, r));
		// Rates are percentages of the whole; a god the player lacks is new.
		return new GachaResponse { detailData = rows.Select(r => {
			RewardData rw = Rewards((long)r["rewardId"]).FirstOrDefault();
			double rate = sum > 0 ? Weight(st, box, r) * 100 / sum : 0;
			return new GachaDetailData { orderNo = (int)r["orderNo"], rate = rate, severalRate = rate, rewardData = rw,
				newFlag = rw.godId != 0 && !p.gods.Any(g => g.godId == rw.godId) };
		}).ToList(), data = new List<GachaRecieveData> { GachaInfo(p, m) } };
	}

	GachaResponse GachaReset(Player p, long gachaId)
	{
		// A box gacha refills for the next round while its round is below the master's boxRound (-1: no limit).
		JToken m = Row("gachaMasterData", gachaId);
		int rounds = (int)m["boxRound"];
		GachaState st = GachaOf(p, gachaId);
		Refuse(rounds == 0 || (rounds > 0 && st.boxRound >= rounds));
		st.boxRound++;
		st.drawn.Clear();
		return new GachaResponse { data = new List<GachaRecieveData> { GachaInfo(p, m) } };
	}

	//--------------------------------------------------
	// Shop: /shop/list, /shop/buy, /banner/shop_get
	//--------------------------------------------------
	ShopResponse ShopList(Player p)
	{
		// buyState 1 can be bought, 2 has reached its times limit (times <= 0: no limit).
		return new ShopResponse { shopData = Master("shopData").Where(Open).Select(r => {
			int count;
			p.shop.shopBought.TryGetValue((long)r["id"], out count);
			return new ShopData { id = (long)r["id"], shopId = (long)r["id"], count = count,
				buyState = (int)r["times"] > 0 && count >= (int)r["times"] ? 2 : 1 };
		}).ToList() };
	}

	ShopResponse ShopBuy(Player p, long shopId, int buyCount)
	{
		ShopMasterData m = Row("shopData", shopId).ToObject<ShopMasterData>();
		int count;
		p.shop.shopBought.TryGetValue(shopId, out count);
		Refuse(buyCount < 1);
		Refuse(m.times > 0 && count + buyCount > m.times, "G0002-01");
		// A row with price 0 sells for its yen (in-game currency).
		Pay(p, m.price > 0 ? m.priceType : 3, (m.price > 0 ? m.price : m.yen) * buyCount, "Shop: " + m.name);
		p.shop.shopBought[shopId] = count + buyCount;
		// A row gives value2 of value1 per buy: a costume for costume stores (4, 104), a gift for gift stores (3, 103), else an item.
		UpdateData u = NewUpdate();
		RewardData r = m.storeType == 4 || m.storeType == 104 ? new RewardData { costumeId = m.value1 }
			: m.storeType == 3 || m.storeType == 103 ? new RewardData { giftId = m.value1, giftQuantity = (int)m.value2 * buyCount }
			: new RewardData { itemId = m.value1, itemQuantity = (int)m.value2 * buyCount };
		Give(p, r, u, "Shop: " + m.name);
		u.updateUserStatusData = StatusOf(p);
		ShopResponse res = ShopList(p);
		res.updateData = u;
		return res;
	}

	ShopResponse ShopBanners()
	{
		return new ShopResponse { shopBannerData = Master("shopBannerData").Where(Open)
			.OrderBy(r => (int)r["orderNo"]).Select(r => new ShopBannerData { shopBannerId = (long)r["id"] }).ToList() };
	}

	//--------------------------------------------------
	// Purchase: /purchase/list, /purchase/android, /purchase/ios, /purchase/history
	//--------------------------------------------------
	PurchaseResponse PurchaseList(Player p)
	{
		// monthlyCharge is what the player paid this month: only verified receipts count, and none verify here.
		return new PurchaseResponse { purchaseData = Master("purchaseData").Where(Open).Select(r => r.ToObject<PurchaseMasterData>()).ToList(),
			monthlyCharge = 0 };
	}

	PurchaseResponse PurchaseReceipt(JObject req)
	{
		// A receipt must be verified with the store; this server holds no store key, so it verifies none
		// and refuses every receipt (P0046-01, a code the client disposes of: no gems are given).
		Row("purchaseData", (long)req["purchaseId"]);
		throw new ApiError("P0046-01");
	}

	PurchaseResponse PurchaseHistory(Player p)
	{
		return new PurchaseResponse { historyPurchaseData = Enumerable.Reverse(p.shop.history).ToList() };
	}

	//--------------------------------------------------
	// Present box: /present/list, /present/receive
	//--------------------------------------------------
	void Post(Player p, RewardData r, string title)
	{
		PresentData d = JObject.FromObject(r).ToObject<PresentData>();
		d.id = p.nextId++;
		d.title = title;
		d.message = string.Empty;
		d.postDate = Now(DateTime.UtcNow);
		p.shop.presents.Add(d);
	}

	PresentResponse PresentList(Player p, int offset, int count, bool openFlag)
	{
		// openFlag lists the received presents (history), else the unopened ones; newest first.
		List<PresentData> all = p.shop.presents.Where(x => (x.openDate != null) == openFlag).Reverse().ToList();
		return new PresentResponse { data = all.Skip(Math.Max(0, offset)).Take(Math.Max(0, count)).ToList(), allPresentDataNum = all.Count };
	}

	PresentResponse PresentReceive(Player p, JObject req)
	{
		// Ids that are not unopened presents of this player (e.g. already received) are skipped and set notOpenFlag.
		long[] ids = req["userPresentId"].ToObject<long[]>() ?? new long[0];
		List<PresentData> open = p.shop.presents.Where(x => x.openDate == null && ((bool)req["allFlag"] || ids.Contains(x.id))).ToList();
		UpdateData u = NewUpdate();
		List<RewardData> got = new List<RewardData>();
		foreach (PresentData d in open) {
			RewardData r = JObject.FromObject(d).ToObject<RewardData>();
			r.id = 0;
			Give(p, r, u, "Present: " + d.title);
			d.openDate = Now(DateTime.UtcNow);
			got.Add(r);
		}
		u.updateUserStatusData = StatusOf(p);
		PresentResponse res = PresentList(p, (int)req["offset"], (int)req["count"], (bool)req["openFlag"]);
		res.rewardData = got;
		res.updateData = u;
		res.notOpenFlag = !(bool)req["allFlag"] && open.Count < ids.Length;
		return res;
	}

	//--------------------------------------------------
	// School work: /work/get, /work/start, /work/receive
	//--------------------------------------------------
	// States: 0 not started / not achieved, 1 training in progress, 2 reward ready, 3 received.
	// Work types 1-4 are achievements (achievementType 1 counts gacha draws, others count nothing) and
	// list with type 1; type 5 is training, started by the player, lists with type 2 and takes value1 seconds.
	WorkData Work(Player p, JToken m)
	{
		ShopState s = p.shop;
		long id = (long)m["id"];
		int state = 0, level = 0;
		if (s.workDone.Contains(id)) {
			state = 3;
		} else if ((int)m["type"] == 5) {
			DateTime start;
			if (s.workStart.TryGetValue(id, out start)) {
				state = (DateTime.UtcNow - start).TotalSeconds >= (long)m["value1"] ? 2 : 1;
			}
		} else {
			level = (int)m["achievementType"] == 1 ? s.gachas.Values.Sum(g => g.draws) : 0;
			state = level >= (int)m["thresholdCount"] ? 2 : 0;
		}
		return new WorkData { workId = id, workState = state, achievementLevel = level, rewardData = Rewards((long)m["rewardId"]) };
	}

	WorkResponse WorkList(Player p, int type)
	{
		return new WorkResponse { workData = Master("workData").Where(r => Open(r) && ((int)r["type"] == 5) == (type == 2))
			.OrderBy(r => (int)r["orderNo"]).Select(r => Work(p, r)).ToList(), eventResultRewardData = new List<EventResultRewardData>() };
	}

	WorkResponse WorkStart(Player p, long workId, int type)
	{
		// Training is started once, by a student the player has.
		JToken m = Row("workData", workId);
		Refuse((int)m["type"] != 5 || Work(p, m).workState != 0 || !p.students.Any(s => s.studentId == (long)m["studentId"]));
		p.shop.workStart[workId] = DateTime.UtcNow;
		return WorkList(p, type);
	}

	WorkResponse WorkReceive(Player p, JObject req)
	{
		// Only ready work (state 2) is received; its reward goes to the present box, a training's
		// ability to its student.
		long[] ids = req["workId"].Type == JTokenType.Array ? req["workId"].ToObject<long[]>() : new[] { (long)req["workId"] };
		List<JToken> rows = ids.Select(id => Row("workData", id)).ToList();
		Refuse(rows.Count == 0 || rows.Any(m => Work(p, m).workState != 2));
		List<StudentData> students = new List<StudentData>();
		foreach (JToken m in rows) {
			p.shop.workDone.Add((long)m["id"]);
			foreach (RewardData r in Rewards((long)m["rewardId"])) {
				Post(p, r, (string)m["rewardName"]);
			}
			StudentData sd = p.students.FirstOrDefault(s => s.studentId == (long)m["studentId"]);
			if ((long)m["abilityId"] != 0 && sd != null) {
				sd.abilityId = sd.abilityId.Concat(new[] { (long)m["abilityId"] }).ToArray();
				students.Add(sd);
			}
		}
		WorkResponse res = WorkList(p, (int)req["type"]);
		res.updateStudentData = students;
		return res;
	}

	//--------------------------------------------------
	// Login bonus (in /player/main_info)
	//--------------------------------------------------
	// On the first home of a (UTC) day each open bonus moves on one day, after its last day back to
	// day 1, and that day's rewards go to the present box. Only a bonus that moved today is listed.
	List<LoginBonusData> LoginBonus(Player p)
	{
		ShopState s = p.shop;
		List<LoginBonusData> today = new List<LoginBonusData>();
		foreach (JToken m in Master("loginMainData").Where(Open)) {
			long id = (long)m["id"];
			DateTime last;
			if (s.loginDay.TryGetValue(id, out last) && last == DateTime.UtcNow.Date) {
				continue;
			}
			List<JToken> days = Days(m);
			if (days.Count == 0) {
				continue;
			}
			int count;
			s.loginCount.TryGetValue(id, out count);
			count = count >= days.Max(d => (int)d["count"]) ? 1 : count + 1;
			s.loginCount[id] = count;
			s.loginDay[id] = DateTime.UtcNow.Date;
			foreach (JToken d in days.Where(d => (int)d["count"] == count)) {
				foreach (RewardData r in d["rewardId"].ToObject<long[]>().SelectMany(Rewards)) {
					Post(p, r, (string)m["title"]);
				}
				today.Add(BonusDay(id, d));
			}
		}
		return today;
	}

	List<JToken> Days(JToken main)
	{
		return Master("loginDetailData").Where(d => (long)d["groupId"] == (long)main["groupId"]).OrderBy(d => (int)d["count"]).ToList();
	}

	// One day of a bonus, with its (first) reward.
	LoginBonusData BonusDay(long id, JToken day)
	{
		return new LoginBonusData { loginBonusId = id, count = (int)day["count"], rewardData = Rewards(day["rewardId"].ToObject<long[]>().FirstOrDefault()).FirstOrDefault() };
	}

	// Every day of the bonuses listed today.
	List<LoginBonusData> AllLoginBonus(List<LoginBonusData> today)
	{
		return today.Select(t => t.loginBonusId).Distinct().SelectMany(id => Days(Row(Master("loginMainData"), id)).Select(d => BonusDay(id, d))).ToList();
	}
}
