/*
 * Runs the save, resume and resource-loading side of a battle session, with shared state held in
 * static fields and in CgameStatus. The static helpers add to mission and achievement counters
 * kept in CgameStatus. SaveGame copies wave progress, counters and every object slot into
 * CgameSaveData. On resume, ResumeSetting puts the counters and wave position back, ResumeObject
 * respawns enemies and gimmicks and reapplies their saved state, and ResumeItemBox does the same
 * for item boxes. Load01, Load02 and Load03 queue and then pick up resources in stages, keeping
 * each resource ID in static load records so that Unload can release the same IDs later.
 */
using UnityEngine;
using System.Collections.Generic;
using ExitGames.Client.Photon;
using elrinex.entity;
using prironor.ui;
using mtask.ui;
using photon;

public partial class Cgame : CflowBase
{
	// BGMリソース番号
	private const int BgmResourceNo_Battle = 870;
	private const int BgmResourceNo_Boss = 871;
	private const int BgmResourceNo_Rare = 1284;
	private const int BgmResourceNo_Bun = 3255;
	
	//----------------------------------------------------------------
	// 定数
	//----------------------------------------------------------------
	private const int cValueContinue = 1;

	//----------------------------------------------------------------
	// 変数 
	//----------------------------------------------------------------

	/// フラグ
	private int _flg = 0;

	/// 状態
	private eState _state = eState.non;

	/// 待ち
	private int _wait = 0;

	/// 経過時間
	private float _time = 0f;
	private float _timeMax = 0f;

	/// ゲーム内時間
	private int _gameTime = 0;

	/// ポーズ中
	private int _pause = 0;

	private sStatus _status;

	private int	_pushBtn = 0;

	private float	_speed	= 0f;
	private float	_zoom;
	private sLerp<float>	_lz;
	private float	_bossZoom = 0f;

	/// ペンデュラム制御
	private int _pendulumStep = 0;
	/// <summary>
	/// Step limits that SaveGame stores and ResumeSetting restores, so a resumed battle keeps the
	/// same pendulum range.
	/// </summary>
	private int _pendulumStepMax = 0;
	private int _pendulumStepMax2 = 0;
	private int[] _pendulumEffectID;
	private int _pendulumGodEffectID = 0;

	/// 拍手制御
	private int _clapEffectID = 0;
	/// <summary>
	/// Both clap rates survive a save and resume through CgameSaveData.data.main.
	/// </summary>
	private int _clappableRate = 0;
	private int _clapResultRate = 0;
	private int _clapResult = 0;

	/// リスライド制御
	private bool _rethrow = false;

	/// ソナー制御
	private bool _sonarEvent = false;
	/// <summary>
	/// Five of these sonar fields are saved and restored: the select, used, use-count, fixed and
	/// index values. _sonarEvent is not saved, yet ResumeObject reads it when it respawns type-3
	/// enemies, so it must be set before that call.
	/// </summary>
	private bool _sonarSelect = false;
	private bool _sonarItemUsed = false;
	private int _sonarItemUseCount = 0;
	private int _sonarItemUseMax = 0;
	private int _sonarItemConsume = 0;
	private int[] _sonarItemID;
	private int[] _sonarItemHaveCount;
	private bool _sonarSelectFixed = false;
	private int _sonarSelectIndex = 0;
	private int _sonarTalkGodID = 0;
	private int _sonarCutinID = 0;
	private bool _sonarEffectLeft = false;

	//----- インスペクタ参照 -----
	/// カメラ
	[SerializeField] private Camera[] _camera = null;

	/// エフェクトリソース
	[SerializeField] private Cresources _effectRes = null;

	/// 入力
	[SerializeField] private CmtUIEventSystem[] _input = null;
	
	/// バースト
	private sBurst _burst;

	/// デッキ
	private Cdeck _deck = null;

	/// ウェーブデータ
	private CwaveData _waveData = null;
	/// <summary>
	/// ResumeSetting falls back to this value for _waveOrderMax when the saved order maximum is
	/// zero.
	/// </summary>
	private int _waveMax = 0;

	/// ウェーブカウント
	private int	_waveCount = 0;
	/// <summary>
	/// _waveOrderMax, _waveRefNo and _waveNo are saved directly. _waveIndex is not saved;
	/// ResumeSetting rebuilds it from _waves[_waveRefNo].
	/// </summary>
	private int	_waveOrderMax = 0;
	private int	_waveRefNo = 0;
	private int	_waveIndex = 0;
	private int _waveNo = 0;
	private int _waveRet = 0;

	/// ウェーブ構成
	private Cwaves[] _waves = null;

	/// エネミー
	private sEnemy _enemy;

	/// カタパルト
	private sCatapult _catapult;

	/// 共通HP
	private Cvalue _commonHp = null;

	/// ヒットストップ
	private sHitStop _hitStop;

	/// 角度情報
	private sGyro _gyro;

	private sClap _clap;

	private sEscape _escape;

	/// 必殺技
	private sSkill _skill;

	/// コンティニュー数
	private int 				_continueCount = 0;
	private int 				_continueMax = 0;

	/// バトルアイテム
	private int[] 				_battleItemRemainCount = null;

	/// マルチプレイ
	private sMulti _multi;

	/// スクロールボタン
	[SerializeField] private CbuttonCtrl	_scroll = null;

	////////////////////////////////////////////////////////////////////////////////////////////////////
	//	ロード用変数.
	////////////////////////////////////////////////////////////////////////////////////////////////////
	private eLoadState	_loadState	= eLoadState.non;

	/// BGM
	private static int _battleBgmID;
	/// <summary>
	/// Zero means no BGM. LoadResID and UnloadResID skip zero, and Load02 resets all four to zero
	/// before it reads an event's replace group.
	/// </summary>
	private static int _bossBgmID;
	private static int _rareBgmID;		// 稀少エネミー出現時
	private static int _bunBgmID;

	/// ステートロード
	private static CstateLoad	_stateLoad	= null;

	/// ゲートロード
	private static CgateLoad	_gateLoad	= null;

	/// キャラロード
	private static CcharaLoad[]	_charaLoad	= null;

	/// 神ロード
	private static CgodLoad[]	_godLoad	= null;
	
	/// エネミーロード(音用なのでマスタIDのキーとしている)
	private static Dictionary<int, CenemyLoad>	_enemyLoad;

	/// 障害物ロード(音用なのでマスタIDのキーとしている)
	private static Dictionary<int, CgimmickLoad>	_gimmickLoad;

	/// 宝箱ロード
	private static	Dictionary<int, CbattleItemLoad>	_battleItemLoad;

	/// 消費アイテムロード
	private static Dictionary<int, CuseItemLoad>		_useItemLoad;

	/// 消費アイテムアイコン
	private CgameItemRes[]		_useItemIcon = null;

	/// デバフロード
	private static Dictionary<int, CdebuffLoad>		_debuffLoad;

