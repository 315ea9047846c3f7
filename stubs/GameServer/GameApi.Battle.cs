// Stand-in for the game's server: stages (/ikesu*), battle start, restart, continue and result (solo and in a room), helpers, battle items and the main deck.
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;
using elrinex.entity;
using elrinex.response;
using elrinex.response.common;

public partial class GameServer
{
	// Cleared gates, areas whose opening was seen, and plays of one player.
	class BattleState
	{
		public readonly Dictionary<long, bool[]> cleared = new Dictionary<long, bool[]>();	// gate id -> mission flags
		public readonly HashSet<long> played = new HashSet<long>();
		public readonly HashSet<long> seenOpen = new HashSet<long>();
		public readonly Dictionary<long, Play> plays = new Dictionary<long, Play>();
	}

	class Play
	{
		public long gateId;
		public long[] items;
		public int continueCount;
		public long roomId;		// 0 for a solo play
		public long eventId;	// the running event whose gate it is, or 0
	}

	long _nextPlayId = 1;

	object BattleApi(Player p, string path, JObject req)
	{
		BattleState s = p.battle;
		switch (path) {
		case "/ikesu/get_info": {
			// Type 0 lists every area; the page is offset/count over the areas in id order.
			int type = (int)req["type"];
			List<JToken> areas = Master("areaData").Where(a => (bool)a["enableFlag"] && (type == 0 || (int)a["type"] == type)).OrderBy(a => (long)a["id"]).ToList();
			return new AreaResponse {
				data = areas.Skip((int)req["offset"]).Take((int)req["count"]).Select(a => Area(s, a)).ToList(),
				allAreaDataNum = areas.Count, areaCampaignId = new long[0], userItemData = p.items,
			};
		}
		case "/ikesu_top/get":
			// A carousel entry can be played when an open area of its type exists.
			return new AreaResponse { areaTopData = Master("areaTopData").Where(t => (bool)t["enableFlag"]).OrderBy(t => (int)t["orderNo"])
				.Select(t => new AreaTopData { areaTopId = (long)t["id"], playPossibleFlag = Master("areaData").Any(a => (int)a["type"] == (int)t["type"] && AreaOpen(s, a)) }).ToList() };
		case "/banner/ikesu_get":
			// Banners and schedules shown are the enabled rows within their dates (empty = open); a banner must also have openFlag.
			return new AreaResponse { areaBannerData = Master("areaBannerData").Where(b => Open(b) && (bool)b["openFlag"]).OrderBy(b => (int)b["orderNo"])
				.Select(b => new AreaBannerData { areaBannerId = (long)b["id"] }).ToList() };
		case "/ikesu_schedule/get":
			return new AreaResponse { areaScheduleData = Master("areaScheduleData").Where(Open)
				.Select(r => new AreaScheduleData { areaScheduleId = (long)r["id"], allGateClearRewardData = new List<RewardData>() }).ToList() };
		case "/ikesu/set_checked_id":
			// The client has shown these areas' opening: they stop coming back as newly opened.
			foreach (long id in req["areaId"].ToObject<long[]>()) {
				s.seenOpen.Add(id);
			}
			return new AreaResponse();
		case "/item/get_buff_item_info":
			// The pre-battle items on offer are those whose item the player holds.
			return new ItemResponse { battleItemId = Master("battleData")
				.Where(b => p.items.Any(i => i.itemId == (long)b["itemId"] && i.quantity > 0)).Select(b => (long)b["id"]).ToArray() };
		case "/deck/set_main": {
			int main = (int)req["mainDeck"];
			Refuse(!p.decks.Any(d => d.number == main));
			p.profile.mainDeck = main;
			return new DeckResponse { data = p.decks, updateUserStatusData = StatusOf(p) };
		}
		case "/ikesu/get_help_player": {
			Refuse(!p.decks.Any(d => d.id == (long)req["userDeckId"]));
			// Helpers are the other players whose main deck has a god and a student in its first slot, newest first, up to 10.
			List<HelpUserData> help = _players.AsEnumerable().Reverse().Where(o => o != p).Select(HelpUser)
				.Where(h => h.godId != 0 && h.studentId != 0).Take(10).ToList();
			return new AreaResponse { helpUserData = help, helpNpcData = new List<NpcMasterData>() };
		}
		case "/ikesu/set_gate_info":
			return AreaStart(p, s, req);
		case "/ikesu_mh/set_gate_info": case "/ikesu_mg/set_gate_info":
			return RoomStart(p, s, req, path == "/ikesu_mh/set_gate_info");
		case "/ikesu/restart": case "/ikesu_m/restart": {
			// A play cut off before its result resumes as it stood (the multi call for a room's play, the solo call for another).
			Play play = PlayOf(s, (long)req["userPlayId"]);
			Refuse((play.roomId != 0) != (path == "/ikesu_m/restart"));
			return new AreaResponse { userPlayId = (long)req["userPlayId"], updateItemData = new List<ItemData>(), itemId = play.items,
				continueCount = play.continueCount, eventId = play.eventId };
		}
		case "/ikesu/continue": case "/ikesu_m/continue": {
			Play play = PlayOf(s, (long)req["userPlayId"]);
			// A gate allows continueNum continues per play (-1 no limit, 0 none); each costs the profile's continueGemCount gems.
			int max = (int)GateRow(play.gateId)["continueNum"];
			Refuse(max == 0 || (max > 0 && play.continueCount >= max) || (play.roomId != 0) != (path == "/ikesu_m/continue"));
			Pay(p, 0, p.profile.continueGemCount, "continue");
			play.continueCount++;
			return new AreaResponse { userPlayId = (long)req["userPlayId"], continueCount = play.continueCount, updateUserStatusData = StatusOf(p) };
		}
		case "/ikesu/set_result": case "/ikesu_mh/set_result": case "/ikesu_mg/set_result":
			return AreaResult(p, s, req);
		}
		throw new ApiError("S0001-02", 404);
	}

