/*
 * Displays a held ticket or currency amount with an icon layer, a caption and a count label.
 * SetIcon and SetText record what they receive so that Open can hide the whole window when neither
 * an icon nor a caption was supplied. SetNum resizes the count's font by its digit count so that
 * long numbers still fit. The setters are expected to run before Open so that its hide check can
 * see them.
 */
using System;
using CommLogic;
using UnityEngine;

public class CguiGacTicketWin : CguiAe
{
	//============================================================================
	// private enum.
	//============================================================================
	private enum eLayer
	{
		icon = 0,
		num	 = 1,
	}
	
	private enum eFont
	{
		quantity = 0,	//	持ち数
		text     = 1,	//	持ち数テキスト
		num      = 2,	//	持ち数
	}
	
	//アイコン
	private Sprite _icon;
	/// <summary>
	/// _icon and _text are kept only so Open can tell whether anything was supplied to show.
	/// </summary>
	private string _text;
	
	//============================================================================
	//定義
	//============================================================================
	//============================================================
	/*!
	 * @brief 開く
	 * @param time   
	 * @return void	
	*///============================================================
	public override void Open( float time = 0.0f )
	{
		base.Open(time);
		
		//アイコンが入っていない場合は自身が非表示になるようにする。
		if( _icon == null && System.String.IsNullOrEmpty(_text) )
		{
			// The window hides only when both are missing; a caption alone or an icon alone keeps
			// it visible.
			Hide(true);
		}
	}
	//============================================================================
	// List系関数.
	//============================================================================
	// 初期設定.
	//============================================================================
	protected override void Begin()
	{
		base.Begin();
		
		// フォントの処理
		CfontObject fontObj = _fontCtrl.GetFontObject( (int)eFont.quantity );
		// The count label is right-anchored, and its size is left to SetNum because the size
		// depends on the value.
		fontObj.SetAnchor( eFontAnchor.mr );
		fontObj.SetOutline( true );
		fontObj.SetOutlineColor( new Color32( 0, 10, 63, 255 ) );
		fontObj.SetOutlineOffset( new Vector2( 1.0f, 1.0f ) );
		fontObj.SetAlignByGeometry( false );
		
		fontObj = _fontCtrl.GetFontObject( (int)eFont.text );
		fontObj.SetAnchor( eFontAnchor.mc );
		fontObj.SetFontSize( 22.0f );
		fontObj.SetOutline( true );
		fontObj.SetOutlineColor( new Color32( 0, 10, 63, 255 ) );
		fontObj.SetOutlineOffset( new Vector2( 1.0f, 1.0f ) );
	}
	
	//============================================================================
	// set系関数.
	//============================================================================
	//============================================================
	/*!
	 * @brief	アイテムアイコンオフセット設定
	 * @param	type 
	 * @param	id   
	 * @param	icon    
	 * @return	void	
	 * @note	
	*///============================================================
	public void SetIcon( Cgacha.ePayType type, long id, Sprite icon )
	{
		_icon = icon;
		
		// The layer under eLayer.icon gets the sprite's texture offset, and the long id is
		// narrowed to int for this call.
		CmenuUtility.SettingTexOffsetItem( _ae.GetLayer( ConvLayerIdx( (int)eLayer.icon ) ), icon, (int)id );
	}
	//============================================================
	/*!
	 * @brief	フォント設定
	 * @param	text 
	 * @return	void	
	 * @note	
	*///============================================================
	public void SetText( string text )
	{
		_text = text;
		CfontObject fontObj = _fontCtrl.GetFontObject( (int)eFont.text );
		fontObj.SetText( text );
	}
	//============================================================
	/*!
	 * @brief	フォント設定
	 * @param	num 
	 * @return	void	
	 * @note	
	*///============================================================
	public void SetNum( int num )
	{
		CfontObject fontObj = _fontCtrl.GetFontObject( (int)eFont.quantity );
		fontObj.SetText( num.ToString() );
		// The character count includes any minus sign. A 4-character value such as 1234 gets 29,
		// 12345 gets 24, 123456 gets 21, 1234567 gets 18, and 8 or more characters get 16.
		int size = num.ToString().Length;
		if( size < 5 )
		{
			fontObj.SetFontSize( 29 );
		}
		else if( size < 6 )
		{
			fontObj.SetFontSize( 24 );
		}
		else if( size < 7 )
		{
			fontObj.SetFontSize( 21 );
		}
		else if( size < 8 )
		{
			fontObj.SetFontSize( 18 );
		}
		else
		{
			fontObj.SetFontSize( 16 );
		}
	}
}
