/*
 * Shows a harpoon gimmick. SetType puts the reflect or penetrate anchor, tail and chain sprites on
 * three layers. SetRate stretches it vertically to rate × 800, SetRotation turns the top layer,
 * and Open starts it at zero length.
 */
using UnityEngine;

/// <summary>
/// Gui・ガチャモードハープーンギミック
/// </summary>
public class CguiGaHarpoon : CguiScaling
{
	//================================================================
	// 定数定義
	//================================================================
	/// <summary>
	/// レイヤー
	/// </summary>
	private enum eLayer
	{
		top = 0,		// 天井のハープーンギミックの場合用レイヤー
		middle,			// 中央のハープーンギミックの場合用レイヤー
		bottom,			// 地面のハープーン用用レイヤー
		/// <summary>
		/// move shares value 0 with top.
		/// </summary>
		move = 0,
	}

	/// <summary>
	/// スプライト
	/// </summary>
	private enum eSprite
	{
		ref_anchor = 0,	// 反射用のアンカ
		ref_tail,		// 反射用のハープーン持ち側
		ref_chain,		// 反射用のチェーン
		pen_anchor,		// 貫通用のアンカ
		pen_tail,		// 貫通用のハープーン持ち側
		pen_chain,		// 貫通用のチェーン
	}

	//================================================================
	// 変数定義
	//================================================================
	private float		_rate;
	private float		_rotate;

	//================================================================
	// 定数定義
	//================================================================
	private const float	cLengthMax = 800.0f;

	/// <summary>
	/// 画鋲ギミックの種類
	/// </summary>
	public enum eType : int
	{
		reflect = 0,	// 反射回数のある画鋲
		penetrate,		// 貫通のある画鋲
	}
	//================================================================
	// 関数
	//================================================================

	/// <summary>
	/// タイプ別に使用するレイヤー制御
	/// </summary>
	public void SetType( eType type )
	{
		switch( type ){
			case eType.reflect:
				_ae.SetLayerSprite( ConvLayerIdx( (int)eLayer.top ),	_changeSprite[(int)eSprite.ref_anchor] );
				_ae.SetLayerSprite( ConvLayerIdx( (int)eLayer.middle ),	_changeSprite[(int)eSprite.ref_tail] );
				_ae.SetLayerSprite( ConvLayerIdx( (int)eLayer.bottom ),	_changeSprite[(int)eSprite.ref_chain] );
				break;
			case eType.penetrate:
				_ae.SetLayerSprite( ConvLayerIdx( (int)eLayer.top ),	_changeSprite[(int)eSprite.pen_anchor] );
				_ae.SetLayerSprite( ConvLayerIdx( (int)eLayer.middle ),	_changeSprite[(int)eSprite.pen_tail] );
				_ae.SetLayerSprite( ConvLayerIdx( (int)eLayer.bottom ),	_changeSprite[(int)eSprite.pen_chain] );
				break;
		}
	}

	/// <summary>
	/// 最大値から見てどれくらい伸びるか
	/// </summary>
	public void SetRate( float rate )
	{
		// The equality test runs before clamping. Setting 1.5 twice re-applies length 800 both
		// times, while a repeated in-range value is skipped.
		if( rate == _rate )
			return;

		if( rate > 1.0f ){
			rate = 1.0f;
		}else if( rate < 0.0f ){
			rate = 0.0f;
		}

		_rate = rate;

		// Example: rate 0.25 gives length 200.
		float length = _rate * cLengthMax;

		SetLength( eDirection.vertical, length );
	}

	/// <summary>
	/// ハープーンの傾き
	/// </summary>
	public void SetRotation( float rotate )
	{
		_rotate = rotate;

		// Only the top layer rotates.
		_ae.SetLayerRot( ConvLayerIdx( (int)eLayer.top ), _rotate );
	}

	public override void Open( float time=0.0f )
	{
		base.Open( time );

		// Length is reset to 0 but _rate is kept. A later SetRate with that same value is skipped,
		// leaving the length at 0.
		SetLength( eDirection.vertical, 0.0f );
	}

}
