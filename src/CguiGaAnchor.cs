/*
 * Draws an aiming anchor whose chain stretches with a clamped rate and whose head spins with
 * damped momentum. SetType swaps the anchor, tail and chain sprites between the reflect and
 * penetrate sets, while SetRate and SetRotation store the inputs. Run then places every chain
 * link, the anchor head and the tail from _rate each frame, and turns the head layer by the
 * accumulated speed. Open resets rotation and speed and hides all links, so it has to run before
 * Run relies on that state.
 */
using UnityEngine;


// ============================================================CLASS
/// <summary>
/// CguiGaAnchor.cs
/// </summary>

public class CguiGaAnchor : CguiAe
{
// CONST & STRUCT --------------------------------------

	private enum eLayer
	{
		move = 0,
		radder,
		anchor,
		tail,
		chain_center,
		chain,
	}

	private enum eSprite
	{
		// 跳ね返り
		ref_anchor = 0,
		ref_tail,
		ref_chain,

		// 貫通
		pen_anchor,
		pen_tail,
		pen_chain,
	}

	/// <summary>
	/// Each side has cChainNum links: lower links use layer indices chain+0 to chain+15 and upper
	/// links chain+16 to chain+31, so 32 chain layers are expected after chain.
	/// </summary>
	const int    cChainNum = 16;  // チェインの数(片側)
	const float  cChainOfs = 23f;  // チェインの間隔
	const float  cSpeedMax = 14f;  // 回転の速さ最大
	const float  cSpeedCorrect = 0.7f;  // 回転の速さ補正
	const float  cSpeedDown = 4f;  // 減速
	const float  cAnchor = 56.5f;  // アンカーの位置補正
	const float  cTail = 36f;  // しっぽの位置補正


// MEMBER VARIABLE -----------------------------------

	float  _rate = 0f;  // ラインの割合
	float  _rotate = 0f;  // 回転
	float  _speed = 0f;  // 回転の速さ
	float  _rotateR = 0f;  // アンカー本体の回転速さ


// STATIC FUNCTION ----------------------------------


// MEMBER FUNCTION -----------------------------------


	// 表示するタイプのセット(プレイヤーのレベルとかで変わる)
	public void  SetType( CguiGaArrow.eType type )
	{
		switch( type )
		{
			case CguiGaArrow.eType.reflect:
				_ae.SetLayerSprite( ConvLayerIdx((int)eLayer.anchor), _changeSprite[(int)eSprite.ref_anchor] );
				_ae.SetLayerSprite( ConvLayerIdx((int)eLayer.tail), _changeSprite[(int)eSprite.ref_tail] );
				_ae.SetLayerSprite( ConvLayerIdx((int)eLayer.chain_center), _changeSprite[(int)eSprite.ref_chain] );

				for( int i = 0; i < cChainNum; i++ ) {
					_ae.SetLayerSprite( ConvLayerIdx((int)eLayer.chain+i), _changeSprite[(int)eSprite.ref_chain] );
					_ae.SetLayerSprite( ConvLayerIdx((int)eLayer.chain+i+cChainNum), _changeSprite[(int)eSprite.ref_chain] );
				}
				break;
			case CguiGaArrow.eType.penetrate:
				_ae.SetLayerSprite( ConvLayerIdx((int)eLayer.anchor), _changeSprite[(int)eSprite.pen_anchor] );
				_ae.SetLayerSprite( ConvLayerIdx((int)eLayer.tail), _changeSprite[(int)eSprite.pen_tail] );
				_ae.SetLayerSprite( ConvLayerIdx((int)eLayer.chain_center), _changeSprite[(int)eSprite.pen_chain] );

				for( int i = 0; i < cChainNum; i++ ) {
					_ae.SetLayerSprite( ConvLayerIdx((int)eLayer.chain+i), _changeSprite[(int)eSprite.pen_chain] );
					_ae.SetLayerSprite( ConvLayerIdx((int)eLayer.chain+i+cChainNum), _changeSprite[(int)eSprite.pen_chain] );
				}
				break;
		}
	}

	// ラインの割合
	public void  SetRate( float rate )
	{
		if( rate > 1f ) {
			rate = 1f;
		} else if( rate < 0f ) {
			rate = 0f;
		}
		_rate = rate;
	}

