// Stand-in for the game's server: the game API (/api/...) and the auth service, with each player kept in memory.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using elrinex.entity;
using elrinex.response;

public partial class GameServer
{
	// The app version this release of the server requires, per platform.
	static readonly Dictionary<string, Version> RequiredVersion = new Dictionary<string, Version> {
		{ "Android", new Version(1, 0, 14) }, { "iOS", new Version(1, 0, 14) },
	};
	// Stamina comes back one point per this many seconds.
	const int ApRecoverSec = 300;
	const int DeckNum = 10;

	class Player
	{
		public string uuid;
		public ulong userId;
		public string publicUserId;
		public string sessionKey;
		public DateTime sessionExpire;
		public string lastRequestKey;
		public Reply lastReply;
		public long nextId = 1;
		public PlayerResponse profile = new PlayerResponse();
		public DateTime apTime;			// when currentAp was last set
		public List<GodData> gods = new List<GodData>();
		public List<StudentData> students = new List<StudentData>();
		public List<CostumeData> costumes = new List<CostumeData>();
		public List<DeckData> decks = new List<DeckData>();
		public List<ItemData> items = new List<ItemData>();
		public List<TitleData> titles = new List<TitleData>();
		public OptionData option;
		public string pushEndpoint;		// where push notices for this player go (/auth/sns_register)
		public readonly ShopState shop = new ShopState();
		public readonly BattleState battle = new BattleState();
		public Collection collection;	// made at the first Coll(p)
	}

	readonly List<Player> _players = new List<Player>();
	readonly Random _random = new Random();

	class ApiError : Exception
	{
		public readonly string code;
		public readonly int status;
		public ApiError(string code, int status = 400) : base(code) { this.code = code; this.status = status; }
	}

	// A request that breaks a rule is refused: by default as a bad request (S0001-03).
	static void Refuse(bool refused, string code = "S0001-03")
	{
		if (refused) {
			throw new ApiError(code);
		}
	}

	static string Now(DateTime t)
	{
		return t.ToString("s") + "Z";
	}

	//--------------------------------------------------
	// Auth service (DorlatraAuth): /user/register, /user/auth, /devicechange/id
	//--------------------------------------------------
	Reply Auth(string path, byte[] body)
	{
		// The client's HTTP helper sends the parameters as JSON through ParamEncode (this cipher);
		// a plain JSON body is taken too, and the answer goes back the way the request came.
		JObject req = Decrypt(body);
		bool encrypted = req != null;
		req = req ?? ParseObject(Encoding.UTF8.GetString(body)) ?? new JObject();
		lock (_lock) {
			Player p = null;
			string error = null;
			switch (path) {
			case "/user/register":
				if (string.IsNullOrEmpty((string)req["osType"])) {
					error = "A0400";
					break;
				}
				p = NewPlayer();
				NewSession(p);
				break;
			case "/user/auth":
				p = _players.FirstOrDefault(x => x.uuid == (string)req["userUuid"]);
				if (p == null) {
					error = "A1404";
					break;
				}
				NewSession(p);
				break;
			case "/devicechange/id": case "/devicechange/password": case "/devicechange/id/link": case "/devicechange/id/complete":
				return DeviceChange(path, req, encrypted);
			default:
				error = "A0404";
				break;
			}
			JObject ans = error != null ? null : new JObject { ["publicUserId"] = p.publicUserId, ["userUuid"] = p.uuid,
				["userId"] = p.userId, ["sessionId"] = p.sessionKey, ["expireDatetime"] = Now(p.sessionExpire) };
			return AuthReply(ans, error, encrypted);
		}
	}

	// An auth service answer: on an error its status and code, else ans marked A0200; it goes back
	// encrypted when the request came so.
	static Reply AuthReply(JObject ans, string error, bool encrypted)
	{
		int status = 200;
		if (error != null) {
			status = error == "A0400" ? 400 : 404;
			ans = new JObject { ["status"] = status, ["code"] = error, ["message"] = error };
		} else {
			ans["statusCode"] = "A0200";
		}
		string json = ans.ToString(Formatting.None);
		return encrypted ? Encrypted(json, status) : Json(json, status);
	}

