/*
 * Holds the state of one game run in static fields shared across scenes: area and gate IDs, the
 * selected deck, the item lists and mission values, achievement counters, result flags packed into
 * one int, and per-player multiplayer arrays. Initialize must run before the deck, can counts or
 * player arrays are used, because it creates them. A guard makes it run only once. The player
 * arrays have four slots, indexed by player slot, and the lookups search the owner IDs to map
 * between owner, slot and user.
 */
using UnityEngine;
using System.Collections.Generic;
using elrinex.response;

public class CgameStatus {
	public enum eAchievement {
		shot,
		support,
		bun,
		splash,
		skill,
		clap,
		item,
		gimmick,
		num,
	};

	/// <summary>
	/// Set by the first Initialize, which makes later calls return at once.
	/// </summary>
	private static bool _initialize = false;

	private static int _ikesuID;
	private static int _gateID;
	private static long[] _itemId;
	private static int[] _itemQuantity;
	/// <summary>
	/// Result bits packed into _flg. Each bool property below sets its own bit with OR and clears
	/// it with AND NOT, leaving the other bits unchanged.
	/// </summary>
	private enum eFlg {
		success		= 1<<0,
		retire		= 1<<1,
		boss		= 1<<2,
		resume		= 1<<3,
	};
	private static int _flg;
	private static int _clearTime;
	/// <summary>
	/// Initialize sizes this as 4 enemy types, by 6 HP slots, by 4 can types, with every count at
	/// 0.
	/// </summary>
	private static int[/*種類：宝箱や敵*/][/*体力*/][/*タイプ：金、銀など*/] _canCount;
	private static int _deckNo;
	private static Cdeck _deck;

	public static int ikesuID {
		get {return _ikesuID;}
		set {_ikesuID = value;}
	}
	public static int gateID {
		get {return _gateID;}
		set {_gateID = value;}
	}
	public static long[] itemID {
		get {return _itemId;}
		set {_itemId = value;}
	}
	public static int[] itemQuantity {
		get {return _itemQuantity;}
		set {_itemQuantity = value;}
	}
	public static int deckNo {
		get {return _deckNo;}
		set {_deckNo = value;}
	}
	/// <summary>
	/// Read-only. Slots are filled through SetDeck.
	/// </summary>
	public static Cdeck deck {
		get {return _deck;}
	}

	//ミッション
	private static int[] _mission;
	public static int[] mission {
		get {return _mission;}
		set {_mission = value;}
	}
	private static int _bunMaxStep;
	public static int bunMaxStep {
		get {return _bunMaxStep;}
		set {_bunMaxStep = value;}
	}
	public static int[] _achievement;
	public static int[] _shotAchievement;
	public static int[] _supportAchievement;
	public static int[] _skillAchievement;
	public static int[] _splashAchievement;
	public static Dictionary<int/*item resid*/, int/*number*/> _itemAchievement;
	public static Dictionary<int/*gimmick resid*/, int/*number*/> _gimmickAchievement;

	public static int[] achievement {
		get {return _achievement;}
		set {_achievement = value;}
	}
	public static int[] shotAchievement {
		get {return _shotAchievement;}
		set {_shotAchievement = value;}
	}
	public static int[] supportAchievement {
		get {return _supportAchievement;}
		set {_supportAchievement = value;}
	}
	public static int[] skillAchievement {
		get {return _skillAchievement;}
		set {_skillAchievement = value;}
	}
	public static int[] splashAchievement {
		get {return _splashAchievement;}
		set {_splashAchievement = value;}
	}
	public static Dictionary<int, int> itemAchievement {
		get {return _itemAchievement;}
		set {_itemAchievement = value;}
	}
	public static Dictionary<int, int> gimmickAchievement {
		get {return _gimmickAchievement;}
		set {_gimmickAchievement = value;}
	}

	
	
	/// <summary>
	/// Slot i gets cp[i] and gp[i], so both arrays need at least as many entries as the deck has
	/// units.
	/// </summary>
	public static void SetDeck(CcharaParam[] cp, CgodParam[] gp) {
		for(int i = 0; i < _deck.units.Length; i++) {
			SetDeck(i, cp[i], gp[i]);
		}
	}
	
	public static void SetDeck(int deckNo, CcharaParam cp, CgodParam gp) {
		_deck.units[deckNo].cp = cp;
		_deck.units[deckNo].gp = gp;
	}
	
	public static void ClearDeck() {
		for(int i = 0; i < _deck.units.Length; i++) {
			_deck.units[i].cp = null;
			_deck.units[i].gp = null;
		}
	}

	

	//マルチ
	private static long[] _userID;
	private static int[] _ownerID;
	private static int[] _playerNo;

	/// <summary>
	/// The setters copy values into the existing arrays instead of replacing them, so arrays read
	/// earlier stay current. A value shorter than four entries throws.
	/// </summary>
	public static long[] userID {
		get {return _userID;}
		set {for(int i = 0; i < _userID.Length; ++i) {_userID[i] = value[i];}}
	}
	public static int[] ownerID {
		get {return _ownerID;}
		set {for(int i = 0; i < _ownerID.Length; ++i) {_ownerID[i] = value[i];}}
	}
	public static int[] playerNo {
		get {return _playerNo;}
		set {for(int i = 0; i < _playerNo.Length; ++i) {_playerNo[i] = value[i];}}
	}

