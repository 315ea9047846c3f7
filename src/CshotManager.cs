/*
 * Keeps a pool of shot objects. Create takes a free slot through CreateDynamic and passes the
 * parameters to that slot's Cshot, and Run releases each slot whose shot no longer reports firing.
 * _shot mirrors the pool slots: InstanceTrigger fills an entry and InactiveTrigger clears it, so a
 * non-null entry marks a live shot. Pause and speed are passed down to every live shot. Only the
 * first instance registers as Instance; a later Init logs a warning and returns before building
 * the pool.
 */
using UnityEngine;

//****************************************************************
//
// 弾管理クラス
//
//****************************************************************

public class CshotManager : CobjectPool {

	//static
	private static CshotManager _shotMgr = null;

	// privateメンバ変数
	private Cshot[]			_shot;			// Shot

	//アクセサ(static)
	public static CshotManager Instance{
		get{
			return _shotMgr;
		}
	}

	//----------------
	// @brief	ポーズのON/OFFをセットする
	// @param	[i] pause			ポーズ
	public override void SetPause( bool pause )
	{
		base.SetPause( pause );

		// Shot
		for( int i=0; i<_shot.Length; i++ ){
			if( _shot[i] != null ){
				_shot[i].SetPause( pause );
			}
		}

	}

	//----------------
	// @brief	スピードをセットする
	// @param	[i] speed			スピード
	public override void SetSpeed( float speed )
	{
		base.SetSpeed( speed );

		for( int i=0; i<_shot.Length; i++ ){
			if( _shot[i] != null ){
				_shot[i].SetSpeed( speed );
			}
		}
	}

	//----------------
	// @brief	当たり判定の停止中判定
	public bool IsHitStop()
	{
		int		i;
		bool	ret = false;
		for( i=0; i<_shot.Length; i++ ){
			if( _shot[i] != null ){
				if( _shot[i].IsHitStop() ){
					ret = true;
					break;
				}
			}
		}
		return ret;
	}

	// 弾のインスタンスを作成した直後のトリガー
	protected override void InstanceTrigger( int objNo )
	{
		// Caches the Cshot component so Create can call Shot on the slot index returned by
		// CreateDynamic.
		_shot[objNo]	= _obj[objNo].obj.GetComponent<Cshot>();
	}

	// オブジェクトが非アクティブ状態に遷移した(非アクティブ状態にしたではないので注意)状態でのトリガー
	protected override void InactiveTrigger( int objNo )
	{
		base.InactiveTrigger( objNo );

		// _shot is null once Term has run, so this guard keeps a late deactivation from indexing a
		// released array.
		if( _shot != null ){
			// 弾解除
			_shot[objNo] = null;
		}
	}

	//----------------
	// @brief	弾発射
	// @param	[i] param	Shotパラメータ
	public void Create( ref sShotParam param )
	{
		// 不使用なら生成
		int		objNo = CreateDynamic( 0, 0 );
		// CreateDynamic returns -1 when no slot can be used, and the shot is then dropped without
		// notice.
		if( objNo != -1 ){

			// Shot作成
			_shot[objNo].Shot( ref param );
		}
	}

	//----------------
	// @brief	弾が撃たれているかどうか
	public bool IsShot()
	{
		int		i;
		bool	ret = false;
		// Counts any non-null entry as a shot in flight, whatever that shot's own IsShot reports;
		// finished shots are cleared only in Run.
		for( i=0; i<_shot.Length; i++ ){
			if( _shot[i] != null ){
				ret = true;
				break;
			}
		}
		return ret;
	}

	// protectedメソッド

	// MonoBehaviourメソッド
	protected override void Init()
	{
		// 既に作られていないかをチェックする
		if( _shotMgr != null ){
			Debug.LogWarning( "CshotManagerは複数作成できません" );
			return;
		}

		_shotMgr = this;

		base.Init();

		// The returned pool size sets the length of _shot, so its indices match pool slot numbers.
		int offCount = InitObjectPool( 256, 0.0f, 0.0f, true, true );

		_shot = new Cshot[offCount];

		for( int i = 0; i < _shot.Length; i++ ){
			_shot[i]		= null;
		}
	}

	protected override void Term()
	{
		if( _shotMgr == this ) _shotMgr = null;

		_shot = null;

		base.Term();
	}

	protected override void Run()
	{
		base.Run();

		// 不使用弾解除
		for( int i = 0; i < _shot.Length; i++ ){
			// A finished shot is released by its slot index and its entry cleared, so IsShot and
			// IsHitStop stop seeing it.
			if( _shot[i] != null  &&  _shot[i].IsShot() == false ){
				Destroy( i );
				_shot[i] = null;
			}
		}
	}
}
