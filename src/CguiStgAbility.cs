/*
 * Shows one trait entry with an icon, a name, two summary lines and a separator layer whose
 * visibility is remembered. Begin styles the name larger, with a blue outline and a shadow, and
 * the two summaries smaller, with a dark outline.
 */
using UnityEngine;

/*=========================================================================================================

	特性詳細
	
=========================================================================================================*/
public class CguiStgAbility : CguiAe
{
	private enum eLayer
	{
		icon,       // 画像
		separate,   // セパレータ
	}

	public enum eFont
	{
		name,   // 名称
		summary1,// 説明
		summary2,// 説明
		num
	}

	/// <summary>
	/// Kept so Open can apply the separator state again after the base class opens the animation.
	/// </summary>
	private bool _sepa;

	public CguiStgAbility()
	{
	}

	public void SetText(eFont font, string text)
	{
		CfontObject fontObject = _fontCtrl.GetFontObject((int)font);
		fontObject.SetText(text);
	}

	public void SetIcon(Sprite icon)
	{
		// レイヤのスプライト
		_ae.SetLayerSprite( ConvLayerIdx((int)eLayer.icon), icon);
	}

	/// <summary>
	/// The state is saved as well as applied, so a call made before Open is not lost.
	/// </summary>
	public void SetSeparate(bool flg)
	{
		_sepa = flg;

		_ae.SetLayerActive(ConvLayerIdx((int)eLayer.separate), _sepa);
	}

	public override void Open( float time=0.0f )
	{
		base.Open( time );
		SetSeparate(_sepa);
	}

	protected override void Init()
	{
		base.Init();
	}

	protected override void Begin()
	{
		base.Begin();
		int i;
		CfontObject fontObject;
		float size_Med		= 18f;
		float size_Small	= 16f;
		Color32 color		= new Color32(255, 255, 255, 255);
		Color32 outline		= new Color32(0, 34, 187, 255);
		Color32 shadow		= new Color32(52, 149, 255, 255);
		Color32 colo_S		= new Color32(31, 31, 31, 255);
		Color32 colo_Spro	= new Color32(255, 255, 255, 255);

		Vector2 ofsSize		= new Vector2(2.0f, 2.0f);
		// The name's shadow sits two units right of the text and three down.
		Vector2 ofsShadow	= new Vector2(2.0f, -3.0f);

		for( i=0 ; i<_fontCtrl.GetFontCount() ; ++i )
		{
			fontObject = _fontCtrl.GetFontObject(i);
			//------------------共通設定------------------
			fontObject.SetAnchor( eFontAnchor.ml );
			fontObject.SetOutline(true);

			// Every font except the name, meaning both summaries, takes the small style.
			if (i != (int)eFont.name)
			{
				//サイズ
				fontObject.SetFontSize(size_Small);
				//色
				fontObject.SetColor((Color)colo_Spro);
				fontObject.SetOutlineColor((Color)colo_S);
				fontObject.SetOutlineOffset(ofsSize);
			}
			else
			{
				//------------------個別設定------------------
				fontObject.SetFontSize(size_Med);
				//色
				fontObject.SetColor((Color)color);
				fontObject.SetOutlineColor((Color)outline);
				fontObject.SetOutlineOffset(ofsSize);
				//色
				fontObject.SetShadow(true);
				fontObject.SetShadowColor((Color)shadow);
				fontObject.SetShadowOffset(ofsShadow);
			}
		}
	}
}
