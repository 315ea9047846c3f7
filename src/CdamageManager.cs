/*
 * Queues hits and applies them after a delay, showing floating damage, critical and miss markers
 * drawn from a pool of three kinds. Attack only records a hit. Each Run counts queued hits down by
 * scaled frame time; when a hit's delay is zero, Run shows its markers, calls Damage and
 * AddDurable on the target, and drops the hit. Run also reprojects every active marker from its
 * stored world position to the screen. SetCreate(false) stops damage and critical markers, while
 * miss markers and the damage itself still go through.
 */
using UnityEngine;
using System.Collections.Generic;

public class CdamageManager : CguiPool {
	/// <summary>
	/// One queued hit, held until its delay has counted down to zero in UpdateAttack.
	/// </summary>
	private class Cattack {
		public eAttackType	attackType;
		public int			targetID;
		public int			objectID;
		public int			hpNo;
		public int			damage;
		public float		delay;
		public CguiGaNumDamage.eType	damageType;
		public bool			critical;
		public Vector3		pos;
		public float		size;
		public bool			miss;
		public bool			draw;
	}

	private enum eRes {
		damage,
		critical,
		miss,
	}

	private struct sDamage {
		public eRes			res;
		public Vector3		pos;
		public int			state;
	}

	private static CdamageManager	_damageMgr;
	private sDamage[]				_damage;
	private List<Cattack>			_attack;
	private bool					_create;

	/// <summary>
	/// Widgets per kind, indexed by eRes; Init creates them in blocks, so indices 0..63 are damage,
	/// 64..127 critical and 128..191 miss.
	/// </summary>
	private int[]					_resMax = new int[] { 64, 64, 64 };

	public static CdamageManager Instance{ get{ return _damageMgr; } }

	public void SetCreate( bool create ) {
		_create = create;
	}

	public void Attack( eAttackType attackType, int targetID, int objectID, int hpNo, int damage, float delay, CguiGaNumDamage.eType damageType, bool cr, Vector3 pos, float size, bool miss, bool draw ) {
		Cattack atk = new Cattack();
		atk.attackType = attackType;
		atk.targetID = targetID;
		atk.objectID = objectID;
		atk.hpNo = hpNo;
		atk.damage = damage;
		atk.delay = delay;
		atk.damageType = damageType;
		atk.critical = cr;
		atk.pos = pos;
		atk.size = size;
		atk.miss = miss;
		atk.draw = draw;
		_attack.Add( atk );
	}

	private float Damage( Vector3 pos, int damage, CguiGaNumDamage.eType damageType, bool critical, float size ) {
		if( !_create ) return 0.0f;

		float z = 0.0f;
		// -1 means no free damage widget, so nothing is shown and z stays 0.
		int idx = ActiveObject( 0 );
		if( idx != -1 ) {
			CguiGaNumDamage gui = _gui[ idx ] as CguiGaNumDamage;
			_damage[ idx ].res = eRes.damage;
			_damage[ idx ].pos = pos;
			_damage[ idx ].state = 0;
			int d = damage;
			// Negative damage is shown as its magnitude, so -30 displays 30.
			if( d < 0 ) d = -d;
			gui.SetType( damageType, critical );
			gui.SetValue( d, 0.0f );
			Open( idx, false );
			UpdateDamage( idx );
			_gui[ idx ].SetScale( new Vector3( size, size, 1.0f ) );
			_gui[ idx ].UpdateTransform();
			// Returns this widget's depth so Critical can place its marker relative to it.
			z = _obj[ idx ].z;
		}
		return z;
	}

	private void Critical( Vector3 pos, float z, float size ) {
		if( !_create ) return;

		int idx = ActiveObject( 1 );
		if( idx != -1 ) {
			_damage[ idx ].res = eRes.critical;
			_damage[ idx ].pos = pos;
			_damage[ idx ].state = 0;
			// Takes the damage widget's depth, and UpdateDamage then adds 4 to it for critical
			// markers.
			_obj[ idx ].z = z;
			Open( idx, false );
			UpdateDamage( idx );
			_gui[ idx ].SetScale( new Vector3( size, size, 1.0f ) );
			_gui[ idx ].UpdateTransform();
		}
	}

