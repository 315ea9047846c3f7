// Stand-in for the game server's event (/event/...) and co-op room (/room/...) APIs.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Newtonsoft.Json.Linq;
using elrinex.entity;
using elrinex.response;
using elrinex.response.common;

public partial class GameServer
{
	// Members a co-op room takes (CmultiRoom.c_playerMax).
	const int RoomMemberMax = 4;
	// Most ranking rows one request gets.
	const int RankingCountMax = 100;

	class Room
	{
		public RoomData data;
		public List<RoomDeckData> decks = new List<RoomDeckData>();
	}

	readonly Dictionary<long, Room> _rooms = new Dictionary<long, Room>();
	long _nextRoomId = 1;

	static DateTime MasterTime(JToken t)
	{
		return DateTime.Parse((string)t, CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal | DateTimeStyles.AssumeUniversal);
	}

	// Events on show: enabled, and now within the display window (dispStartDate..dispEndDate).
	List<JToken> ShownEvents()
	{
		DateTime now = DateTime.UtcNow;
		return Master("eventData").Where(e => (bool)e["enableFlag"]
			&& MasterTime(e["dispStartDate"]) <= now && now < MasterTime(e["dispEndDate"])).ToList();
	}

	JToken ShownEvent(long eventId)
	{
		JToken ev = ShownEvents().FirstOrDefault(e => (long)e["id"] == eventId);
		Refuse(ev == null);
		return ev;
	}

	// A player's points in an event are the point items of the event (pointItemId) held, up to eventPointMax.
	static int EventPoint(Player p, JToken ev)
	{
		long[] ids = ev["pointItemId"].ToObject<long[]>();
		int point = p.items.Where(i => ids.Contains(i.itemId)).Sum(i => i.quantity);
		int max = (int)ev["eventPointMax"];
		return max > 0 ? Math.Min(point, max) : point;
	}

	// The event's ranking: players with points, most points first (ties share a place, then by user id).
	List<EventRankingData> Ranking(JToken ev)
	{
		List<EventRankingData> rows = _players.Select(x => new { x, pt = EventPoint(x, ev) }).Where(r => r.pt > 0)
			.OrderByDescending(r => r.pt).ThenBy(r => r.x.userId)
			.Select(r => new EventRankingData { point = r.pt, userData = HelpUser(r.x) }).ToList();
		for (int i = 0; i < rows.Count; i++) {
			rows[i].rank = i > 0 && rows[i].point == rows[i - 1].point ? rows[i - 1].rank : i + 1;
		}
		return rows;
	}

	// The event that an area's gates belong to: the first enabled event running now (startDate..endDate) whose areaTypeId holds the area's type.
	JToken EventOfArea(JToken area)
	{
		DateTime now = DateTime.UtcNow;
		return Master("eventData").FirstOrDefault(e => (bool)e["enableFlag"] && MasterTime(e["startDate"]) <= now && now < MasterTime(e["endDate"])
			&& e["areaTypeId"].ToObject<long[]>().Contains((long)area["type"]));
	}

	// The point rewards of an event: the evtPointRewardData rows of its reward groups.
	IEnumerable<JToken> PointRewardRows(JToken ev)
	{
		long[] groups = ev["eventRewardGroupId"].ToObject<long[]>();
		return Master("evtPointRewardData").Where(r => groups.Contains((long)r["groupId"]));
	}

	// A clear of an event's gate gives its first point item, as many as its pointItemCalcId row gives (type 1 the gate's
	// apCost x difficulty x value1, type 2 value1 + the gate's calcParam); each point reward passed goes to the present box.
	List<EventResultRewardData> EventPoints(Player p, JToken ev, JToken gate, UpdateData u)
	{
		JToken calc = Row(Master("evtCalcPointData"), (long)ev["pointItemCalcId"]);
		long[] ids = ev["pointItemId"].ToObject<long[]>();
		List<EventResultRewardData> got = new List<EventResultRewardData>();
		if (calc == null || ids.Length == 0) {
			return got;
		}
		double point = (int)calc["type"] == 1 ? (int)gate["apCost"] * (int)gate["difficulty"] * (double)calc["value1"] : (double)calc["value1"] + (int)gate["calcParam"];
		int before = EventPoint(p, ev);
		AddItem(p, ids[0], (int)point, u);
		int after = EventPoint(p, ev);
		foreach (JToken r in PointRewardRows(ev).Where(r => before < (int)r["point"] && (int)r["point"] <= after).OrderBy(r => (int)r["point"])) {
			List<RewardData> rewards = Rewards((long)r["rewardDataId"]);
			foreach (RewardData rw in rewards) {
				Post(p, rw, (string)ev["title"]);
			}
			got.Add(new EventResultRewardData { rewardData = rewards.FirstOrDefault(), eventId = (long)ev["id"], eventPointRewardId = (long)r["id"], firstGetFlag = true });
		}
		return got;
	}

