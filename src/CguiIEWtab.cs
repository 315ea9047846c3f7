/*
 * A single toggle tab made of one CguiChangeSprite child, whose first font holds the label.
 * SetSprite switches between the on and off textures, shows the second layer only when on, and
 * changes the label outline colour. Only the on state reopens the child with time 0. Begin sets
 * the label's size, colour, centring and outline offset once.
 */
using UnityEngine;

/// <summary>
///	タブ表示
///	</summary>
public class CguiIEWtab : CguiAe
{
	enum eChild
	{
		tab,			// タブ
	}

	enum eTexture
	{
		btn_on,
		btn_off,
	}

	enum eLayer
	{
		btn1,
		btn2,
	}

	enum eFont
	{
		tab,
	}

	/// <summary>
	///	文字列設定
	/// </summary>
	/// <param name="str">Str.</param>
	public void SetStr(string str)
	{
		CguiChangeSprite cs = _childInfo[(int)eChild.tab].gui as CguiChangeSprite;
		CfontObject obj = cs.GetFontObject((int)eFont.tab);
		obj.SetText(str);
	}

	/// <summary>
	/// toggleのタブのON/OFFのテクスチャを設定
	/// </summary>
	public void SetSprite(bool flg)
	{
		CguiChangeSprite cs = _childInfo[(int)eChild.tab].gui as CguiChangeSprite;
		CfontObject obj = cs.GetFontObject((int)eFont.tab);
		Color32 col;

		if (flg == true)
		{	
			col = new Color32(0x00, 0x0A, 0x40, 255);
			cs.SetSprite ((int)eLayer.btn1, (int)eTexture.btn_on);
			cs.SetLayerActive ((int)eLayer.btn2, true);
			cs.Open (0.0f);
		}
		else
		{
			col = new Color32(0x4B, 0x4B, 0x4B, 255);
			cs.SetSprite ((int)eLayer.btn1, (int)eTexture.btn_off);
			cs.SetLayerActive ((int)eLayer.btn2, false);
		}

		// The Color32 bytes are converted to a 0 to 1 Color for the outline.
		obj.SetOutlineColor((Color)col);
	}

	/// <summary>
	/// 開始
	/// </summary>
	/// <returns>The begin.</returns>
	protected override void Begin()
	{
		base.Begin();
		CguiChangeSprite cs = _childInfo[(int)eChild.tab].gui as CguiChangeSprite;
		CfontObject obj = cs.GetFontObject((int)eFont.tab);
		obj.SetFontSize(15);
		obj.SetColor(Color.white);
		obj.SetAnchor(eFontAnchor.mc);
		obj.SetOutline(true);
		obj.SetOutlineOffset(new Vector2(1.0f, 1.0f));
	}
}
