/*
 * Sets up a name-entry panel with two menu buttons and three text fields. Begin registers the
 * buttons, picks textures for the next button and styles every font. SetName and SetBoard then
 * only write text, and GetPushBtn reports which button was pressed.
 */
using UnityEngine;
using prironor.ui;

//--------------------------------------------------------
//  箱選択
//--------------------------------------------------------
public class CguiInpMnName : CguiAe
{	
	public enum eBtnID {
		name,		// 名前変更
		btnNext,	// 次へ
		num,		
	};
	
	private enum  eChild {	
		btnNext,	// 名前あんてい
		num,		
	};

	private enum eFont {
		board_txt,
		name,
		num,
	};

	protected override void Begin(){
		base.Begin();
		_menuCtrl.InitSetBtnNum( (int)eBtnID.num );

		// Button 0 is this panel's own button; each later button i maps to child i-1, so the next
		// button (1) uses child 0.
		for( int i = 0; i < (int)eBtnID.num; ++i ){
			if( i == (int)eBtnID.name ){
				_menuCtrl.SetBtnInfo( i , _buttonCtrl , i );	
			} else {
				_menuCtrl.SetBtnInfo( i , _childInfo[i-1].gui.GetButtonCtrl() , i );	
			}
		}
		
		CguiGaBtnDlg gui = _childInfo[(int)eChild.btnNext].gui as CguiGaBtnDlg;
		gui.SetTextureButton( CguiGaBtnDlg.eTexture.blue);
		gui.SetTextureMoji( CguiGaBtnDlg.eTexture.decision);
		
		for( int i = 0 ;  i < _fontCtrl.GetFontCount() ; i++ ){
			
			CfontObject font = _fontCtrl.GetFontObject(i);
			
			if( i == (int)eFont.name ){
				// Only the name field is left-anchored with rich text turned off; the other fields
				// are centered.
				font.SetAnchor( eFontAnchor.ml);
				font.SetRich( false );
			} else {
				font.SetAnchor( eFontAnchor.mc);
			}
			
			
			font.SetColor(new Color32(85,85,85,0xff));
			font.SetLineSpacing(0.65f);
			font.SetFontSize(24);

		}
		
		
	}
	public void SetName(string name){
		CfontObject font = _fontCtrl.GetFontObject((int)eFont.name);
		font.SetText(name);
		
	}
	
	public void SetBoard(string txt){
		CfontObject font = _fontCtrl.GetFontObject((int)eFont.board_txt);
		font.SetText(txt);
		
	}

	public int GetPushBtn(){ return _menuCtrl.GetPushBtn();}
	

}
