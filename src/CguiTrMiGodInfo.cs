/*
 * Shows the current and max level and the current and max over values as separate fonts, with
 * slash fonts between them, plus an evolve level on its own layer. SetEvoLv stores the value and
 * shows the layer and number only when it is nonzero. Open applies the stored value again, and
 * Begin styles every font and fills both slash fonts from master text.
 */
using UnityEngine;

public class CguiTrMiGodInfo : CguiAe
{
	//自身のフォントIDリスト
	public enum eFont
	{
		over_now = 0,	//現在の神格
		over_slash,		//神格スラッシュ
		over_max,		//最大神格
		lv_now,			//現在のレベル
		lv_slash,		//レベルスラッシュ
		lv_max,			//最大レベル
		evo_lv,
		
		num,
	}
	
	//自身のレイヤーIDリスト
	private enum eLayer
	{
		evo_lv = 0,					//神格レイヤー
	}
	
	/// <summary>
	/// Starts at 0, so the evolve layer is hidden on Open until a nonzero value is set.
	/// </summary>
	private int _evoLv = 0;
	
	public void SetEvoLv(int lv){
		
		_evoLv = lv;
		
		if(_evoLv != 0){
			_ae.SetLayerActive(ConvLayerIdx( (int)(eLayer.evo_lv) ),true);
			SetText( eFont.evo_lv , lv.ToString() );	
		}else{
			_ae.SetLayerActive(ConvLayerIdx( (int)(eLayer.evo_lv) ),false);
			// The text is cleared too, so an old number does not stay behind the hidden layer.
			SetText( eFont.evo_lv , string.Empty );
		}
	}
	
	public void SetText( eFont font , string text ){
		CfontObject fontObj = _fontCtrl.GetFontObject( (int)(font) );
		fontObj.SetText( text );
	}
	
	public override void Open( float time = 0.0f )
	{
		base.Open(time);
		
		SetEvoLv(_evoLv);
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
			font.SetColor(Color.white);
			// Slash fonts are centred and filled once. Every other font is right-anchored, and all
			// are white at size 20.
			if(i == (int)(eFont.lv_slash)
				||i == (int)(eFont.over_slash)){
				font.SetAnchor(eFontAnchor.mc);
				font.SetText(Cserver.GetMasterTextText(014));
			}else{
				font.SetAnchor(eFontAnchor.mr);
			}
		}
	}
}
