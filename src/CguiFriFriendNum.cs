/*
 * Shows a friend count as now / max using three labels. Begin makes all three white at size 19 and
 * writes the slash once, and the two setters change only the number text.
 */
using UnityEngine;

public class CguiFriFriendNum : CguiAe
{
	public enum eFont
	{
		now = 0,
		slash = 1,
		max = 2,
		num = 3
	}

	public CguiFriFriendNum() { }

	protected override void Begin()
	{
		base.Begin();

		//*********************************
		// ﾌｫﾝﾄ設定
		//*********************************
		CfontObject font;
		Color32 Col = new Color32(255,255,255,255);
		int fontSize = 19;

		// now is anchored right, the slash centered and max anchored left, so the two numbers sit
		// on either side of the slash.
		font = _fontCtrl.GetFontObject((int)eFont.now);
		font.SetColor(Col);
		font.SetFontSize(fontSize);
		font.SetAnchor(eFontAnchor.mr);

		font = _fontCtrl.GetFontObject((int)eFont.slash);
		font.SetColor(Col);
		font.SetFontSize(fontSize);
		font.SetAnchor(eFontAnchor.mc);
		font.SetText("/");

		font = _fontCtrl.GetFontObject((int)eFont.max);
		font.SetColor(Col);
		font.SetFontSize(fontSize);
		font.SetAnchor(eFontAnchor.ml);
	}
	
	public void SetNowFriend(int num)
	{
		CfontObject font = _fontCtrl.GetFontObject((int)eFont.now);
		font.SetText(num.ToString());
	}

	public void SetMaxFriend(int num)
	{
		CfontObject font = _fontCtrl.GetFontObject((int)eFont.max);
		font.SetText(num.ToString());
	}
}
