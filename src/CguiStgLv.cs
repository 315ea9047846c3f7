/*
 * Shows two labels, lv and over, each as a value followed by a segment wrapped in a size-20 tag
 * that holds master text 14 and the maximum. SetData writes both strings. Begin gives every label
 * the same style: size 28, anchored middle-left, with outline and shadow.
 */
using UnityEngine;
using Galvitia;

public class CguiStgLv : CguiAe
{
	//-------------------------------------------------------------
	//	Font
	//-------------------------------------------------------------
	public enum eFont{
		lv,
		over,

		num,
	}

	//-------------------------------------------------------------
	//
	//-------------------------------------------------------------
	public	CguiStgLv()
	{
	}	

	public void SetData( int lv, int maxLv, int over, int maxOver)
	{
		CfontObject fObj;

		fObj = _fontCtrl.GetFontObject((int)eFont.lv);
		// For lv 5 and maxLv 10, the string is "5", then <size=20>, then master text 14, then
		// "10", then </size>. Only the value itself is outside the tag, so it keeps the size 28
		// set in Begin.
		fObj.SetText( lv.ToString() + "<size=20>"+ Cserver.GetMasterTextText( 14)+ maxLv.ToString() + "</size>");

		fObj = _fontCtrl.GetFontObject((int)eFont.over);
		fObj.SetText( over.ToString() + "<size=20>"+ Cserver.GetMasterTextText( 14)+ maxOver.ToString() + "</size>");
	}

	public override void Open( float time=0.0f)	
	{
		base.Open( time);
	}	

	protected override void Init()
	{
		base.Init();
	}

	protected override void Begin()
	{
		base.Begin();

		// フォント設定

		// 文字サイズ
		float size = 28f;

		// 色
		Color32 normColor = new Color32( 255, 255, 255, 255);
		Color32 outColor = new Color32( 0, 34, 187, 255);
		Color32 shadow = new Color32( 52, 149, 255, 255);

		// offset
		Vector2 outOffset = new Vector2( 2, 2);
		Vector2 shadowOffset = new Vector2( 2, -3);

		// Every label gets identical settings, so any label added to the font control also picks
		// up this style.
		for( int idx=0; idx<_fontCtrl.GetFontCount(); ++idx)
		{
			CfontObject fObj = _fontCtrl.GetFontObject( idx );

			fObj.SetAnchor( eFontAnchor.ml);
			fObj.SetFontSize( size );
			fObj.SetColor( normColor);

			fObj.SetOutline( true);
			fObj.SetOutlineColor( outColor);
			fObj.SetOutlineOffset( outOffset);

			fObj.SetShadow( true);
			fObj.SetShadowColor( shadow);
			fObj.SetShadowOffset( shadowOffset);
		}
	}
}
