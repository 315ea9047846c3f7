/*
 * Labels one button with two texts, both at size 22 with the same outline colour: a player name
 * from a localized template anchored left, and a fixed localized caption anchored right.
 */
using UnityEngine;

public class CguiTfBtn : CguiAe{
	private readonly Color cColor = new Color(0f,210f/255f,1f);
	enum eChild{
		btn,
	};
	enum eFont{
		name,
		transfer,
	};
	public CguiTfBtn()
	{
	}
	public void SetName(string name) {
		CguiChangeSprite	changeSp = _childInfo[(int)eChild.btn].gui as CguiChangeSprite;
		CfontObject			font = changeSp.GetFontObject((int)eFont.name);
		
		// The name is passed as the first format argument of the localized template, so a template
		// without a placeholder shows no name.
		font.SetText( string.Format(CdataTable.Instance.GetLocalText(eLocalTextList.inheriting_name),name) );
	}
	protected override void Begin() {
		base.Begin();
		CguiChangeSprite	changeSp = _childInfo[(int)eChild.btn].gui as CguiChangeSprite;
		
		CfontObject		font = changeSp.GetFontObject((int)eFont.name);
		font.SetFontSize( 22f );
		font.SetOutline(true);
		font.SetOutlineColor( cColor );
		font.SetAnchor( eFontAnchor.ml );
		
		font = changeSp.GetFontObject((int)eFont.transfer);
		font.SetFontSize( 22f );
		font.SetOutline(true);
		font.SetOutlineColor( cColor );
		font.SetAnchor( eFontAnchor.mr );
		
		font.SetText( CdataTable.Instance.GetLocalText(eLocalTextList.inheriting) );
	}
}
