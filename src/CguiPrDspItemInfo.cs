/*!
	@file	CguiPrDspItemInfo.cs
	@brief	プレゼントの詳細表示のクラス
	@date	2014/11/5
*/

using UnityEngine;

public class CguiPrDspItemInfo : CguiAe
{
	public enum eBtnIdx
	{
		buy = 0,
	};

	//! 子GUI
	private enum eChild
	{
		item = 0,
		buy,
	};

	//! フォントEnum.
	private enum eFont
	{
		item = 0,
		name,
		date,
		colon,
		day,
		time,
		num,
	};

	//! 購入画像のレイヤー.
	private enum eBuyLayer
	{
		btn = 0,
		num,
	};

	//! 購入画像のスプライト.
	private enum eBuySprite
	{
		/// <summary>
		/// The buy button shows the claim image, not a purchase image.
		/// </summary>
		gett = 0,
		num,
	};

	//--------------- 変数.
	bool _history;	// 履歴表示かどうか。

	//--------------- 更新関数.
	public CguiPrDspItemInfo()
    {
    }

	//----------.
	//! @brief  プレゼントの表示.
	//! @param  item : アイテム名前.
	//! @param  name : 名前
	//! @param  day : 日にち.
	//! @param  time : 時間.
	//! @retval なし.
	public void SetPresentStr( string item, string name,  string day, string time )
	{

		SetFontText( (int)eFont.item, item );
		SetFontText( (int)eFont.name, name );
		SetFontText( (int)eFont.day, day );
		SetFontText( (int)eFont.time, time );
	}

	//----------.
	//! @brief  履歴かどうか.
	//! @param  history : 履歴をみているかどうか。
	//! @retval なし.
	public void SetHistory( bool history )
	{
		// This must run after Begin, because it changes the button registered there.
		_history = history;
		//＠日付の表示.
		{
			CfontObject fontCord = _fontCtrl.GetFontObject( (int)eFont.date );
			fontCord.Hide( _history );
			fontCord = _fontCtrl.GetFontObject( (int)eFont.colon );
			if( _history )
			{
				fontCord.SetText( string.Empty );
			}
			else
			{
				// Master text 13 is the same colon text used in the time dialog.
				fontCord.SetText( Cserver.GetMasterTextText( 13 ) );
			}
		}
		//＠購入ボタン.
		{
			// Hiding the button and disabling menu button 0 go together, so a history entry cannot
			// be claimed.
			_childInfo[ (int)eChild.buy ].gui.Hide( _history );
			_menuCtrl.SetBtnEnable( (int)eBtnIdx.buy, !_history );
		}
	}

	//----------.
	//! @brief  アイコンタイプの設定.
	//! @param  icon : アイコンのenum.
	//! @retval なし.
	public void SetItemType( CguiCoIcnAll.eIconType type )
	{
		CguiCoIcnAll icon = _childInfo[ (int)eChild.item ].gui as CguiCoIcnAll;
		icon.SetIconType( type );
	}

	//----------.
	//! @brief  アイテムのセット.
	//! @param  masterId : マスターID.
	//! @param  sp : スプライト.
	//! @retval なし.
	public void SetItem( long masterId, Sprite sp )
	{
		CguiCoIcnAll icon = _childInfo[ (int)eChild.item ].gui as CguiCoIcnAll;
		icon.SetMainIcon( sp, masterId );
	}

	//----------.
	//! @brief  属性アイコンのセット.
	//! @param  subSp : 属性スプライト.
	//! @retval なし.
	public void SetSubIcon( Sprite subSp )
	{
		CguiCoIcnAll icon = _childInfo[ (int)eChild.item ].gui as CguiCoIcnAll;
		icon.SetSubIcon( subSp );
		// The same sprite sets both the sub icon and the element.
		icon.SetElement( subSp );
	}

	//----------.
	//! @brief  ルーン属性アイコンのセット.
	//! @param  ruiIcon : ルーン属性スプライト.
	//! @retval なし.
	public void SetRuiIcon( Sprite[] ruiIcon )
	{
		CguiCoIcnAll icon = _childInfo[ (int)eChild.item ].gui as CguiCoIcnAll;
		icon.SetRuiIcon( ruiIcon );
	}