	/// 属性ロード
	private static Dictionary<int, CelementLoad>	_elementLoad;

	/// リクエストテキスト
	private string[]	_requestText;

	//----------------------------------------------------------------
	// デバッグ用メンバ変数
	//----------------------------------------------------------------
	[SerializeField] private GameObject _debug_gyro = null;
	[SerializeField] private LineRenderer[] _line = null;
	[SerializeField] private SpriteRenderer	_arrow = null;

	//----------------------------------------------------------------
	// プロパティ 
	//----------------------------------------------------------------

	public static Cgame Instance
	{
		get
		{
			// Returns the shared instance stored in the static _game field.
			return _game;
		}
	}

	
	/// <summary>
	/// Adds count to the mission slot chosen by the enum value. It does nothing while
	/// CgameStatus.mission is null.
	/// </summary>
	public static void AddMissionCount( eVariable variable, int count )
	{
		if (CgameStatus.mission != null) {
			CgameStatus.mission[(int)variable] += count;
		}
	}
	/// <summary>
	/// Overwrites the mission slot rather than adding to it. It also does nothing while the array
	/// is null.
	/// </summary>
	public static void SetMissionCount( eVariable variable, int count )
	{
		if (CgameStatus.mission != null) {
			CgameStatus.mission[(int)variable] = count;
		}
	}
	/// <summary>
	/// Returns 0 when no mission array exists, so callers cannot tell a missing array from a zero
	/// count.
	/// </summary>
	public static int GetMissionCount( eVariable variable )
	{
		int	retVal	= 0;
		if (CgameStatus.mission != null) {
			retVal = CgameStatus.mission[(int)variable];
		}
		return retVal;
	}

	/// <summary>
	/// Always adds to the general achievement counter when that array exists, then also adds to a
	/// per-kind table chosen by achievementNo, using masterID as the index or key.
	/// </summary>
	public static void AddAchievementCount( CgameStatus.eAchievement achievementNo, int count, int masterID = 0)
	{
		if (CgameStatus.achievement != null) {
			CgameStatus.achievement[(int)achievementNo] += count;
		}

		switch (achievementNo) {
		case CgameStatus.eAchievement.shot:

			// The shot, support and skill tables are indexed directly by masterID with no range
			// check, so masterID must be a valid index into them.
			CgameStatus.shotAchievement[masterID] += count;
			break;
		
		case CgameStatus.eAchievement.support:
			CgameStatus.supportAchievement[masterID] += count;
			break;
		
		case CgameStatus.eAchievement.item:
			// The item and gimmick tables are dictionaries that ignore masterID 0. The first count
			// for a new ID creates its entry, and later counts add to it; for example two calls
			// with count 1 leave a value of 2.
			if (masterID != 0) {
				if (CgameStatus.itemAchievement.ContainsKey(masterID)) {
					CgameStatus.itemAchievement[masterID] += count;
				}
				else {
					CgameStatus.itemAchievement.Add(masterID, count);
				}
			}
			break;
			
		case CgameStatus.eAchievement.gimmick:
			if (masterID != 0) {
				if (CgameStatus.gimmickAchievement.ContainsKey(masterID)) {
					CgameStatus.gimmickAchievement[masterID] += count;
				}
				else {
					CgameStatus.gimmickAchievement.Add(masterID, count);
				}
			}
			break;
		
		case CgameStatus.eAchievement.skill:
			CgameStatus.skillAchievement[masterID] += count;
			break;
		
		case CgameStatus.eAchievement.splash:
			// Negative masterIDs are ignored here, so only the splash table is guarded against an
			// out-of-range low index.
			if (masterID >= 0) {
				CgameStatus.splashAchievement[(int)masterID] += count;
			}

			break;
		}
	}


	/// ステート情報設定
	public void SetState( int state, int wait = 0 )
	{
		_state	= (eState)state;
		_wait	= wait;
		// Resetting the elapsed time means any timing in the new state counts from zero.
		_time	= 0f;
	}
	/// <summary>
	/// Enum overload that forwards to the public int version so that both paths reset the same
	/// fields.
	/// </summary>
	private void SetState( eState state, int wait = 0 )
	{
		SetState( (int)state, wait );
	}


	/// ゲームオブジェクト保存情報取得
	private void GetObjectSaveData( CgameSaveData.Cobject objData, int objectID )
	{
		// Clear runs first, so a slot whose object no longer exists keeps no values from an
		// earlier save.
		objData.Clear();

		Cobject obj = CobjectManager.Instance.GetObject( objectID );
		if ( obj != null ) {
			objData.objectID = obj.GetObjectID();
			objData.masterID = obj.GetMasterID();
			objData.level = obj.GetLevel();
			Vector3 pos = obj.GetPosition();
			objData.pos[0] = pos.x;
			objData.pos[1] = pos.y;
			objData.pos[2] = pos.z;
			for ( int i=0; i<objData.hp.Length; i++ ) objData.hp[i] = obj.GetHp( i );
			objData.mp = obj.GetMp();
			objData.energy = obj.GetEnergy();
			objData.durable = obj.GetDurable();
			objData.flg = obj.flg;
			objData.scale = obj.GetBaseScale();
			objData.enemyType = (int)obj.GetEnemyType();
			objData.debuffLevel = obj.GetDebuffLevel();
			objData.waveCount = obj.GetWaveCount();
			
			Cenemy enemy = obj as	Cenemy;
			if ( enemy != null )
			{
				Vector3[] place = enemy.GetPlace();
				if ( place != null )
				{
					// The place path is flattened into x,y,z triples. For example, two points give
					// six floats [x0,y0,z0,x1,y1,z1], and ResumeObject rebuilds them by dividing
					// the length by 3.
					objData.place = new float[3*place.Length];
					for ( int i=0; i<place.Length; i++ )
					{
						objData.place[i*3] = place[i].x;
						objData.place[i*3+1] = place[i].y;
						objData.place[i*3+2] = place[i].z;
					}
				}
				objData.moveTurn = enemy.GetMoveTurn();
				objData.moveType = (int)enemy.GetMoveType();
				objData.placePosNo = enemy.placePosNo;
				objData.placeTurn = enemy.placeTurn;
				objData.revivalCount = enemy.revivalCount;
				objData.revivalTurn = enemy.revivalTurn;
				// Saves a fixed 6-by-4 grid of can counts taken from GetCanCount(i, j).
				// SetObjectSaveData writes the grid back with the same indices.
				objData.canCount = new int[6][];
				for ( int i=0; i<6; i++ )
				{
					objData.canCount[i] = new int[4];
					for ( int j=0; j<4; j++ ) objData.canCount[i][j] = enemy.GetCanCount( i, j );
				}
			}
			objData.ban = obj.GetBan();
			
			for ( int i=0; i<objData.cost.Length; i++ ) objData.cost[i] = obj.GetCost( i );
			
			// Gimmick turn and item turn are kept in separate fields (gturn, iturn), so a slot
			// stores the turn that matches its object type.
			Cgimmick gimmick = obj as Cgimmick;
			if ( gimmick != null )
			{
				objData.wall = gimmick.wall;
				objData.gturn = gimmick.turn;
			}

			CbattleItem item = obj as CbattleItem;
			if ( item != null )
			{
				objData.grade = item.grade;
				objData.iturn = item.turn;
			}
		}
	}