	// A player's event deck is the main deck (the event has no deck of its own here).
	DeckData MainDeck(Player p)
	{
		return p.decks.FirstOrDefault(d => d.number == p.profile.mainDeck);
	}

	// A player as others see them in a ranking or a helper list: the first god and student of the main deck.
	HelpUserData HelpUser(Player p)
	{
		DeckData deck = MainDeck(p);
		GodData g = deck != null ? p.gods.FirstOrDefault(x => x.id == deck.userGodId1) : null;
		StudentData s = deck != null ? p.students.FirstOrDefault(x => x.id == deck.userStudentId1) : null;
		HelpUserData u = new HelpUserData { id = (long)p.userId, name = p.profile.playerName, level = p.profile.rank,
			rank = p.profile.rank, titleId = p.profile.titleId, abilityFlag = new bool[0], slotId = new long[0], abilityId = new long[0] };
		if (g != null) {
			u.godId = g.godId; u.godLevel = g.level; u.getOver = g.over; u.abilityFlag = g.abilityFlag; u.virtue = g.virtue; u.slotId = g.slotId;
		}
		if (s != null) {
			u.studentId = s.studentId; u.studentLevel = s.level; u.costumeId = s.costumeId; u.motivation = s.motivation;
			u.trust = s.trust; u.abilityId = s.abilityId;
		}
		return u;
	}

	List<RewardData> Rewards(long rewardDataId)
	{
		return Master("rewardData").Where(r => (long)r["id"] == rewardDataId).Select(r => r.ToObject<RewardData>()).ToList();
	}

	object EventApi(Player p, string path, JObject req)
	{
		switch (path) {
		case "/event/get_info": {
			// startTime: seconds until the start (0 once begun); endTime: seconds left (0 once over).
			DateTime now = DateTime.UtcNow;
			return new EventResponse { eventData = ShownEvents().Select(e => new EventData { eventId = (long)e["id"],
				startTime = Math.Max(0, (long)(MasterTime(e["startDate"]) - now).TotalSeconds),
				endTime = Math.Max(0, (long)(MasterTime(e["endDate"]) - now).TotalSeconds) }).ToList() };
		}
		case "/event/get_detail": {
			JToken ev = ShownEvent((long)req["eventId"]);
			int point = EventPoint(p, ev);
			EventRankingData mine = Ranking(ev).FirstOrDefault(r => r.userData.id == (long)p.userId);
			// The next point reward: the lowest threshold above the points, over the event's point-reward groups.
			JToken next = PointRewardRows(ev).Where(r => (int)r["point"] > point).OrderBy(r => (int)r["point"]).FirstOrDefault();
			List<EventRewardData> nextData = new List<EventRewardData>();
			if (next != null) {
				nextData.Add(new EventRewardData { eventRewardId = (long)next["id"], rewardData = Rewards((long)next["rewardDataId"]) });
			}
			return new EventResponse { eventDetailData = new EventDetailData { point = point, ranking = mine != null ? mine.rank : 0,
				nextPointRewardData = nextData } };
		}
		case "/event/reward_info": {
			JToken ev = ShownEvent((long)req["eventId"]);
			int index = (int)req["index"];
			int[] types = ev["rewardType"].ToObject<int[]>();
			long[] groups = ev["eventRewardGroupId"].ToObject<long[]>();
			// Only group type 0 (REWARD_POINT) exists; the tab (index) picks the group and its reward type.
			Refuse((int)req["rewardGroupType"] != (int)Cdefine.EVENT_REWARD_GROUP_TYPE.REWARD_POINT || index < 0 || index >= groups.Length || index >= types.Length);
			string table = types[index] == (int)Cdefine.EVENT_REWARD_TYPE.RANK ? "evtRankingRewardData" : "evtPointRewardData";
			return new EventResponse { eventRewardData = Master(table).Where(r => (long)r["groupId"] == groups[index])
				.Select(r => new EventRewardData { eventRewardId = (long)r["id"], rewardData = Rewards((long)r["rewardDataId"]) }).ToList() };
		}
		case "/event/ranking": {
			List<EventRankingData> rows = Ranking(ShownEvent((long)req["eventId"]));
			int offset = (int)req["offset"];
			int count = Math.Min((int)req["count"], RankingCountMax);
			Refuse(count < 0);
			// A negative offset asks for the page centred on the player (from the top when unranked).
			if (offset < 0) {
				int mine = rows.FindIndex(r => r.userData.id == (long)p.userId);
				offset = Math.Max(0, mine - count / 2);
			}
			return new EventResponse { eventRankingData = rows.Skip(offset).Take(count).ToList() };
		}
		case "/event/user_event_deck": {
			ShownEvent((long)req["eventId"]);
			Player target = UserById(req["userId"]);
			DeckData deck = MainDeck(target);
			Refuse(deck == null);
			// Three slots each; an empty slot comes back as a blank unit.
			return new EventResponse { eventUserDetailData = new EventUserDetailData {
				studentData = new[] { deck.userStudentId1, deck.userStudentId2, deck.userStudentId3 }
					.Select(id => target.students.FirstOrDefault(s => s.id == id) ?? new StudentData()).ToList(),
				godData = new[] { deck.userGodId1, deck.userGodId2, deck.userGodId3 }
					.Select(id => target.gods.FirstOrDefault(g => g.id == id) ?? new GodData()).ToList() } };
		}
		}
		return RoomApi(p, path, req);
	}

