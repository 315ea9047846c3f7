/*
 * Shows a name panel: a name text, one sprite drawn on two name layers, and a motivation icon
 * child chosen from a tension value. Begin gives every font the same size, anchor, colour, outline
 * and shadow, so the setters only change content.
 */
using UnityEngine;

/*=========================================================================================================

	個性名称詳細
	
=========================================================================================================*/
public class CguiStcName : CguiAe
{
	public enum eTexture
	{
		max,		// 熱血
		veryHigh,	// 激アツ
		high,		// アツアツ
		normal,		// 平熱
		low,		// 低体温
		veryLow,	// 凍結
	}

	private enum eLayer
	{
		name1, name2,
		yaruki,
	}

	public enum eFont
	{
		name,
		num
	}

	private enum eChild
	{
		icon,
	}

	public CguiStcName ()
	{
	}

	/// <summary>
	/// CmenuUtility turns the number into an icon kind, which the icon child then displays. The
	/// child must be a CguiCoBtnMotivation.
	/// </summary>
	public void SetTension(int tension)
	{
		CmenuUtility.eMotIcon motIcon = CmenuUtility.GetMotIcon(tension);

		CguiCoBtnMotivation tensionGuivalue = _childInfo[(int)eChild.icon].gui as CguiCoBtnMotivation;
		tensionGuivalue.SetMotivationIcn(motIcon);
	}

	public void SetNameText(string text)
	{
		CfontObject fontObject = _fontCtrl.GetFontObject((int)eFont.name);
		fontObject.SetText(text);
	}

	/// <summary>
	/// Both layers get the same sprite, so they show the same picture after this call.
	/// </summary>
	public void SetNameTex(Sprite tex)
	{
		// レイヤのスプライト
		_ae.SetLayerSprite( ConvLayerIdx((int)eLayer.name1), tex);
		_ae.SetLayerSprite( ConvLayerIdx((int)eLayer.name2), tex);
	}
	
	public override void Open( float time=0.0f )
	{
		base.Open( time );
	}
	protected override void Init()
	{
		base.Init();
	}
	/// <summary>
	/// The shadow is offset one unit right and one down, while the outline spreads two units on
	/// each axis.
	/// </summary>
	protected override void Begin()
	{
		base.Begin();
		int i;
		CfontObject fontObject;
		float size = 20f;
		Color32 color	= new Color32(255, 255, 255, 255);
		Color32 outline	= new Color32(238, 59, 232, 255);
		Color32 shadow	= new Color32(137, 38, 169, 255);
		Vector2 ofsSize = new Vector2(2.0f, 2.0f);
		Vector2 ofsShadow = new Vector2(1.0f, -1.0f);
		for( i=0 ; i<_fontCtrl.GetFontCount() ; ++i )
		{
			fontObject = _fontCtrl.GetFontObject(i);
			//-------------------------------------
			//------------------共通設定------------------
			fontObject.SetFontSize(size);
			fontObject.SetAnchor( eFontAnchor.ml );
			//色--------------------------------------
			fontObject.SetColor((Color)color);
			//アウトライン--------------------------------------
			fontObject.SetOutline(true);
			fontObject.SetOutlineColor((Color)outline);
			fontObject.SetOutlineOffset(ofsSize);
			//シャドウ--------------------------------------
			fontObject.SetShadow(true);
			fontObject.SetShadowColor((Color)shadow);
			fontObject.SetShadowOffset(ofsShadow);
		}
	}
}
