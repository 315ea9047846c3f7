/*
 * Shows a transfer ID and password as two CguiTfId rows, each paired with a yellow copy button,
 * plus an explanation and a red caution text taken from server master texts. Begin styles
 * everything, but the caution text stays empty until SetCautionText is called with an hour count.
 */
using UnityEngine;

public class CguiTfPub : CguiCoMnButton {
	enum eChild{
		id,
		pw,
		btn1,
		btn2,
	};
	public enum eFont{
		explain,
		caution,
	};
	public enum eBtn{
		waku_id,
		waku_pw,
		copy_id,
		copy_pw,
	};
	public CguiTfPub()
	{
	}
	//================================================================
	public void SetCautionText( int hour ) {
		// The hour is turned into a string and inserted as the first format argument of master
		// text 404.
		string buf = string.Format( Cserver.GetMasterTextText(404), hour.ToString() );
		CfontObject	font = _fontCtrl.GetFontObject((int)eFont.caution);
		font.SetText( buf );
	}
	public void SetID( string ID ) {
		CguiTfId	id = _childInfo[(int)eChild.id].gui as CguiTfId;
		id.SetCode( ID );
	}
	public void SetPW( string PW ) {
		CguiTfId	pw = _childInfo[(int)eChild.pw].gui as CguiTfId;
		pw.SetCode( PW );
	}
	//================================================================
	protected override void Begin() {
		base.Begin();
		CguiTfId		id = _childInfo[(int)eChild.id].gui as CguiTfId;
		id.SetType( CguiTfId.eType.transfer );
		CguiTfId		pw = _childInfo[(int)eChild.pw].gui as CguiTfId;
		pw.SetType( CguiTfId.eType.pw );
		
		
		
		
		// Both buttons get identical yellow copy textures, so the only difference between them is
		// their child slot.
		CguiGaBtnDlg	btn = _childInfo[(int)eChild.btn1].gui as CguiGaBtnDlg;
		btn.SetTextureButton( CguiGaBtnDlg.eTexture.yellow );
		btn.SetTextureMoji( CguiGaBtnDlg.eTexture.copy );
		btn = _childInfo[(int)eChild.btn2].gui as CguiGaBtnDlg;
		btn.SetTextureButton( CguiGaBtnDlg.eTexture.yellow );
		btn.SetTextureMoji( CguiGaBtnDlg.eTexture.copy );
		
		
		
		


		CfontObject		font = _fontCtrl.GetFontObject((int)eFont.explain);
		font.SetFontSize( 20.0f );
		font.SetColor( Color.black );
		font.SetLineSpacing( 0.7f );
		font.SetText( Cserver.GetMasterTextText(405) );
		font = _fontCtrl.GetFontObject((int)eFont.caution);
		font.SetFontSize( 20.0f );
		font.SetColor( new Color( 230f/255f,40f/255f,40f/255f ) );
		font.SetLineSpacing( 0.7f );
	}
}
