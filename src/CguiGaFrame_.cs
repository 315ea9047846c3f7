using UnityEngine;

/// <summary>
/// Gui・ガチャバトルフレーム
/// </summary>
public class CguiGaFrame_ : CguiAe
{

	//================================================================
	// 定数定義
	//================================================================
	/// <summary>
	/// GUI子関係
	/// </summary>
	private enum eChild
	{
		top = 0,			// 上フレーム
		under,				// 下フレーム
		num,
	}

	//================================================================
	// 変数定義
	//================================================================
	private CguiGaFrameTop		_top;
	private CguiGaFrameUnder_	_under;

	//================================================================
	// 関数
	//================================================================

	/// <summary>
	/// 上フレーム取得
	/// </summary>
	public CguiGaFrameTop GetFrameTop()
	{
		// _top and _under are cached in Init and are null until it runs.
		return	_top;
	}

	/// <summary>
	/// 下フレーム取得
	/// </summary>
	public CguiGaFrameUnder_ GetFrameUnder()
	{
		return	_under;
	}

	/// <summary>
	/// 仲間の数表示設定
	/// </summary>
	public void SetTargetNum( int num )
	{
		// All top-frame setters forward with no null check, so they need Init to have run and the
		// child to be a CguiGaFrameTop.
		_top.SetTargetNum( num );
	}

	/// <summary>
	/// フレンドの表示切替
	/// </summary>
	/// <param name="active">表示</param>
	public void SetActiveTargetNum( bool active )
	{
		_top.SetActiveTargetNum( active );
	}

	/// <summary>
	/// 最大体力表示設定
	/// </summary>
	public void SetMaxHp( int hp )
	{
		_top.SetMaxHp( hp );
	}

	/// <summary>
	/// 現在体力表示設定
	/// </summary>
	public void SetNowHp( int hp )
	{
		_top.SetNowHp( hp );
	}

	/// <summary>
	/// 体力割合表示設定
	/// </summary>
	public void SetHpRate( float rate )
	{
		_top.SetHpRate( rate );
	}

	/// <summary>
	/// 時間表示設定
	/// </summary>
	/// <param name="time">秒*FRAME_SPEED</param>
	public void SetTime( int time )
	{
		_top.SetTime( time );
	}

	/// <summary>
	/// 制限ウェーブ表示切替
	/// </summary>
	public void SetNowWave( int wave )
	{
		// Both wave setters forward to methods with empty bodies, so at present they have no
		// visible effect.
		_under.SetNowWave( wave );
	}

	/// <summary>
	/// 制限ウェーブ表示切替
	/// </summary>
	public void SetMaxWave( int wave )
	{
		_under.SetMaxWave( wave );
	}

	/// <summary>
	/// キャラスプライト設定
	/// </summary>
    public void SetSpriteGod( int index, Sprite sp )
	{
		_under.SetSpriteGod( index, sp );
	}

	/// <summary>
	/// キャラスプライト設定
	/// </summary>
    public void SetSpriteChara( int index, Sprite face, Sprite damage )
	{
		_under.SetSpriteChara( index, face, damage );
	}

	/// <summary>
	/// 属性設定
	/// </summary>
    public void SetElement(int index, Sprite sp)
	{
		_under.SetElement( index, sp );
	}

	/// <summary>
	/// 表情設定
	/// </summary>
	public void SetFace( int index, eFace face )
	{
		_under.SetFace( index, face );
	}

	/// <summary>
	/// MP割合設定
	/// </summary>
	public void SetMpRate( int index, float rate, int val, bool draw )
	{
		_under.SetMpRate( index, rate, val, draw );
	}

	/// <summary>
	/// オーバーフロー割合設定
	/// </summary>
	public void SetEnergyRate( int index, float rate, bool draw )
	{
		_under.SetEnergyRate( index, rate, draw );
	}



	/// <summary>
	/// ターン制御
	/// </summary>
	/// <param name="index">0:リーダー、1-3:サブ、-1:ゲージ描画なし</param>
	public void SetTurn( int index )
	{
		// -1 clears the turn of every character.
		_under.SetTurn( index );
	}


	public int GetCharaID( int index )
	{
		return _under.GetCharaID( index );
	}

	public Vector3 GetCharaPosition( int index )
	{
		return _under.GetCharaPosition( index );
	}

	
	public prironor.ae.CmtAELayer GetTalkLayer( int index )
	{
		return _under.GetTalkLayer( index );
	}

	public bool IsDown( int index )
	{
		return _under.IsDown( index );
	}

	public bool IsFlick( int index )
	{
		return _under.IsFlick( index );
	}

	public CguiGaSubTurn_ GetCharaGui( int index )
	{
		return _under.GetCharaGui( index );
	}

	protected override void Init()
	{
		base.Init();

		// The cast yields null if the child at that slot is of another type, and every forwarding
		// call then throws.
		_top 	= _childInfo[(int)eChild.top].gui as CguiGaFrameTop;
		_under 	= _childInfo[(int)eChild.under].gui as CguiGaFrameUnder_;
	}
}
