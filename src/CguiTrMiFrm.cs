/*
 * Two-column row: left text and right text, whose content and colour are set by eFont. Begin sizes
 * every font to 20. It anchors font 0 middle-left in white and every other font middle-right.
 */
using UnityEngine;

public class CguiTrMiFrm : CguiAe
{
	//自身のフォントIDリスト
	public enum eFont
	{
		left_text = 0, //スキル名
		right_text,	//プラス何
		
		num,
	}
	
	public void SetText(eFont font,string text){
		CfontObject fontObj = _fontCtrl.GetFontObject( (int)(font) );
		fontObj.SetText( text );
	}
	
	public void SetColor( eFont font , Color color ){
		CfontObject fontObj = _fontCtrl.GetFontObject( (int)(font) );
		fontObj.SetColor(color);
	}
	
	public override void Open( float time = 0.0f )
	{
		base.Open(time);
	}
	
	protected override void Init()
	{
		base.Init();
	}

	protected override void Begin()
	{
		base.Begin();
		
		for(int i = 0; i < _fontCtrl.GetFontCount();i++){
			CfontObject font = _fontCtrl.GetFontObject(i);
			font.SetFontSize(20.0f);
			// Only index 0 gets the left style. Any font after it, not just right_text, gets the
			// right-column style and keeps its own colour.
			if(i == 0){
				//スキル名
				font.SetAnchor(eFontAnchor.ml);
				font.SetColor(Color.white);
				font.SetAlignByGeometry(false);
			}else{
				//プラス
				font.SetAnchor(eFontAnchor.mr);
				font.SetAlignByGeometry(false);
			}
		}
	}
}
