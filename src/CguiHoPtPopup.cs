/*
 * Popup with one text font: SetText caches the text and writes it, and Open reapplies the styling
 * and the cached text.
 */
using UnityEngine;

//ホーム パーツ ポップアップ
public class CguiHoPtPopup : CguiAe
{
	private enum eFontIdx
	{
		popup = 0,						// テキスト

		num
	};

	string		_text;

	//コンストラクタ
	public	CguiHoPtPopup() { }

	public void SetText( string text )
	{
		_text = text;

		SetText( (int)eFontIdx.popup, _text );
	}

	private void SetText( int fontIdx, string text )
	{
		CfontObject fontObj = _fontCtrl.GetFontObject( fontIdx );
		if( fontObj != null )
		{
			fontObj.SetText( text );
		}
	}
	
	//フォント初期設定
	private void FontSetting()
	{
		CfontObject fontObj = _fontCtrl.GetFontObject( (int)eFontIdx.popup );
		if( fontObj != null )
		{
			fontObj.SetFontSize( 20f );
			fontObj.SetAnchor( eFontAnchor.mc );
			fontObj.SetColor( Color.white );
			fontObj.SetLineSpacing( 0.5f );

			//イニシャライズ出来ていない可能性があるので再格納
			SetText( _text );
		}
	}

	//開く
	public override void Open( float time=0 )
	{
		// The time argument is ignored; the base always opens with 0.
		base.Open( 0 );
		
		FontSetting();
	}
}
