/*
 * Single pool icon: a number with zero display enabled, a clear flag layer, a boss icon layer, and
 * a fog child that Open hides when the icon was marked locked.
 */
using UnityEngine;

//===================================================
//イケスアイコン
//
//===================================================
public class CguiGtIksIcon : CguiAe {
	
	private enum eLayer {
		flg,
		boss
	}
	
	private enum eChild {
		number,
		fog
	}
	
	private bool	_hide;

	//-----------------------------------------
	
	//数字
	public void	SetIkesuNumber( int val )
	{
		CguiNumberBase number = _childInfo[ (int)eChild.number ].gui as CguiNumberBase;
		number.InitSetShowZero( true );
		number.SetValue( val, 0.0f );
	}
	
	//鍵
	public void	SetIkesuLock( bool flg )
	{
		// Only true is recorded; a later false does not clear an earlier lock, and the effect
		// shows at the next Open.
		if( flg ){
			_hide = true;
		}
	}
	
	//ボスを倒した時
	public void	SetIkesuClear( bool flg )
	{
		_ae.SetLayerActive( ConvLayerIdx( (int)eLayer.flg ), flg );
	}
	
	//ボスアイコン
	public void	SetIkesuBossIcon( Sprite sp, bool flg )
	{
		// A null sprite keeps the current boss sprite; flg true leaves the layer colour as it is.
		if( sp != null ){
			_ae.SetLayerSprite( ConvLayerIdx( (int)eLayer.boss ), sp );
		}
		
		//符が無い場合は灰色にして塗る
		if( !flg ){
			_ae.SetLayerColor( ConvLayerIdx( (int)eLayer.boss ), new Color( 0.2f, 0.2f, 0.2f, 1.0f ) );
		}
	}

	//---------------------

	public override void Open( float time = 0.0f )
	{
		base.Open( time );
		
		if( _hide ){
			_childInfo[ (int)eChild.fog ].gui.Hide( true );
		}
	}
}