	//----------.
	//! @brief  アイテム所持数のセット.
	//! @param  num : アイテム数
	//! @retval なし.
	public void SetItemNum( int num )
	{
		CguiCoIcnAll icon = _childInfo[ (int)eChild.item ].gui as CguiCoIcnAll;
		icon.SetItemNum( num );
	}

	//----------.
	//! @brief  カード限界突破数セット.
	//! @param  num : 限界突破
	//! @retval なし.
	public void SetItemStarNum( int num )
	{
		CguiCoIcnAll icon = _childInfo[ (int)eChild.item ].gui as CguiCoIcnAll;
		// The true argument is passed through to the icon's star count.
		icon.SetItemStarNum( num, true );
	}

	//----------.
	//! @brief  カードLvセット.
	//! @param  lv : Lv
	//! @retval なし.
	public void SetItemLv( int lv )
	{
		CguiCoIcnAll icon = _childInfo[ (int)eChild.item ].gui as CguiCoIcnAll;
		icon.SetItemLv( lv );
	}

	//----------.
	//! @brief  フォントに文字列をセットする
	//! @param  fontIdx フォントのインデックス
	//! @param  str     セットする文字列
	//! @retval なし
	private void SetFontText( int fontIdx, string str )
	{
		// Indices outside 0..5 are ignored without error.
		if( fontIdx < 0 || fontIdx >= (int)eFont.num )
			return;

		CfontObject fontObject = _fontCtrl.GetFontObject( fontIdx );
		fontObject.SetText( str );
	}

	//! フォントの設定.
	protected void FontSetting()
	{
		// name/item
		CfontObject fontCord = _fontCtrl.GetFontObject( (int)eFont.item );
		fontCord.SetFontSize( 18 );
		fontCord.SetColor( Color.white );
		fontCord.SetAnchor( eFontAnchor.ml );
		fontCord = _fontCtrl.GetFontObject( (int)eFont.name );
		fontCord.SetFontSize( 18 );
		fontCord.SetColor( Color.white );
		fontCord.SetAnchor( eFontAnchor.ml );
		// date/history
		fontCord = _fontCtrl.GetFontObject( (int)eFont.date );
		fontCord.SetFontSize( 16 );
		fontCord.SetColor( Color.white );
		fontCord.SetAnchor( eFontAnchor.ml );
		fontCord.SetText( Cserver.GetMasterTextText( 174 ) );
		// colon
		fontCord = _fontCtrl.GetFontObject( (int)eFont.colon );
		fontCord.SetFontSize( 16 );
		fontCord.SetColor( Color.white );
		fontCord.SetAnchor( eFontAnchor.mc );
		fontCord.SetText( Cserver.GetMasterTextText( 13 ) );
		// day
		fontCord = _fontCtrl.GetFontObject( (int)eFont.day );
		fontCord.SetFontSize( 14 );
		fontCord.SetColor( Color.white );
		fontCord.SetAnchor( eFontAnchor.ml );
		// time
		fontCord = _fontCtrl.GetFontObject( (int)eFont.time );
		fontCord.SetFontSize( 14 );
		fontCord.SetColor( Color.white );
		fontCord.SetAnchor( eFontAnchor.ml );
	}

	//! オープン.
	public override void Open( float time = 0.0f )
	{
		base.Open( time );
		// Open re-applies the hidden state of the buy button from the last SetHistory call.
		_childInfo[ (int)eChild.buy ].gui.Hide( _history );
	}

	//! 開始処理
	protected override void Begin()
	{
		base.Begin();

		//＠ボタン.
		{
			_menuCtrl.InitSetBtnNum( 1 );

			// The claim button is the only menu button, index 0, which matches eBtnIdx.buy.
			_menuCtrl.SetBtnInfo( (int)eBtnIdx.buy, _childInfo[ (int)eChild.buy ].gui.GetButtonCtrl(), 0 );

			//受け取りの書き込み.
			CguiChangeSprite child = _childInfo[ (int)eChild.buy ].gui as CguiChangeSprite;
			child.SetSprite( (int)eBuyLayer.btn, (int)eBuySprite.gett );
		}

		// The fonts are set up after the button so the label texts are filled in at the end of
		// Begin.
		FontSetting();
	}
}