	// ゲームオブジェクトを保存情報を元に復帰
	private void SetObjectSaveData( CgameSaveData.Cobject objData )
	{
		// Looks up the object by its saved ID, so the object must already exist under that ID.
		// ResumeObject and ResumeItemBox spawn objects with the saved objectID before they call
		// this. If no object has that ID, nothing is restored.
		Cobject obj = CobjectManager.Instance.GetObject( objData.objectID );
		if ( obj != null ) {
			obj.SetPosition(new Vector3(objData.pos[0], objData.pos[1], objData.pos[2]));
			for ( int i=0; i<objData.hp.Length; i++ ) obj.SetHp( i, objData.hp[i] );
			obj.SetMp( objData.mp );
			obj.SetEnergy( objData.energy );
			obj.SetDurable( objData.durable );
			for ( int i=0; i<objData.cost.Length; i++ ) obj.SetAttackCost( i, objData.cost[i] );
			obj.flg = objData.flg;
			obj.SetScale( objData.scale );
			
			// The transform is refreshed after position and scale are set, so the restored values
			// become visible.
			obj.UpdateTransform();
			//	OFF状態なら待機状態にして動作を停止
			if ( (objData.flg & (int)eFlgGameObject.ACTIVE) == 0 )
			{
				// Objects saved without the ACTIVE flag are put into the wait state before Resume,
				// which runs for every object either way.
				obj.Wait();
			}

			obj.Resume();
			
			Cenemy enemy = obj as	Cenemy;
			if ( enemy != null ) {
				enemy.placePosNo = objData.placePosNo;
				enemy.placeTurn = objData.placeTurn;
				enemy.revivalCount = objData.revivalCount;
				enemy.revivalTurn = objData.revivalTurn;
				// The can-count grid is checked for null at both levels, so saves without it still
				// restore.
				if (objData.canCount != null) {
					for (int i = 0; i < objData.canCount.Length; i++) {
						if (objData.canCount[i] != null) {
							for (int j = 0; j < objData.canCount[i].Length; j++) enemy.SetCanCount(i, j, objData.canCount[i][j]);
						}
					}
				}
			}
			

			// Only the gimmick's turn is set here, followed by InitTurn. The wall value is applied
			// earlier, when ResumeObject passes it to SpawnGimmick.
			Cgimmick gimmick = obj as Cgimmick;
			if ( gimmick != null )
			{
				gimmick.turn = objData.gturn;
				gimmick.InitTurn();
			}

			CbattleItem item = obj as CbattleItem;
			if ( item != null )
			{
				item.grade = objData.grade;
				item.turn = objData.iturn;
			}
		}
	}

	// ゲームを保存
	private void SaveGame()
	{
		// Setting start to true marks the save as begun. Load01 clears CgameStatus.resume when
		// this is false, so the session restarts from the first wave instead of resuming.
		CgameSaveData.data.main.start = true;
		CgameSaveData.data.main.waveMax = _waveMax;
		CgameSaveData.data.main.waveCount = _waveCount;
		CgameSaveData.data.main.waveOrderMax = _waveOrderMax;
		CgameSaveData.data.main.waveRefNo = _waveRefNo;
		CgameSaveData.data.main.waveNo = _waveNo;
		CgameSaveData.data.main.waveRet = _waveRet;
		CgameSaveData.data.main.waves = _waves;
		CgameSaveData.data.main.commonHp = _commonHp.GetNow();
		CgameSaveData.data.main.time = _gameTime;
		CgameSaveData.data.main.orderCount = CobjectManager.Instance.orderCount;
		CgameSaveData.data.main.orderObjectID = CobjectManager.Instance.orderObjectID;
		CgameSaveData.data.main.gameFlg = _flg;
		CgameSaveData.data.main.mission = CgameStatus.mission;
		CgameSaveData.data.main.achievement = CgameStatus.achievement;
		CgameSaveData.data.main.shotAchievement = CgameStatus.shotAchievement;
		CgameSaveData.data.main.supportAchievement = CgameStatus.supportAchievement;
		CgameSaveData.data.main.skillAchievement = CgameStatus.skillAchievement;
		CgameSaveData.data.main.splashAchievement = CgameStatus.splashAchievement;
		CgameSaveData.data.main.itemAchievement = CgameStatus.itemAchievement;
		CgameSaveData.data.main.gimmickAchievement = CgameStatus.gimmickAchievement;
		CgameSaveData.data.main.canCount = CfishingManager.Instance.canCount;
		CgameSaveData.data.main.escapeTurn = _escape.turn;
		CgameSaveData.data.main.clapCount = CgameSync.clapCount;
		CgameSaveData.data.main.pendulumStepMax = _pendulumStepMax;
		CgameSaveData.data.main.pendulumStepMax2 = _pendulumStepMax2;
		CgameSaveData.data.main.clappableRate = _clappableRate;
		CgameSaveData.data.main.clapResultRate = _clapResultRate;
		CgameSaveData.data.main.sonarSelect = _sonarSelect;
		CgameSaveData.data.main.sonarItemUsed = _sonarItemUsed;
		CgameSaveData.data.main.sonarItemUseCount = _sonarItemUseCount;
		CgameSaveData.data.main.sonarSelectFixed = _sonarSelectFixed;
		CgameSaveData.data.main.sonarSelectIndex = _sonarSelectIndex;
		CgameSaveData.data.main.battleItemTurn = CbattleItemManager.Instance.turnCount;
		// Each box's remaining count is refreshed from the item manager before the array is
		// stored. If the array is null, null is stored.
		if ( _battleItemRemainCount != null )
		{
			for ( int i=0; i<_battleItemRemainCount.Length; i++ ) _battleItemRemainCount[i] = CbattleItemManager.Instance.GetBoxRemainCount( i );
		}
		CgameSaveData.data.main.battleItemRemainCount = _battleItemRemainCount;
		CgameSaveData.data.main.debuff = CdebuffManager.Instance.obj;
		CgameSaveData.data.main.itemUse = CbattleItemManager.Instance.itemUse;
		CgameSaveData.data.main.bgmNo = _flowMgr.GetRequestBgmIndex();
		CgameSaveData.data.main.depth = CobjectManager.Instance.depth;

		// Object IDs are split into fixed ranges: 0-3 for gods, 4-67 for enemies (64 slots), 68-99
		// for gimmicks (32 slots) and 100-131 for battle items (32 slots). The slot index is the
		// ID minus the start of its range; for example, ID 70 goes to gimmick[2].
		for ( int i=0; i<4; i++ ) GetObjectSaveData( CgameSaveData.data.god[i], i );
		for ( int i=4; i<68; i++ ) GetObjectSaveData( CgameSaveData.data.enemy[i-4], i );
		for ( int i=68; i<100; i++ ) GetObjectSaveData( CgameSaveData.data.gimmick[i-68], i );
		for ( int i=100; i<132; i++ ) GetObjectSaveData( CgameSaveData.data.battleItem[i-100], i );
		CgameSaveData.Save( CgameStatus.response );
	}

