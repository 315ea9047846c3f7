/*
 * Builds and refreshes client-side parameter objects from master data and server responses, as
 * part of the partial Cserver class. God params come from three CreateGodParam overloads that all
 * funnel into the level-based one, and UpdateGodParam refreshes them in place from server GodData.
 * The list updaters walk server lists and share one pattern: refresh an entry already held in its
 * box, or, when addFlg is set, create, register and then refresh it. Player status and response
 * fields are copied onto the shared CuserData. Enums for request kinds, master tables and screen
 * states sit alongside a table of master names.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using elrinex.entity;

public partial class Cserver : MonoBehaviour {
	//--------------------------------
	//とりあえずここにまとめとく
	public static CgodParam CreateGodParam(long godId, int lv, int over, bool[] abilityFlg, long[] gem = null) {
		// Builds the base param through the level overload, then overwrites over and, when
		// abilityFlg or gem has entries, rebuilds abilityID. The base call must find a master row
		// for godId, since its result is written to straight away.
		int i;
		//パラメータ作る
		CgodParam ret = CreateGodParam(godId, lv);

		//マスターデータのパラメータを作る
		elrinex.entity.GodMasterData master = GetMasterGod(godId);

		//パラメータ上書き
		ret.over = over;

		//アビリティパラメータを作る
		List<int> abiList = new List<int>();
		// isAbi marks that abiList replaces the base ability set; with neither abilityFlg nor gem
		// given, the abilities chosen by the base call stay.
		bool isAbi = false;
		// Only whether abilityFlg has entries matters here. The abilities taken come from
		// master.initAbilityFlag, or every master ability when lv is -1, which is the same rule as
		// the base builder.
		if (abilityFlg != null && abilityFlg.Length > 0) {
			for (i = 0; i < master.abilityId.Length; i++) {
				if (lv != -1) {
					if (i < master.initAbilityFlag.Length && master.initAbilityFlag[i] == true) {
						abiList.Add((int)master.abilityId[i]);
					}
				} else {
					abiList.Add((int)master.abilityId[i]);
				}
			}
			isAbi = true;
		}

		// When only gem is given, abiList holds just the orb abilities, and that list becomes
		// abilityID.
		if (gem != null && gem.Length > 0) {
			// gemID was sized to master.slot, so gems past that count are dropped and slots past
			// gem.Length keep their value. Example: with 3 slots, gem {11, 12} fills slots 0 and 1
			// and leaves slot 2 as it was.
			for (i = 0; i < ret.gemID.Length; i++) {
				if (i < gem.Length) {
					ret.gemID[i] = (int)gem[i];

					//追加アビリティがあれば
					elrinex.entity.OrbMasterData mo = Cserver.GetMasterOrb(ret.gemID[i]);
					if (mo != null) {
						// Each gem whose orb master row exists adds one ability, after the god's
						// own abilities.
						abiList.Add((int)mo.abilityId);
					}
				}
			}
			isAbi = true;
		}

		if (isAbi == true) {
			ret.abilityID = abiList.ToArray();
		}

		return ret;
	}

	/// <summary>
	/// Derives the level from exp and the rarity's starNum through GetGodLevel, builds through the
	/// level overload, then stores the caller's exp. This assignment must come after the build,
	/// because the level overload sets exp itself. GetMasterGod's result is used before any null
	/// check, so godId must exist in master data.
	/// </summary>
	public static CgodParam CreateGodParam(long godId, uint exp) {
		//マスターデータのパラメータを作る
		elrinex.entity.GodMasterData mGod = Cserver.GetMasterGod(godId);
		elrinex.entity.RarityMasterData mRarity = Cserver.GetMasterRarity(mGod.rarityId);

		int lv = GetGodLevel((int)exp, mRarity.starNum);
		CgodParam ret = CreateGodParam(godId, lv);
		ret.exp = exp;

		return ret;
	}

	/// <summary>
	/// Core builder. It copies fixed fields from the god master, then computes level, over, growth
	/// rate and stats for lv. A lv of -1 means the rarity's top level with every ability; any other
	/// lv keeps only the abilities whose initAbilityFlag is set. It returns null only when godId
	/// has no master row.
	/// </summary>
	public static CgodParam CreateGodParam(long godId, int lv = 1) {
		int i;

		CgodParam ret = new CgodParam();

		//マスターデータのパラメータを作る
		elrinex.entity.GodMasterData master = GetMasterGod(godId);
		if (master == null) {
			return null;
		}

		elrinex.entity.RarityMasterData mRarity = Cserver.GetMasterRarity(master.rarityId);

		ret.godID = (int)godId;
		ret.name = master.name;
		ret.kana = master.kana;
		ret.elementID = (int)master.elementId;
		ret.godRarityID = (int)master.rarityId;
		ret.energy = master.gauge;
		ret.gemSlot = master.slot;
		// gemID starts zero-filled, with one entry per master slot.
		ret.gemID = new int[ret.gemSlot];
		// A moveType of 0 maps to false, and any other value maps to true.
		ret.reflect = (master.moveType == 0) ? false : true;
		ret.skillID = (int)master.skillId;
		ret.res_icon = (int)master.iconResourceId;
		ret.res_game = (int)master.gameResourceId;
		ret.res_status = (int)master.menuResourceId;
		ret.res_skill = (int)master.skillResourceId;
		ret.chargeCharaID = (int)master.chargeStudentId;

		ret.radius = 50f;	//マスターから読まず直に決めちゃう

		//スキルマスターからMP計算
		elrinex.entity.SkillMasterData m = Cserver.GetMasterSkill(master.skillId);
		// mp is the skill's turnNum, or 0 when the skill master row is missing.
		ret.mp = (m != null) ? (int)m.turnNum : 0;

		//レベルからオーバー数を取得
		if (lv != -1) {
			ret.lv = lv;
		} else {
			ret.lv = (int)mRarity.levelMax[mRarity.levelMax.Length - 1];
		}

		if (lv != -1) {
			// over is the first index whose levelMax is at least lv. Example: with levelMax {20,
			// 40, 60}, lv 35 gives over 1 and lv 60 gives 2; lv 70 matches no entry, so over keeps
			// its initial value.
			for (i = 0; i < mRarity.levelMax.Length; i++) {
				if (ret.lv <= (int)mRarity.levelMax[i]) {
					ret.over = i;
					break;
				}
			}
		} else {
			ret.over = mRarity.levelMax.Length - 1;
		}

		//経験値決定
		ret.exp = GetGodExp(ret.lv, mRarity.starNum);

		//レベルマスターからパラメータ取得
		float growthRate = 0.0f;
		elrinex.entity.GodLevelMasterData mLevel;
		// The level row stores growthRate per mille, so 750 becomes 0.75f. A negative value is
		// clamped to 0, and a missing row leaves 0.
		mLevel = GetMasterGodLevelLevel(ret.lv, mRarity.starNum);
		if (mLevel != null) {
			int lvGrow = GetMasterGodLevelLevel(ret.lv, mRarity.starNum).growthRate;
			growthRate = (float)lvGrow / 1000f;
			if (growthRate < 0) {
				growthRate = 0;
			}
		}
		ret.growthRate = growthRate;

		// The exp finally kept is the nextExp of the row for lv - 1, which replaces the GetGodExp
		// result above. When that row does not exist, exp is 0.
		GodLevelMasterData levelMaster = GetMasterGodLevelLevel(ret.lv - 1, mRarity.starNum);
		if (levelMaster != null) {
			ret.exp = (uint)levelMaster.nextExp;
		} else {
			ret.exp = 0;
		}

		// Every stat passes its master Min/Max pair and the same growthRate through Clerp.LerpInt,
		// so all stats scale from one level position.
		ret.throwSpeed = Clerp.LerpInt(master.speedMin, master.speedMax, growthRate);
		ret.hp = Clerp.LerpInt(master.hpMin, master.hpMax, growthRate);
		ret.durable = Clerp.LerpInt(master.durableMin, master.durableMax, growthRate);
		// The length follows elementStrMin, so elementStrMax must be at least as long or the loop
		// throws.
		ret.element = new int[master.elementStrMin.Length];
		for (i = 0; i < master.elementStrMin.Length; i++) {
			ret.element[i] = Clerp.LerpInt(master.elementStrMin[i], master.elementStrMax[i], growthRate);
		}
		ret.strID = (int)master.strId;
		ret.coopStrID = (int)master.coopStrId;
		// str, critical and criticalDeno are sized by eAttackShape.num, so indexing by any shape
		// stays in range. Only normal, coop, user, counter and cutOff get a strength; the other
		// shapes are set to 0 explicitly.
		ret.str = new int[(int)Cbattle.eAttackShape.num];
		ret.str[(int)Cbattle.eAttackShape.normal] = Clerp.LerpInt(master.strMin, master.strMax, growthRate);
		ret.str[(int)Cbattle.eAttackShape.coop] = Clerp.LerpInt(master.coopStrMin, master.coopStrMax, growthRate);
		ret.str[(int)Cbattle.eAttackShape.maximizecannon] = 0;
		ret.str[(int)Cbattle.eAttackShape.boundcannon] = 0;
		ret.str[(int)Cbattle.eAttackShape.rapid] = 0;
		ret.str[(int)Cbattle.eAttackShape.shoot] = 0;
		ret.str[(int)Cbattle.eAttackShape.jet] = 0;
		ret.str[(int)Cbattle.eAttackShape.page] = 0;
		ret.str[(int)Cbattle.eAttackShape.user] = Clerp.LerpInt(master.skillStrMin, master.skillStrMax, growthRate);
		ret.str[(int)Cbattle.eAttackShape.counter] = Clerp.LerpInt(master.turnStrMin, master.turnStrMax, growthRate);
		ret.str[(int)Cbattle.eAttackShape.cutOff] = Clerp.LerpInt(master.throwStrMin, master.throwStrMax, growthRate);
		ret.def = Clerp.LerpInt(master.defMin, master.defMax, growthRate);
		// Only normal, coop and cutOff carry critical values and denominators; every other shape
		// stays 0.
		ret.critical = new int[(int)Cbattle.eAttackShape.num];
		ret.critical[(int)Cbattle.eAttackShape.normal] = Clerp.LerpInt(master.criticalMin, master.criticalMax, growthRate);
		ret.critical[(int)Cbattle.eAttackShape.coop] = Clerp.LerpInt(master.coopStrCriticalMin, master.coopStrCriticalMax, growthRate);
		ret.critical[(int)Cbattle.eAttackShape.maximizecannon] = 0;
		ret.critical[(int)Cbattle.eAttackShape.boundcannon] = 0;
		ret.critical[(int)Cbattle.eAttackShape.rapid] = 0;
		ret.critical[(int)Cbattle.eAttackShape.shoot] = 0;
		ret.critical[(int)Cbattle.eAttackShape.jet] = 0;
		ret.critical[(int)Cbattle.eAttackShape.page] = 0;
		ret.critical[(int)Cbattle.eAttackShape.user] = 0;
		ret.critical[(int)Cbattle.eAttackShape.counter] = 0;
		ret.critical[(int)Cbattle.eAttackShape.cutOff] = Clerp.LerpInt(master.throwCriticalMin, master.throwCriticalMax, growthRate);
		ret.criticalDeno = new int[(int)Cbattle.eAttackShape.num];
		ret.criticalDeno[(int)Cbattle.eAttackShape.normal] = master.criticalDeno;
		ret.criticalDeno[(int)Cbattle.eAttackShape.coop] = master.coopStrCriticalDeno;
		ret.criticalDeno[(int)Cbattle.eAttackShape.maximizecannon] = 0;
		ret.criticalDeno[(int)Cbattle.eAttackShape.boundcannon] = 0;
		ret.criticalDeno[(int)Cbattle.eAttackShape.rapid] = 0;
		ret.criticalDeno[(int)Cbattle.eAttackShape.shoot] = 0;
		ret.criticalDeno[(int)Cbattle.eAttackShape.jet] = 0;
		ret.criticalDeno[(int)Cbattle.eAttackShape.page] = 0;
		ret.criticalDeno[(int)Cbattle.eAttackShape.user] = 0;
		ret.criticalDeno[(int)Cbattle.eAttackShape.counter] = 0;
		ret.criticalDeno[(int)Cbattle.eAttackShape.cutOff] = master.throwCriticalDeno;

		//アビリティ処理
		List<int> abiList = new List<int>();
		// An index i is taken only when initAbilityFlag has an entry for it and that entry is
		// true, unless lv is -1, in which case every master ability is taken.
		for (i = 0; i < master.abilityId.Length; i++) {
			if (lv != -1) {
				if (i < master.initAbilityFlag.Length && master.initAbilityFlag[i] == true) {
					abiList.Add((int)master.abilityId[i]);
				}
			} else {
				abiList.Add((int)master.abilityId[i]);
			}
		}

		ret.abilityID = abiList.ToArray();

		return ret;
	}

	/// <summary>
	/// Builds a param without reading master data. It sets godID, hp 1000 and radius 50, and
	/// zero-filled arrays sized so that indexing by eAttackShape, six element slots or eight
	/// ability slots stays in range. Every other field keeps its default.
	/// </summary>
	public static CgodParam CreateGodDummyParam(long godId, int lv) {
		CgodParam ret = new CgodParam();
		ret.godID = (int)godId;
		ret.hp = 1000;
		ret.element = new int[6];
		ret.str = new int[(int)Cbattle.eAttackShape.num];
		ret.critical = new int[(int)Cbattle.eAttackShape.num];
		ret.criticalDeno = new int[(int)Cbattle.eAttackShape.num];
		ret.abilityID = new int[8];
		ret.radius = 50f;   //とりあえず初期値で戦わせれるように入れとく
		return ret;
	}
	//--------------------------------

	public static void UpdateGodBoxParam(elrinex.entity.GodData data) {
		// Finds the boxed param by the server's instance id and updates it in place. If the box
		// has no such entry, UpdateGodParam returns null and nothing changes.
		CgodParam gp = CgodBox.Instance.GetParam(data.id);
		UpdateGodParam(ref gp, data);
	}

	/// <summary>
	/// Refreshes an existing param from server GodData. Master-fixed fields are rewritten only when
	/// the god type changed, and stats are recomputed from the server level. Gems, over, virtue,
	/// favorite and abilities come from data. param is changed in place and returned; a null param
	/// or data returns null.
	/// </summary>
	public static CgodParam UpdateGodParam(ref CgodParam param, elrinex.entity.GodData data) {
		int i;
		float growthRate = 0.0f;

		if (param == null || data == null) {
			return null;
		}

		// A changed godId means the param now stands for a different god, so names, resources, gem
		// slots and mp must be reloaded from that god's master row.
		bool isNewGod = false;
		if (param.godID != data.godId) {
			param.godID = (int)data.godId;
			isNewGod = true;
		}


		elrinex.entity.GodMasterData master = GetMasterGod(param.godID);

		if (isNewGod == true) {
			param.name = master.name;
			param.kana = master.kana;
			param.elementID = (int)master.elementId;
			param.godRarityID = (int)master.rarityId;
			param.energy = master.gauge;
			param.gemSlot = master.slot;
			param.gemID = new int[param.gemSlot];
			param.reflect = (master.moveType == 0) ? false : true;
			param.skillID = (int)master.skillId;
			param.res_icon = (int)master.iconResourceId;
			param.res_game = (int)master.gameResourceId;
			param.res_status = (int)master.menuResourceId;
			param.res_skill = (int)master.skillResourceId;
			param.chargeCharaID = (int)master.chargeStudentId;
			param.radius = 50f; //マスターから読まず直に決めちゃう
																						 //スキルマスターからMP計算
			elrinex.entity.SkillMasterData m = Cserver.GetMasterSkill(master.skillId);
			param.mp = (m != null) ? (int)m.turnNum : 0;
		}

		elrinex.entity.RarityMasterData mRarity = Cserver.GetMasterRarity(master.rarityId);
		// The level row is found from the server level and the rarity's starNum. growthRate
		// follows the same per-mille scaling and clamp to 0 as CreateGodParam.
		elrinex.entity.GodLevelMasterData mLevel = Cserver.GetMasterGodLevelLevel(data.level, mRarity.starNum);

		param.lv = data.level;
		param.exp = (uint)data.exp;
		if (mLevel != null) {
			growthRate = (float)mLevel.growthRate / 1000f;
		}

		if (growthRate < 0) {
			growthRate = 0;
		}
		param.growthRate = growthRate;

		param.throwSpeed = Clerp.LerpInt(master.speedMin, master.speedMax, growthRate);
		param.hp = Clerp.LerpInt(master.hpMin, master.hpMax, growthRate);
		param.durable = Clerp.LerpInt(master.durableMin, master.durableMax, growthRate);
		// The loop bound is data.elementStr.Length, but values are read from the master arrays and
		// written into the existing param.element. All of these must hold at least that many
		// entries.
		for (i = 0; i < data.elementStr.Length; i++) {
			param.element[i] = Clerp.LerpInt(master.elementStrMin[i], master.elementStrMax[i], growthRate);
		}
		// str and critical are written into existing arrays, not reallocated, so param must come
		// from a builder that sized them. criticalDeno is not touched here.
		param.str[(int)Cbattle.eAttackShape.normal] = Clerp.LerpInt(master.strMin, master.strMax, growthRate);
		param.str[(int)Cbattle.eAttackShape.coop] = Clerp.LerpInt(master.coopStrMin, master.coopStrMax, growthRate);
		param.str[(int)Cbattle.eAttackShape.maximizecannon] = 0;
		param.str[(int)Cbattle.eAttackShape.boundcannon] = 0;
		param.str[(int)Cbattle.eAttackShape.rapid] = 0;
		param.str[(int)Cbattle.eAttackShape.shoot] = 0;
		param.str[(int)Cbattle.eAttackShape.jet] = 0;
		param.str[(int)Cbattle.eAttackShape.page] = 0;
		param.str[(int)Cbattle.eAttackShape.user] = Clerp.LerpInt(master.skillStrMin, master.skillStrMax, growthRate);
		param.str[(int)Cbattle.eAttackShape.counter] = Clerp.LerpInt(master.turnStrMin, master.turnStrMax, growthRate);
		param.str[(int)Cbattle.eAttackShape.cutOff] = Clerp.LerpInt(master.throwStrMin, master.throwStrMax, growthRate);
		param.def = Clerp.LerpInt(master.defMin, master.defMax, growthRate);
		param.critical[(int)Cbattle.eAttackShape.normal] = Clerp.LerpInt(master.criticalMin, master.criticalMax, growthRate);
		param.critical[(int)Cbattle.eAttackShape.coop] = Clerp.LerpInt(master.coopStrCriticalMin, master.coopStrCriticalMax, growthRate);
		param.critical[(int)Cbattle.eAttackShape.maximizecannon] = 0;
		param.critical[(int)Cbattle.eAttackShape.boundcannon] = 0;
		param.critical[(int)Cbattle.eAttackShape.rapid] = 0;
		param.critical[(int)Cbattle.eAttackShape.shoot] = 0;
		param.critical[(int)Cbattle.eAttackShape.jet] = 0;
		param.critical[(int)Cbattle.eAttackShape.page] = 0;
		param.critical[(int)Cbattle.eAttackShape.user] = 0;
		param.critical[(int)Cbattle.eAttackShape.counter] = 0;
		param.critical[(int)Cbattle.eAttackShape.cutOff] = Clerp.LerpInt(master.throwCriticalMin, master.throwCriticalMax, growthRate);

		//セットされているエンブレムの設定
		param.gemSlot = master.slot;
		// gemID is reallocated from master.slot on every call. Extra server slot ids are dropped
		// and missing ones leave 0; for example, 3 slots and slotId {5} give {5, 0, 0}.
		param.gemID = new int[param.gemSlot];
		for (i = 0; i < param.gemID.Length; i++) {
			if (i < data.slotId.Length) {
				param.gemID[i] = (int)data.slotId[i];
			}
		}

		// over, virtue and favorite come straight from the server, whereas CreateGodParam derives
		// over from the level.
		param.over = data.over;
		param.virtue = data.virtue;
		param.favo = data.favoriteFlag;

		//アビリティ処理
		List<int> abiList = new List<int>();
		// Only the abilities that the server flags as unlocked are included.
		for (i = 0; i < master.abilityId.Length; i++) {
			// Indexes past the end of data.abilityFlag are skipped, so a shorter flag array leaves
			// the later master abilities out.
			if (i < data.abilityFlag.Length && data.abilityFlag[i] == true) {
				abiList.Add((int)master.abilityId[i]);
			}
		}

		//該当エンブレムの読み込み
		for (i = 0; i < param.gemID.Length; i++) {
			// Orb abilities are appended after the god's own, one for each gem whose orb master
			// row exists.
			elrinex.entity.OrbMasterData mo = Cserver.GetMasterOrb(param.gemID[i]);
			if (mo != null) {
				abiList.Add((int)mo.abilityId);
			}
		}

		param.abilityID = abiList.ToArray();

		return param;
	}

	public static void UpdateCostumeParam(elrinex.entity.CostumeData data) {
		// Rewrites costumeID and haveType on the boxed costume found by instance id. Null data or
		// an id not in the box does nothing.
		if (data != null) {
			CcostumeParam param = CcostumeBox.Instance.GetParam(data.id);
			if (param == null) {
				return;
			}
			param.costumeID = (int)data.costumeId;
			param.haveType = data.haveType;
		}
	}

	public static void UpdateGiftParam(elrinex.entity.GiftData data) {
		// Sets the held count on the gift found by giftId. Null data or a gift not in the box does
		// nothing.
		if (data != null) {
			CgiftParam param = CgiftBox.Instance.GetParam(data.giftId);
			if (param == null) {
				return;
			}
			param.count = data.quantity;
		}
	}

	public static void UpdateEnemyParam(elrinex.entity.EnemyData data) {
		// Updates the enemy found by enemyId. When it is absent, one is created at level 1 and
		// added under enemyId; if CreateEnemyParam returns null, nothing is stored.
		if (data != null) {
			CenemyParam cp = CenemyBox.Instance.GetParam(data.enemyId);
			if (cp != null) {
				cp.uniqueID = data.id;
				cp.recordLength = data.recordLength;
				// recordLength keeps the larger of the stored record and this run's length.
				// Example: a record of 120 with length 150 gives 150, while length 90 keeps 120.
				if (cp.recordLength < data.length) {
					cp.recordLength = (int)data.length;
				}
				cp.downCount = data.downCount;
				cp.dictionaryFlag = data.dictionaryFlag;
			} else {
				cp = CreateEnemyParam(data.enemyId, 1);
				if (cp != null) {
					cp.uniqueID = data.id;
					cp.recordLength = data.recordLength;
					if (cp.recordLength < data.length) {
						cp.recordLength = (int)data.length;
					}

					cp.downCount = data.downCount;
					cp.dictionaryFlag = data.dictionaryFlag;

					CenemyBox.Instance.AddParam(cp, data.enemyId);
				}
			}
		}
	}

	//それぞれのデータをサーバからとってきたものに書き換え
	private static void UpdateUserData(elrinex.entity.UserStatusData data) {
		// Copies the server status fields onto the shared CuserData from CuserStatus, casting exp
		// and currency to uint. Null data leaves the user data unchanged.
		if (data != null) {
			CuserData ud = CuserStatus.GetUserData();
			ud.rank = data.rank;
			ud.maxAp = data.maxAp;
			ud.currentAp = data.currentAp;
			ud.exp = (uint)data.exp;
			ud.titleId = data.titleId;
			ud.payDia = data.chargedGem;
			ud.freeDia = data.freeGem;
			ud.bonusDia = data.bonusGem;
			ud.money = (uint)data.ingameCurrency;
			ud.maxFriendCount = data.maxFriendCount;
			ud.receivedFriend = data.receivedFriend;
			ud.friendPoint = data.friendPoint;
			ud.progress = data.progress;
			ud.tutorialVer = data.tutorialVer;
			ud.mainDeck = data.mainDeck;
			ud.tutorialFinishFlag = data.tutorialFinishFlag;
			ud.message = data.message;
			ud.friendCount = data.friendCount;
			ud.orbCount = data.orbCount;
			ud.maxOrbCount = data.maxOrbCount;
			ud.multiMessage = data.multiMessage;
		}
	}

	/// <summary>
	/// The list updaters below follow the same pattern. An owned entry is refreshed; an unknown one
	/// is created and registered when addFlg is true; otherwise a warning naming the id is logged.
	/// Characters are keyed by instance id.
	/// </summary>
	private static void UpdateCharaData(List<elrinex.entity.StudentData> data, bool addFlg = false) {
		if (data != null) {
			elrinex.entity.StudentData d = null;
			for (int i = 0; i < data.Count; i++) {
				d = data[i];
				CcharaParam p = CcharaBox.Instance.GetParam(d.id);
				if (p != null) {
					UpdateCharaBoxParam(d);
				} else if (addFlg == true) {
					// The new param is built at the server level, registered under uniqueID, and
					// then passed to UpdateCharaBoxParam with the same server data.
					p = CreateCharaParam(d.studentId, d.level, 0);
					p.uniqueID = d.id;
					CcharaBox.Instance.AddParam(p, p.uniqueID);
					UpdateCharaBoxParam(d);
				} else {
					Debug.LogWarning("ID" + d.id + "は所持していません");
				}
			}
		}
	}

	private static void UpdateGodData(List<GodData> data, bool addFlg = false) {
		if (data != null) {
			GodData d = null;
			for (int i = 0; i < data.Count; i++) {
				d = data[i];
				CgodParam p = CgodBox.Instance.GetParam(d.id);
				if (p != null) {
					Cserver.UpdateGodBoxParam(d);
				} else if (addFlg == true) {
					// A new god is built from master data at the server level and added under
					// d.id. Only then is it refreshed by UpdateGodBoxParam, which finds it by that
					// id and applies the server's abilities, gems, over and exp. Running the
					// refresh before the add would leave the new entry without them.
					p = Cserver.CreateGodParam(d.godId, d.level);
					p.uniqueID = d.id;
					CgodBox.Instance.AddParam(p, p.uniqueID);
					UpdateGodBoxParam(d);
				} else {
					Debug.LogWarning("ID" + d.id + "は所持していません");
				}
			}
			// The god box is re-sorted by id, ascending, after every call with a non-null list,
			// even an empty one.
			CgodBox.Instance.Sort((int)CgodBox.eSort.id, eSortOrder.ascending);
		}
	}

	private static void UpdateItemData(List<elrinex.entity.ItemData> data, bool addFlg = false) {
		if (data != null) {
			elrinex.entity.ItemData d = null;
			DateTime now = DateTime.Now;
			for (int i = 0; i < data.Count; i++) {
				// now is read again for each entry, so endTime is that moment plus remainTime
				// seconds. Example: a remainTime of 3600 gives one hour after the item was
				// processed.
				now = DateTime.Now;
				d = data[i];
				// Items are looked up and stored by itemId, not by the server instance id d.id.
				CitemParam p = CitemBox.Instance.GetParam(d.itemId);
				if (p != null) {
					p.count = d.quantity;
					p.itemID = (int)d.itemId;
					p.endTime = now.AddSeconds(d.remainTime);
				} else if (addFlg == true) {
					p = new CitemParam();
					p.uniqueID = d.id;
					p.itemID = (int)d.itemId;
					p.count = d.quantity;
					p.endTime = now.AddSeconds(d.remainTime);
					CitemBox.Instance.AddParam(p, p.itemID);
				} else {
					Debug.LogWarning("ID" + d.id + "は所持していません");
				}
			}
		}
	}

	private static void UpdateCostumeData(List<elrinex.entity.CostumeData> data, bool addFlg = false) {
		if (data != null) {
			elrinex.entity.CostumeData d = null;
			for (int i = 0; i < data.Count; i++) {
				d = data[i];
				CcostumeParam p = CcostumeBox.Instance.GetParam(d.id);
				if (p != null) {
					UpdateCostumeParam(d);
				} else if (addFlg == true) {
					// Costumes are keyed by instance id. A new one is created from costumeId,
					// registered, and then UpdateCostumeParam copies costumeId and haveType into
					// it, since that update finds it in the box by the same id.
					p = CreateCostumeParam(d.costumeId);
					p.uniqueID = d.id;
					CcostumeBox.Instance.AddParam(p, p.uniqueID);
					UpdateCostumeParam(d);
				} else {
					Debug.LogWarning("ID" + d.id + "は所持していません");
				}
			}
		}
	}

	private static void UpdateGiftData(List<elrinex.entity.GiftData> data, bool addFlg = false) {
		if (data != null) {
			CgiftParam p = null;
			elrinex.entity.GiftData d = null;
			for (int i = 0; i < data.Count; i++) {
				d = data[i];
				// Gifts are keyed by giftId. A new gift gets uniqueID, count and giftID set
				// directly, without going through UpdateGiftParam.
				p = CgiftBox.Instance.GetParam(d.giftId);
				if (p != null) {
					UpdateGiftParam(d);
				} else if (addFlg == true) {
					p = new CgiftParam();
					p.uniqueID = d.id;
					p.count = d.quantity;
					p.giftID = (int)d.giftId;
					CgiftBox.Instance.AddParam(p, p.giftID);
				} else {
					Debug.LogWarning("ID" + d.id + "は所持していません");
				}
			}
		}
	}

	private static void UpdateOrbData(List<elrinex.entity.OrbData> data, bool addFlg = false) {
		if (data != null) {
			CorbParam p = null;
			elrinex.entity.OrbData d = null;
			for (int i = 0; i < data.Count; i++) {
				d = data[i];
				// Orbs are keyed by instance id, and an existing entry only has its orbID
				// rewritten.
				p = CorbBox.Instance.GetParam(d.id);
				if (p != null) {
					p.orbID = d.orbId;
				} else if (addFlg == true) {
					p = new CorbParam();
					p.uniqueID = d.id;
					p.orbID = (int)d.orbId;
					CorbBox.Instance.AddParam(p, p.uniqueID);
				} else {
					Debug.LogWarning("ID" + d.id + "は所持していません");
				}
			}
		}
	}

	private static void UpdateTitleData(List<elrinex.entity.TitleData> data, bool addFlg = false) {
		if (data != null) {
			elrinex.entity.TitleData p = null;
			elrinex.entity.TitleData d = null;
			for (int i = 0; i < data.Count; i++) {
				d = data[i];
				// Titles are kept in the generic CbaseParam store keyed by titleId. An existing
				// entry takes only haveType; a new one is stored as d.
				if (CbaseParam<elrinex.entity.TitleData>.IsParam(d.titleId) == true) {
					p = CbaseParam<elrinex.entity.TitleData>.GetParam(d.titleId);
					p.haveType = d.haveType;
				} else if (addFlg == true) {
					CbaseParam<elrinex.entity.TitleData>.AddParam(d.titleId, d);
				} else {
					Debug.LogWarning("ID" + d.id + "は所持していません");
				}
			}
		}
	}

	private static void UpdateScenarioData(List<elrinex.entity.ScenarioData> data, bool addFlg = false) {
		if (data != null) {
			elrinex.entity.ScenarioDetailData p = null;
			elrinex.entity.ScenarioData e = null;
			elrinex.entity.ScenarioDetailData d = null;
			for (int i = 0; i < data.Count; i++) {
				e = data[i];
				// Each scenario carries detail rows, and each row is matched by scenarioDetailId.
				// A row already stored takes the play flag, select data and state from the server.
				for (int j = 0; j < e.detailData.Count; j++) {
					d = e.detailData[j];
					if (CbaseParam<elrinex.entity.ScenarioDetailData>.IsParam(d.scenarioDetailId) == true) {
						p = CbaseParam<elrinex.entity.ScenarioDetailData>.GetParam(d.scenarioDetailId);
						p.playPossibleFlag = d.playPossibleFlag;
						p.selectData = d.selectData;
						p.state = d.state;
						p.scenarioDetailId = d.scenarioDetailId;
					} else if (addFlg == true) {
						CbaseParam<elrinex.entity.ScenarioDetailData>.AddParam(d.scenarioDetailId, d);
					} else {
						Debug.LogWarning("ID" + d.id + "は所持していません");
					}
				}
			}
		}
	}

	private static void UpdateGateData(elrinex.entity.GateData gate) {
		// Unlike the list updaters, there is no IsParam check or add path here, so an entry for
		// gateId must already be stored.
		elrinex.entity.GateData param = CbaseParam<GateData>.GetParam(gate.gateId);
		param.id = gate.id;
		param.initFlag = gate.initFlag;
		param.missionFlag = gate.missionFlag;
		param.newFlag = gate.newFlag;
	}

	private static void SetPlayerToResponse(elrinex.response.PlayerResponse response) {
		// Fills CuserData from the player response, then stores the friend point values in
		// CmenuStatus statics.
		CuserData ud = CuserStatus.GetUserData();
		ud.userID = response.userId;
		ud.name = response.playerName;
		ud.rank = response.rank;
		ud.maxAp = response.maxAp;
		ud.currentAp = response.currentAp;
		ud.exp = (uint)response.exp;
		ud.titleId = response.titleId;
		ud.payDia = response.chargedGem;
		ud.freeDia = response.freeGem;
		ud.bonusDia = response.bonusGem;
		ud.money = (uint)response.ingameCurrency;
		ud.friendCount = response.friendCount;
		ud.maxFriendCount = response.maxFriendCount;
		ud.receivedFriend = response.receivedFriend;
		// Each date string is parsed with LorvariaHttp.GetJapanDateTime only when it is non-empty.
		// A null or empty string maps to DateTime.MinValue.
		if (!(string.IsNullOrEmpty(response.birthday) == true)) {
			ud.birth = LorvariaHttp.GetJapanDateTime(response.birthday);
		} else {
			ud.birth = DateTime.MinValue;
		}
		if (!(string.IsNullOrEmpty(response.registDatetime) == true)) {
			ud.registDatetime = LorvariaHttp.GetJapanDateTime(response.registDatetime);
		} else {
			ud.registDatetime = DateTime.MinValue;
		}
		if (!(string.IsNullOrEmpty(response.lastLoginDatetime) == true)) {
			ud.lastLoginDatetime = LorvariaHttp.GetJapanDateTime(response.lastLoginDatetime);
		} else {
			ud.lastLoginDatetime = DateTime.MinValue;
		}
		if (!(string.IsNullOrEmpty(response.lastConsumeAp) == true)) {
			ud.lastConsumeAp = LorvariaHttp.GetJapanDateTime(response.lastConsumeAp);
		} else {
			ud.lastConsumeAp = DateTime.MinValue;
		}

		ud.inheritCode = response.inheritCode;
		ud.inheritPassword = response.inheritPassword;
		ud.friendCode = response.friendCode;
		ud.authority = response.authority;
		ud.pushSend = response.pushSend;
		ud.friendPoint = response.friendPoint;
		ud.progress = response.progress;
		ud.tutorialVer = response.tutorialVer;
		ud.mainDeck = response.mainDeck;
		ud.tutorialFinishFlag = response.tutorialFinishFlag;
		ud.message = response.message;
		ud.multiMessage = response.multiMessage;
		ud.continueGemCount = response.continueGemCount;
		ud.maxIngameCurrency = response.maxIngameCurrency;
		CmenuStatus.friendFriendPt = response.friendUserFriendPoint;
		CmenuStatus.normalFriendPt = response.normalUserFriendPoint;
		CmenuStatus.npcFriendPt = response.npcFriendPoint;
		CmenuStatus.itemNpcFriendPt = response.useItemNpcFriendPoint;
	}
	//--------------------------------

	//マスターデータを持っている全神霊を所持の状態にする
	public static void GodFullOpen() {
		// Adds a param for every master god except id 0 that CgodBox does not report as held,
		// where CheckGod returns 0. Each one is built from exp 0, so its level is whatever
		// GetGodLevel gives for 0 exp, and it is added under key 0.
		List<GodMasterData> gl = GetMasterGodAll();
		bool have = false;
		for (int i = 0; i < gl.Count; i++) {
			if (gl[i].id != 0) {        //魔王の書を除く
				have = (CgodBox.Instance.CheckGod((int)gl[i].id) != 0) ? true : false;
				if (have == false) {
					CgodParam gp = Cserver.CreateGodParam((int)gl[i].id, 0u);
					CgodBox.Instance.AddParam(gp, 0);
				}
			}
		}
	}

	//ゴッド用並び順
	private static int abiCompare(long abiIdA, long abiIdB) {
		// Orders abilities. A missing master row sorts after a present one, and A missing returns
		// 1 even when B is missing too; otherwise abilities sort by type, then by value2. Example:
		// types 2 and 3 give -1, and equal types with value2 50 and 30 give 20, placing A after B.
		AbilityMasterData abiA = Cserver.GetMasterAbility(abiIdA);
		AbilityMasterData abiB = Cserver.GetMasterAbility(abiIdB);
		if (abiA == null) {
			return 1;
		}
		if (abiB == null) {
			return -1;
		}

		int val = 0;
		val = abiA.type - abiB.type;  //パラメータ
		if (val != 0) {
			return val;
		}
		val = abiA.value2 - abiB.value2;  //数値
		return val;
	}

	private static readonly string cINDEX_FILE_NAME = "MasterVersion.ssmv";
	private static readonly string cMASTER_EXT = ".ssm";

	/// <summary>
	/// The request kinds run from 0 without gaps, so num equals the number of members declared
	/// before it. non = -1 falls outside 0..num-1.
	/// </summary>
	public enum eRequestType {
		masterDataIndex,
		masterData,
		setPlayerInfo,
		getPlayerInfo,
		godList,
		charaList,
		charaProfile,
		deckList,
		setDeck,
		setDeckName,
		enemyList,
		areaList,
		itemList,
		useItem,
		getItemQuantity,
		getUrl,
		costumeList,
		setDeckMain,
		areaStart,
		areaHelpList,
		presentList,
		presentReceive,
		areaResult,
		areaContinue,
		frinedList,
		friendOfferList,
		friendOffer,
		friendAccept,
		friendDelete,
		FriendSearch,
		friendFavorite,
		getPlayerStamina,
		setCostume,
		scenarioList,
		scenarioRead,
		giftCostume,
		titleList,
		setTitle,
		godCompStrengthen,
		godCompOver,
		godCompEvolve,
		godCompAbility,
		godCompVirtue,
		shopList,
		shopBuy,
		newSession,
		charaFavorite,
		gachaList,
		gachaBuy,
		gachaDatail,
		godOrbList,
		godSetOrb,
		giftList,
		setPlayerMessage,
		homeBannerList,
		areaBannerList,
		homeInfo,
		roomCreate,
		roomLeave,
		roomChangeState,
		roomJoin,
		setPlayerProgress,
		areaStartMH,
		areaStartMG,
		areaResultMH,
		arearesultMG,
		AreaContinueM,
		areaTop,
		godOrbSell,
		optionInfo,
		setOption,
		roomDeck,
		areaPossible,
		homeTelopList,
		godFavorite,
		areaRestartS,
		areaRestartM,
		homeBgList,
		homeBgListNoSession,
		godCompTop,
		setPlayerMultiMessage,
		shopBannerList,
		purchaseList,
		purchaseAndroid,
		purchaseIOS,
		workList,
		workStart,
		workReceive,
		gachaReset,
		areaSchedule,
		purchaseHistoryList,
		StudentReactionTimes,
		roomTop,
		getMaintenanceMessage,
		getHostUrl,
		initialize,
		publicUserId,
		updateDeviceChangePassword,
		confirmDeviceChange,
		executeDeviceChange,
		snsRegister,
		checkVersion,
		maintenanceEndCheck,
		eventList,
		eventDetail,
		eventRewardList,
		eventRankingList,
		checkMasterData,
		eventUserDetail,
		battleItemList,
		num,
		non = -1,
	}

	/// <summary>
	/// num counts the table kinds declared before it, since they run from 0 without gaps.
	/// </summary>
	public enum eMasterDataType {
		ability,
		area,
		battleItemBox,
		battleItem,
		enemy,
		gate,
		gimmick,
		god,
		item,
		mission,
		parts,
		scenarioDetail,
		scenario,
		scenarioSelect,
		chara,
		charaProfile,
		charaProfileText,
		wave,
		areaCampaign,
		areaCondition,
		attack,
		costume,
		errorCode,
		giftEffect,
		gift,
		godLevel,
		title,
		levelup,
		orb,
		playerRank,
		rarity,
		stateChange,
		skill,
		charaLevel,
		charaTrust,
		virtue,
		url,
		extend,
		element,
		godOver,
		shop,
		areaBanner,
		banner,
		loginMain,
		loginDetail,
		text,
		kind,
		fixedChat,
		reaction,
		areaTop,
		option,
		telopContent,
		telopDisplay,
		bg,
		godType,
		tipsInfo,
		tipsSet,
		shopBanner,
		preBattleItem,
		work,
		areaSchedule,
		battleConfig,
		evtCalcPoint,
		evtDisplayDetail,
		evtEffect,
		evtGate,
		eventt,
		evtParts,
		evtPointReward,
		evtRankingReward,
		evtSonarWave,
		num
	}

	/// <summary>
	/// The entries line up one-for-one and in order with eMasterDataType, so an
	/// (int)eMasterDataType value indexes its name. Some names differ from their members, such as
	/// chara with "studentData" and preBattleItem with "battleData". Adding a member to one means
	/// adding an entry at the same position in the other.
	/// </summary>
	private static readonly string[] _masterNameList = new string[]
	{
		"abilityData",
		"areaData",
		"battleItemBoxData",
		"battleItemData",
		"enemyData",
		"gateData",
		"gimmickData",
		"godData",
		"itemData",
		"missionData",
		"partsData",
		"scenarioDetailData",
		"scenarioData",
		"scenarioSelectData",
		"studentData",
		"studentProfileData",
		"studentProfileTextData",
		"waveData",
		"areaCampaignData",
		"areaConditionData",
		"attackData",
		"costumeData",
		"errorCodeData",
		"giftEffectData",
		"giftData",
		"godLevelData",
		"titleData",
		"levelupData",
		"orbData",
		"playerRankData",
		"rarityData",
		"stateChangeData",
		"skillData",
		"studentLevelData",
		"studentTrustData",
		"virtueData",
		"urlData",
		"extendData",
		"elementData",
		"godOverData",
		"shopData",
		"areaBannerData",
		"bannerData",
		"loginMainData",
		"loginDetailData",
		"textData",
		"kindData",
		"fixedChatData",
		"reactionData",
		"areaTopData",
		"optionData",
		"telopContentData",
		"telopDisplayData",
		"bgData",
		"godTypeData",
		"tipsInfoData",
		"tipsSetData",
		"shopBannerData",
		"battleData",
		"workData",
		"areaScheduleData",
		"battleConfigData",
		"evtCalcPointData",
		"evtDisplayDetailData",
		"evtEffectData",
		"evtGateData",
		"eventData",
		"evtPartsData",
		"evtPointRewardData",
		"evtRankingRewardData",
		"evtSonarWaveData"
	};

	private static string _url = "/asset/AssetBundle/v561/Android";

	/// <summary>
	/// The values are explicit and not contiguous, so casting an arbitrary integer can produce a
	/// value that is not a named member.
	/// </summary>
	public enum eScenarioMasterType {
		MainScenario = 1,
		CharaScenario = 2,
		EventScenario = 6,
		Tutorial = 99,
	}

	public enum eMultiState {
		play_before = 0,        //プレイ前
		play_now = 1,           //プレイ中
		continue_wait = 2,      //コンティニュー待ち
		play_end = 3,           //終了
	}

	/// <summary>
	/// The values start at 1, so default(eIkesuFinishType), which is 0, is not a named member.
	/// </summary>
	public enum eIkesuFinishType {
		clear = 1,
		failure = 2,
	}

	/// <summary>
	/// Type of background object
	/// </summary>
	public enum eBgType {
		/// <summary>
		/// non = 0 is also the value of an unset eBgType.
		/// </summary>
		non = 0,
		title = 1,
		ikesu = 2,
		gameResult = 3,
		home = 4,
		room = 5,
		menu = 6,
		story = 7,
		charaStory = 8,
		training = 9,
		gacha = 10,
		shop = 11,
		eventstory = 12
	}
}
