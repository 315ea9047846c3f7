/*
 * Item panel with three menu buttons (nanika, eventt, favorite) plus an item effect child. Setters
 * reach children through _childInfo by eChild, while presses come back from _menuCtrl numbered by
 * eBtnIdx. The event button is shown and enabled only when the event is enabled and an icon is
 * set. UpdateDispEvent stores the state it last applied, and Open reapplies it. Begin configures
 * the children and registers the three buttons.
 */
using System;

using UnityEngine;

public class CguiCrMnItem : CguiAe
{
	/// <summary>
	/// Child order differs from eBtnIdx: itemEff is child 2, so favorite is child 3 but button 2.
	/// </summary>
	private enum eChild
	{
		nanika = 0,
		eventt,
		itemEff,
		favorite,
	};

	public enum eBtnIdx
	{
		nanika = 0,
		eventt,
		favorite,
		num,
	};

	/// <summary>
	/// These remember what UpdateDispEvent last applied. Each setter replaces one of them and
	/// reuses the other.
	/// </summary>
	bool			_eventEnable;
	Sprite			_scenarioIcon;

	public CguiCrMnItem()
	{
	}

	// 押下ボタンを取得する。
	public int	GetPushBtn()
	{
		int	ret = _menuCtrl.GetPushBtn();

		return ret;
	}

	// オープンをスキップする。
	public void	Skip()
	{
		CguiCrBtnChara	btn = _childInfo[(int)eChild.eventt].gui as CguiCrBtnChara;
		btn.Skip();
	}

	// イベントの有効設定。
	public void	SetEnableEvent( bool enable, bool update )
	{
		CguiCrBtnChara	btn = _childInfo[(int)eChild.eventt].gui as CguiCrBtnChara;
		// The update flag goes to the event button at once, while visibility waits for
		// UpdateDispEvent using the stored icon.
		btn.SetUpdate( update );
		UpdateDispEvent( enable, _scenarioIcon );
	}

	// イベントアイコンを設定する
	public void	SetEventIcn( Sprite icon )
	{
		CguiCrBtnChara	btn = _childInfo[(int)eChild.eventt].gui as CguiCrBtnChara;
		btn.SetBtnIcon( icon );
		UpdateDispEvent( _eventEnable, icon );
	}

	// お気に入りフラグを設定
	public void	SetFavorite( bool enable )
	{
		CguiCoBtnFavorite btn = _childInfo[(int)eChild.favorite].gui as CguiCoBtnFavorite;
		btn.SetFavorite( enable );
	}

	// アイテムアイコン
	public void	SetItemSpr( Sprite spr )
	{
		CguiCrBtnItemEff	itemEff = _childInfo[(int)eChild.itemEff].gui as CguiCrBtnItemEff;
		itemEff.SetItemSpr( spr );
	}

	public void	SetEffSize( CmenuUtility.eEffSize type )
	{
		CguiCrBtnItemEff	itemEff = _childInfo[(int)eChild.itemEff].gui as CguiCrBtnItemEff;
		itemEff.SetEffSize( type );
	}

	public void	SetEffEndTime( DateTime endTime )
	{
		CguiCrBtnItemEff	itemEff = _childInfo[(int)eChild.itemEff].gui as CguiCrBtnItemEff;
		itemEff.SetEffEndTime( endTime );
	}

	void	UpdateDispEvent( bool enable, Sprite icon )
	{
		// An icon alone is not enough. A null icon hides the button even when the event is
		// enabled.
		bool	needIcn = enable && (icon != null);
		_childInfo[(int)eChild.eventt].gui.Hide( !needIcn );
		_childInfo[(int)eChild.eventt].gui.GetButtonCtrl().SetBtnEnable( needIcn );
		if( needIcn == true )
		{
			// The opening animation replays only when the event was just switched on or no icon
			// was stored before. Swapping one icon for another while already shown does not replay
			// it.
			if( (_eventEnable != enable) || ( _scenarioIcon == null ) )
			{
				// 新しくアニメーションさせる
				_childInfo[(int)eChild.eventt].gui.Open( 0.0f );
			}
		}
		_scenarioIcon = icon;
		_eventEnable = enable;
	}


	//!	オープン。
	public override void Open( float time = 0.0f )
	{
		base.Open( time );
		// The stored event state is applied again after the base opening.
		UpdateDispEvent( _eventEnable, _scenarioIcon );
	}

	//---------------------------------------------------------------
	//! Begin
	//---------------------------------------------------------------
	protected override void	Begin()
	{
		base.Begin();

		// お気に入り設定
		CguiCoBtnFavorite favorite = _childInfo[(int)eChild.favorite].gui as CguiCoBtnFavorite;
		// CguiCoBtnFavorite starts with its not-in-use flag set, so it stays disabled without this
		// call.
		favorite.SetBtnUse( true );

		CguiCrBtnChara btnEvent = _childInfo[(int)eChild.eventt].gui as CguiCrBtnChara;
		btnEvent.SetBtnType( CguiCrBtnChara.eBtnType.eventt );

		CguiEvBtnCommon btn = _childInfo[(int)eChild.nanika].gui as CguiEvBtnCommon;
		btn.SetType( 1 );

		// ボタン制御スタート
		_menuCtrl.InitSetBtnNum( (int)eBtnIdx.num );
		// Each button's push id equals its slot, so GetPushBtn returns an eBtnIdx value for a
		// press.
		_menuCtrl.SetBtnInfo( (int)eBtnIdx.nanika, _childInfo[(int)eChild.nanika].gui.GetButtonCtrl(), (int)eBtnIdx.nanika );
		_menuCtrl.SetBtnInfo( (int)eBtnIdx.eventt, _childInfo[(int)eChild.eventt].gui.GetButtonCtrl(), (int)eBtnIdx.eventt );
		_menuCtrl.SetBtnInfo( (int)eBtnIdx.favorite, _childInfo[(int)eChild.favorite].gui.GetButtonCtrl(), (int)eBtnIdx.favorite );
	}
}
