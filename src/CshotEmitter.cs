using UnityEngine;

//****************************************************************
//
// 弾発射クラス
//
//****************************************************************

public class CshotEmitter : Ctransform
{
	// const・enum・struct宣言
	private enum eState
	{
		non = -1,			// 未発射
		emit,				// 発射
	};

	/// <summary>
	/// One firing sequence; a slot is free while state is non, and every StartEmit overload reuses
	/// that slot until StopEmit frees it.
	/// </summary>
	private struct sSeq
	{
		public eState	state;			// 現在のシーケンスの状態
		public float	time;			// 経過時間
		public float	degree;			// 角度ずらし
		public float	delay;			// 発射遅延
		public Vector3	offs;			// オフセット座標
		public Vector3	target;			// ターゲット座標
		public int		boneID;
		public int		wallNo;			// 壁番号
		public int		strNo;			// 攻撃力番号
		public float 	lifeSpan;		// 活動時間
		public float	waitTime;		// 停止時間
	};

	// privateメンバ変数
	[SerializeField]
	private sShotEmitter[]		_emitter;		// 発射情報
	[SerializeField]
	private int					_loopCount;		// ループ回数
	[SerializeField]
	private float				_waitTime;		// ループ待機時間
	[SerializeField]
	private float				_shotTime;		// 弾発射時間を記録する
	[SerializeField]
	private float				_interval;		// ディレイ間隔
	[SerializeField]
	private bool				_mine;			// 自分の向きに発射するかどうか
	[SerializeField]
	private bool				_dirFix;		// 角度変更を無効にするかどうか
	[SerializeField]
	private eWall				_wall;			// 壁付近に発射するかどうか
	[SerializeField]
	private bool				_area;			// どこから発射されるか
	[SerializeField]
	private Vector3[]			_range;			// 範囲座標
	[SerializeField]
	private CsoundResourcesCri	_sound;

	/// <summary>
	/// Fixed at 128 slots in Init; StartEmit returns -1 once all are busy instead of growing the
	/// array.
	/// </summary>
	private sSeq[]				_seq;
	private bool				_pause;			// ポーズ
	private float				_speed;
	private int					_objectID;		// オブジェクト番号
	private int                 _gimmickID;     // ギミックのID
	private eAttackType			_attackType;	// 攻撃力種類

	// プロパティ

	public sShotEmitter[] emitter
	{
		get { return _emitter; }
		set { _emitter = value; }
	}

	public int loopCount
	{
		get { return _loopCount; }
		set { _loopCount = value; }
	}

	public float waitTime
	{
		get { return _waitTime; }
		set { _waitTime = value; }
	}

	public float shotTime
	{
		get { return _shotTime; }
		set { _shotTime = value; }
	}

	public float interval
	{
		get { return _interval; }
		set { _interval = value; }
	}

	public bool mine
	{
		get { return _mine; }
		set { _mine = value; }
	}

	public bool dirFix
	{
		get { return _dirFix; }
		set { _dirFix = value; }
	}

	public eWall wall
	{
		get { return _wall; }
		set { _wall = value; }
	}

	public bool area
	{
		get { return _area; }
		set { _area = value; }
	}

	public Vector3[] range
	{
		get { return _range; }
		set { _range = value; }
	}

	public CsoundResourcesCri sound
	{
		get { return _sound; }
		set { _sound = value; }
	}

	// publicメソッド

	//----------------
	// @brief	オブジェクトのIDをセットする
	// @param	[i] objectID			オブジェクトID
	public void SetObjectID( int objectID )
	{
		_objectID = objectID;
	}

	//----------------
	// @brief	攻撃力ランクをセットする
	// @param	[i] attackType			攻撃力ランク
	public void SetAttackType( eAttackType attackType )
	{
		_attackType = attackType;
	}

