// Stand-in for the game server's collection APIs: god training and gems, friends, profile, costumes and gifts, stories, items, and the account move (/devicechange/...).
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;
using elrinex.entity;
using elrinex.response;
using elrinex.response.common;

public partial class GameServer
{
	// What a player holds besides the Player fields: gems, gifts, story progress, transfer password.
	class Collection
	{
		public List<OrbData> orbs = new List<OrbData>();
		public List<GiftData> gifts = new List<GiftData>();
		public Dictionary<long, ScenarioDetailData> details = new Dictionary<long, ScenarioDetailData>();	// by master detail id
		public Dictionary<long, long> scenarioIds = new Dictionary<long, long>();	// master scenario id -> user id
		public string devicePassword;
	}

	// A friend offer from one player to another; accepted once the target says yes.
	class Friendship
	{
		public long id;
		public Player offer, target;
		public bool accepted, offerFavorite, targetFavorite;
		public DateTime offerDate, confirmDate;
	}

	readonly List<Friendship> _friendships = new List<Friendship>();
	long _nextFriendshipId = 1;

	object CollectionApi(Player p, string path, JObject req)
	{
		switch (path) {
		case "/god_compose/get_top_info":	return CompTop();
		case "/god_compose/evolve":			return Evolve(p, req);
		case "/god_compose/over":			return Over(p, req);
		case "/god_compose/virtue":			return Virtue(p, req);
		case "/orb/get":					return new GodResponse { orbData = Coll(p).orbs, orbCount = Coll(p).orbs.Count };
		case "/orb/set":					return SetOrb(p, req);
		case "/orb/sell":					return SellOrb(p, req);
		case "/god/favorite":				return GodFavorite(p, req);
		case "/item/get_item_info":			Coll(p); return new ItemResponse { data = p.items };
		case "/item/use_item":				return UseItem(p, req);
		case "/player/set_message":			return SetMessage(p, "message", (string)req["message"]);
		case "/player/set_multi_message":	return SetMessage(p, "multiMessage", (string)req["multiMessage"]);
		case "/title/set_title":			return SetTitle(p, (long)req["titleId"]);
		case "/student/costume_set":		return SetCostume(p, req);
		case "/gift/get_info":				return new StudentResponse { giftData = Coll(p).gifts };
		case "/gift/send_present":			return GiftCostume(p, req);
		case "/scenario/get_info":			return ScenarioList(p, req);
		case "/scenario/send_read_info":	return ScenarioRead(p, req);
		}
		return FriendCall(p, path, req);
	}

	Collection Coll(Player p)
	{
		Collection c = p.collection;
		if (c != null) {
			return c;
		}
		// A player's collection starts, the first time a request reads it, with one of each gem,
		// gift and item of the master data (as a new player gets one of each god and student).
		c = new Collection();
		foreach (JToken o in Master("orbData")) {
			c.orbs.Add(new OrbData { id = p.nextId++, orbId = (long)o["id"], quantity = 1 });
		}
		foreach (JToken g in Master("giftData")) {
			c.gifts.Add(new GiftData { id = p.nextId++, giftId = (long)g["id"], quantity = 1 });
		}
		foreach (JToken i in Master("itemData")) {
			if (!p.items.Any(x => x.itemId == (long)i["id"])) {
				p.items.Add(new ItemData { id = p.nextId++, itemId = (long)i["id"], quantity = 1 });
			}
		}
		p.collection = c;
		return c;
	}

	UserStatusData StatusOf(Player p)
	{
		PlayerResponse pr = Profile(p);
		return new UserStatusData { rank = pr.rank, maxAp = pr.maxAp, currentAp = pr.currentAp, exp = pr.exp, titleId = (int)pr.titleId,
			chargedGem = pr.chargedGem, freeGem = pr.freeGem, bonusGem = pr.bonusGem, ingameCurrency = pr.ingameCurrency,
			friendCount = pr.friendCount, maxFriendCount = pr.maxFriendCount, receivedFriend = pr.receivedFriend,
			friendPoint = pr.friendPoint, progress = pr.progress, tutorialVer = pr.tutorialVer, mainDeck = pr.mainDeck,
			tutorialFinishFlag = pr.tutorialFinishFlag, message = pr.message, orbCount = Coll(p).orbs.Count,
			maxOrbCount = pr.maxOrbCount, multiMessage = pr.multiMessage };
	}

