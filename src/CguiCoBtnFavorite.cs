/*
 * Favorite toggle button on an animated GUI. _btnFlg gathers the reasons the button must stay
 * disabled, such as not in use or scrolling, and the button controller is enabled only when no bit
 * is set. Init sets the not-in-use bit, so the button stays disabled until SetBtnUse(true) is
 * called. SetBtnUse, SetBtnEnable and Open each reapply the mask after changing it. SetFavorite
 * only swaps the favo layer's sprite between the on and off textures and does not touch the flags.
 */
using mtprogram;

using UnityEngine;
using UnityEngine.UI;

public class CguiCoBtnFavorite : CguiAe
{
	private enum eTexture
	{
		off = 0,
		on,
		num,
	}

	private enum eLayer
	{
		favo = 0,
		num,
	}

	private	enum eBtnFlg
	{
		notInfo = 0x0001,
		scroll  = 0x0002,
		btnUse  = 0x0004,
	}

	/// <summary>
	/// Bit mask of eBtnFlg values. Zero means nothing blocks the button, so one cleared reason does
	/// not enable it while another bit is still set.
	/// </summary>
	private int	_btnFlg;
	private bool _use;
	private bool _favo;

	public CguiCoBtnFavorite()
	{
	}

	//!	ボタン使用設定
	public void SetBtnUse( bool use )
	{
		if( use == true )
		{
			_btnFlg &= ~((int)eBtnFlg.btnUse);
		}
		else
		{
			_btnFlg |= (int)eBtnFlg.btnUse;
		}
		_buttonCtrl.SetBtnEnable( _btnFlg == 0 );
	}

	//!	ボタン有効設定
	public void SetBtnEnable( bool enable )
	{
		if( enable == true )
		{
			_btnFlg &= ~((int)eBtnFlg.scroll);
		}
		else
		{
			_btnFlg |= (int)eBtnFlg.scroll;
			// Turning scroll-disable on also calls Clear on the controller, which turning it off
			// does not.
			_buttonCtrl.Clear();
		}
		_buttonCtrl.SetBtnEnable( _btnFlg == 0 );
	}

	//!	オープン。
	public override void Open( float time = 0.0f )
	{
		// The time argument is ignored and the base opening always runs with 0. The mask is
		// applied again so the enabled state follows the flags after opening.
		base.Open( 0 );
		_buttonCtrl.SetBtnEnable( _btnFlg == 0 );
	}

	//!	お気にいり設定。
	public void	SetFavorite( bool flg )
	{
		if( flg == true )
		{
			// オン
			_ae.SetLayerSprite( ConvLayerIdx((int)eLayer.favo), _changeSprite[(int)eTexture.on] );
		}
		else
		{
			// オフ
			_ae.SetLayerSprite( ConvLayerIdx((int)eLayer.favo), _changeSprite[(int)eTexture.off] );
		}
	}

	//---------------------------------------------------------------
	//! 初期化処理。
	//---------------------------------------------------------------
	protected override void	Init()
	{
		base.Init();

		// ボタン未使用
		_btnFlg |= (int)eBtnFlg.btnUse;
	}

	//---------------------------------------------------------------
	//! 開始時処理。
	//---------------------------------------------------------------
	protected override void	Begin()
	{
		base.Begin();
	}
}
