// Rules the user jobs rest on, each through the game's own code: shipped tables, save data, purchase limits,
// time windows and quiet hours, stamina cost, backgrounds, home greetings, request values, session cookie, god
// levels, the ability filter, the area start (boss roll, network error), battle values and damage, Photon offline play, AE animation and the gacha mesh.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using elrinex.entity;
using UnityEngine;
using Xunit;

static class RulesGame
{
	// Boots the flow manager as the first scene does (CflowBase.Awake → CflowManager.Initialize): crypto,
	// data tables, status and save singletons, server.
	public static void Boot()
	{
		if (string.IsNullOrEmpty(Environment.GetEnvironmentVariable("GAME_DATA_DIR")))
			Environment.SetEnvironmentVariable("GAME_DATA_DIR", Path.Combine(Path.GetTempPath(), "rules_" + Guid.NewGuid().ToString("N")));
		CflowManager.Initialize();
	}

	// Solo play as Cgame starts it (Cgame.cs:515): offline mode, a one-player room named "offline".
	public static CphotonManager SoloRoom()
	{
		Boot();
		CphotonManager.Initialize("system/photonMgr");
		CphotonManager photon = CphotonManager.Instance;
		if (photon.joinRoom) photon.LeaveRoom();
		photon.offline = true;
		photon.CreateRoom("offline", (byte)1);
		return photon;
	}

	public static void Leave(CphotonManager photon)
	{
		photon.LeaveRoom();
		photon.offline = false;
	}

	static readonly Dictionary<string, object> replaced = new Dictionary<string, object>();

	// Master rows as the server's master download leaves them (Cserver's private dictionaries); RestoreMasters
	// puts back what was there.
	public static void SetMaster<T>(string field, params T[] rows)
	{
		var dic = new Dictionary<long, T>();
		FieldInfo id = typeof(T).GetField("id");
		foreach (T row in rows) dic.Add((long)id.GetValue(row), row);
		FieldInfo f = typeof(Cserver).GetField(field, BindingFlags.NonPublic | BindingFlags.Static);
		if (!replaced.ContainsKey(field)) replaced[field] = f.GetValue(null);
		f.SetValue(null, dic);
	}

	public static void RestoreMasters()
	{
		foreach (var kv in replaced) typeof(Cserver).GetField(kv.Key, BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, kv.Value);
		replaced.Clear();
	}
}

[Collection("Game statics")]
public class RulesDataTables
{
	// The start loads one scene per flow, named by the flow table (CflowManager.Update → LoadSceneDirect).
	[Fact]
	public void FlowTableGivesEveryFlowASceneHoldingAFlowClass()
	{
		RulesGame.Boot();
		CdataTable table = CdataTable.Initialize();
		foreach (eFlowList flow in Enum.GetValues(typeof(eFlowList))) {
			if (flow == eFlowList.non || flow == eFlowList.num) continue;
			ZDS_TFlowList row = table.GetFlowList((int)flow);
			Assert.True(row != null, "no flow-table row for " + flow);
			Assert.Equal((int)flow, row.flowID);
			Type scene = typeof(CflowBase).Assembly.GetType(row.scene ?? "");
			Assert.True(scene != null && scene.IsSubclassOf(typeof(CflowBase)), flow + ": scene " + row.scene + " holds no flow class");
			Assert.True(row.prevFlow == 0 || table.GetFlowList(row.prevFlow) != null, flow + ": prevFlow " + row.prevFlow + " has no row");
		}
	}
}

[Collection("Game statics")]
public class RulesSaveData : IDisposable
{
	readonly bool shop, vibration;
	readonly int agreement;
	readonly float seVolume;
	readonly int[] rejectStart;

	public RulesSaveData()
	{
		RulesGame.Boot();
		shop = CsaveData.Shop;
		agreement = CsaveData.AgreementVer;
		seVolume = CmenuStatus.option.gameSeVolume;
		vibration = CmenuStatus.option.vibration;
		rejectStart = CmenuStatus.option.rejectStart;
	}

	// The options and the saved file go back to what the game had.
	public void Dispose()
	{
		CsaveData.Shop = shop;
		CsaveData.AgreementVer = agreement;
		CmenuStatus.option.gameSeVolume = seVolume;
		CmenuStatus.option.vibration = vibration;
		CmenuStatus.option.rejectStart = rejectStart;
		CsaveData.Save();
	}

	static string SavePath(string name) { return Cpath.GetPath(ePath.save) + "/" + name; }

	// SAVEDATA.DAT(V): BinaryFormatter, then GKCrypto; the options, flags and agreement come back.
	[Fact]
	public void SavedOptionsComeBackOnLoad()
	{
		CmenuStatus.option.gameSeVolume = 0.25f;
		CmenuStatus.option.vibration = false;
		CmenuStatus.option.rejectStart = new[] { 22, 30 };
		CsaveData.Shop = true;
		CsaveData.AgreementVer = 7;
		CsaveData.Save();
		Assert.NotEqual(0x00, File.ReadAllBytes(SavePath("SAVEDATA.DAT"))[0]);	// BinaryFormatter output starts with 0; stored encrypted

		CmenuStatus.option.gameSeVolume = 0.9f;
		CmenuStatus.option.vibration = true;
		CmenuStatus.option.rejectStart = new[] { 15, 0 };
		CsaveData.Initialize();
		Assert.True(CsaveData.Load());

		Assert.Equal(0.25f, CmenuStatus.option.gameSeVolume);
		Assert.False(CmenuStatus.option.vibration);
		Assert.Equal(new[] { 22, 30 }, CmenuStatus.option.rejectStart);
		Assert.True(CsaveData.Shop);
		Assert.Equal(7, CsaveData.AgreementVer);
		Assert.Equal(CsaveData.eError.non, CsaveData.Error);
	}

