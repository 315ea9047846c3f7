/*
 * Wraps one text object in a grey, 24-point style with tight line spacing. SetText, SetAnchor and
 * SetGeometry restyle or fill that same text afterwards.
 */
using UnityEngine;
using UnityEngine.UI;

public class CguiInpBirthTxt : CguiAe {
	//------------------------------------
	private enum eFont {
		txt = 0,
		num,
	}

	//------------------------------------
	protected override void Begin() {
		base.Begin();
		CfontObject font;
		font = _fontCtrl.GetFontObject( (int) eFont.txt );
		font.SetColor( new Color32(85,85,85,255) );
		font.SetLineSpacing( 0.65f );
		font.SetFontSize( 24f );
		font.SetAlignByGeometry( false );
	}
	
	public void SetText(string txt) {
		CfontObject font;
		font = _fontCtrl.GetFontObject( (int) eFont.txt );
		font.SetText(txt);
	}

	public void SetAnchor(eFontAnchor anchor) {
		CfontObject font = _fontCtrl.GetFontObject((int) eFont.txt);
		font.SetAnchor(anchor);
	}

	public void SetGeometry(bool enable) {
		CfontObject font;
		font = _fontCtrl.GetFontObject( (int) eFont.txt );
		font.SetAlignByGeometry( enable );
	}
}
