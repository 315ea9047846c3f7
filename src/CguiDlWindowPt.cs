/*
 * Draws the window's gauge and its two gray text fields; SetGauge updates the gauge child and then
 * rewrites the percent text from the same rate.
 */
using UnityEngine;
using prironor.ui;


public class CguiDlWindowPt : CguiAe
{	
	private enum eChild{
		gauge,
		title,
	};
	
	
	private enum eFont{
		per,		// 割合
		expl,		// 説明
	}

	/// <summary>
	/// One-third gray, shared by both text fields.
	/// </summary>
	private static readonly Color Gray = new Color(0.33333334f,0.33333334f,0.33333334f);
	
	public void SetGauge( float rate ){
		CguiReExpGauge gui = _childInfo[(int)eChild.gauge].gui as CguiReExpGauge;
		
		gui.SetGauge(rate);
		
		SetPercent( rate );
	}

	//---------------------------------------
	// ％割合
	//---------------------------------------
	public void SetPercent( float rate ){
		string data = "データをダウンロード中　{0}％";

		// The int cast truncates, so 0.999 gives 99 and 1.0 gives 100.
		string str = string.Format( data , (int)(rate*100) );
		CfontObject font = _fontCtrl.GetFontObject( (int)eFont.per);
		
		if( font != null){
	
			font.SetColor( Gray );
			font.SetText(str);
		}
	}
	
	public void SetExplain( string str )
	{		
		CfontObject font = _fontCtrl.GetFontObject( (int)eFont.expl );
		
		if( font != null){
			font.SetColor( Gray );
			font.SetText(str);
		}
	}
}