	JToken GateRow(long id)
	{
		JToken g = Row(Master("gateData"), id);
		Refuse(g == null);
		return g;
	}

	Play PlayOf(BattleState s, long id)
	{
		Play play;
		Refuse(!s.plays.TryGetValue(id, out play));
		return play;
	}

	// An area opens when every area in its openClearAreaId has all its gates cleared.
	bool AreaOpen(BattleState s, JToken area)
	{
		return (bool)area["enableFlag"] && area["openClearAreaId"].ToObject<long[]>().All(id => Master("areaData")
			.Where(a => (long)a["id"] == id).All(a => a["gateId"].ToObject<long[]>().All(g => s.cleared.ContainsKey(g))));
	}

	// An open area's gates are played in order: it lists them up to the first one not cleared yet.
	List<long> OpenGates(BattleState s, JToken area)
	{
		List<long> gates = new List<long>();
		if (AreaOpen(s, area)) {
			foreach (long g in area["gateId"].ToObject<long[]>().Where(g => g != 0)) {
				gates.Add(g);
				if (!s.cleared.ContainsKey(g)) break;
			}
		}
		return gates;
	}

	AreaData Area(BattleState s, JToken a)
	{
		long id = (long)a["id"];
		bool open = AreaOpen(s, a);
		List<long> gates = OpenGates(s, a);
		return new AreaData { id = id, areaId = id, playPossibleFlag = open, initPlayPossibleFlag = open && !s.seenOpen.Contains(id),
			newFlag = gates.Any(g => s.played.Contains(g)),
			gateData = gates.Select(g => new GateData { id = g, gateId = g, newFlag = !s.played.Contains(g), initFlag = s.cleared.ContainsKey(g),
				missionFlag = s.cleared.ContainsKey(g) ? s.cleared[g] : new bool[GateRow(g)["missonId"].Count()] }).ToList() };
	}

	AreaResponse AreaStart(Player p, BattleState s, JObject req)
	{
		long areaId = (long)req["areaId"], gateId = (long)req["gateId"];
		JToken area = Row(Master("areaData"), areaId);
		DeckData deck = p.decks.FirstOrDefault(d => d.id == (long)req["userDeckId"]);
		long helpUser = (long)req["helpUserId"];
		// The gate must be open, the deck the player's own with a god in it, a helper another player (no NPC rows here).
		Refuse(area == null || !OpenGates(s, area).Contains(gateId) || deck == null
			|| (deck.userGodId1 <= 0 && deck.userGodId2 <= 0 && deck.userGodId3 <= 0)
			|| (helpUser != 0 && (helpUser == (long)p.userId || !_players.Any(o => (long)o.userId == helpUser))) || (long)req["helpNpcId"] != 0);
		long[] items = req["itemId"]?.ToObject<long[]>() ?? new long[0];
		int[] counts = req["itemQuantity"]?.ToObject<int[]>() ?? new int[0];
		Refuse(items.Length != counts.Length || items.Where((id, i) => !p.items.Any(x => x.itemId == id && counts[i] > 0 && x.quantity >= counts[i])).Any());
		return NewPlay(p, s, area, gateId, items, counts, 0);
	}

