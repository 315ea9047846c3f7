/*
 * Turns a drag on the button into a catapult launch. While the button is held, Run follows the
 * touch x to tilt the move layer, derive a launch angle in _deg, and charge _power. Releasing with
 * power above 0.7 sets _fix, which IsEnd reports. Copy applies another catapult's power and
 * position through the same angle math. SetCopy(true) makes Run hide the move layer and sortie and
 * skip input. A looping charge sound plays while power is positive, and the gauge child's alpha
 * follows _power.
 */
using UnityEngine;

/// <summary>
/// Gui・ガチャバトルカタパルトゲージ
/// </summary>
public class CguiGaGauCatapult : CguiAe
{
	//================================================================
	// 定数定義
	//================================================================
	/// <summary>
	/// GUI子関係
	/// </summary>
	private enum eChild
	{
		sortie = 0,	// カタパルト発射口
		finger,		// 指エフェクト
		max,		// カタパルト最大エフェクト
		gauge,		// ゲージ
	}

	/// <summary>
	/// レイヤー
	/// </summary>
	private enum eLayer
	{
		move = 0,	// 指移動する層
	}

	private float		_power;
	private float		_deg;
	private bool		_fix;
	private bool        _copy;
	private Vector3		_pos;

	/// <summary>
	/// Handle of the looping charge sound, or -1 when none is playing.
	/// </summary>
	private int			_chargeSe = -1;

	//================================================================
	// 変数定義
	//================================================================
	private const float	cRectMax	= 223.0f;	///< カタパルトを動かせる画面範囲の最大値
	private const float cRectEx		= 283.0f;	///< カタパルトを動かした時点を最大と見なせる画面範囲の拡張幅
	private const float cDegEx		= 10.0f;	///< カタパルトを動かせる画面範囲外にいった時に角度を加算してくストッパーの度数
	private const float cRotate		= 16.7f;	///< ビームラインが回転する最大限度

	//================================================================
	// 関数
	//================================================================
	/// <summary>
	/// 選択時間の設定
	/// timeに応じて、ゲージの減りを速くする
	/// </summary>
	/// <param name="time">選択制限時間</param>
	public void SetTimeCancel(float time)
	{
		_buttonCtrl.timeCancel = time;
	}


	/// <summary>
	/// カタパルト発射するかどうか判定
	/// </summary>
	public bool IsEnd()
	{
		return	_fix;
	}

	/// <summary>
	/// カタパルトの強さを取得
	/// </summary>
	public float GetPower()
	{
		return	_power;
	}

	/// <summary>
	/// カタパルトの方向を取得
	/// </summary>
	public float GetDeg()
	{
		return	_deg;
	}

	/// <summary>
	/// ボタンが押されているかどうか判定
	/// </summary>
	public bool IsPush()
	{
		return	_buttonCtrl.GetButtonState() == eButtonState.select;
	}

	/// <summary>
	/// 押されている座標を取得
	/// </summary>
	public Vector3 GetPos()
	{
		return	_pos;
	}

	public void	SetCopy( bool copy )
	{
		_copy = copy;
	}