	/// <summary>
	/// When Photon is not connected, switches to offline mode and creates a room named "offline"
	/// before loading the save data.
	/// </summary>
	public static void Resume()
	{
		if ( !CphotonManager.Instance.connect )	//	オフラインの時は resume できないので、offline 状態にして再生成
		{
			CphotonManager.Instance.offline = true;
			CphotonManager.Instance.CreateRoom( "offline", (byte)1 );
		}
		CgameSaveData.Resume();
	}

	// ゲームを復帰
	private void ResumeSetting()
	{
		// Copies the saved main block back into the live fields. It reads CgameSaveData.data, so
		// it must run after Resume has loaded the save.
		_commonHp.SetNow( CgameSaveData.data.main.commonHp );
		_gameTime = CgameSaveData.data.main.time;
		CobjectManager.Instance.orderCount = CgameSaveData.data.main.orderCount;
		CobjectManager.Instance.orderObjectID = CgameSaveData.data.main.orderObjectID;
		_flg = CgameSaveData.data.main.gameFlg; 
		// Arrays are copied element by element into the existing CgameStatus arrays, looping over
		// the saved length. The live arrays must therefore be at least as long as the saved ones.
		// Skill and splash arrays are copied only when the save holds them.
		for ( int i=0; i<CgameSaveData.data.main.mission.Length; i++ ) CgameStatus.mission[i] = CgameSaveData.data.main.mission[i];
		for ( int i=0; i<CgameSaveData.data.main.achievement.Length; i++ ) CgameStatus.achievement[i] = CgameSaveData.data.main.achievement[i];
		for ( int i=0; i<CgameSaveData.data.main.shotAchievement.Length; i++ ) CgameStatus.shotAchievement[i] = CgameSaveData.data.main.shotAchievement[i];
		for ( int i=0; i<CgameSaveData.data.main.supportAchievement.Length; i++ ) CgameStatus.supportAchievement[i] = CgameSaveData.data.main.supportAchievement[i];
		if ( CgameSaveData.data.main.skillAchievement != null )
		{
			for ( int i=0; i<CgameSaveData.data.main.skillAchievement.Length; i++ ) CgameStatus.skillAchievement[i] = CgameSaveData.data.main.skillAchievement[i];
		}
		if ( CgameSaveData.data.main.splashAchievement != null )
		{
			for ( int i=0; i<CgameSaveData.data.main.splashAchievement.Length; i++ ) CgameStatus.splashAchievement[i] = CgameSaveData.data.main.splashAchievement[i];
		}
		// Dictionary.Add throws on a duplicate key, so both achievement dictionaries must be empty
		// before this runs.
		foreach ( int masterID in CgameSaveData.data.main.itemAchievement.Keys ) CgameStatus.itemAchievement.Add( masterID, CgameSaveData.data.main.itemAchievement[masterID] );
		foreach ( int masterID in CgameSaveData.data.main.gimmickAchievement.Keys ) CgameStatus.gimmickAchievement.Add( masterID, CgameSaveData.data.main.gimmickAchievement[masterID] );
		// Restores the can counts as a 4 × 6 × 4 table, with the first index taken as the enemy
		// type and the last as the can.
		for ( int i=0; i<4; i++ )
		{
			for ( int j=0; j<6; j++ )
			{
				for ( int k=0; k<4; k++ ) CfishingManager.Instance.SetCanCount( (eEnemyType)i, j, (eCan)k, CgameSaveData.data.main.canCount[i][j][k] );
			}
		}
		_escape.turn = CgameSaveData.data.main.escapeTurn;
		CgameSync.clapCount = CgameSaveData.data.main.clapCount;
		_pendulumStepMax = CgameSaveData.data.main.pendulumStepMax;
		_pendulumStepMax2 = CgameSaveData.data.main.pendulumStepMax2;
		_clappableRate = CgameSaveData.data.main.clappableRate;
		_clapResultRate = CgameSaveData.data.main.clapResultRate;

		_waveMax = CgameSaveData.data.main.waveMax;
		_waveCount = CgameSaveData.data.main.waveCount;
		_waveOrderMax = CgameSaveData.data.main.waveOrderMax;
		_waveRefNo = CgameSaveData.data.main.waveRefNo;
		_waveNo = CgameSaveData.data.main.waveNo;
		_waveRet = CgameSaveData.data.main.waveRet;
		_waves = CgameSaveData.data.main.waves;
		// A zero order maximum falls back to _waveMax, and a zero reference falls back to the wave
		// count. For example, a save with waveRefNo 0 and waveCount 3 resumes with _waveRefNo 3.
		if (_waveOrderMax == 0) _waveOrderMax = _waveMax;
		if (_waveRefNo == 0) _waveRefNo = _waveCount;
		
		for (int i = 0; i < _waves.Length; i++)
		{
			// An entry whose waveIndex is 0 takes its own position in the array, so entry 4 with
			// index 0 becomes 4, and entry 0 stays 0.
			if (_waves[i].waveIndex == 0) _waves[i].waveIndex = i;
		}
		// When the reference lies past the end of _waves, the reference itself is used as the
		// index. For example, with 5 waves and _waveRefNo 7, _waveIndex becomes 7.
		if (_waveRefNo < _waves.Length) _waveIndex = _waves[_waveRefNo].waveIndex;
		else _waveIndex = _waveRefNo;
		// When the current count is the last one (for example count 4 with an order maximum of 5),
		// the wave GUI is drawn straight away.
		if (_waveCount + 1 == _waveOrderMax) _stateMgr[(int)eStateType.main].SetDraw((int)eGui.wave, true, 0f, false);

		CgameStatus.boss = CgameSaveData.data.main.boss;
		// A null saved itemUse leaves the manager's current value in place.
		if ( CgameSaveData.data.main.itemUse != null ) CbattleItemManager.Instance.itemUse = CgameSaveData.data.main.itemUse;
		CobjectManager.Instance.depth = CgameSaveData.data.main.depth;
		_sonarSelect = CgameSaveData.data.main.sonarSelect;
		_sonarItemUsed = CgameSaveData.data.main.sonarItemUsed;
		_sonarItemUseCount = CgameSaveData.data.main.sonarItemUseCount;
		_sonarSelectFixed = CgameSaveData.data.main.sonarSelectFixed;
		_sonarSelectIndex = CgameSaveData.data.main.sonarSelectIndex;
	}

