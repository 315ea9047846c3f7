/*----------------------------------------------------------*/
/*! @file		CguiImInfo.cs
	@brief		アイテム説明部分　クラス
	@date		2016/05/25
*/
/*----------------------------------------------------------*/
using UnityEngine;

/// <summary> アイテム取引のアイテム情報表示クラス
/// </summary>
public class CguiImInfo : CguiCoMnButton
{
	/// <summary>
	/// The icon child is treated as a CguiCoItemSet by SetSprite, SetQuantity and SetType.
	/// </summary>
	private enum eChild
	{
		icon = 0,
		btn,
	}

	private enum eLayer
	{
		use = 0,
	}

	private enum eFont
	{
		/// <summary>
		/// Fonts are indexed in this order; explain2 is styled only in Begin, and quantity is never
		/// set here.
		/// </summary>
		name = 0,
		explain1,
		explain2,
		quantity,
	}


	/// <summary> 名前表示
	/// </summary>
	/// <param name="name">名前</param>
	public void SetName( string name )
	{
		// A missing font object is skipped without error.
		CfontObject font = _fontCtrl.GetFontObject( (int)eFont.name );

		if( font != null )
		{
			font.SetFontSize( 18 );
			font.SetAnchor( eFontAnchor.ml );

			font.SetText( name );
		}
	}

	/// <summary> アイテム説明表示
	/// </summary>
	/// <param name="explain">アイテム説明</param>
	public void SetExplain( string explain )
	{
		CfontObject font = _fontCtrl.GetFontObject( (int)eFont.explain1 );

		if( font != null )
		{
			font.SetText( explain );
		}
	}

	/// <summary> スプライト変更
	/// </summary>
	/// <param name="sp">スプライト</param>
	public void SetSprite( Sprite sp, int itemID )
	{
		CguiCoItemSet child = _childInfo[ (int)eChild.icon ].gui as CguiCoItemSet;
		// The category passed is always mat, whatever the item type is.
		child.SetItem( sp, itemID, eItemCategory.mat );
	}

	public void SetQuantity( int quantity )
	{
		CguiCoItemSet child = _childInfo[ ( int )eChild.icon ].gui as CguiCoItemSet;
		child.SetValue( quantity, false );
	}

	/// <summary> アイテム種類
	/// </summary>
	/// <param name="type">アイテム種類</param>
	public void SetType( int type )
	{
		CguiCoItemSet child = _childInfo[ ( int )eChild.icon ].gui as CguiCoItemSet;
		child.SetType( type );
	}

	/// <summary> Useの表示を行う
	/// </summary>
	/// <param name="use"></param>
	/// <param name="enable"></param>
	public void SetUseBtn( bool use , bool enable )
	{
		// The use layer follows the use flag. Only an item that is usable but not enabled is
		// greyed and has all its menu buttons disabled; every other case re-enables them.
		_ae.SetLayerActive( ConvLayerIdx( (int)eLayer.use ), use );

		Color col = Color.white;
		if ( use && ( enable == false ) ) {
			col = new Color( 0.5f, 0.5f, 0.5f );
			_menuCtrl.SetBtnEnableAll( false );
		}
		else {
			_menuCtrl.SetBtnEnableAll( true );
		}

		// The grey or white tint is applied to the button child.
		_childInfo[ (int)eChild.btn ].gui.SetMasterColor( col );
	}

	/// <summary> 子供をもつまで初期化をしない
	/// </summary>
	protected override void Begin()
	{
		base.Begin();

		// The explain1 font is anchored upper-left and shifted up 13, and explain2 is anchored
		// middle-left and shifted down 5, each shift relative to its current local position.
		CfontObject explainFont = _fontCtrl.GetFontObject( (int)eFont.explain1 );

		explainFont.SetFontSize( 14 );
		explainFont.SetAnchor( eFontAnchor.ul );
		explainFont.SetLineSpacing( 0.6f );
		Vector3 pos = explainFont.transform.localPosition;
		pos.y += 13.0f;
		explainFont.transform.localPosition = pos;

		explainFont = _fontCtrl.GetFontObject( (int)eFont.explain2 );
		explainFont.SetFontSize( 14 );
		explainFont.SetAnchor( eFontAnchor.ml );
		explainFont.SetLineSpacing( 0.6f );
		pos = explainFont.transform.localPosition;
		pos.y -= 5.0f;
		explainFont.transform.localPosition = pos;

	}
	
}
