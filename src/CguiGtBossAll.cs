/*
 * Boss panel for a gate: holds a model under the model layer, a name line, recommended-element
 * icons and a line with the gold rate range. Init hides the six element layers (0 to 5), and
 * SetElement turns one on with its sprite or turns it off for a null sprite. Open hides the number
 * child after the base open.
 */
using UnityEngine;

//===================================================
//ゲートボス基底
//
//===================================================
public class CguiGtBossAll : CguiAe {
	
	private enum eChild {
		number,
		gate,
		stop,
		element
	}
	
	private enum eFont {
		name,
		gold,
		num
	}
	
	private enum eLayer{
		element,
		model = 6
	}
	
	private enum eTex {
		element,
		fire,
		water,
		wood
	}
	
	private bool	_hide;
	private bool	_fade;
	private float	_fadeTime;
	private float	_time;

	//---------------------------------------

	//モデル
	public void	SetModel( CmodelCtrl ctrl )
	{
		//親登録
		ctrl.transform.SetParent( _ae.GetLayer( ConvLayerIdx( (int)eLayer.model ) ).GetObject().transform );
		
		// After being parented to the model layer object, the model ends at position (0, 0, -5).
		ctrl.SetPosition( Vector3.one );
		ctrl.SetPosition( new Vector3( 0f, 0f, -5.0f ) );
	}
	
	//ボス名
	const float cFontSize = 18.0f;
	private static readonly Color Gray = new Color( 0.33333334f, 0.33333334f, 0.33333334f );
	public void	SetName( string str )
	{
		// The label text is master text entry 75 with the boss name appended.
		string text = Cserver.GetMasterTextText( 75 ) + str;
		CfontObject fo = _fontCtrl.GetFontObject( 0 );
		
		fo.SetAnchor( eFontAnchor.ml );
		fo.SetFontSize( cFontSize );
		fo.SetText( text );
		fo.SetColor( Gray );
		
		fo.SetAlphaReflection( true );
	}
	
	//ボス推奨属性
	const int cElementNum = 6;
	public void	SetElement( int[] element )
	{
	}
	
	public void	SetElement( int idx, Sprite sp )
	{
		if( sp != null ){
			_ae.SetLayerActive( ConvLayerIdx( idx ), true );
			_ae.SetLayerSprite( ConvLayerIdx( idx ), sp );
		}else{
			_ae.SetLayerActive( ConvLayerIdx( idx ), false );
		}
	}
	
	//手に入る召喚ガス効率
	public void	SetGoldRate( float[] goldRate )
	{
		CfontObject fo = _fontCtrl.GetFontObject( (int)eFont.gold );
		
		fo.SetAnchor( eFontAnchor.ml );
		fo.SetFontSize( cFontSize );
		
		string text = Cserver.GetMasterTextText( 76 );
		
		// A null array appends master text 77. Otherwise -1 entries are skipped and the rest give
		// the smallest and largest rate, printed with one decimal, e.g. {1.5, -1, 3.2} shows 1.5 ～
		// 3.2.
		if( goldRate == null ){
			//数値が無い場合
			text += Cserver.GetMasterTextText( 77 );
		}else{
			float min = 9999.0f;
			float max = 0.0f;
			for( int i = 0; i < goldRate.Length; i ++ ){
				if( goldRate[ i ] == -1 ){
					//算出不能の場合-1が入ってくるので除外
					continue;
				}
				if( goldRate[ i ] < min ){
					min = goldRate[ i ];
				}
				if( goldRate[ i ] > max ){
					max = goldRate[ i ];
				}
			}
			
			text = text + min.ToString( "F1" ) + " ～ " + max.ToString( "F1" );
		}

		fo.SetText( text );
		fo.SetColor( Gray );
		
		fo.SetAlphaReflection( true );
	}

	//-----------------------------------------
	
	public override void Open( float time = 0.0f )
	{
		base.Open( time );
		
		_childInfo[ (int)eChild.number ].gui.Hide( true );
	}
	
	//------------------------

	protected override void Init()
	{
		base.Init();
		
		//一時隠し
		for( int i = 0; i < cElementNum; i ++ ){
			_ae.SetLayerActive( ConvLayerIdx( (int)eLayer.element + i ), false );
		}
	}
	
	protected override void Begin()
	{
		base.Begin();
	}
	
	protected override void Run()
	{
		base.Run();
	}
}