	// オブジェクト生成
	private void ResumeObject()
	{
		//	出現時のスケール変化はデフォルトで全て無し
		float[] scaleDelayRate = new float[] { 1.0f, 1.0f };

		//	エネミー
		for ( int i=0; i<CgameSaveData.data.enemy.Length; i++ )
		{
			// A slot with objectID -1 has nothing saved, so it is skipped.
			CgameSaveData.Cobject obj = CgameSaveData.data.enemy[i];
			if ( obj.objectID == -1 ) continue;
			
			// Enemy types 1, 2 and 3 are respawned through SpawnBoss with their saved place path.
			// Every other type goes through SpawnEnemy at its saved position.
			if ( obj.enemyType == 2 || obj.enemyType == 1 || obj.enemyType == 3 )
			{
				Vector3[] place = null;
				if ( obj.place != null )
				{
					place = new Vector3[obj.place.Length/3];
					for ( int j=0; j<place.Length; j++ )
					{
						place[j].x = obj.place[j*3];
						place[j].y = obj.place[j*3+1];
						place[j].z = obj.place[j*3+2];
					}
				}
				
				bool isExclusiveGimmick = false;
				// Type 3 is treated as an exclusive gimmick by default. While a sonar event runs
				// and the event has a sonar wave group, the wave score decides instead: 100 or
				// more keeps it exclusive, and anything lower clears the flag.
				if (obj.enemyType == 3) {
					isExclusiveGimmick = true;

					//ソナー発生中
					if (_sonarEvent) {
						EventMasterData eventData = Cserver.GetMasterEvent( CgameStatus.response.eventId );

						if (eventData != null) {
							if (eventData.sonarWaveGroupId != 0) {
								List<EventSonarWaveMasterData> eventSonarWaveMasterList = Cserver.GetMasterEventSonarWaveGroup( eventData.sonarWaveGroupId, CgameStatus.gateID );
								int waveScore = GetSonarWaveScore(eventSonarWaveMasterList, _waveCount, _waveRefNo);

								//通常ウェーブ(閉鎖ウェーブ)で生成したギミックがタイマー満了で閉鎖ウェーブになるとオブジェクト内で死ぬため毎回閉鎖ウェーブ扱いにする
								if (waveScore >= 100) {
									isExclusiveGimmick = true;
								} else {
									isExclusiveGimmick = false;
								}
							}
						}
					}
				}

				// Passes the saved objectID so that SetObjectSaveData, which runs right after,
				// finds this object.
				CgameSync.Instance.SpawnBoss( obj.masterID, obj.level, (eEnemyType)obj.enemyType, obj.debuffLevel, obj.waveCount, 0.01f, place, scaleDelayRate, obj.moveTurn, (Cenemy.eMoveType)obj.moveType, obj.ban, obj.objectID, isExclusiveGimmick);
			}
			else
			{
				Vector3 pos = new Vector3( obj.pos[0], obj.pos[1], obj.pos[2] );
				// The INODE flag bit and the absence of the ACTIVE bit are turned into the two
				// boolean spawn arguments.
				CgameSync.Instance.SpawnEnemy( obj.masterID, obj.level, obj.waveCount, 0.01f, pos, scaleDelayRate, obj.moveTurn, (Cenemy.eMoveType)obj.moveType, (obj.flg & (int)eFlgEnemy.INODE) != 0, (obj.flg & (int)eFlgGameObject.ACTIVE) == 0, false, obj.objectID );
			}
		}

		//	障害物
		for ( int i=0; i<CgameSaveData.data.gimmick.Length; i++ )
		{
			CgameSaveData.Cobject obj = CgameSaveData.data.gimmick[i];
			if ( obj.objectID == -1 ) continue;
			
			Vector3 pos = new Vector3( obj.pos[0], obj.pos[1], obj.pos[2] );
			// The saved wall value is applied at spawn time here, because SetObjectSaveData does
			// not set it.
			CgameSync.Instance.SpawnGimmick( obj.masterID, obj.level, obj.waveCount, pos, scaleDelayRate, obj.wall, (obj.flg & (int)eFlgEnemy.INODE) != 0, obj.objectID );
		}

		//	神
		for ( int i=0; i<CgameSaveData.data.god.Length; i++ ) SetObjectSaveData( CgameSaveData.data.god[i] );
		
		//	エネミー
		for ( int i=0; i<CgameSaveData.data.enemy.Length; i++ ) SetObjectSaveData( CgameSaveData.data.enemy[i] );

		//	障害物
		for ( int i=0; i<CgameSaveData.data.gimmick.Length; i++ ) SetObjectSaveData( CgameSaveData.data.gimmick[i] );

		//	デバフ
		if ( CgameSaveData.data.main.debuff != null ) CdebuffManager.Instance.obj = CgameSaveData.data.main.debuff;
		
		//	ゲージ
		CguiGaFrame_ commonGaFrame = _stateMgr[(int)eStateType.main].GetGui((int)eGui.frame) as CguiGaFrame_;
		// Reads _commonHp, so the gauge shows the saved HP only if ResumeSetting has already
		// restored it.
		CguiGaFrameUnder_ frame = commonGaFrame.GetFrameUnder();
		frame.ResetRate( _commonHp.GetRate() );
		//	WAVEの敵のロックオン表示（ゲージ）
		CmarkerManager.Instance.ResumeGauge();
		CobjectStatus.Instance.ResumeGauge();
	}

	// 宝箱を配置
	public void ResumeItemBox()
	{
		/// 宝箱生成
		for ( int i=0; i<CgameSaveData.data.battleItem.Length; i++ )
		{
			// Same order as ResumeObject: every item box is spawned under its saved ID first, then
			// its saved state is applied.
			CgameSaveData.Cobject obj = CgameSaveData.data.battleItem[i];
			if ( obj.objectID == -1 ) continue;
			
			Vector3 pos = new Vector3( obj.pos[0], obj.pos[1], obj.pos[2] );
			CgameSync.Instance.SpawnItem( obj.masterID, obj.waveCount, pos, obj.objectID );
		}
		//	宝箱
		for ( int i=0; i<CgameSaveData.data.battleItem.Length; i++ ) SetObjectSaveData( CgameSaveData.data.battleItem[i] );
		CbattleItemManager.Instance.turnCount = CgameSaveData.data.main.battleItemTurn;
		// Keeps the saved array itself, and SaveGame later refreshes it in place from the
		// manager's box counts.
		_battleItemRemainCount = CgameSaveData.data.main.battleItemRemainCount;
		if ( _battleItemRemainCount != null )
		{
			for ( int i=0; i<_battleItemRemainCount.Length; i++ ) CbattleItemManager.Instance.SetBoxRemainCount( i, _battleItemRemainCount[i] );
		}
	}