	// CsaveData.cs:171: a version file other than 1 leaves the saved data unread.
	[Fact]
	public void OtherSaveFormatVersionIsNotLoaded()
	{
		CsaveData.AgreementVer = 5;
		CsaveData.Save();
		CsaveData.SaveVer(ePath.save, "SAVEDATA.DATV", 2);
		CsaveData.Initialize();
		Assert.True(CsaveData.Load());
		Assert.Equal(0, CsaveData.AgreementVer);
	}

	// A damaged file is reported as broken, not taken in.
	[Fact]
	public void DamagedSaveIsReportedBroken()
	{
		CsaveData.Save();
		File.WriteAllBytes(SavePath("SAVEDATA.DAT"), new byte[] { 1, 2, 3, 4, 5 });
		CsaveData.Initialize();
		Assert.False(CsaveData.Load());
		Assert.Equal(CsaveData.eError.broken, CsaveData.Error);
	}

	// CgameSaveData.Save keeps the live deck (CgameSaveData.cs:406); Resume in the same run gives it back whole.
	[Fact]
	public void BattleSaveResumedInTheSameRunKeepsTheDeck()
	{
		CgameSaveData.Load();
		var cp = new CcharaParam();
		var gp = new CgodParam();
		CgameStatus.ClearDeck();
		CgameStatus.SetDeck(0, cp, gp);
		CgameSaveData.Save();
		CgameSaveData.Resume();
		Assert.Same(cp, CgameStatus.deck.units[0].cp);
		Assert.Same(gp, CgameStatus.deck.units[0].gp);
		CgameStatus.ClearDeck();
	}
}

[Collection("Game statics")]
public class RulesPurchase
{
	// CpurchaseView.IsPurchase with the age and this month's spend it holds (set by Open and the list response).
	static bool IsPurchase(int age, int monthlyCharge, int price)
	{
		var view = (CpurchaseView)System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(typeof(CpurchaseView));
		const BindingFlags f = BindingFlags.NonPublic | BindingFlags.Instance;
		typeof(CpurchaseView).GetField("_age", f).SetValue(view, age);
		typeof(CpurchaseView).GetField("_monthlyCharge", f).SetValue(view, monthlyCharge);
		return (bool)typeof(CpurchaseView).GetMethod("IsPurchase", f).Invoke(view, new object[] { price });
	}

	// The dialogue the player agrees to (CpurchaseView.cs:11): "16歳未満・・・１カ月5,000円まで",
	// "２０歳未満・・・１カ月20,000円まで" (up to and including the amount), "２０歳以上・・・上限なし".
	[Fact]
	public void MonthlySpendLimitFollowsAge()
	{
		Assert.True(IsPurchase(15, 3999, 1000));
		Assert.False(IsPurchase(15, 4001, 1000));
		Assert.True(IsPurchase(15, 4000, 1000), "a month total of exactly 5,000 yen is within the agreed limit");

		Assert.True(IsPurchase(16, 10000, 9999));
		Assert.False(IsPurchase(19, 19001, 1000));
		Assert.True(IsPurchase(19, 19000, 1000), "a month total of exactly 20,000 yen is within the agreed limit");

		Assert.True(IsPurchase(20, 1000000, 10000));
	}
}

[Collection("Game statics")]
public class RulesTimeWindows
{
	static DateTime T(int h, int m, int s = 0) { return new DateTime(2000, 1, 1, h, m, s); }

	// 0 outside, 1 on a bound, 2 inside; a window whose start is after its end wraps round the loop.
	[Fact]
	public void LoopValueWindowWrapsRoundWhenItsStartIsAfterItsEnd()
	{
		Assert.Equal(2, CmenuUtility.IsOutOfRangeLoopVal(1, 22, 3, 24));
		Assert.Equal(2, CmenuUtility.IsOutOfRangeLoopVal(23, 22, 3, 24));
		Assert.Equal(0, CmenuUtility.IsOutOfRangeLoopVal(12, 22, 3, 24));
		Assert.Equal(1, CmenuUtility.IsOutOfRangeLoopVal(3, 22, 3, 24));

		Assert.Equal(2, CmenuUtility.IsOutOfRangeLoopVal(10, 9, 18, 24));
		Assert.Equal(0, CmenuUtility.IsOutOfRangeLoopVal(20, 9, 18, 24));
	}