	//--------------------------------------------------
	// God training (/god_compose/...), gems (/orb/...), favourite
	//--------------------------------------------------
	GodData OwnGod(Player p, JToken id)
	{
		GodData g = p.gods.FirstOrDefault(x => x.id == (long)id);
		Refuse(g == null);
		return g;
	}

	// Spends currency and items (item id -> count) if the player has them all, else refuses with
	// G0001-01 (the "not enough" dialog, as the shop does); returns the changed item rows.
	List<ItemData> Spend(Player p, int yen, Dictionary<long, int> need)
	{
		Coll(p);
		Refuse(need.Any(n => n.Value > 0 && (p.items.FirstOrDefault(x => x.itemId == n.Key)?.quantity ?? 0) < n.Value), "G0001-01");
		Pay(p, 3, yen, null);
		List<ItemData> changed = new List<ItemData>();
		foreach (KeyValuePair<long, int> n in need.Where(x => x.Value > 0)) {
			ItemData have = p.items.First(x => x.itemId == n.Key);
			have.quantity -= n.Value;
			changed.Add(have);
		}
		return changed;
	}

	static void Need(Dictionary<long, int> need, long[] ids, int[] nums)
	{
		for (int i = 0; ids != null && nums != null && i < ids.Length && i < nums.Length; i++) {
			need[ids[i]] = (need.ContainsKey(ids[i]) ? need[ids[i]] : 0) + nums[i];
		}
	}

	GodResponse Trained(Player p, GodData g, List<ItemData> items)
	{
		return new GodResponse { updateGodData = g, updateUserStatusData = StatusOf(p), updateItemData = items };
	}

	GodResponse CompTop()
	{
		// No training campaign runs on this server: every cost rate is 1.
		return new GodResponse { compTopData = new CompTopData { campaignCompCostRate = 1, campaignEvolCostRate = 1, campaignOverCostRate = 1,
			campaignVirtueCostRate = 1, campaignOrbCostRate = 1, campaignAbilityCostRate = 1, elementRate = 1 } };
	}

	GodResponse Evolve(Player p, JObject req)
	{
		GodData g = OwnGod(p, req["targetUserGodId"]);
		JToken gm = Row(Master("godData"), g.godId);
		JToken rm = Row(Master("rarityData"), (long)gm["rarityId"]);
		long after = (long?)gm["evolAfterId"] ?? 0;
		// A god evolves into its evolAfterId once it reaches its rarity's evolPossibleLevel, for the
		// rarity's evolYen and its evolve materials; level and over carry over.
		Refuse(after == 0 || rm == null || g.level < (int)rm["evolPossibleLevel"] || Row(Master("godData"), after) == null);
		Dictionary<long, int> need = new Dictionary<long, int>();
		Need(need, gm["evolMaterialId"]?.ToObject<long[]>(), gm["evolMaterialNum"]?.ToObject<int[]>());
		List<ItemData> items = Spend(p, (int)rm["evolYen"], need);
		GodData n = NewGod(p, after);
		g.godId = after;
		g.str = n.str; g.hp = n.hp; g.durable = n.durable; g.def = n.def; g.speed = n.speed; g.gauge = n.gauge;
		g.elementStr = n.elementStr; g.abilityFlag = n.abilityFlag;
		Array.Resize(ref g.slotId, n.slotId.Length);
		return Trained(p, g, items);
	}