	// A room's battle starts once its host has set the room in battle (state 1): the host starts the room's gate
	// (open to the host), each member joins with the room's id; the members' decks were checked at /room/join.
	AreaResponse RoomStart(Player p, BattleState s, JObject req, bool host)
	{
		Room room = RoomOf(req);
		JToken area = Row(Master("areaData"), room.data.areaId);
		Refuse(room.data.state != 1 || area == null || !room.data.joinUserId.Contains((long)p.userId) || (host && (room.data.createUserId != (long)p.userId
			|| (long)req["areaId"] != room.data.areaId || (long)req["gateId"] != room.data.gateId || !OpenGates(s, area).Contains(room.data.gateId))));
		AreaResponse res = NewPlay(p, s, area, room.data.gateId, new long[0], new int[0], room.data.id);
		if (host) {
			room.data.userPlayId = res.userPlayId;
		}
		return res;
	}

	AreaResponse NewPlay(Player p, BattleState s, JToken area, long gateId, long[] items, int[] counts, long roomId)
	{
		// The gate's apCost is spent from the stamina as it stands now (after recovery); too little is refused.
		PlayerResponse pr = Profile(p);
		int cost = (int)GateRow(gateId)["apCost"];
		Refuse(pr.currentAp < cost);
		pr.currentAp -= cost;
		pr.lastConsumeAp = Now(DateTime.UtcNow);
		List<ItemData> used = new List<ItemData>();
		for (int i = 0; i < items.Length; i++) {
			ItemData it = p.items.First(x => x.itemId == items[i]);
			it.quantity -= counts[i];
			used.Add(it);
		}
		long playId = _nextPlayId++;
		JToken ev = EventOfArea(area);
		long eventId = ev != null ? (long)ev["id"] : 0;
		s.plays[playId] = new Play { gateId = gateId, items = items, roomId = roomId, eventId = eventId };
		s.played.Add(gateId);
		return new AreaResponse { userPlayId = playId, updateItemData = used, itemId = items, continueCount = 0, eventId = eventId };
	}

	AreaResponse AreaResult(Player p, BattleState s, JObject req)
	{
		long playId = (long)req["userPlayId"];
		Play play = PlayOf(s, playId);
		s.plays.Remove(playId);
		JToken gate = GateRow(play.gateId);
		UpdateData u = NewUpdate();
		List<ResultRewardData> init = new List<ResultRewardData>();
		List<EventResultRewardData> eventRewards = new List<EventResultRewardData>();
		// finishType 1 is a clear: the gate's exp and yen, its missions reached, its initRewardId on the first clear
		// and an event gate's points; a loss gives nothing.
		if ((int)req["finishType"] == 1) {
			long[] missions = gate["missonId"].ToObject<long[]>();
			long[] reached = req["missionId"]?.ToObject<long[]>() ?? new long[0];
			bool first = !s.cleared.ContainsKey(play.gateId);
			bool[] flags = first ? new bool[missions.Length] : s.cleared[play.gateId];
			for (int i = 0; i < missions.Length; i++) {
				flags[i] |= reached.Contains(missions[i]);
			}
			s.cleared[play.gateId] = flags;
			RewardData r = first ? Rewards((long)gate["initRewardId"]).FirstOrDefault() : null;
			if (r != null) {
				Give(p, r, u, "first clear");
				init.Add(new ResultRewardData { rewardData = r, getFlag = true, firstGetFlag = true });
			}
			Give(p, new RewardData { yen = (int)gate["yen"] }, u, "clear");
			GainExp(p, (int)gate["exp"]);
			if (play.eventId != 0) {
				eventRewards = EventPoints(p, Row(Master("eventData"), play.eventId), gate, u);
			}
		}
		u.updateUserStatusData = StatusOf(p);
		List<ResultRewardData> none = new List<ResultRewardData>();
		return new AreaResponse { userPlayId = playId, updateData = u, initClearRewardData = init, mission1ClearRewardData = none, mission2ClearRewardData = none,
			mission3ClearRewardData = none, missionAllClearRewardData = none, silverCanRewardData = none, goldCanRewardData = none, rainbowCanRewardData = none,
			partsCrashCanRewardData = none, spRewardData = none, getaAllClearRewardData = none, keyData = new List<KeyData>(),
			eventResultRewardData = eventRewards, itemId = play.items };
	}

	// Exp adds up; each time it reaches the rank's nextExp the rank goes up (while the master has the next rank) with that rank's maxAp.
	void GainExp(Player p, int exp)
	{
		PlayerResponse pr = p.profile;
		pr.exp += exp;
		JToken rank;
		while ((rank = Master("playerRankData").FirstOrDefault(r => (long)r["rank"] == pr.rank)) != null && pr.exp >= (int)rank["nextExp"]) {
			JToken next = Master("playerRankData").FirstOrDefault(r => (long)r["rank"] == pr.rank + 1);
			if (next == null) break;
			pr.rank++;
			pr.maxAp = (int)next["maxAp"];
			pr.maxFriendCount = (int)next["maxFriendSize"];
		}
	}
}