	Player NewPlayer()
	{
		Player p = new Player();
		p.uuid = Guid.NewGuid().ToString();
		p.userId = (ulong)(1000 + _players.Count + 1);
		p.publicUserId = (100000000 + _random.Next(900000000)).ToString();
		DateTime now = DateTime.UtcNow;
		JToken rank = Master("playerRankData").FirstOrDefault(r => (long)r["rank"] == 1);
		PlayerResponse pr = p.profile;
		pr.userId = (long)p.userId;
		pr.playerName = string.Empty;
		pr.rank = 1;
		pr.maxAp = rank != null ? (int)rank["maxAp"] : 0;
		pr.currentAp = pr.maxAp;
		pr.maxFriendCount = rank != null ? (int)rank["maxFriendSize"] : 0;
		pr.registDatetime = Now(now);
		pr.lastLoginDatetime = Now(now);
		pr.lastConsumeAp = Now(now);
		pr.friendCode = (100000000 + _random.Next(900000000)).ToString();
		pr.authority = "1";
		pr.mainDeck = 0;
		pr.tutorialFinishFlag = new bool[0];
		pr.maxIngameCurrency = 99999999;
		pr.maxOrbCount = 100;
		p.apTime = now;
		// A new player starts with one of each god and student of the master data, each student
		// in its first costume, and empty decks.
		foreach (JToken g in Master("godData")) {
			p.gods.Add(NewGod(p, (long)g["id"]));
		}
		foreach (JToken s in Master("studentData")) {
			long costumeId = (long)s["initCostumeId"];
			StudentData sd = new StudentData { id = p.nextId++, studentId = (long)s["id"], level = 1, costumeId = costumeId,
				elementStr = new int[Master("elementData").Count], accessorySlotId = new long[0], abilityId = new long[0] };
			p.students.Add(sd);
			if (costumeId != 0) {
				p.costumes.Add(new CostumeData { id = p.nextId++, costumeId = costumeId, haveType = 1 });
			}
		}
		for (int i = 0; i < DeckNum; i++) {
			p.decks.Add(new DeckData { id = p.nextId++, number = i, name = string.Empty });
		}
		p.option = new OptionData { timerStartTime = new int[0], timerEndTime = new int[0] };
		_players.Add(p);
		return p;
	}

	GodData NewGod(Player p, long godId)
	{
		JToken m = Row(Master("godData"), godId);
		return new GodData {
			id = p.nextId++, godId = godId, level = 1, levelMax = 1,
			str = (int)m["strMin"], hp = (int)m["hpMin"], durable = (int)m["durableMin"], def = (int)m["defMin"],
			speed = (int)m["speedMin"], gauge = (int)m["gauge"],
			elementStr = m["elementStrMin"].ToObject<int[]>(), abilityFlag = m["initAbilityFlag"].ToObject<bool[]>(),
			slotId = new long[(int)m["slot"]],
		};
	}

	void NewSession(Player p)
	{
		p.sessionKey = Guid.NewGuid().ToString("N");
		p.sessionExpire = DateTime.UtcNow.AddDays(1);
		p.lastRequestKey = null;
		p.lastReply = null;
	}

	Player Session(string key, bool require = true)
	{
		Player p = string.IsNullOrEmpty(key) ? null : _players.FirstOrDefault(x => x.sessionKey == key && x.sessionExpire > DateTime.UtcNow);
		if (p == null && require) {
			throw new ApiError("S0001-01", 401);
		}
		return p;
	}

