/*
 * Holds one static save record and moves it between disk and the menu and game status classes.
 * Load reads the record from the cache path, or starts a fresh one, and fills in any missing
 * object arrays. Save copies the current status into the record, then writes a version file and
 * the record. Resume copies the record back into the status classes. Load must run first, because
 * it sets the version and creates main and helper, which Save and Resume read without checks.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class CgameSaveData
{
	[Serializable]
	public class Cobject
	{
		public int objectID;

		public int masterID;

		public int level;

		public float[] pos;

		public int[] hp;

		public int mp;

		public int energy;

		public int durable;

		public int flg;

		public float scale;

		public int enemyType;

		public int debuffLevel;

		public int waveCount;

		public float[] place;

		public int[] moveTurn;

		public int moveType;

		public int placePosNo;

		public int placeTurn;

		public int revivalCount;

		public int revivalTurn;

		public int[] ban;

		public int[][] canCount;

		public int[] cost;

		public int[] wall;

		public int[] gturn;

		public int grade;

		public int iturn;

		/// <summary>
		/// Resets only objectID and place; every other field keeps its value.
		/// </summary>
		public void Clear()
		{
			objectID = -1;
			place = null;
		}
	}

	[Serializable]
	public class Chelper
	{
		public long ID;

		public string name;

		public int rank;

		public CcharaParam cp;

		public CgodParam gp;

		public bool friendd;

		public bool npc;
	}

	/// <summary>
	/// Save and Resume move only some of these fields; the rest are stored in the serialized record
	/// as they are.
	/// </summary>
	[Serializable]
	public class Cmain
	{
		public bool start;

		public int ikesuType;

		public int selectIkesuId;

		public int ikesuTopId;

		public bool multi;

		public bool host;

		public bool boss;

		public int ikesuID;

		public int gateID;

		public long[] itemID;

		public int[] itemCount;

		public long[] userID;

		public int[] ownerID;

		public int[] playerNo;

		public bool gateInitFlag;

		public bool[] gateMissionFlag;

		public int waveMax;

		public int waveCount;

		public int waveOrderMax;

		public int waveRefNo;

		public int waveNo;

		public int waveRet;

		public Cgame.Cwaves[] waves;

		public int commonHp;

		public int time;

		public int orderCount;

		public int orderObjectID;

		public int gameFlg;

		public int[] mission;

		public int[] achievement;

		public int[] shotAchievement;

		public int[] supportAchievement;

		public int[] skillAchievement;

		public int[] splashAchievement;

		public Dictionary<int, int> itemAchievement;

		public Dictionary<int, int> gimmickAchievement;

		public int[][][] canCount;

		public int escapeTurn;

		public int clapCount;

		public int pendulumStepMax;

		public int pendulumStepMax2;

		public int clappableRate;

		public int clapResultRate;

		public int battleItemTurn;

		public int[] battleItemRemainCount;

		public List<CdebuffManager.Cdebuff>[] debuff;

		public List<CbattleItemManager.CitemUse> itemUse;

		public int bgmNo;

		public float depth;

		public bool sonarSelect;

		public bool sonarItemUsed;

		public int sonarItemUseCount;

		public bool sonarSelectFixed;

		public int sonarSelectIndex;
	}

	[Serializable]
	public class Cdata
	{
		public elrinex.response.AreaResponse response;

		public Cmain main;

		public Cobject[] god;

		public Cobject[] enemy;

		public Cobject[] gimmick;

		public Cobject[] battleItem;

		public Cdeck deck;

		public Chelper helper;
	}

	/// <summary>
	/// Both files sit under ePath.cache, and Load reads the version file before this one.
	/// </summary>
	private static readonly string cSaveFileName = "SAVEGAME.DAT";

	private static readonly string cVersionFileName = "SAVEGAME.DATV";

	private static Cdata _data;

	/// <summary>
	/// Load sets this to 1. Save writes whatever it holds, so a Save before Load stores 0.
	/// </summary>
	private static int _version;

	public static Cdata data
	{
		get
		{
			return _data;
		}
		set
		{
			_data = value;
		}
	}

	public static void Initialize()
	{
	}

	public static void Resume()
	{
		// Mirrors Save. A record saved with no response sets CgameStatus.response to null.
		CgameStatus.response = _data.response;
		CmenuStatus.ikesuType = _data.main.ikesuType;
		CmenuStatus.selectIkesuId = _data.main.selectIkesuId;
		CmenuStatus.ikesuTopId = _data.main.ikesuTopId;
		CmenuStatus.multi = _data.main.multi;
		CmenuStatus.host = _data.main.host;
		CgameStatus.boss = _data.main.boss;
		CgameStatus.ikesuID = _data.main.ikesuID;
		CgameStatus.gateID = _data.main.gateID;
		CgameStatus.itemID = _data.main.itemID;
		CgameStatus.itemQuantity = _data.main.itemCount;
		CgameStatus.userID = _data.main.userID;
		CgameStatus.ownerID = _data.main.ownerID;
		CgameStatus.playerNo = _data.main.playerNo;
		CgameStatus.gateInitFlag = _data.main.gateInitFlag;
		CgameStatus.gateMissionFlag = _data.main.gateMissionFlag;
		CmenuStatus.SelectHelperId = _data.helper.ID;
		CmenuStatus.SelectHelperName = _data.helper.name;
		CmenuStatus.SelectHelperRank = _data.helper.rank;
		CmenuStatus.SelectHelperCp = _data.helper.cp;
		CmenuStatus.SelectHelperGp = _data.helper.gp;
		CmenuStatus.SelectHelperFriend = _data.helper.friendd;
		CmenuStatus.SelectHelperNpc = _data.helper.npc;
		// The saved units are read before the deck is cleared, since Save keeps the live deck
		// itself; clearing drops stale units above the saved count.
		Cunit[] units = _data.deck.units;
		CcharaParam[] cp = new CcharaParam[units.Length];
		CgodParam[] gp = new CgodParam[units.Length];
		for (int i = 0; i < units.Length; i++)
		{
			cp[i] = units[i].cp;
			gp[i] = units[i].gp;
		}
		CgameStatus.ClearDeck();
		for (int i = 0; i < units.Length; i++)
		{
			CgameStatus.SetDeck(i, cp[i], gp[i]);
		}
	}

	public static void Load()
	{
		// A missing version file, or a null result, leaves savedVersion at 0. That never matches
		// 1, so the record file is then ignored.
		_version = 1;
		int savedVersion = 0;
		if (CsaveData.ExistData(ePath.cache, cVersionFileName))
		{
			object obj = CsaveData.LoadData(ePath.cache, cVersionFileName);
			if (obj != null)
			{
				savedVersion = (int)obj;
			}
		}
		// A mismatch does not reset _data, so a record already in memory is kept and only a null
		// one is replaced.
		if (savedVersion == _version && CsaveData.ExistData(ePath.cache, cSaveFileName))
		{
			// The as cast yields null for anything that is not a Cdata, and the fresh-record
			// branch below covers that.
			_data = (CsaveData.LoadData(ePath.cache, cSaveFileName) as Cdata);
		}
		if (_data == null)
		{
			_data = new Cdata();
			_data.main = new Cmain();
		}
		// A missing array is rebuilt at a fixed size: 4 gods, 64 enemies, 32 gimmicks or 32 battle
		// items. Each entry gets 3 position floats, 6 hp values and 5 costs. An array that was
		// loaded keeps its saved size.
		if (_data.god == null)
		{
			_data.god = new Cobject[4];
			for (int i = 0; i < _data.god.Length; i++)
			{
				_data.god[i] = new Cobject();
				_data.god[i].pos = new float[3];
				_data.god[i].hp = new int[6];
				_data.god[i].cost = new int[5];
			}
		}
		if (_data.enemy == null)
		{
			_data.enemy = new Cobject[64];
			for (int j = 0; j < _data.enemy.Length; j++)
			{
				_data.enemy[j] = new Cobject();
				_data.enemy[j].pos = new float[3];
				_data.enemy[j].hp = new int[6];
				_data.enemy[j].cost = new int[5];
			}
		}
		if (_data.gimmick == null)
		{
			_data.gimmick = new Cobject[32];
			for (int k = 0; k < _data.gimmick.Length; k++)
			{
				_data.gimmick[k] = new Cobject();
				_data.gimmick[k].pos = new float[3];
				_data.gimmick[k].hp = new int[6];
				_data.gimmick[k].cost = new int[5];
			}
		}
		if (_data.battleItem == null)
		{
			_data.battleItem = new Cobject[32];
			for (int l = 0; l < _data.battleItem.Length; l++)
			{
				_data.battleItem[l] = new Cobject();
				_data.battleItem[l].pos = new float[3];
				_data.battleItem[l].hp = new int[6];
				_data.battleItem[l].cost = new int[5];
			}
		}
		// A record with no helper gets an empty one, so that Save can write into it.
		if (_data.helper == null)
		{
			_data.helper = new Chelper();
		}
	}

	public static void Save(elrinex.response.AreaResponse response = null)
	{
		// Called with no argument, this stores null and replaces any response saved earlier.
		_data.response = response;
		_data.main.ikesuType = CmenuStatus.ikesuType;
		_data.main.selectIkesuId = CmenuStatus.selectIkesuId;
		_data.main.ikesuTopId = CmenuStatus.ikesuTopId;
		_data.main.multi = CmenuStatus.multi;
		_data.main.host = CmenuStatus.host;
		_data.main.boss = CgameStatus.boss;
		_data.main.ikesuID = CgameStatus.ikesuID;
		_data.main.gateID = CgameStatus.gateID;
		_data.main.gateInitFlag = CgameStatus.gateInitFlag;
		_data.main.gateMissionFlag = CgameStatus.gateMissionFlag;
		_data.main.itemID = CgameStatus.itemID;
		_data.main.itemCount = CgameStatus.itemQuantity;
		_data.main.userID = CgameStatus.userID;
		_data.main.ownerID = CgameStatus.ownerID;
		_data.main.playerNo = CgameStatus.playerNo;
		_data.helper.ID = CmenuStatus.SelectHelperId;
		_data.helper.name = CmenuStatus.SelectHelperName;
		_data.helper.rank = CmenuStatus.SelectHelperRank;
		_data.helper.cp = CmenuStatus.SelectHelperCp;
		_data.helper.gp = CmenuStatus.SelectHelperGp;
		_data.helper.friendd = CmenuStatus.SelectHelperFriend;
		_data.helper.npc = CmenuStatus.SelectHelperNpc;
		_data.deck = CgameStatus.deck;
		// The version is written alongside the record, so the next Load accepts this record only
		// while _version stays 1.
		CsaveData.SaveData(ePath.cache, cVersionFileName, _version);
		CsaveData.SaveData(ePath.cache, cSaveFileName, _data);
	}
}
