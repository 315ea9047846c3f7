/*
 * Shows a panel with a red explanatory text, an ID row and a friend-list child. The list is hidden
 * on every open, and callers fill the ID row with SetID and reach the list through GetData.
 */
using UnityEngine;

public class CguiTfAgree : CguiAe{
	private static readonly Color cColor = Color.red;
	enum eChild{
		id,
		data,
	};
	enum eFont{
		explain,
	};
	public CguiTfAgree()
	{
	}
	//================================================================
	public void SetID( string code ) {
		// The row is switched to the user-ID label before the code is written, so each call also
		// resets its label.
		CguiTfId		id = _childInfo[(int)eChild.id].gui as CguiTfId;
		id.SetType( CguiTfId.eType.id );
		id.SetCode( code );
	}
	public CguiFriPtFriendList GetData() {
		return _childInfo[(int)eChild.data].gui as CguiFriPtFriendList;
	}
	//================================================================
	public override void Open( float time = 0 ) {
		base.Open(time);
		// The list child is hidden after the base open, so each open starts with the list hidden
		// until a caller shows it again.
		_childInfo[(int)eChild.data].gui.Hide(true);
	}
	//================================================================
	protected override void Begin() {
		base.Begin();
		CfontObject		font = _fontCtrl.GetFontObject((int)eFont.explain);
		font.SetFontSize( 20.0f );
		font.SetLineSpacing( 0.7f );
		font.SetColor( cColor );
		font.SetText( CdataTable.Instance.GetLocalText(eLocalTextList.dlg_user_transfer) );
	}
}