	//--------------------------------------------------
	// Game API: /api/...
	//--------------------------------------------------
	Reply Api(string path, byte[] body)
	{
		JObject req = Decrypt(body);
		if (req == null) {
			return new Reply { status = 400 };
		}
		lock (_lock) {
			Player p = null;
			Reply reply;
			try {
				// Only the version check and the no-session background list go without a session.
				if (path != "/auth/check_version" && path != "/bg/get") {
					p = Session((string)req["sessionKey"]);
					// A request key seen last time is a resend: it gets the same answer again.
					string key = (string)req["requestKey"];
					if (key != null && key == p.lastRequestKey) {
						return p.lastReply;
					}
					p.lastRequestKey = key;
				}
				reply = Answer(p, Call(p, path, req), null);
			} catch (Exception e) {
				// A request that lacks a field or holds a wrong one is refused as a bad request.
				ApiError ae = e as ApiError ?? new ApiError("S0001-03");
				JToken row = Master("errorCodeData").FirstOrDefault(r => (string)r["code"] == ae.code);
				JObject error = new JObject { ["code"] = ae.code, ["message"] = row != null ? row["message"] : ae.code };
				reply = Answer(p, new JObject(), error, ae.status);
			}
			if (p != null) {
				p.lastReply = reply;
			}
			return reply;
		}
	}

	Reply Answer(Player p, object resp, JObject error, int status = 200)
	{
		JObject jo = resp as JObject ?? JObject.FromObject(resp, _json);
		jo["common"] = p != null ? new JObject { ["sessionKey"] = p.sessionKey } : new JObject();
		if (error != null) {
			jo["error"] = error;
		}
		Reply reply = Encrypted(jo.ToString(Formatting.None), status);
		reply.cookie = p != null ? p.sessionKey : null;
		return reply;
	}