	GodResponse Over(Player p, JObject req)
	{
		GodData g = OwnGod(p, req["targetUserGodId"]);
		int materialNo = (int)req["materialNo"];
		JToken gm = Row(Master("godData"), g.godId);
		JToken rm = Row(Master("rarityData"), (long)gm["rarityId"]);
		JToken em = Row(Master("elementData"), (long)gm["elementId"]);
		int elementNo = em != null ? (int)em["elementNo"][0] : -1;
		int[] levelMax = rm != null ? rm["levelMax"].ToObject<int[]>() : new int[0];
		int[] yen = rm != null ? rm["getOverYen"].ToObject<int[]>() : new int[0];
		JToken om = Master("godOverData").FirstOrDefault(r => (long)r["rarityId"] == (long)gm["rarityId"] && (int)r["elementNo"] == elementNo);
		// A limit break takes material set 1 or 2 of the godOver row for the god's rarity and element
		// plus getOverYen[over], up to levelMax.Length - 1 breaks; each raises levelMax to levelMax[over].
		Refuse(om == null || (int)req["elementNo"] != elementNo || materialNo < 1 || materialNo > 2
			|| om["materialId" + materialNo] == null || g.over + 1 >= levelMax.Length || g.over >= yen.Length);
		long[] ids = om["materialId" + materialNo].ToObject<long[]>();
		int[] nums = om["materialNum" + materialNo].ToObject<int[]>();
		Refuse(ids.Length == 0 || nums.Length == 0);
		Dictionary<long, int> need = new Dictionary<long, int>();
		Need(need, ids.Take(1).ToArray(), nums.Take(1).ToArray());
		List<ItemData> items = Spend(p, yen[g.over], need);
		g.over++;
		g.levelMax = levelMax[g.over];
		return Trained(p, g, items);
	}

	GodResponse Virtue(Player p, JObject req)
	{
		GodData g = OwnGod(p, req["targetUserGodId"]);
		int up = (int)req["upCount"];
		JToken gm = Row(Master("godData"), g.godId);
		JToken rm = Row(Master("rarityData"), (long)gm["rarityId"]);
		// Each virtue point takes the virtue row of the next point (id = virtue + 1) and the rarity's
		// virtueYen, up to virtueMax.
		Refuse(up < 1 || rm == null || g.virtue + up > (int)rm["virtueMax"]);
		Dictionary<long, int> need = new Dictionary<long, int>();
		for (int v = g.virtue + 1; v <= g.virtue + up; v++) {
			JToken vm = Row(Master("virtueData"), v);
			Refuse(vm == null);
			Need(need, vm["materialId"].ToObject<long[]>(), vm["materialNum"].ToObject<int[]>());
		}
		List<ItemData> items = Spend(p, (int)rm["virtueYen"] * up, need);
		g.virtue += up;
		return Trained(p, g, items);
	}

	GodResponse SetOrb(Player p, JObject req)
	{
		GodData g = OwnGod(p, req["userGodId"]);
		Collection c = Coll(p);
		long[] orbIds = req["userOrbId"]?.ToObject<long[]>() ?? new long[0];
		int[] slots = req["slotNo"]?.ToObject<int[]>() ?? new int[0];
		JToken rm = Row(Master("rarityData"), (long)Row(Master("godData"), g.godId)["rarityId"]);
		// Each gem goes into an empty slot of the god and is used up there, for the rarity's orbYen a gem.
		Refuse(orbIds.Length == 0 || orbIds.Length != slots.Length || rm == null
			|| orbIds.Distinct().Count() != orbIds.Length || slots.Distinct().Count() != slots.Length
			|| orbIds.Any(id => !c.orbs.Any(o => o.id == id))
			|| slots.Any(s => s < 0 || s >= g.slotId.Length || g.slotId[s] != 0));
		List<ItemData> items = Spend(p, (int)rm["orbYen"] * orbIds.Length, new Dictionary<long, int>());
		for (int i = 0; i < orbIds.Length; i++) {
			OrbData o = c.orbs.First(x => x.id == orbIds[i]);
			g.slotId[slots[i]] = o.orbId;
			c.orbs.Remove(o);
		}
		GodResponse res = Trained(p, g, items);
		res.orbData = c.orbs;
		res.orbCount = c.orbs.Count;
		return res;
	}