	//----------------
	// @brief	発射角度追加を指定して弾発射シーケンス発動
	// @param	[i] degree				角度を追加する(deg単位)
	// @param	[i] delay				単位：フレーム
	// @param	[i] offs				指定した座標からさらにオフセットする
	// @param	[i] boneID				指定bone番号
	// @param	[i] target				指定位置座標
	// @param	[i] strNo				指定攻撃力番号
	// @return	発射シーケンス番号	-1：はシーケンス生成失敗
	public int StartEmit( float degree, float delay, Vector3 offs, int boneID, Vector3 target, int strNo )
	{
		// シーケンス空きを探す
		int		i;
		// First free slot wins, so sequence numbers returned to callers are the lowest unused
		// indices.
		int		n = -1;
		for( i=0; i<_seq.Length; i++ ){
			if( _seq[i].state == eState.non ){
				n = i;
				break;
			}
		}

		// 空きがあれば通常の発射
		if( n != -1 ){
			StartEmit( n, degree, delay, offs, boneID, target, strNo );
		}
		return n;
	}

	//----------------
	// @brief	弾発射シーケンス発動
	// @param	[i] seqNo		発射シーケンス番号
	// @param	[i] degree		角度を追加する(deg単位)
	// @param	[i] delay		単位：フレーム
	// @param	[i] offs		指定した座標からさらにオフセットする
	// @param	[i] boneID		指定bone番号
	// @param	[i] target		指定位置座標
	// @param	[i] strNo		指定攻撃力番号
	public void StartEmit( int seqNo, float degree, float delay, Vector3 offs, int boneID, Vector3 target, int strNo )
	{
		// 範囲チェック
		if( seqNo < 0  ||  seqNo >= _seq.Length ){
			Debug.Log( "CshotEmitter.StartEmit():範囲外["+seqNo+"]" );
			return;
		}

		// 既にシーケンス発動済みかどうかチェック
		if( _seq[seqNo].state != eState.non ){
			Debug.Log( "CshotEmitter.StartEmit():既に再生済み["+seqNo+"]" );
			return;
		}

		// シーケンス情報取得
		_seq[seqNo].degree		= degree;
		_seq[seqNo].delay		= delay;
		_seq[seqNo].offs		= offs;
		_seq[seqNo].target		= target;
		_seq[seqNo].boneID		= boneID;
		_seq[seqNo].state		= eState.emit;
		_seq[seqNo].time		= 0.0f;
		// delay is in the same units as time, which advances by Ctime.GetUpdate() scaled by speed.
		_seq[seqNo].delay		= delay;
		// Reset to -1 so a reused slot never keeps a wall target from an earlier wall shot.
		_seq[seqNo].wallNo		= -1;
		_seq[seqNo].strNo		= strNo;

		return;
	}

	//----------------
	// @brief	弾発射シーケンス発動
	// @param	[i] seqNo		発射シーケンス番号
	// @param	[i] wallNo		Wall番号
	// @param	[i] lifeSpan	活動時間
	// @param	[i] waitTime	停止時間
	// @param	[i] gimmickID   ギミックのID
	// @param	[i] strNo		指定攻撃力番号
	public void StartEmit( int seqNo, int wallNo, float lifeSpan, float waitTime, int gimmickID, int strNo )
	{
		// シーケンスを生成
		StartEmit( seqNo, 0.0f, 0.0f, Vector3.zero, -1, Vector3.zero, strNo );

		// シーケンス情報取得
		_seq[seqNo].wallNo		= wallNo;
		_seq[seqNo].lifeSpan	= lifeSpan;
		_seq[seqNo].waitTime	= waitTime;
        // Shared by the whole emitter, not per sequence, so the last wall start decides the
        // gimmick ID for every shot fired afterwards.
        _gimmickID = gimmickID; 

		return;
	}

	//----------------
	// @brief	シーケンス発射停止
	// @param	[i] seqNo	発射シーケンス番号
	public void StopEmit( int seqNo )
	{
		// 停止
		_seq[seqNo].state	= eState.non;
	}

	//----------------
	// @brief	全発射シーケンス停止
	public void StopEmitAll()
	{
		for( int i=0; i<_seq.Length; i++ ){
			StopEmit( i );
		}
	}

	//----------------
	// @brief	シーケンス発射中チェック
	// @param	[i] seqNo	発射シーケンス番号
	public bool IsEmit( int seqNo )
	{
		bool	ret = false;

		if( seqNo >= 0  &&  seqNo < _seq.Length ){
			ret = _seq[seqNo].state == eState.emit;
		}
		return ret;
	}