	//ゲート
	private static bool _gateInitFlag;
	public static bool gateInitFlag {
		get {return _gateInitFlag;}
		set {_gateInitFlag = value;}
	}
	private static bool[] _gateMissionFlag;
	public static bool[] gateMissionFlag {
		get {return _gateMissionFlag;}
		set {_gateMissionFlag = value;}
	}
	
	//一時
	private static AreaResponse _response;
	public static AreaResponse response {
		get {return _response;}
		set {_response = value;}
	}

	private static long _roomID;
	public static long roomID {
		get {return _roomID;}
		set {_roomID = value;}
	}

	public static bool success {
		get {return (_flg & (int)eFlg.success) != 0;}
		set {
			if(value) {
				_flg = _flg | (int)eFlg.success;
			} else {
				_flg = _flg & ~(int)eFlg.success;
			}
		}
	}
	public static bool retire {
		get {return (_flg & (int)eFlg.retire) != 0;}
		set {
			if(value) {
				_flg = _flg | (int)eFlg.retire;
			} else {
				_flg = _flg & ~(int)eFlg.retire;
			}
		}
	}

	public static bool boss {
		get {return (_flg & (int)eFlg.boss) != 0;}
		set {
			if(value) {
				_flg = _flg | (int)eFlg.boss;
			} else {
				_flg = _flg & ~(int)eFlg.boss;
			}
		}
	}
	public static bool resume {
		get {return (_flg & (int)eFlg.resume) != 0;}
		set {
			if(value) {
				_flg = _flg | (int)eFlg.resume;
			} else {
				_flg = _flg & ~(int)eFlg.resume;
			}
		}
	}

	public static int clearTime {
		get {return _clearTime;}
		set {_clearTime = value;}
	}

	private static long _bossEnemyID;
	public static long bossEnemyID {
		get {return _bossEnemyID;}
		set {_bossEnemyID = value;}
	}

	private static int _bossEnemyLv;
	public static int bossEnemyLv {
		get {return _bossEnemyLv;}
		set {_bossEnemyLv = value;}
	}
	
	
	
	
	
	
	
	
	/// <summary>
	/// Later calls do not reset anything, so the values of an earlier run stay in place.
	/// </summary>
	public static void Initialize() {
		if(_initialize) {
			return;
		}
		_initialize = true;

		_gateID = 1;
		_ikesuID = 1;
		_clearTime = 0;
		_deckNo = 0;
		_deck = new Cdeck();
		
		_canCount = new int[4][][];
		for(int i = 0; i < _canCount.Length; i++) {		//eEnemyType
			_canCount[i] = new int[6][];
			for(int j = 0; j < _canCount[i].Length; j++) {		//hpNo
				_canCount[i][j] = new int[4];
				
				for(int k = 0; k < _canCount[i][j].Length; k++) {		//eCan
					_canCount[i][j][k] = 0;
				}
			}
		}

		_userID = new long[4];
		_ownerID = new int[4];
		_playerNo = new int[4];
		
		_mission = new int[26];

		_achievement = new int[(int)eAchievement.num];
		_shotAchievement = new int[4];
		_supportAchievement = new int[4];
		_skillAchievement = new int[4];
		_splashAchievement = new int[4];
		_itemAchievement = new Dictionary<int, int>();
		_gimmickAchievement = new Dictionary<int, int>();
	}

	
	public static void SetCanCount(eEnemyType enemyType, int hpNo, eCan canID, int count) {
		_canCount[(int)enemyType][hpNo][(int)canID] = count;
	}
	
	public static int GetCanCount(eEnemyType enemyType, int hpNo, eCan canID) {
		return _canCount[(int)enemyType][hpNo][(int)canID];
	}






	public static void SetUserID(int pno, long userID) {
		_userID[pno] = userID;
	}
	/// <summary>
	/// Finds the first slot whose owner ID matches and returns that slot's user ID, or 0 when
	/// nothing matches. With _ownerID {3, 7, 0, 0}, owner 7 returns _userID[1].
	/// </summary>
	public static long GetUserID(int ownerID) {
		int userIndex;
		long userID = 0;
		for(userIndex = 0; userIndex < _ownerID.Length; ++userIndex) {
			if(ownerID == _ownerID[userIndex]) {
				userID = _userID[userIndex];
				break;
			}
		}
		return userID;
	}

	/// <summary>
	/// Returns 0 if the arrays were never created or the index is outside 0 to 3.
	/// </summary>
	public static long GetUserIDAtIndex(int index) {
		if (_userID == null || index < 0 || index >= _userID.Length) {
			return 0;
		}
		return _userID[index];
	}
	
	public static void SetOwnerID(int pno, int ownerID) {
		_ownerID[pno] = ownerID;
	}
	public static int GetOwnerID(int pno) {
		return _ownerID[pno];
	}
	/// <summary>
	/// Returns -1 when nothing matches. Slots that were never set hold 0, so a search for 0 matches
	/// the first such slot.
	/// </summary>
	public static int GetOwnerIndex(int ownerID) {
		int userIndex;
		int index = -1;
		for(userIndex = 0; userIndex < _ownerID.Length; ++userIndex) {
			if(_ownerID[userIndex] == ownerID) {
				index = userIndex;
				break;
			}
		}
		return index;
	}

	public static void SetPlayerNo(int pno, int playerNo) {
		_playerNo[pno] = playerNo;
	}
	public static int GetPlayerNo(int pno) {
		return _playerNo[pno];
	}
}