	GodResponse SellOrb(Player p, JObject req)
	{
		Collection c = Coll(p);
		long[] orbIds = req["userOrbId"]?.ToObject<long[]>() ?? new long[0];
		// A gem sells for its master sellPrice; the currency stops at the player's maximum.
		Refuse(orbIds.Length == 0 || orbIds.Distinct().Count() != orbIds.Length || orbIds.Any(id => !c.orbs.Any(o => o.id == id)));
		foreach (long id in orbIds) {
			OrbData o = c.orbs.First(x => x.id == id);
			JToken om = Row(Master("orbData"), o.orbId);
			p.profile.ingameCurrency = Math.Min(p.profile.maxIngameCurrency, p.profile.ingameCurrency + (om != null ? (int)om["sellPrice"] : 0));
			c.orbs.Remove(o);
		}
		return new GodResponse { orbData = c.orbs, orbCount = c.orbs.Count, ingameCurrency = p.profile.ingameCurrency };
	}

	GodResponse GodFavorite(Player p, JObject req)
	{
		GodData g = OwnGod(p, req["userGodId"]);
		g.favoriteFlag = (bool)req["favoriteFlag"];
		return Trained(p, g, new List<ItemData>());
	}

	//--------------------------------------------------
	// Items
	//--------------------------------------------------
	ItemResponse UseItem(Player p, JObject req)
	{
		Coll(p);
		ItemData item = p.items.FirstOrDefault(x => x.itemId == (long)req["itemId"]);
		int quantity = (int)req["quantity"];
		JToken im = item != null ? Row(Master("itemData"), item.itemId) : null;
		// Only a held item whose master allows use can be used, at most as many as held (no negative
		// counts); each one used restores its value1 in stamina, which may go past the maximum.
		Refuse(im == null || !(bool)im["allowUseFlag"] || quantity < 1 || quantity > item.quantity);
		item.quantity -= quantity;
		PlayerResponse pr = Profile(p);
		pr.currentAp += (int)((double)im["value1"] * quantity);
		return new ItemResponse { data = p.items, updateItemData = new List<ItemData> { item }, quantity = item.quantity };
	}

	//--------------------------------------------------
	// Profile: message, co-op message, title
	//--------------------------------------------------
	PlayerResponse SetMessage(Player p, string field, string text)
	{
		// The profile screen cuts a message to 40 characters plus a line break, a co-op message to 20.
		Refuse(text == null || text.Length > (field == "message" ? 41 : 20));
		if (field == "message") {
			p.profile.message = text;
		} else {
			p.profile.multiMessage = text;
		}
		return new PlayerResponse { updateUserStatusData = StatusOf(p) };
	}

	TitleResponse SetTitle(Player p, long titleId)
	{
		// A player shows only a title they hold, or none (0).
		Refuse(titleId != 0 && !p.titles.Any(t => t.titleId == titleId));
		p.profile.titleId = titleId;
		return new TitleResponse { titleData = p.titles, updateUserStatusData = StatusOf(p) };
	}

	//--------------------------------------------------
	// Friends
	//--------------------------------------------------
	FriendDetailData Detail(Player u)
	{
		StudentData s = u.students.FirstOrDefault();
		GodData g = u.gods.FirstOrDefault();
		PlayerResponse pr = u.profile;
		return new FriendDetailData { id = (long)u.userId, name = pr.playerName, rank = pr.rank, titleId = pr.titleId,
			studentId = s != null ? s.studentId : 0, studentLevel = s != null ? s.level : 0, costumeId = s != null ? s.costumeId : 0,
			godId = g != null ? g.godId : 0, godLevel = g != null ? g.level : 0, abilityFlag = g != null ? g.abilityFlag : new bool[0],
			accessoryId = new long[0], abilityId = new long[0], slotId = g != null ? g.slotId : new long[0],
			lastConsumeAp = pr.lastConsumeAp, message = pr.message, registDatetime = pr.registDatetime, friendCode = pr.friendCode };
	}