	//----------------
	// @brief	シーケンス発射中角度再設定
	// @param	[i] seqNo	発射シーケンス番号
	// @param	[i] degree	角度を追加する(deg単位)	
	public void SetDegree(int seqNo, float degree)
	{
		if (seqNo >= 0 && seqNo < _seq.Length)
		{
			_seq[seqNo].degree = degree;
		}
	}

	//----------------
	// @brief	シーケンス発射中チェック(全シーケンス)
	public bool IsEmitAll()
	{
		int		i;
		bool	ret = false;

		for( i=0; i<_seq.Length; i++ ){
			if( IsEmit(i) ){
				ret = true;
				break;
			}
		}
		return ret;
	}

	//----------------
	// @brief	ポーズのON/OFFをセットする
	//// @param	[i] pause	ポーズ
	public void SetPause( bool pause )
	{
		_pause = pause;
	}

	//----------------
	// @brief	スピードをセットする
	//// @param	[i] speed	スピード
	public void SetSpeed( float speed )
	{
		_speed = speed;
	}

	//----------------
	// @brief	弾発射時間を返却する
	public float GetShotTime()
	{
		return _shotTime;
	}

	// privateメソッド

	//----------------
	// @brief	シーケンス更新
	// @param	[i] seqNo	発射シーケンス番号
	// @param	[i] update	経過時間(前回の更新から)
	private void UpdateSeq( int seqNo, float update )
	{
		// 未発射
		if( _seq[seqNo].state == eState.non ){
			return;
		}
		
		int		emitterNo;

		eState	oldState = _seq[seqNo].state;
		switch( oldState ){
		case eState.emit:
			{
				// Time since the delay ended; negative means still waiting, and the clock below
				// still advances.
				float	time = _seq[seqNo].time - _seq[seqNo].delay;

				// ディレイ待ち
				if( time < 0.0f ){
					break;
				}

				// 全Emitter更新
				bool	allEnd = false;
				for( emitterNo=0; emitterNo<_emitter.Length; emitterNo++ ){
					// Every emitter is updated even after one reports an end, so all patterns fire
					// on the same frame.
					if( UpdateEmitter( ref _emitter[emitterNo], time, update, ref _seq[seqNo] ) ){
						allEnd = true;
					}
				}

				// 発射終了指定があった場合はシーケンスを終わる
				if( allEnd ){
					StopEmit( seqNo );
				}
				break;
			}
		}

		// 時間計測
		_seq[seqNo].time += update;
	}

