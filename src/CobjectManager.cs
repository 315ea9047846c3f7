/*
 * Owns every battle object (gods, enemies, gimmicks and battle items) and looks each one up by an
 * integer object ID. The IDs are split into fixed ranges: 0–3 for gods, 4–67 for enemies, 68–99
 * for gimmicks and 100–131 for battle items. A second map turns network view IDs into object IDs.
 * Each Create method picks a free ID in its range and calls CreateObject, which instantiates the
 * prefab, sets it up and registers it in both maps, before the method places the object and starts
 * it. Each frame, Update destroys objects that have ended and moves the dive depth shown by the
 * background. UpdateOrder alternates turns between gods and enemies. Awake builds the maps, so it
 * must run before any other call.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class CobjectManager : MonoBehaviour
{
	/// No object (the -1 that the ID searches return).
	public const int cInvalidID = -1;

	/// <summary>
	/// Single instance, set by the first Awake and cleared in OnDestroy only when it still points
	/// at this component.
	/// </summary>
	static CobjectManager _objectMgr;

	/// <summary>
	/// Gates InitHit in CreateObject; Awake sets it to true.
	/// </summary>
	static bool _hit;
	/// <summary>
	/// Gates attack-cost and marker registration in CreateBoss; Awake sets it to true.
	/// </summary>
	static bool _gauge;
	static bool _minimumDamage;

	/// <summary>
	/// Values index _model, so their order must match the prefab array set in the inspector.
	/// </summary>
	private enum eModel
	{
		god,
		enemy,
		gimmick,
		battleItem,

		num
	};

	// モデル
	[SerializeField]
	private Cobject[] _model;
	// ワールド
	[SerializeField]
	private GameObject _world;

	// オブジェクト
	private Dictionary<int,Cobject>	_object;
	/// <summary>
	/// Maps view ID to object ID. It is filled in CreateObject and emptied in DestroyObject and
	/// Update, in step with _object.
	/// </summary>
	private Dictionary<int,int>	_v2o;
	// ゴッド数
	private int _godCount;
	/// <summary>
	/// Pool of zako entries; UpdateZako and CreateRandomZako pick one at random for each spawn.
	/// </summary>
	private List<CpartsData.Cparts>	_parts;
	/// <summary>
	/// Upper limit on living zako in a wave, checked in UpdateZako.
	/// </summary>
	private int _zakoMax;
	/// <summary>
	/// Limit on spawns per UpdateZako call when it is not the first call.
	/// </summary>
	private int _zakoBorn;

	private CguiBg _bgGui;
	private prironor.ui.CmtUIEventSystem _input;
	
	/// <summary>
	/// When true, Update uses a zero time step for the dive lerp.
	/// </summary>
	private bool		_pause;
	/// <summary>
	/// Multiplier on the frame time in Update, and pushed to every object by SetSpeed.
	/// </summary>
	private float 		_speed;

	// ダイブ
	struct sDive
	{
		public float	depth;	// [m]
	};
	/// <summary>
	/// Current depth, written by the lerp in Update and by the depth property.
	/// </summary>
	private sDive 		_dive;
	/// <summary>
	/// Lerp that drives the dive; a mode of non means no dive is in progress.
	/// </summary>
	private sLerp<float> _ld;

	/// <summary>
	/// Static ID of the god leading a link, or -1 when there is none.
	/// </summary>
	static private int _leaderObjectID;

	// 攻撃順番
	private class sEnemyOrder
	{
		/// <summary>
		/// Boss object ID and attack slot (0–4) queued for the current enemy turn.
		/// </summary>
		public int		objectID;
		public int		attackNo;
	};
	private struct sOrder
	{
		/// <summary>
		/// Turn counter: even values are god turns and odd values are enemy turns. Awake starts it
		/// at -1.
		/// </summary>
		public int					count;
		public int					objectID;
		public List<sEnemyOrder>	enemyOrder;
	};
	private sOrder _order;

	/// <summary>
	/// Two-element array created in Awake; the same instance goes to every random zako spawn.
	/// </summary>
	private int[] _randomZakoMoveTurn;

	public static CobjectManager Instance 
	{
		get
		{
			return (_objectMgr);
		}
	}

	public static bool hit
	{
		get { return (_hit); }
		set { _hit = value; }
	}
	public static bool gauge
	{
		get { return (_gauge); }
		set { _gauge = value; }
	}
	public static bool minimumDamage
	{
		get { return (_minimumDamage); }
		set { _minimumDamage = value; }
	}

	public float depth
	{
		get { return (_dive.depth); }
		set { _dive.depth = value; }
	}

	// viewIDからobjectIDを取得
	public int ConvertObjectID( int viewID )
	{
		// Returns -1 when the view ID is not registered.
		int objectID = -1;
		if( _v2o.ContainsKey(viewID) == true ){
			objectID = _v2o[viewID];
		}
		return( objectID );
	}

	// リーダー設定
	public static void SetLeaderObjectID( int leaderObjectID ) { _leaderObjectID = leaderObjectID; }
	// リーダー取得
	public static int GetLeaderObjectID() { return( _leaderObjectID ); }

	// GUI設定
	public void SetGuiBg( CguiBg bgGui ) { _bgGui = bgGui; }
	// 入力設定
	public void SetInput( prironor.ui.CmtUIEventSystem input ) { _input = input; }
	// リセット
	public void Reset()
	{
	}

	// 神の生成
	public int CreateGod(
		int						deckNo,
		int						playerNo,
		ref CgodParam			gp,
		ref CcharaParam			cp,
		ref CgameObjectRes		objRes,
		ref CelementRes			elementRes,
		Sprite					supportIcon,
		Cvalue					commonHp,	// 共有HP
		int						viewID
	)
	{
		int i;
		int objectID = -1;

		// Gods take the lowest free slot 0–3; when all four are taken, nothing is created and -1
		// is returned.
		for( i = 0; i < 4; i++ )
		{
			if( _object.ContainsKey( i ) == false )
			{
				objectID = i;
				break;
			}
		}
		if( objectID != -1 )
		{
			CobjectParam param = new CobjectParam();
			param.CreateGod( ref gp, ref cp );
			Cobject obj = CreateObject( objectID, eModel.god, ref param, ref objRes, 1.0f, "god" + objectID, viewID );
			if( obj != null )
			{
				Ccamera camera = CcameraManager.Instance.GetCamera( eCamera.world );
				Vector3 pos = camera.GetPosition();
				// Spreads the decks along x as -219 + 146 × deckNo, so decks 0–3 sit at -219, -73,
				// 73 and 219. The born position is 450 below the camera's y.
				pos = new Vector3( -219.0f + 146.0f * deckNo, pos.y - 450.0f, -310.0f );
				obj.SetBornPos( pos );
				// The object starts 210 units below its born position.
				pos.y -= 210.0f;
				obj.SetPosition( pos );
				obj.UpdateTransform();
				obj.Born( 1.0f );

				CguiGaIcnSet.ePlayerType playerType = CguiGaIcnSet.ePlayerType.non;
				// A deck-3 god with no player is the helper; playerNo values outside 0–3 keep the
				// type non.
				if( playerNo == -1 && deckNo == 3 )
				{
					playerType = CguiGaIcnSet.ePlayerType.help;
				}
				else
				{
					switch( playerNo )
					{
					case 0: playerType = CguiGaIcnSet.ePlayerType.p1; break;
					case 1: playerType = CguiGaIcnSet.ePlayerType.p2; break;
					case 2: playerType = CguiGaIcnSet.ePlayerType.p3; break;
					case 3: playerType = CguiGaIcnSet.ePlayerType.p4; break;
					}
				}
				CobjectStatus.Instance.AttachObject( objectID, CobjectStatus.eType.god, null, null, supportIcon, playerType );

				Cgod god = obj as Cgod;
				if( god != null ){
					god.SetDeckNo( deckNo );
					god.SetCommonHp( commonHp );
					god.SetElementRes( elementRes );
				}

				// Counted only when creation succeeds; DestroyObject decrements the count.
				_godCount++;

				if( Csection.Instance != null ){
					Csection.Instance.SetObject( objectID );
				}
			}
		}
		return( objectID );
	}

	// 神の連携
	public void ConnectGod(
		int						objectID01,
		int						objectID02
	)
	{
		Cobject obj01 = GetObject( objectID01 );
		Cobject obj02 = GetObject( objectID02 );
		// Both objects must exist, be targets and be different, otherwise nothing changes.
		if( obj01 == null || obj01.IsTarget() == false || obj02 == null || obj02.IsTarget() == false || obj01 == obj02 ){
			return;
		}

		SetLeaderObjectID( objectID01 );
		obj01.SetLeader( true );
		// The back link and the link object are created only when SetPartner gives a partner
		// number. obj02 is marked connected, stopped and linked either way.
		int partenrNo = obj01.SetPartner( obj02 );
		if( partenrNo != -1 ){
			obj02.SetPartner( obj01 );
			obj02.SetPartnerNo( partenrNo );
			ClinkManager.Instance.Create( objectID01, objectID02 );
		}
		obj02.SetConnect( true );
		obj02.Stop();
		obj02.Link();
	}

	// 神の連携解除
	public void DisconnectGod(
		int						objectID01,
		int						objectID02
	)
	{
		Cobject obj01 = GetObject( objectID01 );
		Cobject obj02 = GetObject( objectID02 );
		if( obj01 == null || obj02 == null || obj01 == obj02 ){
			return;
		}

		// Leader status and the global leader ID are cleared only once obj01 has no partners left.
		obj01.ClearPartner( obj02 );
		if( obj01.GetPartnerCount() == 0 ){
			obj01.SetLeader( false );

			SetLeaderObjectID( -1 );
		}
		obj02.ClearPartner( obj01 );
		obj02.SetPartnerNo( -1 );
		obj02.SetConnect( false );

		ClinkManager.Instance.Remove( objectID01, objectID02 );
		// Each disconnect that passes the checks adds one to the line mission count.
		Cgame.AddMissionCount( eVariable.line, 1 );
	}

	// ボス
	public int CreateBoss(
		ref CenemyParam			ep,
		ref CgameObjectRes		objRes,
		eEnemyType				enemyType,
		int						debuffLevel,
		int						waveCount,
		float					time,
		Vector3[] 				pos,
		float					scale,
		int[]					moveTurn,
		Cenemy.eMoveType		moveType,
		int[]					ban,
		List<Sprite>			elementIcon,
		Sprite					kindIcon,
		int						viewID,
		int						objectID,			//!< 既に発生している場合は-1以外が指定される
		bool					trueBoss
	)
	{
		int i;

		// Writes into the caller's array, so every place the caller passed ends up with z = -200.
		for( i = 0; i < pos.Length; i++ ){
			pos[i].z = -200.0f;
		}
		// Only the first place is used for spawning; the whole array is passed to SetPlace below.
		objectID = CreateEnemy( ref ep, ref objRes, enemyType, waveCount, pos[0], scale, time, moveTurn, moveType, false, true, false, viewID, objectID, trueBoss );
		if( objectID != -1 ){
			// An enemy of type boss gets boss status, and any other type gets target status.
			CobjectStatus.Instance.AttachObject(
				objectID,
				(enemyType == eEnemyType.boss) ? CobjectStatus.eType.boss : CobjectStatus.eType.target,
				elementIcon,
				kindIcon,
				null,
				CguiGaIcnSet.ePlayerType.non
			);
			Cenemy enemy = GetObject( objectID ) as Cenemy;
			enemy.SetPlace( pos );
			enemy.SetAttackBan( ban );
			enemy.SetDebuffLevel( debuffLevel );
			// For each of the five attack slots that is not banned, registers a cost for every
			// occurrence. Then it attaches a marker to each model region.
			if( _gauge == true ){
				for( i = 0; i < 5; i++ ){
					if( enemy.IsAttackBan( i ) == true ){
						continue;
					}
					int occurCount = enemy.GetOccurCount( i );
					int j;
					for( j = 0; j < occurCount; j++ ){
						if( enemy.IsOccur( i, j ) == true ){
							CcostManager.Instance.AttackCost( objectID, i, j );
						}
					}
				}

				CmodelCtrl model = enemy.GetModel();
				if( model != null ){
					int regionCount = model.GetRegionCount();
					for( i = 0; i < regionCount; i++ ){
						if( model.IsRegion( i ) == true ){
							CmarkerManager.Instance.AttachObject( objectID, i );
						}
					}
				}
			}
		}
		return( objectID );
	}

	// 敵の生成
	public int CreateEnemy(
		ref CenemyParam			ep,
		ref CgameObjectRes		objRes,
		eEnemyType				enemyType,
		int						waveCount,
		Vector3					pos,
		float					scale,
		float					time,
		int[]					moveTurn,
		Cenemy.eMoveType		moveType,
		bool					call,
		bool					born,
		bool					clap,
		int						viewID,
		int						objectID,			//!< 既に発生している場合は-1以外が指定される
		bool					trueBoss
	)
	{
		// A caller-supplied ID that is already registered is rejected with a warning, and -1 is
		// returned without creating anything.
		if( objectID != -1 ){
			if( _object.ContainsKey( objectID ) == true ){
				Debug.LogWarning("既に登録されているオブジェクト番号です");
				return( -1 );
			}
		}else{
			objectID = -1;
			int i;
			if( enemyType == eEnemyType.zako ){
				// Zako fill 4–67 upward from the lowest free ID and other enemies fill it downward
				// from 67, so the two kinds take the shared range from opposite ends.
				for( i = 4; i < 4+64; i++ ){
					if( _object.ContainsKey( i ) == false ){
						objectID = i;
						break;
					}
				}
			}else{
				for( i = 67; i >= 4; i-- ){
					if( _object.ContainsKey( i ) == false ){
						objectID = i;
						break;
					}
				}
			}
		}
		if( objectID != -1 ){
			CobjectParam param = new CobjectParam();
			param.CreateEnemy( ep, trueBoss );
			string name;
			if( enemyType == eEnemyType.zako ){
				name = "zako";
			}else if( enemyType == eEnemyType.target ){
				name = "target";
			}else if( enemyType == eEnemyType.rare ){
				name = "rare";
			}else{
				name = "boss";
			}
			Cobject obj = CreateObject( objectID, eModel.enemy, ref param, ref objRes, scale, name + objectID, viewID );
			if( obj != null ){
				obj.SetBornPos( pos );
				obj.SetPosition( pos );
				obj.UpdateTransform();
				obj.SetWaveCount( waveCount );
				obj.SetEnemyType( enemyType );
				obj.SetCall( call );
				// Born plays over the given time; clap puts the object into Wait.
				if( born == true ) obj.Born( time );
				if( clap == true ) obj.Wait();

				Cenemy enemy = obj as Cenemy;
				if( enemy != null ){
					enemy.SetMoveTurn( moveTurn );
					enemy.SetMoveType( moveType );
					// A called enemy that is not born is set to revert and no-hit. Update does not
					// remove an ended enemy while it is reverting.
					if( born == false && call == true ){
						enemy.SetRevert( true );
						enemy.SetNoHit( true );
					}
				}

				if( Csection.Instance != null ){
					Csection.Instance.SetObject( objectID );
				}
			}
		}
		return( objectID );
	}

	// 障害物の生成
	public int CreateGimmick(
		int						gimmickID,
		int						level,
		ref CgameObjectRes		objRes,
		int						waveCount,
		Vector3					pos,
		float					scale,
		int[]					wall,
		bool					call,
		int						viewID,
		int						objectID			//!< 既に発生している場合は-1以外が指定される
	)
	{
		// Gimmicks are placed at z = -10 and use IDs 68–99.
		pos.z = -10.0f;
		if( objectID != -1 ){
			if( _object.ContainsKey( objectID ) == true ){
				Debug.LogWarning("既に登録されているオブジェクト番号です");
				return( -1 );
			}
		}else{
			objectID = -1;
			int i;
			for( i = 68; i < 100; i++ ){
				if( _object.ContainsKey( i ) == false ){
					objectID = i;
					break;
				}
			}
		}
		if( objectID != -1 ){
			CobjectParam param = new CobjectParam();
			param.CreateGimmick( gimmickID, level );
			Cobject obj = CreateObject( objectID, eModel.gimmick, ref param, ref objRes, scale, "gimmick" + objectID, viewID );
			if( obj != null ){
				obj.SetBornPos( pos );
				obj.SetPosition( pos );
				obj.UpdateTransform();
				obj.SetWaveCount( waveCount );
				obj.SetEnemyType( eEnemyType.zako );
				obj.SetCall( call );
				// A called gimmick is not born here.
				if( call == false ) obj.Born( 1.0f );

				Cgimmick gimmick = obj as Cgimmick;
				gimmick.wall = wall;
				gimmick.gimmickID = gimmickID;

				CcostManager.Instance.GimmickCost( objectID );
				// Status is attached only to gimmicks that can be hit and are not invincible.
				if( obj.IsInvincible() == false && obj.IsNoHit() == false ){
					CobjectStatus.Instance.AttachObject( objectID, CobjectStatus.eType.target, null, null, null, CguiGaIcnSet.ePlayerType.non );
				}

				if( Csection.Instance != null ){
					Csection.Instance.SetObject( objectID );
				}
			}
		}
		return( objectID );
	}

	// バトルアイテムの生成
	public int CreateBattleItem(
		int						battleItemID,
		ref CgameObjectRes		objRes,
		int						waveCount,
		Vector3					pos,
		int						viewID,
		int						objectID,			//!< 既に発生している場合は-1以外が指定される
		int						grade				//!< -1以外の場合は上書きする
	)
	{
		// Battle items are placed at z = -300 and use IDs 100–131.
		pos.z = -300.0f;

		if( objectID != -1 ){
			if( _object.ContainsKey( objectID ) == true ){
				Debug.LogWarning("既に登録されているオブジェクト番号です");
				return( -1 );
			}
		}else{
			objectID = -1;
			int i;
			for( i = 100; i < 132; i++ ){
				if( _object.ContainsKey( i ) == false ){
					objectID = i;
					break;
				}
			}
		}
		if( objectID != -1 ){
			CobjectParam param = new CobjectParam();
			param.CreateBattleItem( battleItemID );
			Cobject obj = CreateObject( objectID, eModel.battleItem, ref param, ref objRes, 1.5151515f, "battleItem" + objectID, viewID );
			if( obj != null ){
				obj.SetBornPos( pos );
				obj.SetPosition( pos );
				obj.UpdateTransform();
				obj.SetWaveCount( waveCount );
				obj.SetEnemyType( eEnemyType.zako );
				
				CbattleItem battle = obj as CbattleItem;
				if( battle != null ){
					battle.InitSprite( objRes.sprite );
					// A grade of -1 keeps the item's own grade.
					if( grade != -1 ){
						battle.grade = grade;
					}
				}

				obj.Born( 1.0f );

				if( Csection.Instance != null ){
					Csection.Instance.SetObject( objectID );
				}
			}
		}
		return( objectID );
	}

	// オブジェクトの破棄
	public void DestroyObject(
		int	objectID
	)
	{
		Cobject obj = GetObject( objectID );
		if( obj != null ){
			// The god count drops whenever the object reports that it is not an enemy.
			if( obj.IsEnemy() == false ){
				_godCount--;
			}

			// Clears the view mapping before destroying, using the view ID read from the object.
			// Unity destroys the GameObject at the end of the frame.
			_v2o.Remove( obj.GetViewID() );

			GameObject.Destroy( obj.gameObject );
			obj = null;

			_object.Remove( objectID );
		}
	}

	// オブジェクトの生成
	private Cobject CreateObject(
		int						objectID,
		eModel					modelID,
		ref CobjectParam		param,
		ref CgameObjectRes		objRes,
		float					scale,
		string					name,
		int						viewID
	)
	{
		// Parents the object to the world with worldPositionStays false, so the prefab's local
		// transform is kept.
		Cobject obj = GameObject.Instantiate( _model[(int)modelID] );
		obj.gameObject.transform.SetParent( _world.transform, false );
		obj.gameObject.name = name;
		obj.SetObjectID( objectID );
		obj.SetViewID( viewID );
		obj.InitParam( ref param );
		if( objRes.sprite != null )
		{
			// Only the first sprite is used as the body sprite.
			obj.InitBodySprite( objRes.sprite[0] );
		}
		obj.SetScale( scale );
		if( objRes.emitter != null )
		{
			obj.InitEmitter( objRes.emitter );
		}
		if( objRes.effect != null ){
			obj.InitEffect( objRes );
		}
		if( _hit == true && objRes.hitRes != null ){
			obj.InitHit( objRes.hitRes );
		}
		if( objRes.model != null ){
			obj.InitModel( objRes );
		}
		if( objRes.ae != null ){
			obj.InitAe( objRes );
		}
		if( objRes.routes != null ){
			obj.InitRoutes( objRes.routes );
		}
		if( objRes.sound != null ){
			obj.InitSe( objRes.sound );
		}
		if( obj.buttonCtrl != null ){
			obj.buttonCtrl.SetEventSystem( _input );
		}
		obj.SetEnemyType( eEnemyType.non );

		// Dictionary.Add throws on a duplicate key. The Create methods check the object ID, but
		// nothing here checks the view ID.
		_object.Add( objectID, obj );
		_v2o.Add( viewID, objectID );

		return( obj );
	}
	
	// ザコ
	public void ClearZako()
	{
		_parts.Clear();
		_zakoMax = 0;
		_zakoBorn = 0;
	}
	public void SetZako( CpartsData.Cparts parts )
	{
		_parts.Add( parts );
	}
	public void SetZakoMax( int zakoMax ) { _zakoMax = zakoMax; }
	public void SetZakoBorn( int zakoBorn ) { _zakoBorn = zakoBorn; }

	// 判定関連
	// 神か
	public bool IsGod( int objectID )
	{
		// These four range checks must agree with the ranges the Create methods search.
		return( (objectID >= 0 && objectID < 4) ? true : false );
	}
	// 敵か
	public bool IsEnemy( int objectID )
	{
		return( (objectID >= 4 && objectID < 4+64) ? true : false );
	}
	// 障害物か
	public bool IsGimmick( int objectID )
	{
		return( (objectID >= 68 && objectID < 100) ? true : false );
	}
	// バトルアイテムか
	public bool IsBattleItem( int objectID )
	{
		return( (objectID >= 100 && objectID < 132) ? true : false );
	}

	// 神の数
	public int GetGodCount() { return( _godCount ); }
	// オブジェクトの取得
	public Cobject GetObject( int objectID )
	{
		Cobject obj = null;
		if( _object.ContainsKey( objectID ) == true ){
			obj = _object[objectID];
		}
		return( obj );
	}
	// 出現しているザコの数
	public int GetBornEnemyCount( int waveCount )
	{
		int i;
		int count = 0;
		// Counts every target enemy in the wave, bosses included.
		for( i = 4; i < 4+64; i++ ){
			Cobject obj = GetObject( i );
			if( obj != null && obj.IsTarget() == true && obj.GetWaveCount() == waveCount ){
				count++;
			}
		}
		return( count );
	}
	// 出現しているボスの数
	public int GetBornBossCount( int waveCount, bool bossOnly = false )
	{
		int i;
		int count = 0;
		
		// With bossOnly, only the exact boss type counts. Otherwise whatever IsBoss accepts
		// counts, which can include other enemy types.
		if( bossOnly == true ){
			for( i = 4; i < 4+64; i++ ){
				Cobject obj = GetObject( i );
				if( obj != null && obj.GetEnemyType() == eEnemyType.boss && obj.IsTarget() == true && obj.GetWaveCount() == waveCount ){
					count++;
				}
			}
		}else{
			for( i = 4; i < 4+64; i++ ){
				Cobject obj = GetObject( i );
				if( obj != null && obj.IsBoss() == true && obj.IsTarget() == true && obj.GetWaveCount() == waveCount ){
					count++;
				}
			}
		}

		return( count );
	}
	// 出現しているザコの数
	public int GetBornZakoCount( int waveCount )
	{
		// Example: 7 target enemies in the wave, 2 of them IsBoss, gives 5 zako.
		return( GetBornEnemyCount( waveCount ) - GetBornBossCount( waveCount, false ) );
	}
	// 出現している障害物の数
	public int GetBornGimmickCount( int waveCount )
	{
		int i;
		int count = 0;
		for( i = 68; i < 100; i++ ){
			Cobject obj = GetObject( i );
			if( obj != null && obj.IsTarget() == true && obj.GetWaveCount() == waveCount ){
				count++;
			}
		}
		return( count );
	}

	// ダイブ
	public void Dive(
		float				time
	) {
		// Starts a dive 1000 deeper than the current depth, played over the given time.
		Clerp.PlayLerp<float>( ref _ld, _dive.depth, _dive.depth + 1000.0f, time, 0.0f, eLerpMode.sub );
	}
	public bool IsDive()
	{ 
		return( _ld.mode != eLerpMode.non );
	}

	// ヒットストップ中である
	public bool IsHitStop()
	{
		int i;
		bool isHitStop = false;
		// Scans every ID slot and stops at the first object in hit stop.
		for( i = 0; i < 132; i++ ){
			Cobject obj = GetObject( i );
			if( obj != null && obj.IsHitStop() == true ){
				isHitStop = true;
				break;
			}
		}
		return( isHitStop );
	}

	// バーストで投げる神がいる
	public bool IsBurstThrow()
	{
		int i;
		bool isBurst = false;
		for( i = 0; i < 4; i++ ){
			Cobject obj = GetObject( i );
			// True when a god other than the leader is thrown while bursting.
			if( obj != null && obj.IsLeader() == false && obj.IsTarget() == true && obj.IsThrow() == true && obj.IsBurst() == true ){
				isBurst = true;
				break;
			}
		}
		return( isBurst );
	}

	// ペンデュラムが動いている
	public bool IsPendulum()
	{
		int i;
		bool isPendulum = false;
		Cobject leader = GetObject( GetLeaderObjectID() );
		// Checked only while the leader is grabbing; it then looks for another god that is
		// swinging.
		if( leader != null && leader.IsGrab() == true ){
			for( i = 0; i < 4; i++ ){
				Cobject obj = GetObject( i );
				if( obj != null && obj != leader && obj.IsTarget() == true && obj.IsPendulum() == true ){
					isPendulum = true;
					break;
				}
			}
		}
		return( isPendulum );
	}

	// 敵を更新
	public void UpdateZako(
		bool		first,
		int			waveCount,
		float		time
	) {
		if( _parts.Count == 0 ){
			return;
		}

		int i;
		int bornCount = GetBornZakoCount( waveCount );
		int bornAggrCount = 0;
		// Spawns from the current count up to _zakoMax. Example: max 10 with 6 alive spawns 4 on
		// the first call; later calls spawn at most _zakoBorn, so with _zakoBorn 2 they spawn 2.
		for( i = bornCount; i < _zakoMax; i++ ){
			if( first == false ){
				if( bornAggrCount >= _zakoBorn ){
					break;
				}
			}
			// Random position within the section, moved to z = -100.
			Vector3 pos = Csection.Instance.GetRandomPos();
			pos.z = -100.0f;
			int no = UnityEngine.Random.Range( 0, _parts.Count );
			CgameSync.Instance.SpawnEnemy(
				_parts[no].enemyID,
				_parts[no].level,
				waveCount,
				time,
				pos,
				_parts[no].scale,
				_randomZakoMoveTurn,
				Cenemy.eMoveType.random,
				false,
				 true,
				false,
				-1
			);
			bornAggrCount++;
		}
	}

	// ランダムザコの生成
	public void CreateRandomZako( int waveCount )
	{
		if( _parts.Count == 0 ){
			return;
		}

		// Spawns at the origin with a 0.5 time; only the last flag differs from the arguments in
		// UpdateZako.
		Vector3 pos = Vector3.zero;
		pos.z = -100.0f;
		int no = UnityEngine.Random.Range( 0, _parts.Count );
		CgameSync.Instance.SpawnEnemy(
			_parts[no].enemyID,
			_parts[no].level,
			waveCount,
			0.5f,
			pos,
			_parts[no].scale,
			_randomZakoMoveTurn,
			Cenemy.eMoveType.random,
			false,
			true,
			true,
			-1
		);
	}

	// ポーズ状態の設定
	public void SetPause(
		bool 	pause
	)
	{
		_pause = pause;
		int i;
		// Covers every ID slot; objects created later are not given the stored pause state here.
		for( i = 0; i < 132; i++ ){
			Cobject obj = GetObject( i );
			if( obj != null ){
				obj.SetPause( pause );
			} 
		}
	}
	// コントロールのポーズ状態の設定
	public void SetCtrlPause(
		bool 	pause
	)
	{
		int i;
		for( i = 0; i < 132; i++ ){
			Cobject obj = GetObject( i );
			if( obj != null ){
				obj.SetCtrlPause( pause );
			} 
		}
	}
	// スピードの設定
	public void SetSpeed(
		float 	speed
	)
	{
		_speed = speed;
		int i;
		for( i = 0; i < 132; i++ ){
			Cobject obj = GetObject( i );
			if( obj != null ){
				obj.SetSpeed( speed );
			} 
		}
	}
	// オブジェクトの状態設定
	public void SetActive(
		bool 	active
	)
	{
		int i;
		for( i = 0; i < 132; i++ ){
			Cobject obj = GetObject( i );
			if( obj != null ){
				obj.SetActive( active );
			} 
		}
	}

	// 敵の攻撃順番をチェックする
	private void CheckEnemyOrder()
	{
		// For each boss, queues only the first slot that is attacking with zero cost, so each boss
		// adds at most one entry.
		int i;
		for( i = 4; i < 4+64; i++ ){
			Cobject obj = GetObject( i );
			if( obj != null && obj.IsBoss() == true ){
				int j;
				for( j = 0; j < 5; j++ ){
					if( obj.IsAttack( j ) == true && obj.GetAttackCost( j ) == 0 ){
						sEnemyOrder order = new sEnemyOrder();
						order.objectID = i;
						order.attackNo = j;
						_order.enemyOrder.Add( order );
						break;
					}
				}
			} 
		}
	}

	// 順番を設定する
	public int orderCount { get { return(_order.count); } set { _order.count = value; } }
	public int orderObjectID { get { return(_order.objectID); } set { _order.objectID = value; } }
	/// <summary>
	/// First resets the costs of attacks queued last turn and empties the queue. Starting from -1
	/// with first true, -1 % 2 is -1 in C#, so no increment happens; the count then becomes 0, and
	/// god (0/2) % godCount = 0 acts. The next call moves to 1, an enemy turn.
	/// </summary>
	public void UpdateOrder(
		bool	first
	)
	{
		int i;
		for( i = 0; i < _order.enemyOrder.Count; i++ ){
			Cobject obj = GetObject( _order.enemyOrder[i].objectID );
			if( obj != null ){
				obj.ResetAttackCost( _order.enemyOrder[i].attackNo );
			}
		}
		_order.objectID = -1;
		_order.enemyOrder.Clear();
		if( first == true ){
			// Makes the count odd so that the advance below lands on an even god turn.
			if( _order.count % 2 == 0 ){
				// 神=>敵の偶数でないといけない
				_order.count++;
			}
		}else{
			// After an enemy turn, bosses with another attack ready keep the count odd, which
			// gives a further enemy turn.
			if( _order.count % 2 == 1 ){
				CheckEnemyOrder();
			}
		}
		if( _order.enemyOrder.Count == 0 ){
			_order.count++;
			if( _order.count % 2 == 0 ){
				// 神の攻撃
				_order.objectID = (_order.count / 2) % _godCount;
				for( i = 0; i < 4; i++ ){
					Cobject obj = GetObject( i );
					if( obj != null ){
						obj.AddMp( 1 );	// MPを増やす
					}
				}
			}else{
				// 敵の攻撃
	
				// 凍っていない敵でコストを下げる
				for( i = 4; i < 4+64; i++ ){
					Cobject obj = GetObject( i );
					if( obj != null && obj.IsBoss() == true ){
						bool isFreeze = CdebuffManager.Instance.IsFreeze( obj.GetObjectID() );
						if( isFreeze == false ){
							int j;
							for( j = 0; j < 5; j++ ){
								int cost = obj.GetAttackCost( j );
								// Frozen bosses are skipped. Each cost goes down by one per enemy
								// turn and never below zero.
								if( cost > 0 ){
									cost--;
								}
								obj.SetAttackCost( j, cost );
							}
						}
					}
				}
				CheckEnemyOrder();
			}
		}
	}

	// 順番のオブジェクトIDを取得する
	public int GetOrderObjectID()
	{
		return( _order.objectID );
	}

	// ランダムな神を取得する
	public int GetRandomGodID()
	{
		// Picks any of 0–3, whether or not a god exists in that slot.
		return( UnityEngine.Random.Range( 0, 4 ) );
	}

	// 敵の攻撃ができる
	public bool IsEnemyAttack( bool first )
	{
		int i;
		bool isCan = false;
		// Only on the first turn can random-moving non-boss enemies attack; frozen ones are
		// ignored.
		if( first == true ){
			for( i = 4; i < 4+64; i++ ){
				Cenemy enemy = GetObject( i ) as Cenemy;
				if( enemy != null && enemy.IsBoss() == false && enemy.IsTarget() == true && enemy.GetMoveType() == Cenemy.eMoveType.random ){
					bool isFreeze = CdebuffManager.Instance.IsFreeze( enemy.GetObjectID() );
					if( isFreeze == false ){
						isCan = true;
						break;
					}
				}
			}
		}
		if( isCan == false ){
			// Otherwise, any queued boss attack that is not frozen allows an attack.
			for( i = 0; i < _order.enemyOrder.Count; i++ ){
				Cenemy enemy = GetObject( _order.enemyOrder[i].objectID ) as Cenemy;
				if( enemy != null ){
					bool isFreeze = CdebuffManager.Instance.IsFreeze( enemy.GetObjectID() );
					if( isFreeze == false ){
						isCan = true;
						break;
					}
				}
			}
		}
		return( isCan );
	}

	// 敵の攻撃
	public int EnemyAttack( bool first )
	{
		int i;
		int count = 0;

		if( first == true ){
			for( i = 4; i < 4+64; i++ ){
				Cenemy enemy = GetObject( i ) as Cenemy;
				if( enemy != null && enemy.IsBoss() == false && enemy.IsTarget() == true && enemy.GetMoveType() == Cenemy.eMoveType.random ){
					bool isFreeze = CdebuffManager.Instance.IsFreeze( enemy.GetObjectID() );
					if( isFreeze == false ){
						enemy.SetShot( true, false );
					}
				}
			}
		}

		// Fires each queued attack that is not frozen. The result counts only attackers whose type
		// is exactly boss.
		for( i = 0; i < _order.enemyOrder.Count; i++ ){
			Cenemy enemy = GetObject( _order.enemyOrder[i].objectID ) as Cenemy;
			if( enemy != null ){
				bool isFreeze = CdebuffManager.Instance.IsFreeze( enemy.GetObjectID() );
				if( isFreeze == false ){
					enemy.SetShot( true, false );
					enemy.SetAttack( _order.enemyOrder[i].attackNo );
					if( enemy.GetEnemyType() == eEnemyType.boss ){
						count++;
					}
				}
			}
		}
		return( count );
	}

	// 共有物が実装されているオブジェクトのオーナーシップを権利者の変更と同期して変更する
	public void ChangeOwnerShip(
		int	id	// 権利者
	)
	{
		// Passes the new owner to every registered object.
		foreach( int key in _object.Keys ){
			Cobject obj = _object[key];
			obj.ChangeOwnerShip( id );
		}
	}

	///////////////////////////////////////////////////////////////////////////////
	///	MonoBehaviour
	///////////////////////////////////////////////////////////////////////////////
	///////////////////////////////////////////////////////////////////////////////
	/**
		Awake
	*/
	///////////////////////////////////////////////////////////////////////////////
	private void Awake()
	{
		// A second instance logs a warning and stays uninitialised; its maps remain null.
		if( _objectMgr != null ){
			Debug.LogWarning( "CobjectManagerは複数作成できません" );
			return;
		}
		_objectMgr = this;

		_godCount = 0;
		_object = new Dictionary<int,Cobject>();
		_v2o = new Dictionary<int, int>();
		_parts = new List<CpartsData.Cparts>();

		_dive = new sDive();
		_ld = new sLerp<float>();
		_ld.mode = eLerpMode.non;

		_leaderObjectID = -1;
		_order = new sOrder();
		_order.enemyOrder = new List<sEnemyOrder>();
		// -1 lets the first UpdateOrder call land on god turn 0.
		_order.count = -1;

		_pause = false;
		_speed = 1.0f;

		_randomZakoMoveTurn = new int[2];

		_hit = true;
		_gauge = true;
	}

	///////////////////////////////////////////////////////////////////////////////
	/**
		OnDestroy
	*/
	///////////////////////////////////////////////////////////////////////////////
	private void OnDestroy()
	{
		if( _objectMgr == this ){
			_objectMgr = null;
		}

		_object = null;
		_v2o = null;
		_parts = null;
	}

	///////////////////////////////////////////////////////////////////////////////
	/**
		Start
	*/
	///////////////////////////////////////////////////////////////////////////////
	private void Start()
	{
	}

	///////////////////////////////////////////////////////////////////////////////
	/**
		Update
	*/
	///////////////////////////////////////////////////////////////////////////////
	private void Update()
	{
		int i;
		// The scaled frame time, set to zero while paused; it is used only for the dive lerp.
		float time = Ctime.GetUpdate() * _speed;
		if( _pause == true ){
			time = 0.0f;
		}

		for( i = 4; i < 4+64; i++ ){
			Cenemy enemy = GetObject( i ) as Cenemy;
			if( enemy != null ){
				// Ended enemies that are not reverting are removed the same way DestroyObject
				// removes objects, but the god count is left unchanged.
				if( enemy.IsEnd() == true && enemy.IsRevert() == false ){
					_v2o.Remove( enemy.GetViewID() );

					GameObject.Destroy( enemy.gameObject );
					enemy = null;

					_object.Remove( i );
				}else if( enemy.IsBoss() == false ){
					// A non-boss enemy that falls below y = -568 while still a target is killed.
					if( enemy.GetPosition().y < -568.0f ){
						if( enemy.IsTarget() == true ){
							enemy.Death( false, eAttackType.non );
						}
					}
				}
			}
		}
		for( i = 68; i < 100; i++ ){
			Cgimmick gimmick = GetObject( i ) as Cgimmick;
			if( gimmick != null && gimmick.IsEnd() == true ){
				_v2o.Remove( gimmick.GetViewID() );

				GameObject.Destroy( gimmick.gameObject );
				gimmick = null;

				_object.Remove( i );
			}
		}
		for( i = 100; i < 132; i++ ){
			CbattleItem battleItem = GetObject( i ) as CbattleItem;
			if( battleItem != null && battleItem.IsEnd() == true ){
				_v2o.Remove( battleItem.GetViewID() );

				GameObject.Destroy( battleItem.gameObject );
				battleItem = null;

				_object.Remove( i );
			}
		}

		if( Clerp.IsLerp<float>(ref _ld) == true ){
			_dive.depth = Clerp.CalcFloat( ref _ld, time );
		}
		// Only depth beyond the first 1000 moves the background. Example: a depth of 1500 gives
		// 500 and a rate of 0.5; below 1000 both are zero.
		float dive = _dive.depth-1000.0f;
		if( dive < 0.0f ){
			dive = 0.0f;
		}
		if( _bgGui != null ){
			_bgGui.SetRate( dive / 1000.0f );
		}
		if( CbgManager.Instance != null ){
			CbgManager.Instance.SetDepth( dive );
		}
	}

	///////////////////////////////////////////////////////////////////////////////
	/**
		LateUpdate
	*/
	///////////////////////////////////////////////////////////////////////////////
	private void LateUpdate()
	{
	}
}