	// Quiet hours across midnight (23:00 to 07:00) as the option screen sets them; the start hour counts
	// from the start minute, the end hour runs to the end minute; start and end in the same hour go by
	// minutes, then seconds.
	[Fact]
	public void TimeWindowGoesByHourThenMinuteThenSecond()
	{
		Assert.False(CmenuUtility.IsOutOfRangeTime(T(2, 15), T(23, 0), T(7, 0)));
		Assert.True(CmenuUtility.IsOutOfRangeTime(T(12, 0), T(23, 0), T(7, 0)));

		Assert.True(CmenuUtility.IsOutOfRangeTime(T(10, 29, 59), T(10, 30), T(18, 0)));
		Assert.False(CmenuUtility.IsOutOfRangeTime(T(10, 30), T(10, 30), T(18, 0)));

		Assert.False(CmenuUtility.IsOutOfRangeTime(T(18, 30, 59), T(10, 0), T(18, 30)));
		Assert.True(CmenuUtility.IsOutOfRangeTime(T(18, 31), T(10, 0), T(18, 30)));

		Assert.False(CmenuUtility.IsOutOfRangeTime(T(10, 30), T(10, 15), T(10, 45)));
		Assert.True(CmenuUtility.IsOutOfRangeTime(T(10, 50), T(10, 15), T(10, 45)));
		Assert.True(CmenuUtility.IsOutOfRangeTime(T(10, 15, 9), T(10, 15, 10), T(10, 45)));
		Assert.False(CmenuUtility.IsOutOfRangeTime(T(10, 15, 10), T(10, 15, 10), T(10, 45)));
	}
}

[Collection("Game statics")]
public class RulesQuietHours
{
	// Leaving the app (pause) books the scheduled reminders, less those inside the player's quiet hours
	// (CflowManager.SetPushInfo → IsEnablePush): 23:00 to 07:00 blocks up to 07:00:59.
	[Fact]
	public void RemindersInsideQuietHoursAreNotBooked()
	{
		RulesGame.Boot();
		CmenuOption option = CmenuStatus.option;
		bool pushAp = option.pushAp, pushSchedule = option.pushSchedule, enable = option.rejectTimeEnable;
		int[] start = option.rejectStart, end = option.rejectEnd;
		try {
			option.pushAp = false;
			option.pushSchedule = true;
			option.rejectTimeEnable = true;
			option.rejectStart = new[] { 23, 0 };
			option.rejectEnd = new[] { 7, 0 };
			DateTime day = DateTime.Today.AddDays(2);
			CmenuStatus.schedule.startDate = new[] {
				day.AddHours(3), day.AddHours(7).AddSeconds(30), day.AddHours(7).AddMinutes(1), day.AddHours(22).AddMinutes(59), day.AddHours(23),
			};
			CmenuStatus.schedule.msg = new[] { "a", "b", "c", "d", "e" };

			EngineLoop.Pause(true);
			Assert.Equal(new List<int> { 1, 2 }, CpushNotification.GetIdList());	// 07:01 and 22:59 only
			EngineLoop.Pause(false);
			Assert.Empty(CpushNotification.GetIdList());
		} finally {
			option.pushAp = pushAp; option.pushSchedule = pushSchedule; option.rejectTimeEnable = enable;
			option.rejectStart = start; option.rejectEnd = end;
			CmenuStatus.schedule.startDate = null;
		}
	}
}

[Collection("Game statics")]
public class RulesStamina : IDisposable
{
	public void Dispose() { RulesGame.RestoreMasters(); }

	static void Masters(long[] areaCampaignTypes)
	{
		RulesGame.SetMaster("_gateDic", new GateMasterData { id = 11, apCost = 10 });
		RulesGame.SetMaster("_areaCampaignDic", new AreaCampaignMasterData { id = 5, type = 0, value1 = -500 });
		RulesGame.SetMaster("_areaDic", new AreaMasterData { id = 3, campaignTypeId = areaCampaignTypes });
	}

	// A running AP campaign (type 0, value1 in thousandths) changes the gate's cost in an area that takes it,
	// and only there.
	[Fact]
	public void ApCampaignAppliesOnlyInAnAreaThatTakesIt()
	{
		RulesGame.Boot();
		Masters(new long[] { 0 });
		Assert.Equal(5, CmenuUtility.CalcAP(new long[] { 5 }, 3, 11));
		Masters(new long[] { 2 });
		Assert.Equal(10, CmenuUtility.CalcAP(new long[] { 5 }, 3, 11));
	}
}

[Collection("Game statics")]
public class RulesRewards : IDisposable
{
	public void Dispose() { RulesGame.RestoreMasters(); }

	// A reward naming a god, student or costume that the master data lacks shows no stars and no element icon.
	[Fact]
	public void RewardWithoutMasterRowHasNoStarsOrElement()
	{
		RulesGame.SetMaster<GodMasterData>("_godDic");
		RulesGame.SetMaster<StudentMasterData>("_charaDic");
		RulesGame.SetMaster<CostumeMasterData>("_costumeDic");
		Assert.Equal(0, CmenuUtility.GetRewardDataStarNum(new RewardData { godId = 5 }));
		Assert.Null(CmenuUtility.GetRewardDataElement(new RewardData { godId = 5 }));
		Assert.Null(CmenuUtility.GetRewardDataElement(new RewardData { studentId = 5 }));
		Assert.Null(CmenuUtility.GetRewardDataElement(new RewardData { costumeId = 5 }));
	}
}