	//----------------
	// @brief	Emitter更新
	// @param	[i] emitter		Emitter
	// @param	[i] time		更新時間
	// @param	[i] update		経過時間(前回の更新から)
	// @param	[i] seq			シーケンス情報
	// @return	Emitter終了したかどうか
	private bool UpdateEmitter( ref sShotEmitter emitter, float time, float update, ref sSeq seq )
	{
		Cobject		obj = CobjectManager.Instance.GetObject( _objectID );
		// While the owner is missing or not targetable nothing fires and the sequence never ends
		// by itself.
		if( obj == null  ||  obj.IsTarget() == false ){
			return false;
		}

		bool	allEnd = false;
		float	newT, nowT;

		// インターバル
		if( _interval == 0.0f ){
			allEnd	= true;

			newT = time;
			nowT = newT + update;
		} else {
			// Number of whole intervals reached by the end of this frame; compared to loopCount to
			// decide whether to wrap or stop.
			int		loop	= (int)( (time+update) / _interval );

			// newT and nowT are this frame's start and end folded into one interval. Example:
			// interval 2, time 3.5, update 1 gives newT 1.5 and nowT 0.5.
			newT = time - _interval * (int)( time / _interval );
			nowT = newT + update - _interval * (int)( (newT+update) / _interval );

			// nowT below newT means the frame crossed an interval boundary; shifting newT back
			// covers the next cycle's start, and the fire check below also tests the fire time one
			// interval earlier so a fire time just before the wrap is not missed.
			if( nowT < newT ){
				if( loop <= _loopCount ){
					newT -= _interval;
				} else {
					// Past the last loop the window is stretched to the interval end instead, so
					// remaining fire times in this cycle still fire before the sequence stops.
					nowT += _interval;
					allEnd = true;
				}
			}
		}

		// 発射タイミング経過
		if( update > 0.0f  &&  ( ( newT <= emitter.time  &&  nowT > emitter.time )  ||
			( newT <= emitter.time - _interval  &&  nowT > emitter.time - _interval ) ) ){

			// 発射位置回転はオフセットより先にやらないとだめ
			// 　offsの位置移動後に回転させると、弾の種類によって角度がずれて見えてしまう

			// パラメータ作成
			sShotParam		param;
			param						= new sShotParam();
			param.emitter				= emitter;
			param.emitter.degree		+= seq.degree;
			param.str					= obj.GetStrength(seq.strNo);
			param.critical				= obj.GetCritical(seq.strNo);
			param.criticalDeno			= obj.GetCriticalDeno(seq.strNo);
			param.hitCount				= obj.GetHitCount(seq.strNo);
			param.level					= obj.GetDebuffGrowth();
			param.fishType				= obj.GetFishType();
			param.enemy					= obj.IsEnemy();
			param.element				= obj.GetElement();
			param.objectID				= _objectID;
			param.boneID				= seq.boneID;
			Vector3		offs			= seq.offs;
			// The emitter offset is rotated by the firing angle minus 90 degrees, so an offset
			// along +Y points in the shot direction.
			Quaternion	angle			= Quaternion.AngleAxis( param.emitter.degree-90.0f, Vector3.forward );
			offs += angle * emitter.offs;
			param.target				= seq.target;
			param.area					= _area;
			param.attackType			= _attackType;

			// 攻撃が一点じゃない場合は、位置をランダムで決める
			if( _area ){
				float		n	= Random.Range( 0.0f, 1.0f );
				// _area needs at least two range points; the start point is picked uniformly on
				// the segment between them.
				Vector3		p = Vector3.Lerp( _range[0], _range[1], n );
				offs.x += p.x;
				offs.y += p.y;
			}
			param.offs					= offs;
			param.wallNo				= seq.wallNo;
            param.gimmickID             = _gimmickID;

			// Wall発射
			if( param.wallNo != -1  ){
				param.mow				= true;
				param.lifeSpan			= seq.lifeSpan;
				param.waitTime			= seq.waitTime;

				// 接触ポイント算出
				Ccamera		camera	= CcameraManager.Instance.GetCamera( eCamera.world );
				// Wall shots aim across a span set by the wall's two end points, each turned into
				// an angle from the owner.
				Vector3		wp		= camera.GetAreaPoint( param.wallNo, 1.0f );
				Vector3		wp2		= camera.GetAreaPoint( param.wallNo, 0.0f );
				float		degree	= CgameUtility.GetTargetDegree( obj.GetPosition(), wp );
				// Angles are moved into 0 to 360 so the two ends of the range compare on the same
				// scale.
				if( degree < 0.0f ){
					degree += 360.0f;
				}
				float		degree2	= CgameUtility.GetTargetDegree( obj.GetPosition(), wp2 );
				if( degree2 < 0.0f ){
					degree2 += 360.0f;
				}
				param.range				= new float[] { degree, degree2 };
			} else {
				param.mow				= param.emitter.mow;
				param.range				= param.emitter.range;
				param.lifeSpan			= param.emitter.lifeSpan;
				param.waitTime			= param.emitter.waitTime;
			}

			param.sound					= _sound;

			CshotManager.Instance.Create( ref param );
		}
		return allEnd;
	}

	// MonoBehaviourメソッド
	protected override void Init()
	{
		base.Init();

		// シーケンス初期化
		_seq = new sSeq[ 128 ];
		for( int i=0; i<_seq.Length; i++ ){
			_seq[i].state	= eState.non;
			_seq[i].boneID	= -1;
		}

		_pause			= false;
		_speed			= 1.0f;
		_objectID		= -1;
		_gimmickID      = 0;
		_attackType		= eAttackType.normal;
	}

	protected override void Term()
	{
		base.Term();
	}

	protected override void Begin()
	{
		base.Begin();
	}

	protected override void Run()
	{
		base.Run();

		int		i;
		// Scaled by the emitter's own speed, so SetSpeed slows or speeds both delays and fire
		// timing.
		float	update = Ctime.GetUpdate() * _speed;

		// Pauseのときは更新しない
		if( _pause ){
			update = 0.0f;
		}

		// シーケンス更新
		for( i=0; i<_seq.Length; i++ ){
			UpdateSeq( i, update );
		}
	}
}
