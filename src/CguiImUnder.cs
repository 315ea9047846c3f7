/*----------------------------------------------------------*/
/*! @file		CguiImUnder.cs
	@brief		ボタンの左右矢印　クラス
	@date		2016/05/25
*/
/*----------------------------------------------------------*/
using UnityEngine;

/// <summary> アイテム取引のタブ切替ボタンクラス
/// </summary>
public class CguiImUnder : CguiChangeSprite
{
	/// <summary>
	/// HideArrow uses indices 1 and 0 directly, which match left and right here.
	/// </summary>
	private enum eChild
	{
		right = 0,	// 右ボタン
		left,		// 左ボタン
		detail,		// 詳細テーブル参照するマイページ

		end
	}

	/// <summary>
	/// This starts false and changes only when URL master entry 23 exists, so otherwise it keeps
	/// its last value.
	/// </summary>
	private bool _hideDetail;

	/// <summary> ボタン上に左右の矢印の表示をするかしないかを切り替える
	/// </summary>
	/// <param name="active"></param>
	public void SetActiveArrow( bool active )
	{
		// Layers 0 and 1 carry the two arrow graphics.
		_ae.SetLayerActive( ConvLayerIdx( 0 ), active );
		_ae.SetLayerActive( ConvLayerIdx( 1 ), active );
	}

	/// <summary> ページ表示のテキストを設定
	/// </summary>
	/// <param name="text"></param>
	public void SetPageText( string text )
	{
		CfontObject font = _fontCtrl.GetFontObject( 0 );

		if( font != null )
		{
			font.SetFontSize( 16 );
			font.SetText( text );
		}
	}

	/// <summary> 左右ボタンを非表示にする
	/// </summary>
	public void HideArrow()
	{
		_childInfo[ 1 ].gui.Hide( true );
		_childInfo[ 0 ].gui.Hide( true );
	}

	/// <summary> 初期化
	/// </summary>
	/// <param name="time"></param>
	public override void Open( float time = 0 )
	{
		base.Open( time );
		
		//URL上にパスがあるか確認
		elrinex.entity.UrlMasterData urlData = Cserver.GetMasterURL( 23 );
		// An entry whose path is empty hides the detail child and disables its button.
		if( urlData != null )
		{
			//  パスがないなら、詳細リンクを無効化
			_hideDetail = ( urlData.path.Length <= 0 );
		}
		
		_childInfo[ (int)eChild.detail ].gui.Hide( _hideDetail );
		_childInfo[ (int)eChild.detail ].gui.GetButtonCtrl().SetBtnEnable( !_hideDetail );
	}

	/// <summary>ボタン情報登録
	/// </summary>
	protected override void Begin()
	{
		base.Begin();

		// ボタン数
		int btnNum = 0;

		int		ii;
		// The first pass counts the children that have a button control, and the second registers
		// them with consecutive indices in child order, so when both arrows have controls, right
		// is 0 and left is 1, matching the forward and back cases in CguiImDlg.Run.
		for( ii = 0; ii < _childInfo.Length; ii++ )
		{
			CbuttonCtrl btnCtrl = _childInfo[ ii ].gui.GetButtonCtrl();
			if( btnCtrl != null )
			{
				btnNum ++;
			}
		}
		
		_menuCtrl.InitSetBtnNum( btnNum );

		btnNum = 0;
		for(  ii = 0; ii < _childInfo.Length; ii++ )
		{
			CbuttonCtrl btnCtrl = _childInfo[ ii ].gui.GetButtonCtrl();
			if( btnCtrl != null )
			{
				_menuCtrl.SetBtnInfo( btnNum, btnCtrl, btnNum );
				btnNum ++;
			}
		}

		// Child 3 is cast to CguiChangeSprite and reset to sprite 0.
		CguiObject obj = _childInfo[ 3 ].gui;

		CguiChangeSprite sprite = obj as CguiChangeSprite;
		sprite.SetSprite( 0, 0 );
	}
}
