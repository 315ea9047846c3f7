/*
 * Styles the menu button's first font object once in Begin as centered, size 20, white text with
 * an outline, and SetText later writes the label into that same font object.
 */
using UnityEngine;

public class CguiBtnTitleMenu : CguiAe
{
	//--------------------------------------------------------------------------
	/**	@brief	初期化後に一番始め呼ばれる関数
	*/
	//--------------------------------------------------------------------------
	protected override void Begin()
	{
		base.Begin();
		
		CfontObject font;
		font=_fontCtrl.GetFontObject(0);
		font.SetAnchor(eFontAnchor.mc);
		font.SetFontSize(20);
		font.SetColor(Color.white);
		font.SetOutline(true);
		// The outline colour is RGB (0, 210/255, 1) with alpha 1.
		font.SetOutlineColor(new Color(0.0f,210.0f/255.0f,1.0f));
	}
	//--------------------------------------------------------------------------
	/**	@brief	テキストセット
	*	@param str	: テキスト
	*/
	//--------------------------------------------------------------------------
	public void SetText( string str)
	{
		CfontObject font=_fontCtrl.GetFontObject(0);
		font.SetText(str);
	}
}