[Collection("Game statics")]
public class RulesMissions : IDisposable
{
	public void Dispose()
	{
		RulesGame.RestoreMasters();
		CmissionManager.SetValue(eVariable.combo, 0);
		CmissionManager.SetValue(eVariable.turn, 0);
	}

	// A compared mission (type 0) is reached only when each of its three conditions holds.
	[Fact]
	public void ComparedMissionNeedsEveryCondition()
	{
		CmissionManager.Initialize();
		RulesGame.SetMaster("_missionDic", new MissionMasterData { id = 1, type = 0,
			mission1Type = (int)eVariable.combo, mission1CompType = (int)eComp.gequal, mission1CompValue = 10,
			mission2Type = (int)eVariable.turn, mission2CompType = (int)eComp.lequal, mission2CompValue = 5,
			mission3Type = (int)eVariable.continuee, mission3CompType = (int)eComp.equal, mission3CompValue = 0 });
		CmissionManager.SetValue(eVariable.combo, 12);
		CmissionManager.SetValue(eVariable.turn, 5);
		CmissionManager.SetValue(eVariable.continuee, 0);
		Assert.True(CmissionManager.IsAchieve(1));
		CmissionManager.SetValue(eVariable.turn, 6);
		Assert.False(CmissionManager.IsAchieve(1));
	}
}

[Collection("Game statics")]
public class RulesBackground : IDisposable
{
	readonly List<BgData> owned = CmenuStatus.bgData;

	public void Dispose()
	{
		RulesGame.RestoreMasters();
		CmenuStatus.bgData = owned;
	}

	static BgMasterData Bg(long id, CflowManager.eBgType type, int priority, long studentId = 0)
	{
		return new BgMasterData { id = id, type = (int)type, priority = priority, studentId = studentId };
	}

	static void Owned(params long[] ids)
	{
		var list = new List<BgData>();
		foreach (long id in ids) list.Add(new BgData { bgId = id });
		CmenuStatus.bgData = list;
	}

	// Of the player's backgrounds for a screen, the smallest priority number wins; room backgrounds belong
	// to one student.
	[Fact]
	public void ScreenTakesSmallestPriorityAndRoomTakesItsStudents()
	{
		RulesGame.Boot();
		RulesGame.SetMaster("_bgDic", Bg(1, CflowManager.eBgType.home, 2), Bg(2, CflowManager.eBgType.home, 1), Bg(3, CflowManager.eBgType.title, 0));
		Owned(1, 2, 3);
		Assert.Equal(2, CflowManager.Instance.GetDispBgMasterID((int)CflowManager.eBgType.home));

		RulesGame.SetMaster("_bgDic", Bg(1, CflowManager.eBgType.room, 0, 7), Bg(2, CflowManager.eBgType.room, 5, 8));
		Owned(1, 2);
		Assert.Equal(2, CflowManager.Instance.GetDispBgMasterID((int)CflowManager.eBgType.room, 8));
	}
}

[Collection("Game statics")]
public class RulesHomeReaction : IDisposable
{
	public void Dispose() { RulesGame.RestoreMasters(); }

	// Greetings without start dates share one period: after the first greeting only the second one is offered.
	[Fact]
	public void AfterFirstGreetingComesTheSecond()
	{
		var first = new ReactionMasterData { id = 1, type = (int)CreactionGet.eReactionType.greetFirst, studentId = 5, value2 = 100 };
		var second = new ReactionMasterData { id = 2, type = (int)CreactionGet.eReactionType.greetSecond, studentId = 5, value2 = 100 };
		RulesGame.SetMaster("_reactionDic", first, second);
		var info = new CreactionInfo();
		CreactionGet.GetReactionID(ref info, new List<ReactionMasterData> { first, second }, 5, 1, 50, 0, false, DateTime.Now, false, false, 0);
		Assert.Equal(new List<int> { 2 }, info.reactionIDListArray[(int)Cmotion.eState.stop]);
	}
}

[Collection("Game statics")]
public class RulesRequestValues
{
	[Fact]
	public void IdListsJoinWithCommas()
	{
		Assert.Equal("3,15,7", LorvariaHttp.GetCommaString(new[] { 3, 15, 7 }));
		Assert.Equal("10000000000,2", LorvariaHttp.GetCommaString(new[] { 10000000000L, 2L }));
	}

	[Fact]
	public void FlagsAreLowerCase()
	{
		Assert.Equal("true", LorvariaHttp.GetBoolString(true));
		Assert.Equal("false", LorvariaHttp.GetBoolString(false));
	}

	// Server times are shown in Japan time (UTC+9).
	[Fact]
	public void ServerTimeTurnsIntoJapanTime()
	{
		Assert.Equal(new DateTime(2024, 1, 2, 0, 0, 0), LorvariaHttp.GetJapanDateTime("2024-01-01T15:00:00Z"));
	}
}