	/// ロード１
	public static void Load01()
	{
		//	resume 値がオンの場合は、必ずセーブデータから再開する
		if ( CgameStatus.resume )
		{
			// After Resume has run, a save that never started still turns resume off below.
			Resume();	//	オフライン再生成と SaveData のロードを行う
		}

		//	セーブデータが開始されていなければ、復帰ではなく、1Wave目から始まるようにする
		if ( !CgameSaveData.data.main.start ) CgameStatus.resume = false;
		
		// Loop counters shared by the chara, god and kind loops below.
		int	i, j;
		bool	isBase	= true;

		////////////////////////////////////////////////////////////////////////////////////////////////////
		//	ゲート.
		////////////////////////////////////////////////////////////////////////////////////////////////////
		GateMasterData	gateData	= Cserver.GetMasterGate( CgameStatus.gateID );
		_gateLoad				= new CgateLoad();
		// Defaults to the gate's own resource. An event gate with a nonzero resource ID replaces
		// it.
		_gateLoad.resID			= (int)gateData.gameResourceId;

		// イベントゲートの場合
		if (CgameStatus.response != null && CgameStatus.response.eventId != 0) {
			EventMasterData eventData = Cserver.GetMasterEvent( CgameStatus.response.eventId );

			if (eventData != null) {
				if (eventData.eventGateAddId != 0) {
					EventGateMasterData eventGateData = Cserver.GetMasterEventGate( eventData.eventGateAddId );

					if (eventGateData != null) {
						if (eventGateData.gameResourceId != 0) {
							_gateLoad.resID = (int)eventGateData.gameResourceId;
						}
					}
				}
			}
		}
		
		CresourceManager.Instance.Load( _gateLoad.resID, isBase, true, -1 );
		
		////////////////////////////////////////////////////////////////////////////////////////////////////
		//	キャラ.
		////////////////////////////////////////////////////////////////////////////////////////////////////
		Cdeck	deck	= CgameStatus.deck;
		// A record is created for every deck unit even when the chara parameter is null. Unload
		// reads each entry without a null check, and the record's zero IDs are skipped on unload.
		_charaLoad		= new CcharaLoad[deck.units.Length];
		for(i=0; i<_charaLoad.Length; i++)
		{
			_charaLoad[i]	= new CcharaLoad();
			CcharaParam	charaParam	= deck.units[i].cp;
			if(charaParam == null)
			{
				continue;
			}
			
			_charaLoad[i].resID			= charaParam.res_game;
			_charaLoad[i].cutinResID	= charaParam.res_cutin;
			CresourceManager.Instance.Load( _charaLoad[i].resID, isBase, true, -1 );
			CresourceManager.Instance.Load( _charaLoad[i].cutinResID, isBase, true, -1 );
		}

		////////////////////////////////////////////////////////////////////////////////////////////////////
		//	神.
		////////////////////////////////////////////////////////////////////////////////////////////////////
		_godLoad				= new CgodLoad[deck.units.Length];
		_elementLoad			= new Dictionary<int, CelementLoad>();
	
		for(i=0; i<_godLoad.Length; i++)
		{
			_godLoad[i]	= new CgodLoad();
			
			// 神のパラメータ
			CgodParam	godParam	= deck.units[i].gp;
			if(godParam == null)
			{
				continue;
			}
			
			_godLoad[i].objResID		= godParam.res_game;
			_godLoad[i].skillResID		= godParam.res_skill;
			CresourceManager.Instance.Load( (int)_godLoad[i].objResID, isBase, true, -1 );

			// 神の属性
			if ( godParam.elementID != 0 )
			{
				ElementMasterData	elementMaster	= Cserver.GetMasterElement( godParam.elementID );
				if ( elementMaster != null )
				{
					_godLoad[i].elementIcon			= new CiconLoad();
					_godLoad[i].elementIcon.resID	= (int)elementMaster.resourceId[0];
					CresourceManager.Instance.Load( _godLoad[i].elementIcon.resID, isBase, true, -1 );
					
					// Element resources are shared between gods, so each element ID is loaded once
					// however many gods use it.
					if (!_elementLoad.ContainsKey( godParam.elementID ) )
					{
						CelementLoad element		= new CelementLoad();
						element.resID				= (int)elementMaster.resourceId[3];
						CresourceManager.Instance.Load( element.resID, isBase, true, -1 );
						_elementLoad.Add( godParam.elementID, element );
					}
				}
				AttackMasterData	attackMaster	= Cserver.GetMasterAttack( godParam.coopStrID );
				if ( attackMaster != null )
				{
					_godLoad[i].supportIcon			= new CiconLoad();
					_godLoad[i].supportIcon.resID	= (int)attackMaster.gameResourceId;
					CresourceManager.Instance.Load( _godLoad[i].supportIcon.resID, isBase, true, -1 );
				}
			}

			//----------------------------------
			// 神の種族
			_godLoad[i].kindDic01	= new Dictionary<int, CiconLoad>();
			// Only abilities of the Kind type with a nonzero value1 give a kind icon, and each
			// kind is loaded at most once per god.
			for ( j=0; j<godParam.abilityID.Length; j++ )
			{
				AbilityMasterData	abilityMaster	= Cserver.GetMasterAbility( godParam.abilityID[j] );
				if ( abilityMaster == null || abilityMaster.type != (int)eSkillAbilityType.Kind ) continue;
				
				int	kindID	= abilityMaster.value1;
				if ( kindID == 0 ) continue;
				if ( _godLoad[i].kindDic01.ContainsKey( kindID ) ) continue;
				
				KindMasterData	kindMaster	= Cserver.GetMasterKind( kindID );
				if ( kindMaster == null ) continue;
				
				CiconLoad	kind				= new CiconLoad();
				kind.resID						= (int)kindMaster.iconFileId[0];
				CresourceManager.Instance.Load( kind.resID, isBase, true, -1 );
				_godLoad[i].kindDic01.Add( kindID, kind );
			}
			
			//----------------------------------
			// キャラの種族
			CcharaParam	charaParam	= deck.units[i].cp;
			// Without chara parameters, kindDic02 stays null and the god's second kind list is
			// left empty.
			if(charaParam == null)
			{
				continue;
			}

			_godLoad[i].kindDic02	= new Dictionary<int, CiconLoad>();
			for ( j=0; j<charaParam.abilityID.Length; j++ )
			{
				AbilityMasterData	abilityMaster	= Cserver.GetMasterAbility( charaParam.abilityID[j] );
				if ( abilityMaster == null || abilityMaster.type != (int)eSkillAbilityType.Kind ) continue;
				
				int	kindID	= abilityMaster.value1;
				if ( kindID == 0 ) continue;
				if ( _godLoad[i].kindDic02.ContainsKey( kindID ) ) continue;
				
				KindMasterData	kindMaster	= Cserver.GetMasterKind( kindID );
				if ( kindMaster == null ) continue;
				
				CiconLoad	kind				= new CiconLoad();
				kind.resID						= (int)kindMaster.iconFileId[0];
				CresourceManager.Instance.Load( kind.resID, isBase, true, -1 );
				_godLoad[i].kindDic02.Add( kindID, kind );
			}
		}
	}