	/// <summary>
	/// 他方のカタパルトパラメータを代入
	/// </summary>
	public void Copy( float power, float deg, Vector3 pos )
	{
		// If the finger effect is running, finger and sortie are closed before repositioning.
		if( _childInfo[(int)eChild.finger].gui.IsPlaying( 0 ) ){
			_childInfo[(int)eChild.finger].gui.Close();
			_childInfo[(int)eChild.sortie].gui.Close();
		}

		// y is dropped; only x drives the tilt and the angle.
		pos.y = 0.0f;

		CguiGaEffFinger finger = _childInfo[(int)eChild.finger].gui as CguiGaEffFinger;
		finger.SetPos( pos );

		// x is clamped to ±283, but only after the finger effect has received the unclamped
		// position.
		if( pos.x > cRectEx ){
			pos.x = cRectEx;
		}else if( pos.x < -cRectEx ){
			pos.x = -cRectEx;
		}

		// Tilt of the move layer: up to ±16.7 degrees at the ±283 clamp, with its sign following
		// x.
		float deg_ = 0.0f;
		if( pos.x >= 0.0f ){
			deg_ = Clerp.Lerp( pos.x, cRectEx ) * cRotate;
		}else{
			deg_ = Clerp.Lerp( pos.x, -cRectEx ) * -cRotate;
		}

		_ae.SetLayerRot( ConvLayerIdx( (int)eLayer.move ), deg_ );

		// Base angle reaches ±180 at x = ±223. Between 223 and 283, a term scaled by cDegEx is
		// added over those last 60 units.
		if( pos.x >= 0.0f ){
			_deg = Clerp.Lerp( pos.x, cRectMax ) * 180.0f;
			if( pos.x > cRectMax ){
				_deg += ( 1.0f - Clerp.Lerp(( cRectEx - pos.x ), 60.0f )) * cDegEx;
			}
		}else{
			_deg = Clerp.Lerp( pos.x, -cRectMax ) * -180.0f;
			if( pos.x < -cRectMax ){
				_deg += ( 1.0f - Clerp.Lerp(( -cRectEx - pos.x ), -60.0f )) * -cDegEx;
			}
		}
		_power = power;

		// Power is capped at 1. The max effect is opened at the cap and closed below it.
		if( _power >= 1.0f ){
			_power = 1.0f;

			if (!_childInfo[(int)eChild.max].gui.isActiveAndEnabled)
			{
				_childInfo[(int)eChild.max].gui.Open();
			}
		}else if( _childInfo[(int)eChild.max].gui.isActiveAndEnabled ){
			_childInfo[(int)eChild.max].gui.Close();
		}

		Color col = Color.white;
		col.a = _power;
		_childInfo[(int)eChild.gauge].gui.SetMasterColor( col );

		UpdateTransform();
	}

	/// <summary>
	/// カタパルトのキャンセル
	/// </summary>
	public void Cancel()
	{

		// Visuals are reset only while the finger effect is playing; power, angle and _fix are
		// cleared either way.
		if( _childInfo[(int)eChild.finger].gui.IsPlaying( 0 ) ){
			_childInfo[(int)eChild.finger].gui.Close();
			_childInfo[(int)eChild.max].gui.Close();
			_childInfo[(int)eChild.sortie].gui.Open();
			_ae.SetLayerRot( ConvLayerIdx( (int)eLayer.move ), 0.0f );
		}

		_power 	= 0.0f;
		_deg 	= 0.0f;
		_fix 	= false;
	}

	public override void Open( float time=0.0f )
	{
		base.Open( time );

		_childInfo[(int)eChild.finger].gui.Close();
		_childInfo[(int)eChild.max].gui.Close();
		_childInfo[(int)eChild.gauge].gui.SetMasterColor( Color.clear );
		_ae.SetLayerRot( ConvLayerIdx( (int)eLayer.move ), 0.0f );
		_power 	= 0.0f;
		_deg 	= 0.0f;

		// Only forgets the handle; a playing sound is stopped by Close or by Run once power is 0.
		_chargeSe = -1;

		if( _copy ){
			_ae.SetLayerActive( ConvLayerIdx( (int)eLayer.move ), false );
			_childInfo[(int)eChild.sortie].gui.Hide( true );
		}
	}

	public override void Close()
	{
		// Does not call base.Close. It sets the state directly, plays the bounce sound, stops any
		// charge sound, then runs CheckState.
		_guiState = eGuiState.close;

		PlaySound( (int)eSe.bounce );

		if( _chargeSe != -1 ){
			CsoundManagerCri.Instance.Stop( _chargeSe, 0.2f );
			_chargeSe = -1;
		}

		CheckState();

		_fix 	= false;
		_power	= 0.0f;
	}

	protected override void Begin()
	{
		base.Begin();

		_buttonCtrl.SetHoldOutSide( false );

		_childInfo[(int)eChild.finger].gui.SetHideOnEnd( true );
		_childInfo[(int)eChild.sortie].gui.SetHideOnEnd( true );
		_childInfo[(int)eChild.max].gui.SetHideOnEnd( true );

		_buttonCtrl.SetMultiPower( Vector2.one * 1.3f );
	}