	//--------------------------------------------------
	// Co-op rooms, kept in memory; the players meet over Photon, the server keeps members and decks.
	//--------------------------------------------------
	Room RoomOf(JObject req)
	{
		Room room;
		Refuse(!_rooms.TryGetValue((long)req["userRoomId"], out room));
		return room;
	}

	// Only the room's creator (Photon's master client) reports members, leavers and states.
	static void HostOnly(Player p, Room room)
	{
		Refuse(room.data.createUserId != (long)p.userId);
	}

	object RoomApi(Player p, string path, JObject req)
	{
		switch (path) {
		case "/room/create": {
			// Any area and gate: the area start that follows checks the stage.
			long id = _nextRoomId++;
			Room room = new Room { data = new RoomData { id = id, areaId = (long)req["areaId"], gateId = (long)req["gateId"],
				createUserId = (long)p.userId, joinUserId = new[] { (long)p.userId }, leaveUserId = new long[0], continueCount = new int[0] } };
			_rooms[id] = room;
			return new RoomResponse { roomData = room.data };
		}
		case "/room/change_state": {
			Room room = RoomOf(req);
			HostOnly(p, room);
			// States: 0 waiting, 1 in battle (ROOMSTATUS.START), 2 continuing, 3 over; an ended room stays over.
			int state = (int)req["state"];
			Refuse(state < 0 || state > 3 || room.data.state == 3);
			room.data.state = state;
			return new RoomResponse { roomData = room.data };
		}
		case "/room/join": {
			Room room = RoomOf(req);
			HostOnly(p, room);
			long[] users = req["userId"].ToObject<long[]>();
			int[] deckNo = req["deckNo"].ToObject<int[]>();
			// Members join while the room waits; each brings the first god and student of the deck it names.
			Refuse(room.data.state != 0 || users.Length > RoomMemberMax || deckNo.Length < users.Length || !users.Contains((long)p.userId));
			List<RoomDeckData> decks = new List<RoomDeckData>();
			for (int i = 0; i < users.Length; i++) {
				if (users[i] == 0) {
					continue;
				}
				Player m = _players.FirstOrDefault(x => (long)x.userId == users[i]);
				DeckData deck = m != null ? m.decks.FirstOrDefault(d => d.number == deckNo[i]) : null;
				GodData g = deck != null ? m.gods.FirstOrDefault(x => x.id == deck.userGodId1) : null;
				StudentData s = deck != null ? m.students.FirstOrDefault(x => x.id == deck.userStudentId1) : null;
				Refuse(g == null || s == null);
				decks.Add(new RoomDeckData { userId = users[i], godData = g, studentData = s });
			}
			room.decks = decks;
			room.data.joinUserId = decks.Select(d => d.userId).ToArray();
			return new RoomResponse { roomData = room.data, roomDeckData = room.decks };
		}
		case "/room/get_deck": {
			// Guests ask while the host registers them, so anyone with the room's id reads the decks registered so far.
			Room room = RoomOf(req);
			return new RoomResponse { roomData = room.data, roomDeckData = room.decks };
		}
		case "/room/leave": {
			Room room = RoomOf(req);
			HostOnly(p, room);
			long user = (long)req["userId"];
			Refuse(!room.data.joinUserId.Contains(user));
			room.data.joinUserId = room.data.joinUserId.Where(u => u != user).ToArray();
			room.data.leaveUserId = room.data.leaveUserId.Concat(new[] { user }).ToArray();
			return new RoomResponse { roomData = room.data };
		}
		}
		throw new ApiError("S0001-02", 404);
	}
}