	/// ロード２: picks up what Load01 loaded (god models and icons) and queues what the battle uses
	/// next: the GUI states (flow table res_state: game, multi, event), the enemies of the gate's
	/// waves with their weak element and kind icons, gimmicks, battle items, use items, every
	/// debuff and the event's BGM.
	public static void Load02()
	{
		bool	isBase	= true;
		CresourceManager	res	= CresourceManager.Instance;

		// Reads assets queued by Load01, so it runs after Load01. A zero object resource ID gives
		// no object resource.
		for ( int i=0; i<_godLoad.Length; i++ )
		{
			CgodLoad	god	= _godLoad[i];
			GameObject	obj	= ( god.objResID != 0 ) ? res.GetAsset( god.objResID ) as GameObject : null;
			if ( obj != null ) god.objRes = obj.GetComponent<CgameObjectRes>();
			if ( god.elementIcon != null ) god.elementIcon.icon = res.GetAsset( god.elementIcon.resID ) as Sprite;
			if ( god.supportIcon != null ) god.supportIcon.icon = res.GetAsset( god.supportIcon.resID ) as Sprite;
			god.kindIcon01	= GetIcons( god.kindDic01 );
			god.kindIcon02	= GetIcons( god.kindDic02 );
		}

		// GUI
		ZDS_TFlowList	flow	= CdataTable.Instance.GetFlowList( (int)eFlowList.game02 );
		EventMasterData	eventData	= ( CgameStatus.response != null && CgameStatus.response.eventId != 0 ) ? Cserver.GetMasterEvent( CgameStatus.response.eventId ) : null;
		_stateLoad	= new CstateLoad();
		if ( flow != null )
		{
			_stateLoad.gameResID	= flow.res_state[0];
			if ( CmenuStatus.multi ) _stateLoad.multiResID = flow.res_state[1];
			if ( eventData != null && eventData.sonarWaveGroupId != 0 ) _stateLoad.eventResID = flow.res_state[2];
		}
		// Any state ID that was not set stays zero, and LoadResID skips it.
		LoadResID( _stateLoad.gameResID, isBase );
		LoadResID( _stateLoad.multiResID, isBase );
		LoadResID( _stateLoad.eventResID, isBase );

		// 敵・障害物・宝箱 (the event's replace group swaps enemies and BGM)
		_enemyLoad		= new Dictionary<int, CenemyLoad>();
		_gimmickLoad	= new Dictionary<int, CgimmickLoad>();
		_battleItemLoad	= new Dictionary<int, CbattleItemLoad>();
		_battleBgmID = _bossBgmID = _rareBgmID = _bunBgmID = 0;
		// Replace entries are read in list order, so when several set the same BGM, the last
		// nonzero one wins.
		List<EventPartsMasterData>	replace	= ( eventData != null && eventData.replacePartsGroupId != 0 ) ? Cserver.GetMasterEventPartsGroup( eventData.replacePartsGroupId ) : null;
		if ( replace != null )
		{
			foreach ( EventPartsMasterData rep in replace )
			{
				if ( rep.destEnemyId != 0 ) LoadEnemy( (int)rep.destEnemyId, isBase );
				if ( rep.battleBgm != 0 ) _battleBgmID = (int)rep.battleBgm;
				if ( rep.bossEnemyBgm != 0 ) _bossBgmID = (int)rep.bossEnemyBgm;
				if ( rep.rareEnemyBgm != 0 ) _rareBgmID = (int)rep.rareEnemyBgm;
			}
		}
		LoadResID( _battleBgmID, isBase );
		LoadResID( _bossBgmID, isBase );
		LoadResID( _rareBgmID, isBase );

		GateMasterData	gateData	= Cserver.GetMasterGate( CgameStatus.gateID );
		List<WaveMasterData>	waves	= Cserver.GetMasterWaveGroup( gateData.waveGroupId );
		foreach ( WaveMasterData wave in waves )
		{
			// Each wave has up to five parts groups. A zero group ID is skipped.
			long[]	partsGroup	= { wave.parts1GroupId, wave.parts2GroupId, wave.parts3GroupId, wave.parts4GroupId, wave.parts5GroupId };
			foreach ( long groupId in partsGroup )
			{
				if ( groupId == 0 ) continue;
				foreach ( PartsMasterData parts in Cserver.GetMasterPartsGroup( groupId ) )
				{
					if ( parts.enemyId != 0 ) LoadEnemy( (int)parts.enemyId, isBase );
					GimmickMasterData	gimmick	= ( parts.gimmickId != 0 ) ? Cserver.GetMasterGimmick( parts.gimmickId ) : null;
					// Gimmicks are loaded once per gimmick ID across every wave and group.
					if ( gimmick != null && !_gimmickLoad.ContainsKey( (int)gimmick.id ) )
					{
						CgimmickLoad	load	= new CgimmickLoad();
						load.resID	= (int)gimmick.gameResourceId;
						LoadResID( load.resID, isBase );
						_gimmickLoad.Add( (int)gimmick.id, load );
					}
				}
			}
			// Parts are already queued before this point, so a wave without an item box group only
			// skips the box step.
			if ( wave.battleItemBoxGroupId == 0 ) continue;
			foreach ( BattleItemBoxMasterData box in Cserver.GetMasterBattleItemBoxGroup( wave.battleItemBoxGroupId ) )
			{
				BattleItemMasterData	item	= Cserver.GetMasterBattleItem( box.battleItemId );
				if ( item == null || _battleItemLoad.ContainsKey( (int)item.id ) ) continue;
				CbattleItemLoad	load	= new CbattleItemLoad();
				load.resID	= (int)item.gameResourceId;
				LoadResID( load.resID, isBase );
				_battleItemLoad.Add( (int)item.id, load );
			}
		}

		// 消費アイテム
		_useItemLoad	= new Dictionary<int, CuseItemLoad>();
		// A null item list makes this loop do nothing.
		for ( int i=0; CgameStatus.itemID != null && i<CgameStatus.itemID.Length; i++ )
		{
			ItemMasterData	item	= Cserver.GetMasterItem( CgameStatus.itemID[i] );
			// Items without any resource ID, or already queued, are skipped. Only the first
			// resource ID of each item is loaded.
			if ( item == null || item.resourceId == null || item.resourceId.Length == 0 || _useItemLoad.ContainsKey( (int)item.id ) ) continue;
			CuseItemLoad	load	= new CuseItemLoad();
			load.resID	= (int)item.resourceId[0];
			LoadResID( load.resID, isBase );
			_useItemLoad.Add( (int)item.id, load );
		}

		// デバフ: every one, since a debuff shown without its resource throws
		_debuffLoad	= new Dictionary<int, CdebuffLoad>();
		foreach ( StateChangeMasterData debuff in Cserver.GetMasterStateChangeAll() )
		{
			if ( debuff.gameResourceId == 0 || _debuffLoad.ContainsKey( (int)debuff.id ) ) continue;
			CdebuffLoad	load	= new CdebuffLoad();
			load.resID	= (int)debuff.gameResourceId;
			LoadResID( load.resID, isBase );
			_debuffLoad.Add( (int)debuff.id, load );
		}
	}

