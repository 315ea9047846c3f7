/*!
	@file	CguiPlpTitle.cs
	@brief	選択した称号を見やすくするやつ
	@date	2014/10/8
*/

using UnityEngine;

public class CguiPlpTitle : CguiAe
{
	enum eFont
	{
		title,

		num,
	};

	//! レイヤーEnum.
	enum eLayer
	{
		/// <summary>
		/// Each value goes through ConvLayerIdx before it is used as a layer index.
		/// </summary>
		board = 0,
		icon,
		iconback,

		num,
	};

	public CguiPlpTitle()
	{
	}

	//! オープン.
	public override void Open( float time = 0.0f )
	{
		base.Open( time );
	}

	//! 開始処理.
	protected override void Begin()
	{
		base.Begin();

		// The title text is size 16, white, with a black outline.
		CfontObject fontCord = _fontCtrl.GetFontObject( (int)eFont.title );
		fontCord.SetFontSize( 16 );
		fontCord.SetColor( Color.white );
		fontCord.SetOutline( true );
		fontCord.SetOutlineColor( Color.black );
	}

	public void SetTex( Sprite board, Sprite icon )
	{
		// Both sprites are always assigned, even when they are null.
		_ae.SetLayerSprite( ConvLayerIdx( (int)eLayer.board ), board );
		_ae.SetLayerSprite( ConvLayerIdx( (int)eLayer.icon ), icon );
		// The layer behind the icon is shown only when an icon sprite is given, so a null icon
		// also hides its background.
		if( icon != null )
		{
			_ae.SetLayerActive( ConvLayerIdx( (int)eLayer.iconback ), true );
		}
		else
		{
			_ae.SetLayerActive( ConvLayerIdx( (int)eLayer.iconback ), false );
		}
	}
	//----------.
	//! @brief  文字列をセットする
	//! @param  str  : 文字列
	//! @retval なし.
	public void SetText( string text )
	{
		CfontObject fontCord = _fontCtrl.GetFontObject( (int)eFont.title );
		fontCord.SetText( text );
	}
}
