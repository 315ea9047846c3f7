/*
 * Builds the entry form with an explanatory text and two CguiTfId rows. Begin labels the rows as
 * transfer ID and password, and SetID and SetPW later fill in their values.
 */
using UnityEngine;

public class CguiTfInput : CguiCoMnButton {
	private static readonly Color32 cColor = new Color32(85,85,85,255);
	enum eChild{
		id,
		pw,
	};
	enum eFont{
		explain,
	};
	public CguiTfInput()
	{
	}
	public void SetID( string code ) {
		CguiTfId		id = _childInfo[(int)eChild.id].gui as CguiTfId;
		id.SetCode( code );
	}
	public void SetPW( string code ) {
		CguiTfId		pw = _childInfo[(int)eChild.pw].gui as CguiTfId;
		pw.SetCode( code );
	}
	//================================================================
	protected override void Begin() {
		base.Begin();
		CfontObject		font = _fontCtrl.GetFontObject((int)eFont.explain);
		font.SetFontSize( 20.0f );
		font.SetLineSpacing( 0.7f );
		font.SetColor( cColor );
		font.SetText( CdataTable.Instance.GetLocalText(eLocalTextList.dlg_inheriting) );

		
		// The labels are set once in Begin, so SetID and SetPW change only the code text and keep
		// these labels.
		CguiTfId		id = _childInfo[(int)eChild.id].gui as CguiTfId;
		id.SetType( CguiTfId.eType.transfer );
		
		CguiTfId		pw = _childInfo[(int)eChild.pw].gui as CguiTfId;
		pw.SetType( CguiTfId.eType.pw );
	}
}