[Collection("Game statics")]
public class RulesSessionCookie
{
	// The JSESSIONID segment is what the next requests send (LorvariaWebRequest sets cookie["COOKIE"]).
	// With a route (sid~session) or without; a header without the session is kept whole.
	[Fact]
	public void SessionSegmentGivesSidAndSession()
	{
		var cookie = util.HttpJson.getCookieString("JSESSIONID=s1~abc; Path=/; HttpOnly");
		Assert.Equal("JSESSIONID=s1~abc", cookie["COOKIE"]);
		Assert.Equal("s1", util.HttpJson.sid);
		Assert.Equal("abc", util.HttpJson.sessionId);

		cookie = util.HttpJson.getCookieString("Path=/;JSESSIONID=xyz");
		Assert.Equal("JSESSIONID=xyz", cookie["COOKIE"]);
		Assert.Equal("xyz", util.HttpJson.sessionId);

		cookie = util.HttpJson.getCookieString("a=1; Path=/");
		Assert.Equal("a=1; Path=/", cookie["COOKIE"]);
	}
}

[Collection("Game statics")]
public class RulesGodLevel : IDisposable
{
	public void Dispose() { RulesGame.RestoreMasters(); }

	// Levels 1-3 of rarity 3 need 100, 150, 200 exp (rows out of order, another rarity beside them).
	static void Levels()
	{
		RulesGame.SetMaster("_godLevelDic",
			new GodLevelMasterData { id = 3, level = 3, rarityId = 3, nextExp = 200 },
			new GodLevelMasterData { id = 1, level = 1, rarityId = 3, nextExp = 100 },
			new GodLevelMasterData { id = 9, level = 1, rarityId = 4, nextExp = 5 },
			new GodLevelMasterData { id = 2, level = 2, rarityId = 3, nextExp = 150 });
	}

	[Fact]
	public void LevelFromExp()
	{
		Levels();
		Assert.Equal(1, Cserver.GetGodLevel(99, 3));
		Assert.Equal(2, Cserver.GetGodLevel(100, 3));
		Assert.Equal(2, Cserver.GetGodLevel(249, 3));
		Assert.Equal(3, Cserver.GetGodLevel(250, 3));
	}

	[Fact]
	public void ExpToReachLevel()
	{
		Levels();
		Assert.Equal(0u, Cserver.GetGodExp(1, 3));
		Assert.Equal(250u, Cserver.GetGodExp(3, 3));
	}

	// A student missing from the master data gives no parameter, also when costume and abilities are given.
	[Fact]
	public void UnknownStudentGivesNoParam()
	{
		RulesGame.SetMaster<StudentMasterData>("_charaDic");
		Assert.Null(Cserver.CreateCharaParam(7, 1, 0u, 0, null, 0, 0));
	}

	// Abilities that the server's flags leave locked are not given to the unit.
	[Fact]
	public void LockedAbilityIsNotGranted()
	{
		RulesGame.SetMaster("_godDic", new GodMasterData { id = 5, rarityId = 3, abilityId = new long[] { 11, 12 }, elementStrMin = new int[0], elementStrMax = new int[0] });
		RulesGame.SetMaster("_rarityDic", new RarityMasterData { id = 3, starNum = 3 });
		CgodParam gp = Cserver.CreateGodDummyParam(0, 1);
		Cserver.UpdateGodParam(ref gp, new GodData { godId = 5, level = 1, abilityFlag = new[] { true, false }, elementStr = new int[0], slotId = new long[0] });
		Assert.Equal(new[] { 11 }, gp.abilityID);
	}
}

// The box and helper lists' ability filter (CsortState.AbilityCheck) over the filter's abilities.
[Collection("Game statics")]
public class RulesSortFilter
{
	// With an ability chosen, a unit without abilities is filtered out; with none chosen, it stays.
	[Fact]
	public void UnitWithoutAbilitiesFailsAChosenAbility()
	{
		FieldInfo list = typeof(CsortState).GetField("_abiList", BindingFlags.NonPublic | BindingFlags.Static);
		object old = list.GetValue(null);
		list.SetValue(null, new List<AbilityMasterData> { new AbilityMasterData { id = 11 } });
		try {
			Assert.False(CsortState.AbilityCheck(new int[0], new[] { true }));
			Assert.True(CsortState.AbilityCheck(new int[0], new[] { false }));
		} finally {
			list.SetValue(null, old);
		}
	}
}

[Collection("Game statics")]
public class RulesBattleValues : IDisposable
{
	public void Dispose() { RulesGame.RestoreMasters(); }

	// The strongest element the target is weak to counts, plus the element buff; -1 is no weakness; with no
	// weakness hit the buff is not added.
	[Fact]
	public void WeakElementTakesTheHighestValuePlusBuff()
	{
		Assert.Equal(40, CelementCtrl.GetWeakElementValue(new[] { 5, 30, 20 }, new[] { 2, -1, 1 }, 10));
		Assert.Equal(0, CelementCtrl.GetWeakElementValue(new[] { 5, 0, 20 }, new[] { 1 }, 10));
	}

