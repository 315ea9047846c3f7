/*
 * Draws one labelled row. SetType picks the localized label for transfer ID, user ID or password
 * and styles both fonts, while SetCode only writes the value text.
 */
using UnityEngine;

public class CguiTfId : CguiAe {
	public enum eType {
		transfer,
		id,
		pw,
	}
	public enum eFont {
		name,
		code,
	}
	public CguiTfId() {
	}
	public void SetCode(string code) {
		CfontObject		font = _fontCtrl.GetFontObject((int)eFont.code);
		font.SetText(code);
	}
	public void SetType( eType type ) {
		string	buf = string.Empty;
		// A type outside the three cases leaves the label as an empty string.
		switch( type ) {
		case eType.transfer:
			buf = CdataTable.Instance.GetLocalText(eLocalTextList.inheriting_id);
			break;
		case eType.id:
			buf = CdataTable.Instance.GetLocalText(eLocalTextList.user_id);
			break;
		case eType.pw:
			buf = CdataTable.Instance.GetLocalText(eLocalTextList.password);
			break;
		}
		CfontObject		font = _fontCtrl.GetFontObject((int)eFont.name);
		font.SetFontSize( 23.0f );
		font.SetOutline( true );
		font.SetOutlineColor( new Color( 0,158f/255f,230f/255f ) );
		font.SetText(buf);
		
		// The code font is sized only here, so a row that never receives SetType keeps the code
		// font's default size.
		font = _fontCtrl.GetFontObject((int)eFont.code);
		font.SetFontSize( 21.0f );
	}
}
