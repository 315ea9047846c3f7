/*
 * Shows one player's rank, name, virtue and comment together with hp, speed and defence values and
 * three sprite layers: two attack icons and the moveType layer. Begin styles every font and loads
 * the fixed labels and colons from server master text, leaving the value fonts empty.
 * SetCommonInfo, SetAttackIcn and SetParamInfo then fill those values in. Layer indexes pass
 * through ConvLayerIdx before reaching the animation object.
 */
using UnityEngine;

public class CguiMsPrmPlayer : CguiAe
{
	private enum eFont
	{
		rank,
		name,
		hpTxt,
		hpColon,
		hpVal,
		speedTxt,
		speedColon,
		speedVal,
		defTxt,
		defColon,
		defVal,
		comment,
		virtueTxt,
		virtueColon,
		virtueVal,
		num
	}

	private enum eSprite
	{
		normal,
		kantu,
		num
	}

	private enum eLayer
	{
		sub,
		main,
		moveType
	}

	public CguiMsPrmPlayer()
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
		this.FontSetting(0, 16f, eFontAnchor.ml, Color.white, string.Empty);
		this.FontOutline(0, new Color32(1, 228, 249, byte.MaxValue), new Vector2(1f, 1f));
		this.FontSetting(1, 16f, eFontAnchor.ml, Color.white, string.Empty);
		this.FontOutline(1, new Color32(1, 228, 249, byte.MaxValue), new Vector2(1f, 1f));
		// Each stat is a label, colon and value trio. The label is centered, the colon
		// left-anchored, and the value right-anchored so the numbers align on their right edge.
		this.FontSetting(2, 14f, eFontAnchor.mc, Color.white, Cserver.GetMasterTextText(1L));
		this.FontSetting(3, 14f, eFontAnchor.ml, Color.white, Cserver.GetMasterTextText(13L));
		this.FontSetting(4, 14f, eFontAnchor.mr, Color.white, string.Empty);
		this.FontSetting(5, 14f, eFontAnchor.mc, Color.white, Cserver.GetMasterTextText(363L));
		this.FontSetting(6, 14f, eFontAnchor.ml, Color.white, Cserver.GetMasterTextText(13L));
		this.FontSetting(7, 14f, eFontAnchor.mr, Color.white, string.Empty);
		this.FontSetting(8, 14f, eFontAnchor.mc, Color.white, Cserver.GetMasterTextText(3L));
		this.FontSetting(9, 14f, eFontAnchor.ml, Color.white, Cserver.GetMasterTextText(13L));
		this.FontSetting(10, 14f, eFontAnchor.mr, Color.white, string.Empty);
		// Only the rank, name and virtue fonts get the outline. The stat rows and the comment
		// (index 11) stay plain at 14 points.
		this.FontSetting(12, 16f, eFontAnchor.ml, Color.white, Cserver.GetMasterTextText(141L));
		this.FontOutline(12, new Color32(1, 228, 249, byte.MaxValue), new Vector2(1f, 1f));
		this.FontSetting(13, 16f, eFontAnchor.ml, Color.white, Cserver.GetMasterTextText(13L));
		this.FontOutline(13, new Color32(1, 228, 249, byte.MaxValue), new Vector2(1f, 1f));
		this.FontSetting(14, 16f, eFontAnchor.mc, Color.white, string.Empty);
		this.FontOutline(14, new Color32(1, 228, 249, byte.MaxValue), new Vector2(1f, 1f));
		this.FontSetting(11, 14f, eFontAnchor.ml, Color.white, string.Empty);
	}

	public void SetCommonInfo(string rankStr, string name, int virtue, string comment)
	{
		this.SetFontText(0, rankStr);
		this.SetFontText(1, name);
		this.SetFontText(14, virtue.ToString());
		this.SetFontText(11, comment);
	}

	public void SetAttackIcn(Sprite main, Sprite sub)
	{
		// The main icon goes to layer 1 and the sub icon to layer 0, following eLayer.
		this._ae.SetLayerSprite(this.ConvLayerIdx(1), main);
		this._ae.SetLayerSprite(this.ConvLayerIdx(0), sub);
	}

	public void SetParamInfo(int hp, float speed, int def, bool reflect)
	{
		this.SetFontText(4, hp.ToString());
		// float.ToString() uses the current culture's default format, so the decimal separator can
		// differ by device locale.
		this.SetFontText(7, speed.ToString());
		this.SetFontText(10, def.ToString());
		// A true reflect picks change sprite 0 (normal) and false picks sprite 1 (kantu) for the
		// moveType layer, so _changeSprite needs at least two entries.
		int num = 0;
		if (!reflect)
		{
			num = 1;
		}
		this._ae.SetLayerSprite(this.ConvLayerIdx(2), this._changeSprite[num]);
	}
}