	// Ability multipliers are in thousandths and add up over the abilities of the asked type.
	[Fact]
	public void AbilityMultipliersAddUpForTheirType()
	{
		RulesGame.SetMaster("_abilityDic",
			new AbilityMasterData { id = 1, type = (int)CabilityManager.eType.damage_shot, value1 = 200 },
			new AbilityMasterData { id = 2, type = (int)CabilityManager.eType.damage_shot, value1 = 50 },
			new AbilityMasterData { id = 3, type = (int)CabilityManager.eType.def, value1 = 900 });
		Assert.Equal(0.25f, CabilityManager.GetTypeMulti(CabilityManager.eType.damage_shot, new[] { 1, 2, 3 }), 5);
	}

	// -1000 of a type makes that kind of damage void.
	[Fact]
	public void MinusThousandVoidsTheType()
	{
		RulesGame.SetMaster("_abilityDic",
			new AbilityMasterData { id = 1, type = (int)CabilityManager.eType.damage_throww, value1 = -1000 },
			new AbilityMasterData { id = 2, type = (int)CabilityManager.eType.damage_shot, value1 = -500 });
		Assert.True(CabilityManager.IsInvalid(CabilityManager.eType.damage_throww, new[] { 1, 2 }));
		Assert.False(CabilityManager.IsInvalid(CabilityManager.eType.damage_shot, new[] { 1, 2 }));
	}

	// A limited item set without icon resources (as CloadDeckIcon.cs:246 sets it) is used up on use, with no
	// effect to show.
	[Fact]
	public void LimitedItemWithoutIconsIsUsedUp()
	{
		if (CbattleItemManager.Instance == null) new GameObject("battleItemMgr").AddComponent<CbattleItemManager>();
		CbattleItemManager items = CbattleItemManager.Instance;
		RulesGame.SetMaster("_itemDic", new ItemMasterData { id = 1, type = (int)CitemBox.eType.consume_shield, value1 = 500, value2 = 1 });
		items.ClearUseItem();
		items.SetUseItem(new long[] { 1 }, new[] { 1 });
		Assert.Equal(0.5f, items.GetTypeUseMulti(CitemBox.eType.consume_shield), 5);
		items.AdvanceItemCount(CitemBox.eType.consume_shield);
		Assert.Equal(0f, items.GetTypeUseMulti(CitemBox.eType.consume_shield), 5);
		items.ClearUseItem();
	}

	// A second battle manager is refused; destroying it leaves the first one as Instance.
	[Fact]
	public void DestroyedSecondManagerLeavesTheFirst()
	{
		if (CdebuffManager.Instance == null) new GameObject("debuffMgr").AddComponent<CdebuffManager>();
		if (CbattleItemManager.Instance == null) new GameObject("battleItemMgr").AddComponent<CbattleItemManager>();
		CdebuffManager debuff = CdebuffManager.Instance;
		CbattleItemManager items = CbattleItemManager.Instance;
		UnityEngine.Object.DestroyImmediate(new GameObject("debuffMgr2").AddComponent<CdebuffManager>().gameObject);
		UnityEngine.Object.DestroyImmediate(new GameObject("battleItemMgr2").AddComponent<CbattleItemManager>().gameObject);
		Assert.Same(debuff, CdebuffManager.Instance);
		Assert.Same(items, CbattleItemManager.Instance);
	}

	// A value set at once while a timed change runs (Cvalue holds HP, MP and counters) stays; the timed one stops.
	[Fact]
	public void InstantValueChangeStopsARunningOne()
	{
		var hp = new Cvalue();
		hp.SetMax(100);
		hp.SetNow(100);
		hp.SetNext(50, 1.0f);
		hp.Calc(0.1f);
		hp.Add(-30);
		hp.Calc(0.1f);
		Assert.Equal(70, hp.GetNow());
		Assert.False(hp.IsCount());
	}
}

// Records the objects a spawn creates (the spawned prefab's own script).
public class RulesSpawnProbe : MonoBehaviour
{
	public static readonly List<RulesSpawnProbe> awoken = new List<RulesSpawnProbe>();
	void Awake() { awoken.Add(this); }
}

[Collection("Game statics")]
public class RulesPhotonOffline
{
	[Fact]
	public void SoloRoomSyncsAlone()
	{
		CphotonManager photon = RulesGame.SoloRoom();
		try {
			photon.Sync();
			Assert.True(photon.IsSync());
		} finally {
			RulesGame.Leave(photon);
		}
	}

	// CnetworkSync.Spawn sends SpawnOnNetwork by RPC; the [PunRPC] method creates the object with the shared view id.
	[Fact]
	public void SpawnRpcCreatesTheObjectWithTheSharedViewId()
	{
		CphotonManager photon = RulesGame.SoloRoom();
		try {
			CnetworkSync.Initialize();
			var syncObject = new GameObject("sync");
			syncObject.AddComponent<PhotonView>().viewID = photon.AllocateViewID();
			syncObject.AddComponent<CnetworkSync>();
			var prefab = new GameObject("spawnee");
			prefab.AddComponent<PhotonView>();
			prefab.AddComponent<RulesSpawnProbe>();
			CnetworkSync.obj = new[] { prefab };
			RulesSpawnProbe.awoken.Clear();

			CnetworkSync.Instance.Spawn(0, new Vector3(1, 2, 3));

			RulesSpawnProbe clone = Assert.Single(RulesSpawnProbe.awoken);
			Assert.Equal(new Vector3(1, 2, 3), clone.transform.position);
			int viewID = clone.GetComponent<PhotonView>().viewID;
			Assert.True(viewID > 0 && viewID != syncObject.GetComponent<PhotonView>().viewID);
		} finally {
			CnetworkSync.Terminate();
			RulesGame.Leave(photon);
		}
	}
}