	// 回転
	public void  SetRotation( float rotate )
	{
		// The turn delta is scaled and clamped to ±4.9 before being added to _speed, which is
		// itself capped at ±cSpeedMax; going from 0 to 10 gives 7, clamped to 4.9, so repeated
		// large turns build up to 14 at most.
		float  speed = (rotate - _rotate) * cSpeedCorrect;
		if( speed > 4.9f ) {
			speed = 4.9f;
		} else if( speed < -4.9f )
		{
			speed = -4.9f;
		}
		_speed += speed;
		if( _speed > cSpeedMax ) {
			_speed = cSpeedMax;
		} else if( _speed < -cSpeedMax )
		{
			_speed = -cSpeedMax;
		}
		// _rotate is kept so the next call measures its delta from here; the move layer carries
		// the whole line, while the radder layer spins separately in Run.
		_rotate = rotate;

		// ((アンカープレイトが)ラインごと他回転)
		_ae.SetLayerRot( ConvLayerIdx((int)eLayer.move), _rotate );
	}


	public override void Open( float time = 0f )
	{
		base.Open( time );
		// Zeroing speed and both angles stops any spin left over from the previous showing.
		_speed	 = 0f;
		_rotate = 0f;
		_rotateR = 0f;

		// All links start hidden; Run reveals only as many as the current rate needs.
		for( int i = 0; i < cChainNum; i++ ) {
			_ae.SetLayerActive( ConvLayerIdx((int)eLayer.chain+i), false );
			_ae.SetLayerActive( ConvLayerIdx((int)eLayer.chain+i+cChainNum), false );
		}
		_ae.SetLayerActive( ConvLayerIdx((int)eLayer.tail), true );
	}

	protected override void Run()
	{
		base.Run();

		// チェイン
		int  row = (int)(cChainNum * _rate);
		Vector3  ofs = Vector3.zero;
		for( int i = 0; i < cChainNum; i++ ) {
			if( i < row ) {
				// 下
				ofs.y = (cChainNum * cChainOfs) * _rate - ( (cChainNum * cChainOfs) * (1f - (1f/cChainNum) * (cChainNum - i)) );
				_ae.SetLayerActive( ConvLayerIdx((int)eLayer.chain+i), true );
				_ae.SetLayerPosition( ConvLayerIdx((int)eLayer.chain+i), ofs );

				// 上
				ofs.y = (cChainNum * cChainOfs) * _rate - ( (cChainNum * cChainOfs) * (1f - (1f/cChainNum) * (cChainNum - i)) );
				// The upper set mirrors the lower one by flipping the sign of the same offset.
				ofs.y *= -1f;
				_ae.SetLayerActive( ConvLayerIdx((int)eLayer.chain+i+cChainNum), true );
				_ae.SetLayerPosition( ConvLayerIdx((int)eLayer.chain+i+cChainNum), ofs );
			} else {
				// もう必要ない物は、見えなくする
				_ae.SetLayerActive( ConvLayerIdx((int)eLayer.chain+i), false );
				_ae.SetLayerActive( ConvLayerIdx((int)eLayer.chain+i+cChainNum), false );
			}
		}


		// 上アンカー(進む根本)
		ofs.y = (cChainNum * cChainOfs) * _rate - cAnchor;
		_ae.SetLayerPosition( ConvLayerIdx((int)eLayer.anchor), ofs );
		Vector3  scale = Vector3.one;
		float  size = _rate;
		scale.x += size;
		scale.y += size;
		_ae.SetLayerScale( ConvLayerIdx((int)eLayer.anchor), scale );


		//　下　しっぽ
		ofs.y = -(cChainNum * cChainOfs) * _rate + cTail;
		_ae.SetLayerPosition( ConvLayerIdx((int)eLayer.tail), ofs );


		// 本体錨回転
		_rotateR += _speed;
		_ae.SetLayerRot( ConvLayerIdx((int)eLayer.radder), _rotateR );


		// ゆっくりと減速(しないと、ぐるぐるまわる)
		_speed -= _speed * Ctime.GetUpdate() * cSpeedDown;
	}
}