	FriendData FriendOf(Friendship f, Player viewer)
	{
		return new FriendData { id = f.id, offerUserId = (long)f.offer.userId, targetUserId = (long)f.target.userId, type = f.accepted ? 1 : 0,
			offerDate = Now(f.offerDate), confirmDate = f.accepted ? Now(f.confirmDate) : null,
			favoriteFlag = viewer == f.offer ? f.offerFavorite : f.targetFavorite,
			detailFriendData = Detail(viewer == f.offer ? f.target : f.offer) };
	}

	Friendship Between(Player a, Player b)
	{
		return _friendships.FirstOrDefault(f => (f.offer == a && f.target == b) || (f.offer == b && f.target == a));
	}

	void CountFriends(Player p)
	{
		p.profile.friendCount = _friendships.Count(f => f.accepted && (f.offer == p || f.target == p));
		p.profile.receivedFriend = _friendships.Count(f => !f.accepted && f.target == p);
	}

	FriendResponse Friends(Player p)
	{
		CountFriends(p);
		return new FriendResponse {
			friendData = _friendships.Where(f => f.accepted && (f.offer == p || f.target == p)).Select(f => FriendOf(f, p)).ToList(),
			offerFriendData = _friendships.Where(f => !f.accepted && f.target == p).Select(f => FriendOf(f, p)).ToList(),
			updateUserStatusData = StatusOf(p),
		};
	}

	Player UserById(JToken id)
	{
		Player u = _players.FirstOrDefault(x => (long)x.userId == (long)id);
		Refuse(u == null);
		return u;
	}

	object FriendCall(Player p, string path, JObject req)
	{
		switch (path) {
		case "/friend/offer": {
			Player t = UserById(req["targetUserId"]);
			CountFriends(p);
			CountFriends(t);
			// An offer goes to another player with no offer or friendship with this one yet, while
			// both have room in their friend lists.
			Refuse(t == p || Between(p, t) != null || p.profile.friendCount >= p.profile.maxFriendCount
				|| t.profile.friendCount >= t.profile.maxFriendCount);
			_friendships.Add(new Friendship { id = _nextFriendshipId++, offer = p, target = t, offerDate = DateTime.UtcNow });
			CountFriends(t);
			break;
		}
		case "/friend/accept": {
			Player o = UserById(req["offerFriendId"]);
			Friendship f = Between(p, o);
			// Only the player an offer went to answers it; a yes needs room in both friend lists, a no drops it.
			Refuse(f == null || f.accepted || f.target != p);
			if ((bool)req["acceptFalg"]) {
				CountFriends(o);
				Refuse(p.profile.friendCount >= p.profile.maxFriendCount || o.profile.friendCount >= o.profile.maxFriendCount);
				f.accepted = true;
				f.confirmDate = DateTime.UtcNow;
			} else {
				_friendships.Remove(f);
			}
			CountFriends(o);
			break;
		}
		case "/friend/delete": {
			Player o = UserById(req["userFriendId"]);
			Friendship f = Between(p, o);
			Refuse(f == null || !f.accepted);
			_friendships.Remove(f);
			CountFriends(o);
			break;
		}
		case "/friend/favorite": {
			Friendship f = Between(p, UserById(req["userFriendId"]));
			// Each side of a friendship keeps its own favourite mark.
			Refuse(f == null || !f.accepted);
			if (f.offer == p) {
				f.offerFavorite = (bool)req["favoriteFlag"];
			} else {
				f.targetFavorite = (bool)req["favoriteFlag"];
			}
			break;
		}
		case "/friend/search": {
			string code = (string)req["friendCode"];
			Player u = _players.FirstOrDefault(x => x != p && !string.IsNullOrEmpty(code) && x.profile.friendCode == code);
			Refuse(u == null);
			return new FriendResponse { detailFriendData = Detail(u) };
		}
		}
		return Friends(p);
	}

	//--------------------------------------------------
	// Character room: costumes and gifts
	//--------------------------------------------------
	StudentData OwnStudent(Player p, JToken id)
	{
		StudentData s = p.students.FirstOrDefault(x => x.id == (long)id);
		Refuse(s == null);
		return s;
	}