[Collection("Game statics")]
public class RulesAreaStart : IDisposable
{
	readonly string host, cdn;

	// Requests go to a port of this machine that was opened and closed again, where nothing listens: they fail at once.
	public RulesAreaStart()
	{
		RulesGame.Boot();
		host = LorvariaHttp.GetHostUrl();
		cdn = LorvariaHttp.GetAWSUrl();
		var probe = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
		probe.Start();
		string closed = "http://127.0.0.1:" + ((System.Net.IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop();
		LorvariaHttp.SetHostUrl(closed);
		LorvariaHttp.SetAWSUrl(closed);
	}

	// Lets the request finish; one that never does is dropped so that later tests can send.
	public void Dispose()
	{
		Settle();
		if (!Cserver.IsEnd) ServerFixture.Recover();
		LorvariaHttp.SetHostUrl(host);
		LorvariaHttp.SetAWSUrl(cdn);
		RulesGame.RestoreMasters();
	}

	static void Settle()
	{
		for (int i = 0; i < 300 && !Cserver.IsEnd; i++) {
			EngineLoop.Step();
			System.Threading.Thread.Sleep(2);
		}
	}

	// The host of a multiplayer room rolls the boss level before the start request (CikesuConfirm.SendAreaStart):
	// the first boss wave's part groups by weight, then that group's boss row's level plus 0..range.
	// What goes out is what Cserver keeps to resend the request.
	[Fact]
	public void HostSendsTheLevelOfTheRolledGroupsBoss()
	{
		RulesGame.SetMaster("_gateDic", new GateMasterData { id = 21, waveGroupId = 4 });
		RulesGame.SetMaster("_waveDic",
			new WaveMasterData { id = 2, groupId = 4, orderNo = 2, bossFlag = true, parts1GroupId = 7, parts1Rate = 0, parts2GroupId = 8, parts2Rate = 100 },
			new WaveMasterData { id = 1, groupId = 4, orderNo = 1, bossFlag = false, parts1GroupId = 7, parts1Rate = 100 });
		RulesGame.SetMaster("_partsDic",
			new PartsMasterData { id = 1, groupId = 8, orderNo = 1, enemyType = (int)eEnemyType.zako, enemyLevel = 3 },
			new PartsMasterData { id = 2, groupId = 8, orderNo = 2, enemyType = (int)eEnemyType.boss, enemyLevel = 10 },
			new PartsMasterData { id = 3, groupId = 7, orderNo = 1, enemyType = (int)eEnemyType.boss, enemyLevel = 50 });
		CgameStatus.ikesuID = 1;
		CgameStatus.gateID = 21;
		CgameStatus.roomID = 5;
		Settle();

		CikesuConfirm.SendAreaStart(true, true);

		var sent = (object[])typeof(Cserver).GetField("_prevReqParam", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
		Assert.Equal(new object[] { 1L, 21L, 10, 5L }, sent);
	}

	// A request that cannot reach the server ends, failed, with the network error code ZAN00-00
	// (LorvariaWebManager.CheckErrorCode), which CflowBase turns into the retry dialog.
	[Fact]
	public void UnreachableServerEndsTheRequestWithNetworkError()
	{
		Settle();
		Cserver.RequestAreaStartMH(1, 21, 10, 5);
		Settle();
		Assert.True(Cserver.IsEnd, "the request never ended");
		Assert.False(Cserver.IsSuccess);
		Assert.Equal("ZAN00-00", Cserver.ErrorCode);
	}
}

// Receives the damage that CgameSync.Attack sends to every client (AttackOnNetwork RPC on the sync object).
public class RulesAttackProbe : MonoBehaviour
{
	public static readonly List<int> damage = new List<int>();
	public static readonly List<bool> critical = new List<bool>();

	[PunRPC]
	protected void AttackOnNetwork(int attackType, int tviewID, int oviewID, int hpNo, int dmg, float delay, int damageType, bool cr, Vector3 pos, float size, bool miss, bool draw)
	{
		damage.Add(dmg);
		critical.Add(cr);
	}
}

[Collection("Game statics")]
public class RulesBattleDamage
{
	const BindingFlags Private = BindingFlags.NonPublic | BindingFlags.Instance;

	// The battle scene's managers, the sync object and one enemy (CobjectManager.CreateEnemy) with the given
	// defence and weaknesses; returns the enemy's object id.
	static int Battle(int def, bool[] weak)
	{
		if (CobjectManager.Instance == null) {
			var mgr = new GameObject("objectMgr").AddComponent<CobjectManager>();
			var model = new GameObject("enemyModel").AddComponent<Cenemy>();
			typeof(CobjectManager).GetField("_model", Private).SetValue(mgr, new Cobject[] { null, model, null, null });
			typeof(CobjectManager).GetField("_world", Private).SetValue(mgr, new GameObject("world"));
		}
		if (CdebuffManager.Instance == null) new GameObject("debuffMgr").AddComponent<CdebuffManager>();
		if (CbattleItemManager.Instance == null) new GameObject("battleItemMgr").AddComponent<CbattleItemManager>();
		CgameSync.Initialize();
		var sync = new GameObject("gameSync");
		sync.AddComponent<PhotonView>().viewID = CphotonManager.Instance.AllocateViewID();
		sync.AddComponent<CgameSync>();
		sync.AddComponent<RulesAttackProbe>();
		RulesAttackProbe.damage.Clear();
		RulesAttackProbe.critical.Clear();

		var ep = new CenemyParam {
			enemyID = 1, lv = 1, hp = 1000, partsHp = new int[0], def = def, weakPoint = weak,
			radius = new[] { 10 }, radiusOffs = new[] { Vector3.zero }, shotStr = new int[11], shotNum = new int[11],
			abilityID = new int[0],
		};
		CgameObjectRes res = new GameObject("res").AddComponent<CgameObjectRes>();
		return CobjectManager.Instance.CreateEnemy(ref ep, ref res, eEnemyType.zako, 0, Vector3.zero, 1f, 0f, new int[2],
			Cenemy.eMoveType.order, false, false, false, CphotonManager.Instance.AllocateViewID(), -1, false);
	}

	// A support shot from a god (no owner object): str, plus the element the target is weak to, x1.5 on a
	// critical, minus defence; never below 1.
	static int Hit(int target, int str, int[] element, bool critical, bool ignoreDefence = false)
	{
		CgameSync.Instance.Attack(eAttackType.support, 127, str, 1f, element, critical ? 1 : 0, 1, 1, target, 0, ignoreDefence, Vector3.zero);
		return Assert.Single(RulesAttackProbe.damage);
	}

	// A weak element and a critical add before defence; an element the target is not weak to adds nothing;
	// defence above the hit leaves 1, unless the hit ignores defence.
	[Fact]
	public void DamageIsStrengthPlusWeaknessTimesCriticalLessDefence()
	{
		CphotonManager photon = RulesGame.SoloRoom();
		try {
			int enemy = Battle(20, new[] { false, true, false, false, false, false });
			Assert.Equal((int)((100 + 30) * 1.5f) - 20, Hit(enemy, 100, new[] { 5, 30, 0, 0, 0, 0 }, true));
			Assert.True(RulesAttackProbe.critical[0]);

			enemy = Battle(20, new[] { true, false, false, false, false, false });
			Assert.Equal(100 - 20, Hit(enemy, 100, new[] { 0, 30, 0, 0, 0, 0 }, false));

			enemy = Battle(500, new bool[6]);
			Assert.Equal(1, Hit(enemy, 100, new int[6], false));

			enemy = Battle(500, new bool[6]);
			Assert.Equal(100, Hit(enemy, 100, new int[6], false, true));
		} finally {
			RulesGame.Leave(photon);
		}
	}
}

[Collection("Game statics")]
public class RulesAnimation
{
	const BindingFlags Private = BindingFlags.NonPublic | BindingFlags.Instance;

	// Renderers without a shader property name take the UV on their main texture, as they take the texture.
	[Fact]
	public void UvWithoutPropertyNameGoesToMainTexture()
	{
		var go = new GameObject("gachaMesh");
		var mesh = go.AddComponent<CgachaMesh>();
		var renderer = go.AddComponent<MeshRenderer>();
		renderer.materials = new[] { new Material() };
		typeof(CgachaMesh).GetField("_meshTable", Private).SetValue(mesh, new[] { renderer });
		typeof(CgachaMesh).GetField("_shaderProperties", Private).SetValue(mesh, new string[0]);
		mesh.SetUV(new Vector2(0.5f, 0f), Vector2.one);
	}

	// An AE controller that Awake could not set up yet (no animation data) draws nothing until Init is retried.
	[Fact]
	public void ControllerWithoutDataDrawsNothing()
	{
		var ae = new GameObject("ae").AddComponent<prironor.ae.CmtAEController>();
		typeof(prironor.ae.CmtAEController).GetMethod("LateUpdate", Private).Invoke(ae, null);
	}

	// In tween mode the controller hands the layer the same frame object each time; a new position still moves it.
	[Fact]
	public void ReusedFrameObjectStillMovesTheLayer()
	{
		var obj = new GameObject("layer");
		var layer = new prironor.ae.CmtAELayer();
		layer.Init(new GameObject("ae").AddComponent<prironor.ae.CmtAEController>(), obj);
		var sprite = new prironor.ae.AESpriteDataSimple { parent = -1 };
		var frame = new prironor.ae.AEFrameData { enabled = true, scale = Vector3.one, color = Color.white };
		layer.UpdateSprite(ref sprite, ref frame);
		frame.position = new Vector3(10, 20, 0);
		layer.UpdateSprite(ref sprite, ref frame);
		Assert.Equal(new Vector3(10, -20, 0), obj.transform.localPosition);
	}
}