	object Call(Player p, string path, JObject req)
	{
		switch (path) {
		case "/auth/check_version":
			return CheckVersion((string)req["appVer"], (string)req["devicePf"]);
		case "/auth/sns_register":
			// The device's push endpoint is kept with the player (none is a bad request); no notice is sent from here.
			Refuse(string.IsNullOrEmpty((string)req["endPointArn"]));
			p.pushEndpoint = (string)req["endPointArn"];
			return new AuthResponse();
		case "/player/info":
			p.profile.lastLoginDatetime = Now(DateTime.UtcNow);
			return Profile(p);
		case "/player/set_info":
			return SetInfo(p, (string)req["playerName"], (string)req["birthday"]);
		case "/player/set_progress":
			p.profile.progress = (int)req["progress"];
			p.profile.tutorialVer = (int)req["tutorialVer"];
			p.profile.tutorialFinishFlag = req["tutorialFinishFlag"].ToObject<bool[]>() ?? new bool[0];
			return Profile(p);
		case "/stamina/detail":
			return Profile(p);
		case "/god/my_god":
			return new GodResponse { data = p.gods };
		case "/student/student_list":
			return new StudentResponse { data = p.students };
		case "/student/set_reaction":
			return new StudentResponse();
		case "/student/set_favorite": {
			StudentData sd = p.students.FirstOrDefault(x => x.id == (long)req["userStudentId"]);
			Refuse(sd == null);
			sd.favoriteFlag = (bool)req["favoriteFlag"];
			return new StudentResponse { updateStudentData = new List<StudentData> { sd } };
		}
		case "/student/costume_list":
			return new CostumeResponse { costumeData = p.costumes };
		case "/enemy/get":
			return new EnemyResponse { data = new List<EnemyData>() };
		case "/deck/get":
			return new DeckResponse { data = p.decks };
		case "/deck/set_deck":
			return SetDeck(p, req);
		case "/deck/set_name": {
			DeckData deck = p.decks.FirstOrDefault(d => d.number == (int)req["number"]);
			string name = (string)req["name"];
			// A deck name is at most 10 characters (the deck screen cuts input to 10).
			Refuse(deck == null || name == null || name.Length > 10);
			deck.name = name;
			return new DeckResponse { data = p.decks };
		}
		case "/title/title_list":
			return new TitleResponse { titleData = p.titles };
		case "/option/get":
			return new OptionResponse { optionData = p.option };
		case "/option/set":
			p.option = req.ToObject<OptionData>();
			return new OptionResponse { optionData = p.option };
		case "/bg/get":
		case "/bg_secure/get":
			return new HomeResponse { bgData = Master("bgData").Select(r => new BgData { bgId = (long)r["id"] }).ToList() };
		case "/banner/get":
			return new HomeResponse { bannerData = Master("bannerData").Where(Open).OrderBy(r => (int)r["orderNo"])
				.Select(r => new BannerData { bannerId = (long)r["id"] }).ToList() };
		case "/telop/get": {
			// updateType 0 lists every open telop, another only the telops of that updateType; the list is at the master set's version.
			int type = (int)req["updateType"];
			return new HomeResponse { telopData = Master("telopContentData").Where(r => Open(r) && (type == 0 || (int)r["updateType"] == type))
				.OrderBy(r => (int)r["orderNo"]).Select(r => new TelopData { telopId = (long)r["id"], message = string.Empty }).ToList(),
				version = MasterVersion };
		}
		case "/player/main_info": {
			List<LoginBonusData> today = LoginBonus(p);
			return new HomeResponse {
				mainData = new MainData { dispStudentId = p.students.Count > 0 ? p.students[0].studentId : 0,
					spScenarioStudentId = new long[0], scenarioType = new int[0], campaignType = new int[0], shopType = new int[0],
					presentNum = p.shop.presents.Count(x => x.openDate == null),
					workRewardNum = Master("workData").Where(Open).Count(m => Work(p, m).workState == 2) },
				loginBonusData = today, allLoginBonusData = AllLoginBonus(today),
			};
		}
		case "/gacha/gacha_list": return GachaList(p, (bool)req["discountFlag"]);
		case "/gacha/purchase_gacha": return GachaBuy(p, req);
		case "/gacha/gacha_detail": return GachaDetail(p, (long)req["gachaId"]);
		case "/gacha/reset_gacha": return GachaReset(p, (long)req["gachaId"]);
		case "/shop/list": return ShopList(p);
		case "/shop/buy": return ShopBuy(p, (long)req["shopId"], (int)req["buyCount"]);
		case "/banner/shop_get": return ShopBanners();
		case "/purchase/list": return PurchaseList(p);
		case "/purchase/android": case "/purchase/ios": return PurchaseReceipt(req);
		case "/purchase/history": return PurchaseHistory(p);
		case "/present/list": return PresentList(p, (int)req["offset"], (int)req["count"], (bool)req["openFlag"]);
		case "/present/receive": return PresentReceive(p, req);
		case "/work/get": return WorkList(p, (int)req["type"]);
		case "/work/start": return WorkStart(p, (long)req["workId"], (int)req["type"]);
		case "/work/receive": return WorkReceive(p, req);
		case "/client_log/put":
			return new DebugResponse();
		case "/event/get_info": case "/event/get_detail": case "/event/reward_info": case "/event/ranking": case "/event/user_event_deck":
		case "/room/create": case "/room/change_state": case "/room/join": case "/room/get_deck": case "/room/leave":
			return EventApi(p, path, req);
		case "/god_compose/get_top_info": case "/god_compose/evolve": case "/god_compose/over": case "/god_compose/virtue":
		case "/orb/get": case "/orb/set": case "/orb/sell": case "/god/favorite": case "/item/get_item_info": case "/item/use_item":
		case "/friend/friend_list": case "/friend/offer_list": case "/friend/offer": case "/friend/accept": case "/friend/delete":
		case "/friend/search": case "/friend/favorite": case "/player/set_message": case "/player/set_multi_message": case "/title/set_title":
		case "/student/costume_set": case "/gift/get_info": case "/gift/send_present": case "/scenario/get_info": case "/scenario/send_read_info":
			return CollectionApi(p, path, req);
		case "/ikesu/get_info": case "/ikesu_top/get": case "/banner/ikesu_get": case "/ikesu_schedule/get": case "/ikesu/set_checked_id":
		case "/item/get_buff_item_info": case "/deck/set_main": case "/ikesu/get_help_player": case "/ikesu/set_gate_info":
		case "/ikesu/continue": case "/ikesu/set_result": case "/ikesu/restart": case "/ikesu_m/restart": case "/ikesu_mh/set_gate_info":
		case "/ikesu_mg/set_gate_info": case "/ikesu_mh/set_result": case "/ikesu_mg/set_result": case "/ikesu_m/continue":
			return BattleApi(p, path, req);
		}
		throw new ApiError("S0001-02", 404);
	}