	CostumeResponse SetCostume(Player p, JObject req)
	{
		StudentData s = OwnStudent(p, req["userStudentId"]);
		CostumeData c = p.costumes.FirstOrDefault(x => x.id == (long)req["userCostumeId"]);
		JToken cm = c != null ? Row(Master("costumeData"), c.costumeId) : null;
		// A student wears only a held costume (haveType not 0) made for that student.
		Refuse(cm == null || c.haveType == 0 || (long)cm["studentId"] != s.studentId);
		s.costumeId = c.costumeId;
		return new CostumeResponse { costumeData = p.costumes, updateStudentData = s };
	}

	CostumeResponse GiftCostume(Player p, JObject req)
	{
		StudentData s = OwnStudent(p, req["userStudentId"]);
		long costumeId = (long)req["userCostumeId"], giftId = (long)req["userGiftId"];
		int quantity = (int)req["userGiftQuantity"];
		CostumeResponse res = new CostumeResponse { costumeData = p.costumes, updateStudentData = s };
		if (costumeId != 0) {
			CostumeData c = p.costumes.FirstOrDefault(x => x.id == costumeId);
			JToken cm = c != null ? Row(Master("costumeData"), c.costumeId) : null;
			// A held costume (haveType 1) given to its own student goes to the student's closet
			// (haveType 2) and raises trust and motivation by the costume's trustUp and motivationUp.
			Refuse(giftId != 0 || cm == null || c.haveType != 1 || (long)cm["studentId"] != s.studentId);
			c.haveType = 2;
			s.trust += (int?)cm["trustUp"] ?? 0;
			s.motivation += (int?)cm["motivationUp"] ?? 0;
			res.updateCostumeData = c;
		} else {
			GiftData g = Coll(p).gifts.FirstOrDefault(x => x.id == giftId);
			JToken gm = g != null ? Row(Master("giftData"), g.giftId) : null;
			// Gifts are given from the player's stock, each raising trust by trustUp[0] and motivation
			// by motivationUp[0]; the student keeps the last gift given.
			Refuse(gm == null || quantity < 1 || quantity > g.quantity);
			g.quantity -= quantity;
			s.trust += quantity * (gm["trustUp"].ToObject<int[]>().FirstOrDefault());
			s.motivation += quantity * (gm["motivationUp"].ToObject<int[]>().FirstOrDefault());
			s.giftId = g.giftId;
			res.updateGiftData = g;
		}
		return res;
	}

	//--------------------------------------------------
	// Stories (/scenario/...)
	//--------------------------------------------------
	ScenarioDetailData UserDetail(Player p, JToken dm)
	{
		Collection c = Coll(p);
		ScenarioDetailData d;
		if (!c.details.TryGetValue((long)dm["id"], out d)) {
			d = new ScenarioDetailData { id = p.nextId++, scenarioDetailId = (long)dm["id"], selectData = new List<ScenarioSelectData>() };
			c.details[(long)dm["id"]] = d;
		}
		return d;
	}

	ScenarioResponse ScenarioList(Player p, JObject req)
	{
		int type = (int)req["type"];
		long studentId = (long)req["studentId"];
		int offset = (int)req["offset"], count = (int)req["count"];
		Collection c = Coll(p);
		// The stories of a type (and of one student when studentId is given); a story's parts are the
		// scenarioDetail rows of its groupId in orderNo order, each playable once the one before is read.
		List<JToken> stories = Master("scenarioData").Where(s => (int)s["type"] == type && (bool)s["enableFlag"]
			&& (studentId == 0 || (long)s["studentId"] == studentId)).OrderBy(s => (int)s["orderNo"]).ToList();
		List<ScenarioData> list = new List<ScenarioData>();
		foreach (JToken s in stories.Skip(offset).Take(count)) {
			long sid;
			if (!c.scenarioIds.TryGetValue((long)s["id"], out sid)) {
				sid = c.scenarioIds[(long)s["id"]] = p.nextId++;
			}
			ScenarioData sd = new ScenarioData { id = sid, scenarioId = (long)s["id"], detailData = new List<ScenarioDetailData>() };
			bool open = true;
			foreach (JToken dm in Master("scenarioDetailData").Where(d => (long)d["groupId"] == (long)s["groupId"] && (bool)d["enableFlag"])
					.OrderBy(d => (int)d["orderNo"])) {
				ScenarioDetailData d = UserDetail(p, dm);
				d.playPossibleFlag = open;
				open = d.state > 0;
				sd.detailData.Add(d);
			}
			list.Add(sd);
		}
		return new ScenarioResponse { data = list, allScenarioDataNum = stories.Count };
	}

