/*
 * Displays one player's rank, name, virtue, comment and gate details on a panel of font objects.
 * Begin sets each font's size, anchor, color and outline and fills the two fixed labels from
 * server master text. SetCommonInfo and SetGateInfo then only replace text, so the styling depends
 * on Begin having run first. Every write looks up the font by index and silently skips an index
 * that has no font object.
 */
using UnityEngine;

public class CguiMsGatePlayer : CguiAe
{
	private enum eFont
	{
		rank,
		name,
		ikesuVal,
		ikesuName,
		gateVal,
		comment,
		virtueTxt,
		virtueColon,
		virtueVal
	}

	public CguiMsGatePlayer()
	{
	}

	private void SetFontText(int index, string text)
	{
		CfontObject fontObject = this._fontCtrl.GetFontObject(index);
		if (fontObject != null)
		{
			fontObject.SetText(text);
		}
	}

	private void FontSetting(int index, float size, eFontAnchor anchor, Color color, string text = "")
	{
		CfontObject fontObject = this._fontCtrl.GetFontObject(index);
		if (fontObject != null)
		{
			fontObject.SetFontSize(size);
			fontObject.SetAnchor(anchor);
			fontObject.SetColor(color);
			fontObject.SetText(text);
		}
	}

	private void FontOutline(int index, Color color, Vector2 offset)
	{
		CfontObject fontObject = this._fontCtrl.GetFontObject(index);
		if (fontObject != null)
		{
			fontObject.SetOutline(true);
			fontObject.SetOutlineColor(color);
			fontObject.SetOutlineOffset(offset);
		}
	}

	protected override void Begin()
	{
		base.Begin();
		// Indexes follow eFont: 6 and 7 are the fixed virtue label and colon, and 8 is the
		// centered virtue number. Indexes 2, 4 and 5 get no outline, and 4 is drawn in black.
		this.FontSetting(0, 16f, eFontAnchor.ml, Color.white, string.Empty);
		this.FontOutline(0, new Color32(1, 228, 249, byte.MaxValue), new Vector2(1f, 1f));
		this.FontSetting(1, 16f, eFontAnchor.ml, Color.white, string.Empty);
		this.FontOutline(1, new Color32(1, 228, 249, byte.MaxValue), new Vector2(1f, 1f));
		this.FontSetting(2, 14f, eFontAnchor.ml, Color.white, string.Empty);
		this.FontSetting(3, 16f, eFontAnchor.ml, Color.white, string.Empty);
		this.FontOutline(3, new Color32(1, 228, 249, byte.MaxValue), new Vector2(1f, 1f));
		this.FontSetting(4, 16f, eFontAnchor.ml, Color.black, string.Empty);
		this.FontSetting(5, 14f, eFontAnchor.ml, Color.white, string.Empty);
		this.FontSetting(6, 16f, eFontAnchor.ml, Color.white, Cserver.GetMasterTextText(141L));
		this.FontOutline(6, new Color32(1, 228, 249, byte.MaxValue), new Vector2(1f, 1f));
		this.FontSetting(7, 16f, eFontAnchor.ml, Color.white, Cserver.GetMasterTextText(13L));
		this.FontOutline(7, new Color32(1, 228, 249, byte.MaxValue), new Vector2(1f, 1f));
		this.FontSetting(8, 16f, eFontAnchor.mc, Color.white, string.Empty);
		this.FontOutline(8, new Color32(1, 228, 249, byte.MaxValue), new Vector2(1f, 1f));
	}

	public void SetCommonInfo(string rankStr, string name, int virtue, string comment)
	{
		this.SetFontText(0, rankStr);
		this.SetFontText(1, name);
		this.SetFontText(8, virtue.ToString());
		this.SetFontText(5, comment);
	}

	/// <summary>
	/// Writes indexes 2, 4 and 3 in parameter order, so ikesuNo, gateDiff and ikesuName land in the
	/// ikesuVal, gateVal and ikesuName slots.
	/// </summary>
	public void SetGateInfo(string ikesuNo, string gateDiff, string ikesuName)
	{
		this.SetFontText(2, ikesuNo);
		this.SetFontText(4, gateDiff);
		this.SetFontText(3, ikesuName);
	}
}