	AuthResponse CheckVersion(string appVer, string devicePf)
	{
		// An app older than the release for its platform, or one that names none, must update.
		Version required, sent;
		if (devicePf == null || !RequiredVersion.TryGetValue(devicePf, out required)
				|| !Version.TryParse(appVer, out sent) || sent < required) {
			throw new ApiError("A0001-01");
		}
		return new AuthResponse();
	}

	PlayerResponse Profile(Player p)
	{
		// Stamina recovers with time up to the maximum.
		PlayerResponse pr = p.profile;
		DateTime now = DateTime.UtcNow;
		int gained = (int)((now - p.apTime).TotalSeconds / ApRecoverSec);
		if (pr.currentAp < pr.maxAp && gained > 0) {
			pr.currentAp = Math.Min(pr.maxAp, pr.currentAp + gained);
			p.apTime = p.apTime.AddSeconds(gained * ApRecoverSec);
		}
		if (pr.currentAp >= pr.maxAp) {
			p.apTime = now;
		}
		int missing = Math.Max(0, pr.maxAp - pr.currentAp);
		int next = missing > 0 ? ApRecoverSec - (int)(now - p.apTime).TotalSeconds : 0;
		pr.staminaData = new StaminaData { maxAP = pr.maxAp, currentAP = pr.currentAp, nextRecoverAPSec = next,
			allRecoverAPSec = missing > 0 ? next + (missing - 1) * ApRecoverSec : 0 };
		return pr;
	}

	PlayerResponse SetInfo(Player p, string name, string birthday)
	{
		DateTimeOffset birth;
		if (birthday == null || !DateTimeOffset.TryParse(birthday.Length > 5 && birthday[birthday.Length - 5] == '+'
				? birthday.Insert(birthday.Length - 2, ":") : birthday, out birth)) {
			throw new ApiError("S0001-03");
		}
		PlayerResponse pr = Profile(p);
		pr.ngWord = string.IsNullOrWhiteSpace(name) || name.Length > 12;
		if (!pr.ngWord) {
			pr.playerName = name;
			pr.birthday = Now(birth.UtcDateTime);
		}
		return pr;
	}

	DeckResponse SetDeck(Player p, JObject req)
	{
		DeckData deck = p.decks.FirstOrDefault(d => d.number == (int)req["number"]);
		long[] students = { (long)req["userStudentId1"], (long)req["userStudentId2"], (long)req["userStudentId3"] };
		long[] gods = { (long)req["userGodId1"], (long)req["userGodId2"], (long)req["userGodId3"] };
		// Each slot is empty (0 or -1) or holds a unit of this player, and no unit sits twice.
		Refuse(deck == null
			|| !students.All(id => id <= 0 || p.students.Any(s => s.id == id))
			|| !gods.All(id => id <= 0 || p.gods.Any(g => g.id == id))
			|| students.Where(id => id > 0).Distinct().Count() != students.Count(id => id > 0)
			|| gods.Where(id => id > 0).Distinct().Count() != gods.Count(id => id > 0));
		deck.userStudentId1 = students[0]; deck.userStudentId2 = students[1]; deck.userStudentId3 = students[2];
		deck.userGodId1 = gods[0]; deck.userGodId2 = gods[1]; deck.userGodId3 = gods[2];
		return new DeckResponse { data = p.decks };
	}
}