	ScenarioResponse ScenarioRead(Player p, JObject req)
	{
		int state = (int)req["state"];
		ScenarioDetailData d = Coll(p).details.Values.FirstOrDefault(x => x.id == (long)req["userScenarioDetailId"]);
		// Only a listed, playable part can be read; the state sent (1 read, 2 skipped) replaces the
		// stored one, and a read part never goes back to unread (0).
		Refuse(d == null || !d.playPossibleFlag || state < 0);
		JToken dm = Row(Master("scenarioDetailData"), d.scenarioDetailId);
		UpdateData up = new UpdateData { updateStudentData = new List<StudentData>(), addTitleData = new List<TitleData>() };
		// The first read gives the part's student its exp and the player the title its rewardId names.
		if (d.state == 0 && state > 0) {
			StudentData s = p.students.FirstOrDefault(x => x.studentId == (long)dm["studentId"]);
			if (s != null) {
				s.exp += (int)dm["exp"];
				up.updateStudentData.Add(s);
			}
			long titleId = (long)dm["rewardId"];
			if (Row(Master("titleData"), titleId) != null && !p.titles.Any(t => t.titleId == titleId)) {
				TitleData t = new TitleData { id = p.nextId++, titleId = titleId, haveType = 1 };
				p.titles.Add(t);
				up.addTitleData.Add(t);
			}
		}
		if (state > 0) {
			d.state = state;
		}
		up.updateUserStatusData = StatusOf(p);
		return new ScenarioResponse { updateData = up, reward = new List<RewardData>() };
	}

	//--------------------------------------------------
	// Account move (auth service /devicechange/...)
	//--------------------------------------------------
	Reply DeviceChange(string path, JObject req, bool encrypted)
	{
		Player p = Session((string)req["sessionId"], false);
		JObject ans = null;
		string error = null;
		if (p == null) {
			error = "A2404";
		} else if (path == "/devicechange/id") {
			ans = new JObject { ["publicUserId"] = p.publicUserId };
		} else if (path == "/devicechange/password") {
			string pass = (string)req["deviceChangePassword"];
			// A transfer password is 1 to 10 characters (the code screen cuts input to 10); a new one
			// replaces the old.
			if (string.IsNullOrEmpty(pass) || pass.Length > 10) {
				error = "A0400";
			} else {
				Coll(p).devicePassword = pass;
				ans = new JObject();
			}
		} else {
			Player t = _players.FirstOrDefault(x => x.publicUserId == (string)req["publicUserId"]);
			string pass = t != null && t.collection != null ? t.collection.devicePassword : null;
			// An account moves to the asking device when its public id and transfer password match;
			// the device's uuid then names that account, and the password is used up.
			if (t == null || t == p || pass == null || pass != (string)req["deviceChangePassword"]) {
				error = "A2404";
			} else if (path == "/devicechange/id/link") {
				ans = new JObject { ["userId"] = t.userId };
			} else {
				t.uuid = p.uuid;
				p.uuid = Guid.NewGuid().ToString();
				t.collection.devicePassword = null;
				ans = new JObject { ["userId"] = t.userId, ["publicUserId"] = t.publicUserId, ["expireDatetime"] = Now(t.sessionExpire) };
			}
		}
		return AuthReply(ans, error, encrypted);
	}
}