	/// <summary>
	/// Unlike Damage and Critical, this ignores _create.
	/// </summary>
	private void Miss( Vector3 pos, float size ) {
		int idx = ActiveObject( 2 );
		if( idx != -1 ) {
			_damage[ idx ].res = eRes.miss;
			_damage[ idx ].pos = pos;
			_damage[ idx ].state = 0;
			Open( idx, false );
			UpdateDamage( idx );
			_gui[ idx ].SetScale( new Vector3( size, size, 1.0f ) );
			_gui[ idx ].UpdateTransform();
		}
	}

	private void UpdateDamage( int guiNo ) {
		// Missing or inactive slots are skipped, so Run can sweep the whole pool.
		if( _gui[ guiNo ] == null || !_obj[ guiNo ].active ) return;

		Vector3 pos = _damage[ guiNo ].pos;

		// 座標の更新
		pos = CwtsCtrl.WorldToScreen( pos, 1);
		pos.z = _obj[ guiNo ].z;
		if( _damage[ guiNo ].res == eRes.critical ) pos.z += 4.0f;

		_gui[ guiNo ].SetPosition( pos );
	}

	private void UpdateAttack( float update ) {
		// Iterates backward so RemoveAt(i) does not skip the following entry.
		for( int i=_attack.Count-1; i>=0; i-- ) {
			// A hit fires on the Run after its delay reaches zero: with delay 0.5 and update 0.3,
			// the delay goes 0.2, then 0, and the hit fires on the third frame.
			if( _attack[ i ].delay == 0.0f ) {
				if( _attack[ i ].miss ) {
					Miss( _attack[ i ].pos, _attack[ i ].size );
				}
				else {
					if( _attack[ i ].draw ) {
						float z = Damage( _attack[ i ].pos, _attack[ i ].damage, _attack[ i ].damageType, _attack[ i ].critical, _attack[ i ].size );
						if( _attack[ i ].critical ) Critical( _attack[ i ].pos, z, _attack[ i ].size );
					}
					Cobject target = CobjectManager.Instance.GetObject( _attack[ i ].targetID );
					if( target != null ) {
						// If the target no longer exists, the hit is dropped after any markers are
						// shown.
						target.Damage( _attack[ i ].hpNo, _attack[ i ].damage, _attack[ i ].objectID, _attack[ i ].attackType );

						// Durability drops by the damage, so 30 passes -30.
						target.AddDurable( -_attack[ i ].damage );
					}
				}
				_attack.RemoveAt( i );
			}
			else {
				_attack[ i ].delay -= update;
				// Clamping to exactly zero lets the equality test above match on the next frame.
				if( _attack[ i ].delay < 0.0f ) _attack[ i ].delay = 0.0f;
			}
		}
	}

	protected override void Init() {
		if( _damageMgr != null ) {
			Debug.LogWarning( "CdamageManagerは複数作成できません" );
			return;
		}
		_damageMgr = this;

		base.Init();

		// リソースの作成
		int max = 0;
		// 64+64+64 = 192 widgets are requested, and the size InitObjectPool returns sizes _damage.
		for( int i=0; i<_resMax.Length; i++ ) max += _resMax[ i ];
		max = InitObjectPool( max, -320, -320 );

		// sDamage初期化
		_damage = new sDamage[ max ];
		for( int i=0; i<_damage.Length; i++ ) {
			_damage[ i ] = new sDamage();
			_damage[ i ].pos = Vector3.zero;
		}

		int k = 0;
		for( int i=0; i<_resMax.Length; i++ ) {
			for( int j=0; j<_resMax[ i ]; j++ ) {
				CreateObject( k, i, i );
				k++;
			}
		}
		_create = true;

		_attack = new List<Cattack>();
	}

	protected override void Term () {
		if( _damageMgr == this ) _damageMgr = null;
		_damage = null;

		base.Term();
	}

	protected override void Run () {
		base.Run();
		float update = Ctime.GetUpdate() * _speed;
		// While paused, delays stop counting down, but markers are still reprojected.
		if( _pause ) update = 0.0f;

		for( int i=0; i<_gui.Length; i++ ) {
			UpdateDamage( i );
		}

		UpdateAttack( update );
	}
}