	protected override void Run()
	{
		base.Run();

		float speed = Ctime.GetUpdate() * _animSpeed;

		// In copy mode, input is ignored. The early return also skips the sound and alpha updates
		// below, so the gauge alpha is then set only by Copy.
		if( _copy ){
			_ae.SetLayerActive( ConvLayerIdx( (int)eLayer.move ), false );
			_childInfo[(int)eChild.sortie].gui.Hide( true );
			return;
		}else{
			// ゲーム中

			if( _guiState == eGuiState.idle ){
				switch( _buttonCtrl.GetButtonState() ){
					// When the button returns to wait, the drag is cancelled and power is cleared.
					case eButtonState.wait:
						Cancel();
						break;

					case eButtonState.select:
						if( !_fix ){
							// ドラッグ中

							Vector3 pos = _buttonCtrl.GetTouchPosition();

							float dist = Vector3.Distance( pos, _pos );

							// The drag sound plays only when the touch moved more than 2 units
							// since the previous frame.
							if( dist > 2.0f ){
								((CsoundManager)CsoundManagerCri.Instance).Play( (int)eSe.drag, false, 0.0f, 0, 1, (int)eCueSheet.active );
							}

							_pos = pos;

							// カタパルト動かし始め
							if( !_childInfo[(int)eChild.finger].gui.IsPlaying( 0 ) ){
								_childInfo[(int)eChild.finger].gui.Open();
								_childInfo[(int)eChild.sortie].gui.Close();
							}
							pos.y = 0.0f;
							CguiGaEffFinger finger = _childInfo[(int)eChild.finger].gui as CguiGaEffFinger;
							finger.SetPos( pos );


							if( pos.x > cRectEx ){
								pos.x = cRectEx;
							}else if( pos.x < -cRectEx ){
								pos.x = -cRectEx;
							}

							float deg = 0.0f;
							if( pos.x >= 0.0f ){
								deg = Clerp.Lerp( pos.x, cRectEx ) * cRotate;
							}else{
								deg = Clerp.Lerp( pos.x, -cRectEx ) * -cRotate;
							}

							_ae.SetLayerRot( ConvLayerIdx( (int)eLayer.move ), deg );

							// 発射角度更新
							if( pos.x >= 0.0f ){
								_deg = Clerp.Lerp( pos.x, cRectMax ) * 180.0f;
								if( pos.x > cRectMax ){
									_deg += ( 1.0f - Clerp.Lerp(( cRectEx - pos.x ), 60.0f )) * cDegEx;
								}
							}else{
								_deg = Clerp.Lerp( pos.x, -cRectMax ) * -180.0f;
								if( pos.x < -cRectMax ){
									_deg += ( 1.0f - Clerp.Lerp(( -cRectEx - pos.x ), -60.0f )) * -cDegEx;
								}
							}

							// 力を溜める
							_power += speed / 0.4f;
							// Power grows by speed / 0.4 each frame, so at _animSpeed 1 it fills
							// in 0.4 s of Ctime updates. The max effect and max sound fire once,
							// when power first hits the cap.
							if( _power > 1.0f ){
								_power = 1.0f;

								if (!_childInfo[(int)eChild.max].gui.isActiveAndEnabled )
								{
									_childInfo[(int)eChild.max].gui.Open();

									((CsoundManager)CsoundManagerCri.Instance).Play( (int)eSe.max, false, 0.0f, 0, 1, (int)eCueSheet.active );
								}
							}
						}

						break;

					// A release sets _fix only above 0.7. A weaker release leaves _fix false and
					// keeps the power until the state returns to wait.
					case eButtonState.fix:
						// 手を離す
						if( _power > 0.7f ){
							_fix = true;
						}

						break;
				}
			}
		}

		// The charge loop starts once and stops with a 0.2 s fade when power is back to 0.
		if( _power > 0.0f ){
			if( _chargeSe == -1 ){
				_chargeSe = ((CsoundManager)CsoundManagerCri.Instance).Play( (int)eSe.charge, true, 0.0f, 0, 1, (int)eCueSheet.active );
			}
		}else{
			if( _chargeSe != -1 ){
				CsoundManagerCri.Instance.Stop( _chargeSe, 0.2f );
				_chargeSe = -1;
			}
		}

		// 前Ａが出きていないので Gui で抑えてる。
		Color col = Color.white;
		col.a = _power;
		_childInfo[(int)eChild.gauge].gui.SetMasterColor( col );
	}
}