	/// ロード３: picks up the enemies queued by Load02 (the rest is picked up by Setting).
	public static void Load03()
	{
		CresourceManager	res	= CresourceManager.Instance;
		// Resolves the assets that LoadEnemy queued. GetIcons also caches each element sprite on
		// its icon record.
		foreach ( CenemyLoad enemy in _enemyLoad.Values )
		{
			GameObject	obj	= res.GetAsset( enemy.resID ) as GameObject;
			if ( obj != null ) enemy.res = obj.GetComponent<CgameObjectRes>();
			enemy.elementIcon	= GetIcons( enemy.elementDic );
			if ( enemy.kindIcon != null ) enemy.kindIcon.icon = res.GetAsset( enemy.kindIcon.resID ) as Sprite;
		}
	}

	/// Releases what Load01 to Load03 and Setting loaded, one Unload for each Load.
	private static void Unload()
	{
		// If the resource manager is gone, the method returns early and the static records are
		// kept.
		if ( CresourceManager.Instance == null ) return;
		if ( _stateLoad != null ) { UnloadResID( _stateLoad.gameResID ); UnloadResID( _stateLoad.multiResID ); UnloadResID( _stateLoad.eventResID ); }
		if ( _gateLoad != null ) UnloadResID( _gateLoad.resID );
		for ( int i=0; _charaLoad != null && i<_charaLoad.Length; i++ ) { UnloadResID( _charaLoad[i].resID ); UnloadResID( _charaLoad[i].cutinResID ); }
		for ( int i=0; _godLoad != null && i<_godLoad.Length; i++ )
		{
			CgodLoad	god	= _godLoad[i];
			UnloadResID( god.objResID );
			UnloadResID( god.skillResID );
			if ( god.elementIcon != null ) UnloadResID( god.elementIcon.resID );
			if ( god.supportIcon != null ) UnloadResID( god.supportIcon.resID );
			if ( god.kindDic01 != null ) foreach ( CiconLoad icon in god.kindDic01.Values ) UnloadResID( icon.resID );
			if ( god.kindDic02 != null ) foreach ( CiconLoad icon in god.kindDic02.Values ) UnloadResID( icon.resID );
		}
		if ( _elementLoad != null ) foreach ( CelementLoad load in _elementLoad.Values ) UnloadResID( load.resID );
		if ( _enemyLoad != null )
		{
			foreach ( CenemyLoad enemy in _enemyLoad.Values )
			{
				UnloadResID( enemy.resID );
				foreach ( CiconLoad icon in enemy.elementDic.Values ) UnloadResID( icon.resID );
				if ( enemy.kindIcon != null ) UnloadResID( enemy.kindIcon.resID );
			}
		}
		if ( _gimmickLoad != null ) foreach ( CgimmickLoad load in _gimmickLoad.Values ) UnloadResID( load.resID );
		if ( _battleItemLoad != null ) foreach ( CbattleItemLoad load in _battleItemLoad.Values ) UnloadResID( load.resID );
		if ( _useItemLoad != null ) foreach ( CuseItemLoad load in _useItemLoad.Values ) UnloadResID( load.resID );
		if ( _debuffLoad != null ) foreach ( CdebuffLoad load in _debuffLoad.Values ) UnloadResID( load.resID );
		UnloadResID( _battleBgmID );
		UnloadResID( _bossBgmID );
		UnloadResID( _rareBgmID );
		UnloadResID( _bunBgmID );
		// Clearing the records and zeroing the BGM IDs means a second Unload call releases nothing
		// more.
		_stateLoad = null; _gateLoad = null; _charaLoad = null; _godLoad = null;
		_enemyLoad = null; _gimmickLoad = null; _battleItemLoad = null; _useItemLoad = null; _debuffLoad = null; _elementLoad = null;
		_battleBgmID = _bossBgmID = _rareBgmID = _bunBgmID = 0;
	}

	/// Queues one enemy with its weak element icons and kind icon, once per master ID.
	private static void LoadEnemy( int enemyID, bool isBase )
	{
		EnemyMasterData	master	= Cserver.GetMasterEnemy( enemyID );
		// Enemies missing from the master data, or already queued, are skipped, so each master ID
		// is loaded once.
		if ( master == null || _enemyLoad.ContainsKey( enemyID ) ) return;
		CenemyLoad	load	= new CenemyLoad();
		load.resID		= (int)master.gameResourceId;
		load.elementDic	= new Dictionary<int, CiconLoad>();
		LoadResID( load.resID, isBase );
		// weakPoint is read as one flag per element slot. A slot marked true loads that element's
		// icon, stored under the slot number k.
		for ( int k=0; master.weakPoint != null && k<master.weakPoint.Length; k++ )
		{
			ElementMasterData	element	= master.weakPoint[k] ? Cserver.GetMasterElement( Cserver.GetMasterElementID( k ) ) : null;
			if ( element == null ) continue;
			CiconLoad	icon	= new CiconLoad();
			icon.resID	= (int)element.resourceId[0];
			LoadResID( icon.resID, isBase );
			load.elementDic.Add( k, icon );
		}
		KindMasterData	kind	= Cserver.GetMasterKind( master.type );
		// The kind icon record is created even when no kind is found. Its ID then stays zero,
		// which UnloadResID skips.
		load.kindIcon	= new CiconLoad();
		if ( kind != null )
		{
			load.kindIcon.resID	= (int)kind.iconFileId[0];
			LoadResID( load.kindIcon.resID, isBase );
		}
		_enemyLoad.Add( enemyID, load );
	}

	/// <summary>
	/// Returns an empty list for a null dictionary. Otherwise it fetches any sprite not yet cached
	/// and adds one entry per icon in dictionary order, which can be null when the asset is not a
	/// Sprite.
	/// </summary>
	private static List<Sprite> GetIcons( Dictionary<int, CiconLoad> dic )
	{
		List<Sprite>	list	= new List<Sprite>();
		if ( dic == null ) return list;
		foreach ( CiconLoad icon in dic.Values )
		{
			if ( icon.icon == null ) icon.icon = CresourceManager.Instance.GetAsset( icon.resID ) as Sprite;
			list.Add( icon.icon );
		}
		return list;
	}

	private static void LoadResID( int resID, bool isBase )
	{
		// Zero means no resource, so callers can pass unset IDs without checking them first.
		if ( resID != 0 ) CresourceManager.Instance.Load( resID, isBase, true, -1 );
	}

	private static void UnloadResID( int resID )
	{
		// Skips zero to match LoadResID, so every unset ID that was never loaded is also never
		// unloaded.
		if ( resID != 0 ) CresourceManager.Instance.Unload( resID, true );
	}
}
