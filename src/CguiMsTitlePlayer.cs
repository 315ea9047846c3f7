/*
 * Shows one player's rank, name and title text plus title icon and frame sprites. Begin styles the
 * three fonts: rank and name get the same outline color as the other player panels, and the
 * centered title gets a black outline at offset 2.
 */
using UnityEngine;

public class CguiMsTitlePlayer : CguiAe
{
	private enum eFont
	{
		rank,
		name,
		title
	}

	private enum eLayer
	{
		title,
		frame
	}

	public CguiMsTitlePlayer()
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
		this.FontSetting(2, 16f, eFontAnchor.mc, Color.white, string.Empty);
		this.FontOutline(2, Color.black, new Vector2(2f, 2f));
	}

	/// <summary>
	/// Only rank and name are displayed; virtue and comment are accepted but not written anywhere.
	/// </summary>
	public void SetCommonInfo(string rankStr, string name, int virtue, string comment)
	{
		this.SetFontText(0, rankStr);
		this.SetFontText(1, name);
	}

	public void SetTitleInfo(string titleName)
	{
		this.SetFontText(2, titleName);
	}

	/// <summary>
	/// Layer 0 receives the title sprite and layer 1 the frame, both mapped through ConvLayerIdx.
	/// </summary>
	public void SetTitleIcon(Sprite title, Sprite frame)
	{
		this._ae.SetLayerSprite(this.ConvLayerIdx(0), title);
		this._ae.SetLayerSprite(this.ConvLayerIdx(1), frame);
	}
}
