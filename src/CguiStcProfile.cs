/*
 * Shows a profile card with one text field per entry of eFont, from height through favourite food.
 * SetText writes straight into the chosen field. Begin gives every field grey text with a white
 * outline.
 */
using UnityEngine;

/*=========================================================================================================

	プロフィール詳細
	
=========================================================================================================*/
public class CguiStcProfile : CguiAe
{
	public enum eFont
	{
		height,
		weight,
		bust,
		waist,
		hip,
		blood,
		constellation,
		birthday,
		age,
		sex,
		birthplace,
		hobby,
		favFood,
		num
	}

	public CguiStcProfile()
	{
	}

	public void SetText(eFont font, string text)
	{
		CfontObject fontObject = _fontCtrl.GetFontObject((int)font);
		fontObject.SetText(text);
	}

	public override void Open( float time=0.0f )
	{
		base.Open( time );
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
		float size = 20f;
		Color32 color = new Color32(85, 85, 85, 255);
		Color32 outline = new Color32(255, 255, 255, 255);
		Vector2 ofsSize = new Vector2(2.0f, 2.0f);

		for( i=0 ; i<_fontCtrl.GetFontCount() ; ++i )
		{
			fontObject = _fontCtrl.GetFontObject(i);
			//------------------共通設定------------------
			fontObject.SetFontSize(size);
			fontObject.SetColor((Color)color);
			// The hobby and favourite-food fields are anchored at the upper left with tighter line
			// spacing, so text running to several lines grows downward. The other fields are
			// centred vertically on the left.
			if (i == (int)eFont.hobby
				|| i == (int)eFont.favFood)
			{
				fontObject.SetAnchor( eFontAnchor.ul );
				fontObject.SetLineSpacing(0.8f);
			}
			else
			{
				fontObject.SetAnchor( eFontAnchor.ml );
			}
			//色--------------------------------------
			fontObject.SetOutline(true);
			fontObject.SetOutlineColor((Color)outline);
			fontObject.SetOutlineOffset(ofsSize);
		}
	}
}
