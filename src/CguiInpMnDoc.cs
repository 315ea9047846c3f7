/*
 * Read-only confirmation sheet showing a name, a birth date and up to four license lines, with
 * back and ok buttons. Begin styles the text objects by their eFont index. SetDate fills the name
 * and birth date, and SetLicense splits its text into lines and spreads each line over a year,
 * month and text object.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class CguiInpMnDoc : CguiAe {
	//------------------------------------
	public enum eBtnID {
		back = 0,
		ok,
		num,
	}
	
	private enum eChild {
		btn_back,
		btn_ok,

		num,
	}

	/// <summary>
	/// Each license uses three consecutive slots (year, month, text), so licenseNum is (16-4)/3=4,
	/// and license i's slots are at license0_year+3i.
	/// </summary>
	private enum eFont {
		name,
		birth_year,
		birth_month,
		birth_day,
		license0_year,
		license0_month,
		license0,
		license1_year,
		license1_month,
		license1,
		license2_year,
		license2_month,
		license2,
		license3_year,
		license3_month,
		license3,

		num,
		licenseNum = ( num - 4 ) / 3,

	}

	//------------------------------------
	public override void Open (float time = 0f) {
		base.Open (time);
		SetBtnHide(false);
	}

	/// <summary>
	/// The text objects for the name and birth date get 24 points, and the license ones get 22.
	/// Year is right-anchored, license text is left-anchored, and the rest are centred. The name
	/// has rich text turned off.
	/// </summary>
	protected override void Begin() {
		base.Begin();
		_menuCtrl.InitSetBtnNum( (int) eBtnID.num );
		int i;
		for( i=0; i<(int) eBtnID.num; i++ ) {
			//ボタン設定
			int childIdx = (int)eChild.btn_back + i;
			_menuCtrl.SetBtnInfo( i, _childInfo[childIdx].gui.GetButtonCtrl() , i ); 
		}
		
		// ボタン指定
		CguiGaBtnDlg btnGa;
		btnGa = _childInfo[(int) eChild.btn_ok].gui as CguiGaBtnDlg;
		btnGa.SetTextureButton( CguiGaBtnDlg.eTexture.blue );
		btnGa.SetTextureMoji( CguiGaBtnDlg.eTexture.decision );
		btnGa.SetSE( 100 );
		btnGa = _childInfo[(int) eChild.btn_back].gui as CguiGaBtnDlg;
		btnGa.SetTextureButton( CguiGaBtnDlg.eTexture.pink );
		btnGa.SetTextureMoji( CguiGaBtnDlg.eTexture.retry );
		btnGa.SetSE( 98 );
		//各文字の設定
		for( i=0; i<_fontCtrl.GetFontCount(); i++ ) {
			CfontObject font;
			font = _fontCtrl.GetFontObject( i );
			font.SetColor( new Color32(85,85,85,255) );
			if( i < (int) eFont.license0_year ) {
				font.SetFontSize( 24f );
			} else {
				font.SetFontSize( 22f );
			}
			if( i == (int) eFont.name ) {
				font.SetRich( false );
			}
			if( i == (int) eFont.birth_year ) {
				font.SetAnchor( eFontAnchor.mr );
			} else if( i == (int) eFont.license0 || 
			           i == (int) eFont.license1 || 
			           i == (int) eFont.license2 || 
			           i == (int) eFont.license3	) {
				font.SetAnchor( eFontAnchor.ml );
			} else {
				font.SetAnchor( eFontAnchor.mc );
			}
		}
	}
	
	// このクラスのメイン機能
	public void SetDate(string name, ushort year, byte month, byte day) {
		CfontObject font;
		font = _fontCtrl.GetFontObject( (int) eFont.name );
		font.SetText( name );
		font = _fontCtrl.GetFontObject( (int) eFont.birth_year );
		font.SetText( year.ToString() );
		font = _fontCtrl.GetFontObject( (int) eFont.birth_month );
		font.SetText( month.ToString() );
		font = _fontCtrl.GetFontObject( (int) eFont.birth_day );
		font.SetText( day.ToString() );
	}

	/// <summary>
	/// Each non-empty line must start with four digits. For example, "1203abc" shows year "12",
	/// month "3" and text "abc". A line shorter than four characters makes Substring throw, and
	/// non-digits make int.Parse throw. Lines beyond the fourth are ignored, and slots without a
	/// line keep their old text.
	/// </summary>
	public void SetLicense(string txt) {
		if( !String.IsNullOrEmpty( txt )) {
			int i;
			CfontObject font;
			string[] output;
			Cstring.SplitCodeNewLine( out output, txt, StringSplitOptions.RemoveEmptyEntries );
			for( i=0; i<(int) eFont.licenseNum; i++ ) {
				if( i < output.Length ) {
					font = _fontCtrl.GetFontObject( (int) eFont.license0_year + i * 3 );
					font.SetText( int.Parse( output[i].Substring( 0, 2 ) ).ToString() );
					font = _fontCtrl.GetFontObject( (int) eFont.license0_month + i * 3 );
					font.SetText( int.Parse( output[i].Substring( 2, 2 ) ).ToString() );
					font = _fontCtrl.GetFontObject( (int) eFont.license0 + i * 3 );
					font.SetText( output[i].Substring( 4, output[i].Length - 4 ));
				}
			}
		}
	}
	
	// ボタン情報を伝える
	public int GetPushBtn() {
		return _menuCtrl.GetPushBtn();
	}

	/// <summary>
	/// Applies to every child, which here means both buttons. Open calls this with false so the
	/// buttons reappear on each open.
	/// </summary>
	public void SetBtnHide(bool flg) {
		for( int i=0; i<_childInfo.Length; i++ ) {
			_childInfo[i].gui.Hide( flg );
		}
	}
}
