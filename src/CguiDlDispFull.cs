/*
 * Shows a full-screen progress display with a gauge, a tips image and two text fields. SetGauge
 * clamps the rate, feeds the gauge child and writes the percent text. Open shows or hides the
 * frame layer, the three children and both fonts according to _BG. Init sets _BG to true, so
 * SetBG(false) must be called after Init and before Open for any of them to appear.
 */
using UnityEngine;
using prironor.ui;


public class CguiDlDispFull : CguiAe
{	
	private enum eChild{
		tips,
		gauge,
		title,
	};
	
	private enum eTipsLayer{
		tips,
	}
	
	private enum eFont{
		per,		// 割合
		expl,		// 説明
	}
	
	private enum eLayer{
		waku,
	};
	
	
	private bool _BG = false;
	public void SetBG( bool bg ){
		_BG = bg;
	}
	
	public void SetGauge( float rate ){
		// Clamped so the percent text stays within 0 to 100; a rate of 0.456 shows 45 because the
		// int cast truncates.
		rate = Mathf.Clamp01( rate );
		
		CguiReExpGauge gui = _childInfo[(int)eChild.gauge].gui as CguiReExpGauge;
		
		gui.SetGauge(rate);
		
		SetPercent( rate );
	}
	
	public void SetTips( Sprite sp ){
		CguiChangeSprite gui = _childInfo[(int)eChild.tips].gui as CguiChangeSprite;
		gui.SetSprite( 0 , sp );
	}
	//---------------------------------------
	// ％割合
	//---------------------------------------
	public void SetPercent( float rate ){
		string data = "データをチェック中　{0}％";

		string str = string.Format( data , (int)(rate*100) );
		CfontObject font = _fontCtrl.GetFontObject( (int)eFont.per);
		
		if( font != null){
			font.SetFontSize(22);
			font.SetText(str);
		}
	}
	
	public void SetExplain( string str )
	{		
		CfontObject font = _fontCtrl.GetFontObject( (int)eFont.expl );
		
		if( font != null){
			
			font.SetLineSpacing( 0.65f );
			font.SetFontSize(22);
			font.SetText(str);
		}
	}

	public override void Open( float time = 0.0f ) {
		base.Open( time );
		
		//枠、BGなし
		_ae.SetLayerActive(ConvLayerIdx(0),!_BG);
		
		_childInfo[0].gui.Hide( _BG);
		_childInfo[1].gui.Hide( _BG);
		_childInfo[2].gui.Hide( _BG);
		
		if(!_BG){
			_childInfo[0].gui.Play(0);
			_childInfo[1].gui.Play(0);
			_childInfo[2].gui.Play(0);			
		}
		
		//なんかたまに落ちるのでここに
		CfontObject font = _fontCtrl.GetFontObject((int) eFont.expl);
		font.gameObject.SetActive( !_BG);
		
		CfontObject font2 = _fontCtrl.GetFontObject((int) eFont.per);
		font2.gameObject.SetActive( !_BG);		
	}
	protected override void Init(){
		base.Init();
		_BG = true;
	}	
}
